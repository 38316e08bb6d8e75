namespace Infragistics.UltraChart.Core.Primitives
{
	using System.Drawing;
	using System.Drawing.Drawing2D;

    /// <summary>
    /// Primitive representing a sphere.
    /// </summary>
	public class Sphere : PrimitiveShape
	{
		/// <summary>
    /// Position of the center of the sphere in 3d-space.
    /// </summary>
		public Vector3D pos;
		/// <summary>
    /// Radius of the sphere in pixels
    /// </summary>
		public float radius;
		
		/// <summary>
		/// Defaults: radius 2, black outline, and Color.Empty as the fill.
		/// </summary>
		public Sphere()
		{
			pos = new Vector3D();			
			radius = 2.0f;
			drawColor = Color.Black;
			fillColor = Color.Empty;
		}
		
		public Sphere(Vector3D pos)
		{
			this.pos = pos;			
			radius = 2.0f;			
			drawColor = Color.Black;
			fillColor = Color.Empty;
		}
		
		public Sphere(Vector3D pos, float radius)
		{
			this.pos = pos;			
			this.radius = radius;
			drawColor = Color.Black;
			fillColor = Color.Empty;
		}

		public Sphere(Vector3D pos, float radius, Color fillColor)
		{
			this.pos = pos;
			this.radius = radius;
			this.drawColor = drawColor;
			this.fillColor = fillColor;
		}


		/// <summary>
		/// The fill colour comes before the outline colour in the argument list.
		/// </summary>
		public Sphere(Vector3D pos, float radius, Color fillColor, Color drawColor)
		{
			this.pos = pos;
			this.radius = radius;
			this.drawColor = drawColor;
			this.fillColor = fillColor;
		}
	}
}
