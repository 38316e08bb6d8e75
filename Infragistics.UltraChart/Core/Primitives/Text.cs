namespace Infragistics.UltraChart.Core.Primitives
{
	using System.Drawing;
	using System.Drawing.Drawing2D;
    using Infragistics.UltraChart.Shared.Styles;

    /// <summary>
    /// Primitive representing text.
    /// </summary>
    public class Text : Primitive
	{	
		public Rectangle bounds;
		protected  string  textString; 			// the string to render
		public LabelStyle labelStyle;   		// style of the font used to render the string
		public Box Envelope = null; // this is a reference to the envelope for this primitive

        public Text(Rectangle bounds, string text, LabelStyle style) 
		{
			this.bounds   = bounds;
			this.textString = text;
			this.labelStyle = style;
		}

		// text drawn at a point, aligned by its style
		public Text(Point location, string text, LabelStyle style) : this(new Rectangle(location, Size.Empty), text, style) {}
		public Text(Point location, string text) : this(location, text, new LabelStyle()) {}
		public Text(Rectangle bounds, string text) : this(bounds, text, new LabelStyle()) {}
			// accessors and mutators
		public void SetTextString(string text) { textString = text; }
		public string GetTextString() { return textString; }
		public void SetLabelStyle(LabelStyle style) { labelStyle = style; }
		public LabelStyle GetLabelStyle() { return labelStyle; }
	}
}
