/*
 * A filled shape that can carry chart data points, screen points or both. GetPrimitives exposes
 * the data points, while hit testing uses the screen points. Highlight adds to the scene a copy
 * that shares the same arrays and path, with new colors and a stroke width of 3.
 */
using System.Drawing;
using Infragistics.UltraChart.Shared.Styles;
using System.Drawing.Drawing2D;
using System.Collections;
using Infragistics.UltraChart.Resources;


namespace Infragistics.UltraChart.Core.Primitives
{
	public class Polygon : PrimitiveShape
	{
		public DataPoint[]   DataPoints = null;
		public Point[]       Points     = null;
		public float		 splineTension=0.0f;
		public bool			flatBottom=false;


		public Polygon(DataPoint[] points) : base()
		{
			DataPoints = points;
		}

		public Polygon(Point[] points) : base()
		{
			Points = points;
		}

		public Polygon(DataPoint[] points, LineStyle style) : base(style)
		{
			DataPoints = points;
		}

		public Polygon(Point[] points, LineStyle style) : base(style)
		{
			Points = points;
		}

		public override IList GetPrimitives()
		{
			return DataPoints;
		}

		public override bool HitTest(Point point)
		{
			// Hits only when value selection is set in Caps and screen points exist. The winding
			// fill mode counts a point inside any overlapping or self-crossing loop as inside.
			if ((Caps & SelectionCaps.ValueSelect) > 0 && Points != null)
			{
				GraphicsPath path = new GraphicsPath();
				path.FillMode = FillMode.Winding;
				path.AddPolygon(Points);
				return path.IsVisible(point);
			}
			else
				return false;
		}

        public override void  Highlight(SceneGraph scene, Color outlineColor, Color fillColor)
        {
			Polygon polygon=new Polygon(this.DataPoints);

			// The data-point constructor leaves Points null, so the screen points are copied over
			// by hand.
			polygon.Points=this.Points;
			polygon.fillColor=fillColor;
			polygon.drawColor=outlineColor;
			polygon.PE.StrokeWidth=3;

			polygon.Path=this.Path;

            scene.Add(polygon);
        }
    }
}
