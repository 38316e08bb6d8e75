namespace Infragistics.UltraChart.Core.Primitives
{
using System.Drawing;
using System.Drawing.Drawing2D;
using Infragistics.UltraChart.Shared.Styles;

    /// <summary>
    /// Primitive that draws an ellipse or circle.
    /// </summary>
    public class Ellipse : PrimitiveShape
    {
        /// <summary>
        /// First control point of the ellipse.
        /// </summary>
		public Point  p1;
        /// <summary>
        /// Second control point of the ellipse.
        /// </summary>		
		public Point  p2;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="p1">First control point.</param>
        /// <param name="p2">Second control point.</param>
		public Ellipse(Point p1, Point  p2)
		{
			this.p1 = p1;
			this.p2 = p2;
		}

		/// <summary>
		/// A circle around a center point.
		/// </summary>
		public Ellipse(Point center, int radius) : this(new Point(center.X - radius, center.Y - radius), new Point(2 * radius, 2 * radius)) {}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="p1">First control point.</param>
		/// <param name="p2">Second control point.</param>
		/// <param name="style">Line and paint styles to use.</param>
		public Ellipse(Point p1, Point  p2, LineStyle style):
			base(style)
		{
			this.p1 = p1;
			this.p2 = p2;
		}

        /// <summary>
        /// Checks if the point falls within the elipse's bounds.
        /// </summary>
        /// <param name="point">The point to check.</param>
		public override bool HitTest(Point point)
		{
			GraphicsPath gp = new GraphicsPath();
			gp.AddEllipse(p1.X, p1.Y, p2.X,p2.Y);
			return gp.IsVisible(point);
		}

        /// <summary>
        /// Creates a highlight effect around the shape.
        /// </summary>
		public override void Highlight(SceneGraph scene, Color outlineColor, Color fillColor)
		{
			Ellipse e = new Ellipse(p1, p2);
			e.fillColor = fillColor;
			e.drawColor = outlineColor;
            e.PE.StrokeWidth = 3;
			e.Path = Path;
			scene.Add(e);
		}
	}
}
