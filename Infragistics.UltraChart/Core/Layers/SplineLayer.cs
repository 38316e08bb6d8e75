/*
 * Line layer drawn as a spline: it reads the spline-chart appearance and copies its tension into
 * the inherited splineTension before handing the scene to the line drawing.
 */
#region Using directives


using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Resources.Appearance;

#endregion Using directives

namespace Infragistics.UltraChart.Core.Layers
{
	public class SplineLayer : LineLayer
	{
		// Constructors
		#region Constructors

		public SplineLayer(Infragistics.UltraChart.Resources.IChartComponent component, ChartCore core) :
			base(component, core) { }

		#endregion Constructors

		// Public methods
		#region Public methods

		public override string GetDataInvalidMessage()
		{
			return SR.GetString("SR_14");
		}

		public override ChartAppearance GetAppearance()
		{
			return
				component.GetChartAppearance(ChartAppearanceTypes.SplineChart);
		}

		public override void FillSceneGraph(SceneGraph scene)
		{
			Infragistics.UltraChart.Resources.Appearance.SplineChartAppearance splineApp =
				(Infragistics.UltraChart.Resources.Appearance.SplineChartAppearance)this.GetAppearance();
			// Read again on every fill, so a tension change in the appearance shows on the next
			// redraw.
			this.splineTension = splineApp.SplineTension;
			base.FillSceneGraph(scene);
		}

		#endregion Public methods
	} // SplineLayer
}
