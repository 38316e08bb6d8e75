/*
 * A line through chart data points. When built, it registers itself as the parent of every
 * non-null point, and it pushes chart type changes down to those points. Highlight, while
 * HighLightLine is on, adds a new polyline over the same points with the given colors and this
 * line's stroke width.
 */
using System.Collections;
using System.Drawing;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources;

namespace Infragistics.UltraChart.Core.Primitives
{
	public class Polyline : PrimitiveShape
	{
		public DataPoint[]	points;
		public float		splineTension=0.0f;
		/// <summary>
		/// Takes its default from a shared constant; while it is false, Highlight adds nothing.
		/// </summary>
		private bool        highLightLine = DefaultConstants.D_LineChartHightLightLines;

		public Polyline	(DataPoint[] points) : base( )
		{
			this.points = points;
			setPolyLineAsParent( );
		}

		public Polyline	(DataPoint[] points, LineStyle style) : base( style )
		{
			this.points = points;
			setPolyLineAsParent( );
		}

		private void setPolyLineAsParent( )
		{
			// Null entries are skipped, but the points array itself must not be null.
			for ( int i = 0 ; i < this.points.Length ; i++ )
				if ( points[i] != null )
					this.points[i].PolylineParent = this;
		}

		public override IList GetPrimitives()
		{
			return this.points;
		}

		public override ChartType Chart
		{
			get
			{
				return base.Chart;
			}
			set
			{
				base.Chart = value;
				if ( points != null )
				{
					int count = points.Length;
					for ( int i = 0 ; i < count ; i++ )
						if ( points[i] != null )
							points[i].Chart = value;
				}
			}
		}

		public bool HighLightLine
		{
			get
			{
				return highLightLine;
			}
			set
			{
				highLightLine = value;
			}
		}

		public override void Highlight(SceneGraph scene, Color outlineColor, Color fillColor)
		{
			if ( this.HighLightLine )
			{
				// Building this over the same array runs setPolyLineAsParent again, so the shared
				// points now name the highlight copy as their parent.
				Polyline highlight = new Polyline( this.points );
				highlight.drawColor = outlineColor;
				highlight.fillColor = fillColor;
				highlight.PE.StrokeWidth = this.PE.StrokeWidth;
				highlight.highLightLine = true;
				scene.Add(highlight);
			}
		}
	}
}
