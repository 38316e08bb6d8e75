namespace Infragistics.UltraChart.Core.Primitives
{
using System.Drawing;
using System.Drawing.Drawing2D;
using Infragistics.UltraChart.Shared.Styles;

    /// <summary>
    /// Primitive that draws an arc in 2d space.
    /// </summary>
    public class Arc : PrimitiveShape
    {
        /// <summary>
        /// Center of the arc.
        /// </summary>
        public Point Center;

        /// <summary>
        /// Radius of the arc in pixels.
        /// </summary>
        public int Radius;

        /// <summary>
        /// Start rotation of the arc from the origin measured in radians.
        /// </summary>
        public float startAngle;

        /// <summary>
        /// End rotation of the arc measured in radians.
        /// </summary>
        public float angleSweep;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="location">Center of the arc.</param>
        /// <param name="radius">Radius of the arc.</param>
        /// <param name="startAngle">Start angle of the arc sweep.</param>
        /// <param name="angleSweep">Angle to sweep in a counter clockwise fashion.</param>
        public Arc(Point location, int radius, float startAngle, float angleSweep)
        {
            // Radii below 1 are raised to 1 at construction, so a zero or negative radius gives a
            // one-pixel arc instead of an empty or inverted one.
            if(radius < 1)
                radius = 1;
            Center = location;
            Radius = radius;
            // Angles are stored as given in radians, with no wrapping into a range; a negative
            // sweep is kept as is.
            this.startAngle = startAngle;
            this.angleSweep = angleSweep;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="location">Center of the arc.</param>
        /// <param name="radius">Radius of the arc.</param>
        /// <param name="startAngle">Start angle of the arc sweep.</param>
        /// <param name="angleSweep">Angle to sweep in a counter clockwise fashion.</param>
		/// <param name="style">Colors to use.</param>
        public Arc(Point location, int radius, float startAngle, float angleSweep, LineStyle style):
			base(style)
        {
            // Same clamp as the other constructor; the style goes to the base before these fields
            // are set.
            if (radius < 1)
                radius = 1;
            Center = location;
            Radius = radius;
            this.startAngle = startAngle;
            this.angleSweep = angleSweep;
        }
    }
}
