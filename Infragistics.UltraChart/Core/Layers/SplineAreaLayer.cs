/*
 * Area layer whose outline is a spline: it reads the spline-area appearance, passes its tension to
 * the inherited area drawing and forces a flat bottom before delegating to it.
 */
#region Using directives


using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;

#endregion Using directives

namespace Infragistics.UltraChart.Core.Layers
{
	public class SplineAreaLayer : AreaLayer
	{
		// Constructors
		#region Constructors

		public SplineAreaLayer(IChartComponent component, ChartCore core) :
			base(component, core) { }

		#endregion Constructors
		// Methods
		#region Methods
		// FillSceneGraph
		#region FillSceneGraph

		public override ChartAppearance GetAppearance()
		{
			return
				component.GetChartAppearance(ChartAppearanceTypes.SplineAreaChart);
		}

		public override string GetDataInvalidMessage()
		{
			// Resource key for the invalid-data message of this chart type.
			return SR.GetString("SR_7");

		}

		public override void FillSceneGraph(SceneGraph scene)
		{
			Infragistics.UltraChart.Resources.Appearance.SplineAreaChartAppearance chartAppearance =
				(Infragistics.UltraChart.Resources.Appearance.SplineAreaChartAppearance)this.GetAppearance();
			// Both values are set on every call just before the inherited fill, so the latest
			// SplineTension from the appearance is the one in effect and flatBottom is always
			// true.
			this.splineTension = chartAppearance.SplineTension;
			this.flatBottom = true;
			base.FillSceneGraph(scene);
		}

		#endregion FillSceneGraph

		#endregion Methods
	} // SplineAreaLayer

}
