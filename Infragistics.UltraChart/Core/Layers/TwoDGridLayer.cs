using System.Reflection;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core.Layers
{
	/// <summary>
	/// This class is the layer which deals with the FillSceneGraph methods for the axis in 2d charts.
	/// </summary>
	public partial class TwoDGridLayer : GridLayer
	{
		#region Data Storage
		//***********************  Data Storage	 ************************************************//

			private StackStyle stackStyle = StackStyle.Overlay;			
			
		
		#endregion	//Data Storage	

		#region Constructors
	//***********************  Constructors	 ************************************************//
		
			/// <summary>
			/// Constructor for the 2d grid layer. It simply calls the base class constructor
			/// </summary>
			public TwoDGridLayer ( IChartComponent component, ChartCore core ) : base(component, core)  {}		

		#endregion	//Constructors	

		#region Properties
	//***********************  Properties	 ************************************************//
		
			/// <summary>
			/// TwoDGridLayer Path property. It is set to each axis a child path (...X, ...X2 ...)
			/// </summary>
			public override string Path 
			{
				get
				{ 
					return base.Path; 
				}
				set
				{ 
					// Set the paths for each axis of the layer
					this.X.Path  = value + ".X";
					this.X2.Path = value + ".X2";
					this.Y.Path  = value + ".Y";
					this.Y2.Path = value + ".Y2";
				
					// Set the path for this layer
					base.Path = value;
				}
			}

			/// <summary>
			/// SetChartType property that overwrites the base's function. Sets the chart type for the X (whether it is numeric, chart type, or etc).
			/// </summary>
			/// <param name="type">The chart type that the data points will be presented in.</param>
			public override void SetChartType(ChartType type)
			{
				base.SetChartType(type);

				// Depending on the chart type, we may need to set up the axes differently.
				switch (this.chartType)
				{
					// for heat map charts, both axes label the item rows and columns.
					case ChartType.HeatMapChart:
						x_axis = new NumericAxis(this.component, this.Core, AxisNumber.X_Axis,LinearAxisType.ItemRowLabeling);
						y_axis = new NumericAxis(this.component, this.Core, AxisNumber.Y_Axis,LinearAxisType.ItemColumnLabeling);
						x2_axis = new NumericAxis(this.component, this.Core, AxisNumber.X2_Axis,LinearAxisType.ItemRowLabeling);
						y2_axis = new NumericAxis(this.component, this.Core, AxisNumber.Y2_Axis,LinearAxisType.ItemColumnLabeling);	
						break;

					case ChartType.ScatterChart:
					case ChartType.BubbleChart:
						x_axis = new NumericAxis(this.component, this.Core, AxisNumber.X_Axis,LinearAxisType.NumericData);
						y_axis = new NumericAxis(this.component, this.Core, AxisNumber.Y_Axis,LinearAxisType.NumericData);
						x2_axis = new NumericAxis(this.component, this.Core, AxisNumber.X2_Axis,LinearAxisType.NumericData);
						y2_axis = new NumericAxis(this.component, this.Core, AxisNumber.Y2_Axis,LinearAxisType.NumericData);	
						break;

					// for bar charts, the y axes carry the set labels and the x axes are numeric
					case ChartType.BarChart:
					case ChartType.StackedBarChart:
						x_axis = new NumericAxis(this.component, this.Core,  AxisNumber.X_Axis,LinearAxisType.NumericData);
						x2_axis = new NumericAxis(this.component, this.Core, AxisNumber.X2_Axis,LinearAxisType.NumericData);
						y2_axis = new SetLabelAxis(this.component, this.Core,  AxisNumber.Y2_Axis,SetLabelAxisType.GroupBySeries);
						y_axis = new SetLabelAxis(this.component, this.Core,  AxisNumber.Y_Axis,SetLabelAxisType.GroupBySeries);
						y_axis.HorzVertLabelOffset = true;
						y2_axis.HorzVertLabelOffset = true;
						break;

					// for the area and line charts, we setup the x to be continuous and y to be numeric.
					case ChartType.AreaChart:
					case ChartType.LineChart:
					case ChartType.SplineChart:
					case ChartType.SplineAreaChart:
						x_axis = new SetLabelAxis(this.component, this.Core, AxisNumber.X_Axis,SetLabelAxisType.ContinuousData);
						x2_axis = new SetLabelAxis(this.component, this.Core, AxisNumber.X2_Axis,SetLabelAxisType.ContinuousData);
						y_axis = new NumericAxis(this.component, this.Core,   AxisNumber.Y_Axis,LinearAxisType.NumericData);
						y2_axis = new NumericAxis(this.component, this.Core,  AxisNumber.Y2_Axis,LinearAxisType.NumericData);
						break;

					case ChartType.ColumnChart:
					case ChartType.StackedColumnChart:
						x_axis = new SetLabelAxis(this.component,this.Core,  AxisNumber.X_Axis,SetLabelAxisType.GroupBySeries);
						x2_axis = new SetLabelAxis(this.component,this.Core,  AxisNumber.X2_Axis,SetLabelAxisType.GroupBySeries);
						y_axis = new NumericAxis(this.component,this.Core,  AxisNumber.Y_Axis,LinearAxisType.NumericData);
						y2_axis = new NumericAxis(this.component,this.Core,  AxisNumber.Y2_Axis,LinearAxisType.NumericData);
						x_axis.HorzVertLabelOffset = true;
						x2_axis.HorzVertLabelOffset = true;
						break;

					// for candlestick charts, we need the x axis to show dates
					case ChartType.CandlestickChart:
						x_axis = new SetLabelAxis(this.component,this.Core, AxisNumber.X_Axis,SetLabelAxisType.DateData);
						x2_axis = new SetLabelAxis(this.component,this.Core, AxisNumber.X2_Axis,SetLabelAxisType.DateData);
						((SetLabelAxis)x_axis).DateDataColumn =  0;
						((SetLabelAxis)x_axis).itemLabelFormat = "<ITEM_LABEL:MM-dd-yy>";
						((SetLabelAxis)x2_axis).DateDataColumn =  0;
						((SetLabelAxis)x2_axis).itemLabelFormat = "<ITEM_LABEL:MM-dd-yy>";
						y_axis = new NumericAxis(this.component,this.Core,  AxisNumber.Y_Axis,LinearAxisType.NumericData);
						y2_axis = new NumericAxis(this.component,this.Core,  AxisNumber.Y2_Axis,LinearAxisType.NumericData);
						break;

					// for column-line charts, the first x axis groups the columns and the second is continuous for the lines
					case ChartType.ColumnLineChart:
						x_axis = new SetLabelAxis(this.component, this.Core, AxisNumber.X_Axis,SetLabelAxisType.GroupBySeries);
						x2_axis = new SetLabelAxis(this.component, this.Core, AxisNumber.X2_Axis,SetLabelAxisType.ContinuousData);						
						y_axis = new NumericAxis(this.component, this.Core,  AxisNumber.Y_Axis,LinearAxisType.NumericData);
						y2_axis = new NumericAxis(this.component, this.Core,  AxisNumber.Y2_Axis,LinearAxisType.NumericData);
						x_axis.HorzVertLabelOffset = true;
						break;

					// for scatter-line charts - first axis to be numeric, second to be continuous 
					case ChartType.ScatterLineChart:
						x_axis = new NumericAxis(this.component, this.Core, AxisNumber.X_Axis,LinearAxisType.NumericData);
						x2_axis = new SetLabelAxis(this.component, this.Core, AxisNumber.X2_Axis,SetLabelAxisType.ContinuousData);						
						y_axis = new NumericAxis(this.component, this.Core, AxisNumber.Y_Axis,LinearAxisType.NumericData);
						y2_axis = new NumericAxis(this.component, this.Core, AxisNumber.Y2_Axis,LinearAxisType.NumericData);
						break;

					// for time scale charts, we need the x axis to be a time axis
					case ChartType.TimeScaleChart:
					case ChartType.TimeScaleLineChart:
						x_axis = new TimeAxis(this.component,this.Core, AxisNumber.X_Axis);
						x2_axis = new TimeAxis(this.component,this.Core, AxisNumber.X2_Axis);
						y_axis = new NumericAxis(this.component, this.Core, AxisNumber.Y_Axis,LinearAxisType.NumericData);
						y2_axis = new NumericAxis(this.component, this.Core, AxisNumber.Y2_Axis,LinearAxisType.NumericData);
						break;
				}

				// by default, setup the X2 axis as docked top and the Y2 axis as docked right
				x2_axis.addStyle(AxisStyle.DockingStyleTop);
				y2_axis.addStyle(AxisStyle.DockingStyleRight);

				// if heat map chart, make sure line does not appear - 
				// by default, make the lines appear around the axes
				if (chartType == ChartType.HeatMapChart)
				{
					x_axis.lineVisible = false;
					y_axis.lineVisible = false;
					y2_axis.lineVisible = false;
					x2_axis.lineVisible = false;
					}
				else
				{
					x_axis.lineVisible = true;
					y_axis.lineVisible = true;
					y2_axis.lineVisible = true;
					x2_axis.lineVisible = true;
					}

				// for scatter and bubble charts, remove secondary axis lines
				if ((chartType == ChartType.ScatterChart) || (chartType == ChartType.BubbleChart))
				{
					y2_axis.lineVisible = false;
					x2_axis.lineVisible = false;
				}

				// standard orientations
				x_axis.addStyle(AxisStyle.OrientationHorizontal);
				y_axis.addStyle(AxisStyle.OrientationVertical);

				// we reverse the orientations of x2 and y2, since they lie perpendicular
				if ( (chartType == ChartType.BarChart) || (chartType == ChartType.StackedBarChart) )
				{
					y2_axis.addStyle(AxisStyle.OrientationVertical);
					x2_axis.addStyle(AxisStyle.OrientationHorizontal);
					x2_axis.addStyle(AxisStyle.DockingStyleTop);
					y2_axis.addStyle(AxisStyle.DockingStyleRight);
				}
				else
				{
					y2_axis.addStyle(AxisStyle.OrientationVertical);
					x2_axis.addStyle(AxisStyle.OrientationHorizontal);
				}


				// connect the world coordinate systems - to the abstract coordinates and labels
				this.Grid["X"] = x_axis;
				this.Grid["Y"] = y_axis;
				this.Grid["X2"] = x2_axis;
				this.Grid["Y2"] = y2_axis;

				// set the default label format of the axis for the new chart type.
				this.ResetAxisLabelFormat();

				//by default, set the group label's orientation to be similar to the item label's orientation
				x_axis.GroupLabelStyle.Orientation = ChartAxisFormatSource.GroupLabelOrientation(this.chartType, AxisNumber.X_Axis);
				y_axis.GroupLabelStyle.Orientation = ChartAxisFormatSource.GroupLabelOrientation(this.chartType, AxisNumber.Y_Axis);
				x2_axis.GroupLabelStyle.Orientation = ChartAxisFormatSource.GroupLabelOrientation(this.chartType, AxisNumber.X_Axis);
				y2_axis.GroupLabelStyle.Orientation = ChartAxisFormatSource.GroupLabelOrientation(this.chartType, AxisNumber.X2_Axis);
			}

			/// <summary>
			/// The setStripLineAttributes method of TwoDGridLayer class.
			/// </summary>
			private void setStripLineAttributes()
			{
				// get axis appearance for X-axis
				AxisAppearance xChartAppearance = (AxisAppearance) component.GetChartAppearance(ChartAppearanceTypes.PrimaryXAxis);
				if (xChartAppearance != null)
				{
					if (xChartAppearance.StripLines.Visible == true)
						x_axis.addStyle(AxisStyle.StripLineVisible);
					else
						x_axis.removeStyle(AxisStyle.StripLineVisible);
				}
		
				// get axis appearance for Y-axis
				AxisAppearance yChartAppearance = (AxisAppearance) component.GetChartAppearance(ChartAppearanceTypes.PrimaryYAxis);
				if (yChartAppearance != null)
				{
					// set style for striplines, if thats what the appearance wants
					if (yChartAppearance.StripLines.Visible == true)
						y_axis.addStyle(AxisStyle.StripLineVisible);
					else
						y_axis.removeStyle(AxisStyle.StripLineVisible);
				}
			}

			/// <summary>
			/// This method resets the label format to use based on the current appearance settings + the current chart type.
			/// </summary>
			public void ResetAxisLabelFormat()
			{
				if (this.chartType == ChartType.PieChart)
					return;

				// X axis
				AxisAppearance xChartAppearance = (AxisAppearance) component.GetChartAppearance(ChartAppearanceTypes.PrimaryXAxis);
				ChartAxisFormatSource axisFormatter = new ChartAxisFormatSource();
				if (xChartAppearance != null)
				{
					xChartAppearance.SetNoUpdate(true);
					xChartAppearance.Labels.ItemFormatString = axisFormatter[this.chartType, AxisNumber.X_Axis];
					xChartAppearance.Labels.SeriesFormatString = this.x_axis.seriesLabelFormat;

					// for candlestick charts, use the date label format of the axis
					if (this.chartType == ChartType.CandlestickChart)
					{
						xChartAppearance.Labels.ItemFormatString = x_axis.itemLabelFormat;
					}

					xChartAppearance.SetNoUpdate(false);
				}

				// X2 axis
				xChartAppearance = (AxisAppearance) component.GetChartAppearance(ChartAppearanceTypes.SecondaryXAxis);
				if (xChartAppearance != null)
				{
					xChartAppearance.SetNoUpdate(true);
					xChartAppearance.Labels.ItemFormatString = axisFormatter[this.chartType, AxisNumber.X2_Axis];
					xChartAppearance.Labels.SeriesFormatString = this.x2_axis.seriesLabelFormat;

					// for candlestick charts, use the date label format of the axis
					if (this.chartType == ChartType.CandlestickChart)
					{
						xChartAppearance.Labels.ItemFormatString = x2_axis.itemLabelFormat;
					}

					xChartAppearance.SetNoUpdate(false);
				}

				// Y axis
				AxisAppearance yChartAppearance = (AxisAppearance) component.GetChartAppearance(ChartAppearanceTypes.PrimaryYAxis);
				if (yChartAppearance != null)
				{
					yChartAppearance.SetNoUpdate(true);
					yChartAppearance.Labels.ItemFormatString = axisFormatter[this.chartType, AxisNumber.Y_Axis];
					yChartAppearance.Labels.SeriesFormatString = this.y_axis.seriesLabelFormat;
					yChartAppearance.SetNoUpdate(false);
				}

				// Y2 axis
				yChartAppearance = (AxisAppearance) component.GetChartAppearance(ChartAppearanceTypes.SecondaryYAxis);
				if (yChartAppearance != null)
				{
					yChartAppearance.SetNoUpdate(true);
					yChartAppearance.Labels.ItemFormatString = axisFormatter[this.chartType, AxisNumber.Y2_Axis];
					yChartAppearance.Labels.SeriesFormatString = this.y2_axis.seriesLabelFormat;
					yChartAppearance.SetNoUpdate(false);
				}
			}
			
			/// <summary>
			/// Determines if this is a stackable chart, depending on the type.
			/// </summary>
			/// <returns></returns>
			private bool IsToBeStacked()
			{
				bool Result;

				if (this.chartType == ChartType.StackedAreaChart || 
					this.chartType == ChartType.StackedLineChart ||
					this.chartType == ChartType.StackedColumnChart ||
					this.chartType == ChartType.StackedBarChart)
				{
					Result = true;

					StackAppearance sAppearance = (StackAppearance)this.component.GetChartAppearance(ChartAppearanceTypes.Stacked);
					this.stackStyle = sAppearance.StackStyle;
				}
				else
				{
					Result = false;
				}

				return Result;
			}

			private NullHandling GetNullHandling()
			{
				ChartAppearance appearance = ChartCore.GetChartLayer().GetAppearance();
				
				PropertyInfo pi = appearance.GetType().GetProperty("NullHandling");
				if ( pi != null )
				{
					object val = pi.GetValue(appearance,null);
					if ( val != null && val is NullHandling )
						return (NullHandling)val;	

				}

				return NullHandling.DontPlot;
			}

		#endregion	//Properties	
		
		#region Methods
	//***********************  Methods	 ************************************************//
		
			/// <summary>
			/// Fills the scene graph unless HitTesting is turned off.
			/// </summary>
			/// <param name="scene">The scene to fill.</param>
			public override void FillSceneGraph(SceneGraph scene)
			{
				this.FillSceneGraph(scene, true, true);
			}


			private void InflateAxisMinMax(Axis axis, double inflation)
			{
				// get axis appearance for the axis
				AxisAppearance axisAppearance = axis.GetAppearance() as AxisAppearance;
				if ( axisAppearance != null )
				{ 
					// Logarithmic axes do not get inflated
					if ( axisAppearance.NumericAxisType == NumericAxisType.Logarithmic )
					{
						return;
					}

					axis.Minimum = (double)axis.Minimum - inflation;
					axis.Maximum = (double)axis.Maximum + inflation;
				}
			}

		private void setMinMaxIntoMultipleTypeChart()
		{
			if (this.optionalDataArray != null)
			{
				if (this.optionalDataArray[0] != null)
				{
					this.x_axis.dataMin = this.optionalDataArray[0].GetDataMin();
					this.x_axis.dataMax = this.optionalDataArray[0].GetDataMax();
					this.y_axis.dataMin = this.optionalDataArray[0].GetDataMin();
					this.y_axis.dataMax = this.optionalDataArray[0].GetDataMax();
				}
				else
				{
					this.x_axis.dataMin = this.data.GetDataMin();
					this.x_axis.dataMax = this.data.GetDataMax();
					this.y_axis.dataMin = this.data.GetDataMin();
					this.y_axis.dataMax = this.data.GetDataMax();
				}
				if (this.optionalDataArray[1] != null)
				{
					this.x2_axis.dataMin = this.optionalDataArray[1].GetDataMin();
					this.x2_axis.dataMax = this.optionalDataArray[1].GetDataMax();
					this.y2_axis.dataMin = this.optionalDataArray[1].GetDataMin();
					this.y2_axis.dataMax = this.optionalDataArray[1].GetDataMax();
				}
				else
				{
					this.x2_axis.dataMin = this.data.GetDataMin();
					this.x2_axis.dataMax = this.data.GetDataMax();
					this.y2_axis.dataMin = this.data.GetDataMin();
					this.y2_axis.dataMax = this.data.GetDataMax();
				}
			}
		}

		private void setDataIntoColumnLineChart()
		{
			if ( this.optionalDataArray != null )
			{
				if (this.optionalDataArray[0] != null)
				{
					this.x_axis.SetData(this.optionalDataArray[0]);
					this.y_axis.SetData(this.optionalDataArray[0]);
				}
				else
				{
					this.x_axis.SetData(this.data);
					this.y_axis.SetData(this.data);
				}
				if (this.optionalDataArray[1] != null)
				{
					this.x2_axis.SetData(this.optionalDataArray[1]);
					this.y2_axis.SetData(this.optionalDataArray[1]);
				}
				else
				{
					this.x2_axis.SetData(this.data);
					this.y2_axis.SetData(this.data);
				}
						
				ColumnLineChartAppearance chart_appearance = (ColumnLineChartAppearance) component.GetChartAppearance(ChartAppearanceTypes.ColumnLineChart);

				DataAppearance dataAppearance = (DataAppearance)this.ChartComponent.GetChartAppearance(ChartAppearanceTypes.Data);

				DataAppearance columnDataAppearance = 
					chart_appearance.ColumnData.DataSource != null ||
					(chart_appearance.ColumnData.excludedColumns != null && chart_appearance.ColumnData.excludedColumns.Count > 0) ?
					chart_appearance.ColumnData : dataAppearance;

				DataAppearance lineDataAppearance = 
					chart_appearance.LineData.DataSource != null ||
					(chart_appearance.LineData.excludedColumns != null && chart_appearance.LineData.excludedColumns.Count > 0) ?
					chart_appearance.LineData : dataAppearance;				

				// setup the data into the x-axis
				this.x_axis.SetupDataFilter(columnDataAppearance);
				this.x2_axis.SetupDataFilter(lineDataAppearance);
			}
		}

		private void setDataIntoScatterLineChart()
		{
			this.setDataIntoColumnLineChart();
		}

		#endregion	//Methods	
	}
}
