using System;
using Infragistics.UltraChart.Core.ColorModel;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources;

namespace Infragistics.UltraChart.Core.Layers
{
	/// <summary>
	/// A basic layer try conveyed the display of charting data in a coordinate system.  For example, the bar chart would be
	/// a type a Chart Layer.  Derived from Layer.
	/// </summary>
	public abstract class ChartLayer : Layer
	{
		/// <summary>
		/// If true the chart data should be displayed in a stacked format.
		/// </summary>
		private bool stacked = false;

		/// <summary>
		/// Custructor used for ChartLayer.
		/// 
		/// </summary>
		/// <param name="component"></param>
		/// <param name="core"></param>
		public ChartLayer(IChartComponent component, ChartCore core)
			:base(component, core)
		{
			if(core != null)
				LayerID = ((int)core.ChartType).ToString("D2");
		}

		/// <summary>
		/// assign a color model to this chart. The chart will
		/// use this model to figure out what colors any particular
		/// element should be.
		/// </summary>
		/// <param name="clrMdl"></param>
		public void SetColorModel(IColorModel clrMdl)
		{
			colorModel = clrMdl;
		}

		/// <summary>
		/// Retrieves the ColorModel to use with the Chart Layer.
		/// </summary>
		/// <returns>IColorModel used by the Chart Layer</returns>
		public IColorModel GetColorModel()
		{
			return colorModel;
		}

		/// <summary>
		/// Stacked property for the chart layer.
		/// If the value is true the chart mige display in a stacked format.
		/// </summary>
		public bool Stacked
		{
			get{return stacked;}
			set{stacked = value;}
		}

		/// <summary>
		/// Initalizes an IAdvanceAxis to be used with the specified layer.
		/// </summary>
		/// <param name="axisNum">Axis type to retrieve</param>
		/// <param name="worldMax">Current maximum world value for the axis</param>
		/// <param name="worldMin">Current minimum world value for the axis</param>
		/// <param name="screenMax">Current maximum screen value for the axis</param>
		/// <param name="screenMin">Current minimum screen value for the axis</param>
		/// <returns>An Array of AdvanceAxis instances</returns>
		protected virtual IAdvanceAxis InitAdvanceAxis(AxisNumber axisNum, double worldMax, double worldMin, int screenMax, int screenMin)
		{
			IAdvanceAxis aa = null;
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
						aa.Maximum = aa.RangeMax;
						aa.Minimum = aa.RangeMin;
						break;
				}

				aa.MapMaximum = screenMax;
				aa.MapMinimum = screenMin;
			}
			catch(System.NullReferenceException) { ;}

			return aa;
		}

		/// <summary>
		/// calculate the axis's zero line.
		/// </summary>
		/// <returns></returns>
		protected virtual double CalculateZeroLine()
		{
			double zero = 0;

			double dataMin = (double)data.GetDataMin();
			double dataMax = (double)data.GetDataMax();

			if(dataMax < 0)
				zero = dataMax;
			else if(dataMin > 0)
				zero = dataMin;

			return zero;
		}

		/// <summary>
		/// Assigns the data to be represented in the ChartLayer.
		/// </summary>
		/// <param name="data">ChartData instance to us</param>
		public override void SetData(IChartData data)
		{
			base.SetData (data);

			if(data is ChartDataFilter)
				SetupDataFilter();
		}

		/// <summary>
		/// Adds sceneGraph settings relevant to this object to the SceneGraph.
		/// </summary>
		/// <param name="scene">The SceneGraph instance to use</param>
		public override void FillSceneGraph(SceneGraph scene)
		{
			base.FillSceneGraph (scene);
		}

		/// <summary>
		/// Validates the data for the particular layer.
		/// </summary>
		protected override void ValidateDataForChart()
		{
			if(data.GetColumnCount() < 1 || data.GetRowCount() < 1)
			{
				dataIsValid = false;
				return;
			}
			
			dataIsValid = true;
		}

		/// <summary>
		/// Allows protected access to the ValidateDataForChart() method.
		/// Returns true if the data is valid for the current chart type.
		/// </summary>
		/// <returns></returns>
		public bool IsDataValidForChart()
		{
			if(data is ChartDemoData)
				return true;
			else
			{
				ValidateDataForChart();
				return dataIsValid;
			}
		}

		/// <summary>
		/// Retrieves the message for when the datat is bad.
		/// </summary>
		/// <returns>String that contains the aproperiat message</returns>
		public override string GetDataInvalidMessage()
		{
			return SR.GetString("SR_11");
		}
	}
}
