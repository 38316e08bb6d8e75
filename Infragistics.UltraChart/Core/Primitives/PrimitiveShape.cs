using System.Drawing;
using Infragistics.UltraChart.Core;
using Infragistics.UltraChart.Core.Layers;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core.Primitives
{
	/// <summary>
	/// PrimitiveShape class implements the common functionality of all polygonal derived objects, 
	/// the line style and the fill color for that shape.
	/// </summary>
	public class PrimitiveShape : Primitive
	{
		public LineStyle lineStyle;
		public Color fillColor = Color.Transparent;

		public PrimitiveShape()
		{
			lineStyle = new LineStyle();
		}

		/// <summary>
		/// The given LineStyle is stored as it is, including null; no default is put in its place.
		/// </summary>
		public PrimitiveShape(LineStyle lineStyle)
		{
			this.lineStyle = lineStyle;
		}

		#region Caps
		//
		// Enables hit testing and tooltips for this shape and
		// records the chart type and the layer it belongs to.
		internal virtual void EnableTooltip(Infragistics.UltraChart.Shared.Styles.ChartType chartType, Infragistics.UltraChart.Core.Layers.ILayer refLayer)
		{
			// The flags are ORed in, so caps set earlier are kept.
			this.Caps |= 
				PCaps.HitTest | 
				PCaps.ToolTip;
			this.Chart = chartType;
			this.Layer = refLayer;
		}
		#endregion
	}
}
