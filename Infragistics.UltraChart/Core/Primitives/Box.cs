namespace Infragistics.UltraChart.Core.Primitives
{
using System.Drawing;
using System.Drawing.Drawing2D;
using Infragistics.UltraChart.Shared.Styles;

    /// <summary>
    /// Primitive representing a two-dimensional box.
    /// </summary>
    public class Box : PrimitiveShape
    {
        /// <summary>
        /// Bounds of the box.
        /// </summary>
        public Rectangle rect;
        private int mRoundness = 0;
        /// <summary>
        /// Amount of roundness to apply to this element. 0 is square. A positive value between 0 and 100 indicats the ammount of circular round that is applied
        /// to the box's corners.
        /// </summary>
        public int Roundness
        {
            get { return mRoundness; }
            set { mRoundness = value; }
        }
        /// <summary>
        /// Constructor that creates a 2d box from a specified bounds rectangle.
        /// </summary>
        /// <param name="rect">Bounds of the box.</param>
        public Box(Rectangle rect)
        {
            this.rect = rect;
        }

        public Box(Point location, int width, int height)
        {
            this.rect = new Rectangle(location.X, location.Y, width, height);
        }

        /// <summary>
        /// Creates a 2d box from a specified bounds rectangle.
        /// </summary>
        /// <param name="rect">Bounds of the box.</param>
		/// <param name="style">Line and paint styles to use.</param>
        public Box(Rectangle rect, LineStyle style):
			base(style)
        {
            this.rect = rect;
        }

        /// <summary>
        /// Checks whether or not the point falls within the rectangle.
        /// </summary>
        /// <param name="point">The point to check.</param>
        public override bool HitTest(Point point)
        {
            return ((Caps & PCaps.HitTest) > 0) &&
            InsideRectangle(rect, point);
        }

        /// <summary>
        /// Creates a highlight effect around the box.
        /// </summary>
        public override void Highlight(SceneGraph scene, Color outlineColor, Color fillColor)
        {
            Box b = new Box(Rectangle.Inflate(rect, -2, -2));
            b.fillColor = fillColor;
            b.drawColor = outlineColor;
            b.Path = Path;
            b.PE.StrokeWidth = 2;
            scene.Add(b);
        }
    }
}
