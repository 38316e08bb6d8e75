namespace Infragistics.UltraChart.Core.Primitives
{
using System.Drawing;
using System.Drawing.Drawing2D;
using Infragistics.UltraChart.Shared.Styles;

    /// <summary>
    /// Primitive representing text positioned in 3d space.
    /// </summary>
    public class Text3D: Text
    {    
        /// <summary>
        /// Position of the center of the text in 3d-space.
        /// </summary>
        public Vector3D pos;

        /// <summary>
        /// Creates a new Text object.
        /// </summary>
        public Text3D()
            : base(Rectangle.Empty, "", new LabelStyle())
        {
            // The base gets an empty rectangle. Placement comes from pos, except where an overload
            // passes explicit bounds.
            textString = "";
            // labelStyle gets a new LabelStyle, separate from the instance passed to the base
            // constructor.
            labelStyle = new LabelStyle();
        }

        /// <summary>
        /// Creates a new Text object.
        /// </summary>
        public Text3D(Vector3D location, string text)
            : base(Rectangle.Empty, text, new LabelStyle())
        {
            this.pos       = location;
            this.textString = text;
            labelStyle = new LabelStyle();
        }

        /// <summary>
        /// Creates a new Text object.
        /// </summary>
        public Text3D(Vector3D location, string text, LabelStyle style)
            : base(Rectangle.Empty, text, style)
        {
            this.pos       = location;
            this.textString = text;
            labelStyle = style;
        }
        /// <summary>
        /// Creates a new Text object.
        /// </summary>
        public Text3D(Vector3D location, Rectangle bounds, string text, LabelStyle style)
            : base(bounds, text, style)
        {
            this.pos = location;
            // Bounds, text and style are assigned again after the base constructor, so these
            // fields hold the arguments whatever the base did with them.
            this.bounds = bounds;
            textString = text;
            labelStyle = style;
        }
    }
}
