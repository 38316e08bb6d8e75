using System;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core.Layers
{
	/// <summary>
	/// ChartLayer3d is derived from Layer. In this case ChartLayer is extended to be
	/// more capable of handling 3d functionality.
	/// </summary>
	public class ChartLayer3D : ChartLayer
	{
		/// <summary>
		/// Constructor to be used with ChartLayer3D
		/// </summary>
		/// <param name="component">IChartComponent instances to use</param>
		/// <param name="core">ChartCore instance to use</param>
		public ChartLayer3D(IChartComponent component, ChartCore core)
			:base(component, core)
		{}

		/// <summary>
		/// Initalizes an IAdvanceAxis to be used with the specified 3d layer.
		/// </summary>
		/// <param name="axisNum">Axis type to retrieve</param>
		/// <param name="worldMax">Current maximum world value for the axis</param>
		/// <param name="worldMin">Current minimum world value for the axis</param>
		/// <param name="screenMax">Current maximum screen value for the axis</param>
		/// <param name="screenMin">Current minimum screen value for the axis</param>
		/// <returns>An IAdvanceAxis instances</returns>
		protected override IAdvanceAxis InitAdvanceAxis(AxisNumber axisNum, double worldMax, double worldMin, int screenMax, int screenMin)
		{

			IAdvanceAxis aa = null;
			double max;
			double min;
			switch (axisNum)
			{
				case AxisNumber.X_Axis:
					aa = Grid["X"] as IAdvanceAxis;
					break;

				case AxisNumber.Y_Axis:
					aa = Grid["Y"] as IAdvanceAxis;
					break;

				case AxisNumber.Z_Axis:
					aa = Grid["Z"] as IAdvanceAxis;
					break;

				case AxisNumber.X2_Axis:
					aa = Grid["X2"] as IAdvanceAxis;
					break;

				case AxisNumber.Y2_Axis:
					aa = Grid["Y2"] as IAdvanceAxis;
					break;
			}

			try
			{
				switch(aa.RangeType)
				{
					case AxisRangeType.Dynamic:
						aa.Maximum = worldMax;
						aa.Minimum = worldMin;
						break;

					case AxisRangeType.Custom:
						max = Math.Max(aa.RangeMax, worldMax);	//adjust to min/max, incase is not big enough 
						min = Math.Min(aa.RangeMin, worldMin);
						aa.Maximum = max;
						aa.Minimum = min;
						break;
				}

				aa.MapMaximum = screenMax;
				aa.MapMinimum = screenMin;
			}
			catch(System.NullReferenceException) { ;}

			return aa;
		}

		protected override void CalculateInnerBounds()
		{
			base.CalculateInnerBounds();

			//calculate the 3d coord space to work with
			int v = Math.Min(innerBounds.Width, innerBounds.Height);
			volume = new Vector3D(v, v, v);
		}

		/// <summary>
		/// assign the codePath that the chart will run to create its SceneGraph
		/// </summary>
		/// <param name="scene"></param>
		public override void FillSceneGraph(SceneGraph scene)
		{
			base.FillSceneGraph(scene);

			//add a 3d epoch
			Epoch epoch = Epoch.DeviceInit(innerBounds);
			epoch.Path = Path;
			scene.Add(epoch);
		}
	}
}
