/*
 * Sets up a Gantt-style layer without drawing anything itself. Validation always accepts the data,
 * the data filter is limited to its first three columns, and scene filling only maps the X and Y
 * axes onto the layer's outer bounds so other code can convert values to pixels.
 */
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Core.Util;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using System.Drawing.Drawing2D;

namespace Infragistics.UltraChart.Core.Layers
{
	public class GanttLayer : ChartLayer
	{
		protected NullHandling nullHandler = NullHandling.Zero;

		public GanttLayer(IChartComponent component, 
			Infragistics.UltraChart.Core.ChartCore core) : base(component, core)
		{

		}

		public override string GetDataInvalidMessage()
		{

			return SR.GetString("SR_14");
		}

        public override ChartAppearance GetAppearance()
        {
            return component.GetChartAppearance(Resources.Appearance.ChartAppearanceTypes.WaterfallChartAppearance);
        }

		protected override void ValidateDataForChart()
		{			
			dataIsValid = true;
		}

		public override void  FillSceneGraph(SceneGraph scene)
		{
			BarChartAppearance barapp = (BarChartAppearance)GetAppearance();

			IAdvanceAxis xAxis = (IAdvanceAxis)Grid["X"];
			IAdvanceAxis yAxis =(IAdvanceAxis) Grid["Y"];

			// X runs left to right across the bounds, so the axis minimum lands on the left edge.
			xAxis.MapMinimum = outerBounds.Left;
			xAxis.MapMaximum = outerBounds.Right;

			// Y maps its minimum to the bottom and its maximum to the top, because screen Y grows
			// downward; larger values therefore sit higher.
			yAxis.MapMinimum = outerBounds.Bottom;
			yAxis.MapMaximum = outerBounds.Top;
		}

		

		public override void SetupDataFilter()
		{
			base.SetupDataFilter ();
			IChartDataFilter data = (IChartDataFilter)this.data;

			// Without data there is nothing to filter, so no columns are included.
			if (data == null)
			{
				return;
			}
			
			// we use start, end and task columns
			data.IncludeColumn(0 , true);
			data.IncludeColumn(1, true);
			data.IncludeColumn(2, true);
		}
		
	} 
	
}
