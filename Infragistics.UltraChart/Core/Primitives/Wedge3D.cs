namespace Infragistics.UltraChart.Core.Primitives
{
using System.Drawing;
using System.Drawing.Drawing2D;

    /// <summary>
    /// Primitive representing a wedge in 3d space.
    /// </summary>
    public class Wedge3D : PrimitiveShape
    {

        /// <summary>
        /// Center of the wedge.
        /// </summary>
        public Vector3D Center;

        /// <summary>
        /// Axis for the thickness of the wedge.
        /// </summary>
        public int Orientation;

        /// <summary>
        /// Start angle of the wedge relative to the x-axis; in radians.
        /// </summary>
        public float StartAngle;

        /// <summary>
        /// End angle of the wedge relative to the x-axis; in radians.
        /// </summary>
        public float EndAngle;

        /// <summary>
        /// Radius of the wedge.
        /// </summary>
        public float Radius;
       
        /// <summary>
        /// Thickness of two sides of the triangle (other than the radial edges).
        /// </summary>
        public float WedgeThickness;

        /// <summary>
        /// Color of the inner face of the wedge.
        /// </summary>
        public Color InnerColor; 

        /// <summary>
        /// Text displayed on the wedge.
        /// </summary>
        public object Percent;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="center">Center of the wedge.</param>
        /// <param name="thickness">WedgeThickness of the top and bottom faces of the wedge.</param>
        /// <param name="orientation">Axis in which to calculate WedgeThickness.</param>
        /// <param name="startAngle">Angle in radians.</param>
        /// <param name="endAngle">Angle in radians.</param>
        /// <param name="radius">Radius of the wedge.</param>
        /// <param name="fillColor">Color of the wedge, also used for its inner face and outline.</param>
        public Wedge3D(Vector3D center, float thickness, int orientation, float startAngle, float endAngle, float radius, Color fillColor  )
        {
            // Angles are radians and are not wrapped. Nothing checks that EndAngle exceeds
            // StartAngle or that radius and thickness are positive. Orientation is stored as an
            // unchecked int.
            WedgeThickness = thickness;
            Orientation = orientation;
            Center = center;
            Radius = radius;
            StartAngle = startAngle;
            EndAngle = endAngle;
            // With one colour, the fill, inner face and outline all share it.
            InnerColor = fillColor;
            this.fillColor = fillColor;
            drawColor = fillColor;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="center">Center of the wedge.</param>
        /// <param name="thickness">WedgeThickness of the top and bottom faces of the wedge.</param>
        /// <param name="orientation">Axis in which to calculate WedgeThickness.</param>
        /// <param name="startAngle">Angle in radians.</param>
        /// <param name="endAngle">Angle in radians.</param>
        /// <param name="radius">Radius of the wedge.</param>
        /// <param name="fillColor">Color of the wedge, also used for its outline.</param>
        /// <param name="innerColor">Color of the inner face of the wedge.</param>
        public Wedge3D(Vector3D center, float thickness, int orientation, float startAngle, float endAngle, float radius, Color fillColor, Color innerColor)
        {
            // The outline follows the fill colour; only the inner face is set separately.
            WedgeThickness = thickness;
            Orientation = orientation;
            Center = center;
            Radius = radius;
            StartAngle = startAngle;
            EndAngle = endAngle;
            InnerColor = innerColor;
            this.fillColor = fillColor;
            drawColor = fillColor;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="center">Center of the wedge.</param>
        /// <param name="thickness">WedgeThickness of the top and bottom faces of the wedge.</param>
        /// <param name="orientation">Axis in which to calculate WedgeThickness.</param>
        /// <param name="startAngle">Angle in radians.</param>
        /// <param name="endAngle">Angle in radians.</param>
        /// <param name="radius">Radius of the wedge.</param>
        /// <param name="fillColor">Color of the wedge.</param>
        /// <param name="innerColor">Color of the inner face of the wedge.</param>
        /// <param name="drawColor">Outline color of the wedge.</param>
        public Wedge3D(Vector3D center, float thickness, int orientation, float startAngle, float endAngle, float radius, Color fillColor, Color innerColor, Color drawColor)
        {
            // Each of the three colours is set independently; no defaults are derived from the
            // fill.
            WedgeThickness = thickness;
            Orientation = orientation;
            Center = center;
            Radius = radius;
            StartAngle = startAngle;
            EndAngle = endAngle;
            InnerColor = innerColor;
            this.fillColor = fillColor;
            this.drawColor = drawColor;
        }
    }
}
