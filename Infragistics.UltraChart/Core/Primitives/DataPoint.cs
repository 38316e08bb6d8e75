namespace Infragistics.UltraChart.Core.Primitives
{
	using System.Drawing;
	using System.Drawing.Drawing2D;

   /// <summary>
   /// Primitive representing a point in 2d space that is part of a polyline.
   /// </summary>
	public class DataPoint : Primitive
	{
		/// <summary>
		/// Position of the data point.
		/// </summary>
		public Point point;
		private Polyline polyLineParent = null;
		/// <summary>
		/// Radius of the hit test rectangle.
		/// </summary>
		public int hitTestRadius = 4;	
		
		/// <summary>
		/// Creates a data point at the specified position.
		/// </summary>
		/// <param name="p">Position of the data point.</param>
		public DataPoint(Point p)
		{
			point = p;
		}

		public DataPoint(int x, int y) : this(new Point(x, y)) {}

		public DataPoint() {}

      /// <summary>
      /// Gets or sets the polyline that this point belongs to.
      /// </summary>
		public Polyline PolylineParent
		{
			get
			{
				return this.polyLineParent;
			}
			set
			{
				this.polyLineParent = value;
			}	
		}

		/// <summary>
		/// Checks whether or not the point falls within point's rectangle region.
		/// </summary>
		/// <param name="point">The point to check.</param>
		public override bool HitTest(Point point)
		{						
			return
				((this.Caps & PCaps.HitTest) > 0) &&
				InsideRectangle(new Rectangle(this.point.X-this.hitTestRadius,
				this.point.Y-this.hitTestRadius,
				this.hitTestRadius+this.hitTestRadius,
				this.hitTestRadius+this.hitTestRadius),point);
		}

		/// <summary>
		/// Highlights the point.
		/// </summary>
		public override void Highlight(SceneGraph scene, Color outlineColor, Color fillColor)
		{
			Ellipse e = new Ellipse(point, 10);
			e.fillColor = Color.Transparent;
			e.drawColor = outlineColor;
			e.PE.StrokeWidth = 3;
			e.Path = Path;
			scene.Add (e);
			if (this.polyLineParent!=null && this.polyLineParent.HighLightLine)
			{
				this.polyLineParent.Highlight(scene, outlineColor, fillColor);
			}
		}

	}
}
