/*
 * Builds the scene primitives for a 3-D bar chart, one Box3D per data cell, with each bar's length
 * running along the x component of the chart volume. FillSceneGraph takes the stacked path when
 * the layer is stacked and the plain path otherwise. Both paths call the base FillSceneGraph
 * first, read appearance settings, and then add boxes to the scene. The stacked path keeps a
 * running total across each row's columns and draws each segment from the previous total to the
 * new one, rescaling every row when full-stacked. The plain path maps each value through advance
 * axes and clips boxes to the axis windows.
 */
using System;
using System.Data;
using System.Collections;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;
using System.Text;

namespace Infragistics.UltraChart.Core.Layers
{
	/// <summary>
	/// Produces a 3-dimensional Bar Chart.
	/// </summary>
	public class Bar3DLayer : ChartLayer3D
	{
		#region Class Data
		/// <summary>
		/// Read from the stacked appearance at the start of each stacked fill; the range selection
		/// and full-stack scaling below branch on it.
		/// </summary>
		private Infragistics.UltraChart.Shared.Styles.StackStyle stackStyle;
		/// <summary>
		/// Overwritten from the bar appearance on each plain fill; decides whether a null cell is
		/// skipped or drawn as zero.
		/// </summary>
		private Infragistics.UltraChart.Shared.Styles.NullHandling nullHandler = NullHandling.Zero;
		/// <summary>
		/// constructor
		/// </summary>
		public Bar3DLayer(IChartComponent component, ChartCore core) : base(component, core)
		{			
		}
		#endregion

		#region Method Overrides
		/// <summary>
		/// Returns Type of appearance for chart layer.
		/// </summary>
        public override ChartAppearance GetAppearance()
		{
			return component.GetChartAppearance(ChartAppearanceTypes.BarChart3D);
		}
		/// <summary>
		/// Checks whether the data can be drawn by this chart.
		/// </summary>
		protected override void ValidateDataForChart()
		{
			base.ValidateDataForChart ();
			BarChart3DAppearance apply = (BarChart3DAppearance)component.GetChartAppearance(ChartAppearanceTypes.BarChart3D);
			// A stacked chart is rejected when its data holds both negative and positive values,
			// because the stacked fill only emits boxes when all data is non-negative or all is
			// non-positive.
			double min = data.GetDataMin();
			double max = data.GetDataMax();

			// if stacked with negative
			if (Stacked && min < 0 && max > 0)
				dataIsValid = false;
		}
		public override string GetDataInvalidMessage()
		{
			BarChart3DAppearance apply = (BarChart3DAppearance)component.GetChartAppearance(ChartAppearanceTypes.BarChart3D);
			if (Stacked)
				return SR.GetString("SR_34");
			return SR.GetString("SR_1");
		}
		/// <summary>
		/// Adds the chart's primitives to the scene graph.
		/// </summary>
		public override void FillSceneGraph(SceneGraph scene)
		{
			if (this.Stacked)
				FillSceneGraphStacked(scene);
			else
				FillSceneGraphRegularAdvance(scene);
		}
		#endregion

		#region FilScene

		/// <summary>
		/// Draws stacked bars. For each row it walks the columns with a running total and emits a
		/// box from the previous total to the new one along x. Every mapping call here passes
		/// maxValueStacked as the start of the value range and minValueStacked as its end, so the
		/// first holds the low end and the second the high end.
		/// </summary>
		private void FillSceneGraphStacked(SceneGraph scene)
		{			
			base.FillSceneGraph(scene);
			BarChart3DAppearance apply = (BarChart3DAppearance)this.GetAppearance();
			StackAppearance stackApply = (StackAppearance)component.GetChartAppearance(ChartAppearanceTypes.Stacked);
			// Must be set before the range selection below.
			stackStyle = stackApply.StackStyle;
			
			// data limits
			DataAppearance dataApply = (DataAppearance)component.GetChartAppearance(ChartAppearanceTypes.Data);
			double min_limit = dataApply.MinValue;
			double max_limit = dataApply.MaxValue;
			bool use_limits = dataApply.UseMinMax;
			float value = 0;
			float previous = 0;
			int rows = data.GetRowCount();
			int dataItems = 1;
            
			// Default range: from the data minimum up to the largest stacked series total.
			double maxValueStacked = data.GetDataMin();
			double minValueStacked = ColumnLayer.getStackedMaxSeries(data);
			// For all-positive stacked data without zero alignment, the range starts at the
			// smallest stacked total instead of the data minimum.
			if (data.GetDataMax() > 0 && this.stackStyle == StackStyle.Stacked && data.GetDataMax() >= 0 )
			{
				if (! (( ChartDataFilter ) data).GetZeroAlignment())
				{
					maxValueStacked = ColumnLayer.getStackedMinSeries(data);
				}
			}
			else if (this.stackStyle == StackStyle.Stacked)
			{
				// For stacked data with no positive values, zero alignment ends the range at the
				// data maximum; otherwise the end comes from getStackedMaxNegativeSeries. Both
				// cases start the range at the most negative stacked total.
				if (( (ChartDataFilter)data ).GetZeroAlignment())
				{
					minValueStacked =  data.GetDataMax();
					maxValueStacked = ColumnLayer.getStackedMinNegativeSeries(data);
				}
				else
				{
					minValueStacked = ColumnLayer.getStackedMaxNegativeSeries(data);
					maxValueStacked = ColumnLayer.getStackedMinNegativeSeries(data);
				}
			}
			else if (this.stackStyle == StackStyle.FullStacked && data.GetDataMax() <= 0 && data.GetDataMin() <= 0 )
			{
				// Full-stacked data with no positive values uses the same range as zero-aligned
				// negative stacks.
				minValueStacked = 	data.GetDataMax();
				maxValueStacked = ColumnLayer.getStackedMinNegativeSeries(data);
			}
			int r = data.GetRowCount();
			int c = data.GetColumnCount();
            // dataItemWidth is computed for one item against volume.z and becomes each box's
            // thickness along y; dataSeriesStart is computed for all rows against volume.y and
            // becomes its extent along z.
            double dataItemWidth = Axis.setDataItemWidth(dataItems, dataItems, apply.BarSpacing, apply.BarSpacing, (int)volume.z);
            double dataSeriesStart = Axis.setDataItemWidth(rows, rows, apply.BarSpacing, apply.BarSpacing, (int)volume.y);
			
			// Holds one row's boxes until that row is finished, then is emptied for the next row.
			ArrayList toSort = new ArrayList();
			for (int row=0; row<r; row++)
			{
				//If the StackStyle is FullStacked, calculate the maximum value of all the data items
				//in the row.  Stack all the values and convert them to percentages using the
				//max.
				previous = 0;
				value = 0;
				// Stays 1 unless full-stacked, so totals are drawn unscaled.
				double percentageAdjustment = 1;
				if (this.stackStyle == StackStyle.FullStacked)
				{
					float rowTotal = ColumnLayer.getStackedValueForColumnSeries(data, row);
					// Each row is scaled so its total reaches the non-zero bound: a bound of 100
					// and a row total of 50 give a factor of 2, so the row's last segment ends at
					// 100. A zero row total keeps the factor at 1, which avoids dividing by zero.
					// The opposite bound is forced to 0 so the range runs from zero.
					if (minValueStacked > 0)
					{
						maxValueStacked = 0;
						percentageAdjustment = rowTotal == 0 ? 1 : minValueStacked / rowTotal;
					}
					else
					{
						minValueStacked = 0;
						percentageAdjustment = rowTotal == 0 ? 1 : ColumnLayer.getStackedMinNegativeSeries(data) / rowTotal;
					}
				}

				

				for (int column=0; column<c; column++)
				{
					// previous is the running total before this column and value the total after
					// it, so each box covers only this column's share of the stack.
					previous = value;
					value = (float)data.GetValue(row,column) + value;

					float p1x = (float)Axis.dataToDoubleLinear(maxValueStacked, minValueStacked, 0.0f, volume.y, (previous*percentageAdjustment));

					// When the range starts above zero, a segment beginning below the start is
					// clipped to begin at it; for example, a start of 20 and a previous total of
					// 10 give a box beginning at 20. When the range ends below zero, the segment
					// is clipped at the end instead.
					if ( maxValueStacked > 0) 
					{
						double v = previous;
						if (previous < maxValueStacked)
						{
							v = maxValueStacked;
						}
						p1x = (float)Axis.dataToDoubleLinear((double)maxValueStacked, (double)minValueStacked, 0.0f, volume.y, v*percentageAdjustment);
					}
					else if (minValueStacked < 0)
					{
						double v = previous;
						if (previous > minValueStacked)
						{
							v = minValueStacked;
						}
						p1x = (float)Axis.dataToDoubleLinear((double)maxValueStacked, (double)minValueStacked, 0.0f, volume.y, v*percentageAdjustment);
					}



					// Every box starts at the same y position, 0 mapped into the column range,
					// while each row is offset along z by its index.
					float p1y = (float)Axis.dataToDoubleLinear((double)0.0, (double)data.GetColumnCount(), -volume.y/2, volume.y/2, (double)0.0);
					float p1z = (float)Axis.dataToDoubleLinear(0.0, (double)data.GetRowCount(), -volume.z/2, volume.z/2, row);
					float p2x = (float)Axis.dataToDoubleLinear(maxValueStacked, minValueStacked, 0.0, volume.y, value * percentageAdjustment);
					if (minValueStacked < 0)
						p2x = (float)Axis.dataToDoubleLinear(maxValueStacked, minValueStacked, 0.0, volume.y, value * percentageAdjustment);
					float p2y = (float)Axis.dataToDoubleLinear((double)0.0, (double)data.GetColumnCount(), -volume.y/2, volume.y/2, (double)0.0) + (float) dataItemWidth;
					float p2z = (float)Axis.dataToDoubleLinear(0.0, (double)data.GetRowCount(), -volume.z/2, volume.z/2, row) + (float) dataSeriesStart;

					// Only all-non-negative data reaches this branch, and only segments whose
					// running total passes the range start are kept.
					if (value > maxValueStacked && data.GetDataMin() >= 0)
					{
						Box3D rect = new Box3D(new Vector3D(p1x, p1y, p1z), new Vector3D(p2x, p2y, p2z), colorModel.getFillColor(column, row, value), colorModel.getOutlineColor(column, row, value));
						rect.Layer = this;
						rect.Column = column;
						rect.Row = row;
						rect.Chart = ChartType.StackBar3D;
						rect.Value = value;
						rect.Caps = UltraChart.Core.Primitives.PCaps.Both;
						rect.Path = this.Path;
						toSort.Add(rect);
					}
					else if (value < minValueStacked && data.GetDataMax() <= 0)
					{
						// For all-non-positive data, the x corners are swapped relative to the
						// positive case.
						Box3D rect = new Box3D(new Vector3D(p2x, p1y, p1z), new Vector3D(p1x, p2y, p2z), colorModel.getFillColor(column, row, value), colorModel.getOutlineColor(column, row, value));
						rect.Column = column;
						rect.Row = row;
						rect.Chart = ChartType.StackBar3D;
						rect.Value = value;
						rect.Layer = this;
						rect.Caps = PCaps.Both;
						rect.Path = this.Path;
						toSort.Add(rect);
					}
				}
				
				// With limits on, the test uses value, which now holds the row's final running
				// total, so either every box of the row is added or none is.
				IEnumerator enumerator = toSort.GetEnumerator();
				if (use_limits)
				{
					while(enumerator.MoveNext())
					{
						if (min_limit <= value && max_limit >= value)
							scene.Add((Box3D)enumerator.Current);
					}
				}
				else
				{
					while(enumerator.MoveNext())
					{
						scene.Add((Box3D)enumerator.Current);
					}
				}
				
				toSort.Clear();
			}
		}
			
		/// <summary>
		/// Draws one box per cell spanning from the zero line to the value along x, with columns
		/// placed along y and rows along z.
		/// </summary>
		private void FillSceneGraphRegularAdvance(SceneGraph scene)
		{		
			base.FillSceneGraph(scene);

			DataAppearance dataApply = (DataAppearance)component.GetChartAppearance(ChartAppearanceTypes.Data);
			double min_limit = dataApply.MinValue;
			double max_limit = dataApply.MaxValue;
			bool use_limits = dataApply.UseMinMax;
			
			BarChart3DAppearance apply = (BarChart3DAppearance)this.GetAppearance();
			nullHandler = apply.NullHandling;			
			double value;
			int rows = data.GetRowCount();
			int cols = data.GetColumnCount();
			// Bar thickness in axis units, shrinking as BarSpacing grows: a spacing of 2 gives 0.7
			// - 0.07 = 0.63.
			float dataItemWidth = 0.7f-apply.BarSpacing/( 1)*0.035f;
			double min = data.GetDataMin();
			double max = data.GetDataMax();
			// The value axis spans the data minimum to maximum over the volume's x extent; the
			// column and row axes run from 0 to their counts.
			IAdvanceAxis x_axis = this.InitAdvanceAxis(AxisNumber.X_Axis, max, min, (int)volume.x, 0);
			IAdvanceAxis y_axis = this.InitAdvanceAxis(AxisNumber.Y_Axis, cols, 0.0, (int)volume.y, 0);
			IAdvanceAxis z_axis = this.InitAdvanceAxis(AxisNumber.Z_Axis, rows, 0.0, (int)volume.z, 0);
			object objValue = null;
			double zeroLine = this.CalculateZeroLine();				
			// Screen position of the zero line, where every bar starts.
			float zero = (float)( x_axis.Map((double)zeroLine));	

			// Rounded screen positions of each axis's visible window, used below to trim each box
			// to that window.
			Vector3D s3dBound = new Vector3D();
			Vector3D b3dBound = new Vector3D();
			s3dBound.x = ( (float)System.Math.Round((double)x_axis.Map((object)(x_axis.WindowMinimum))) );
			s3dBound.y = ( (float)System.Math.Round((double)y_axis.Map((object)(y_axis.WindowMinimum))) );
			s3dBound.z = ( (float)System.Math.Round((double)z_axis.Map((object)(z_axis.WindowMinimum))) );
			b3dBound.x = ( (float)System.Math.Round((double)x_axis.Map((object)(x_axis.WindowMaximum))) );
			b3dBound.y = ( (float)System.Math.Round((double)y_axis.Map((object)(y_axis.WindowMaximum))) );
			b3dBound.z = ( (float)System.Math.Round((double)z_axis.Map((object)(z_axis.WindowMaximum))) );


			for (int row=0; row<rows; row++)
			{
				objValue = null;
				// Each row's box spans from row + 0.25 to row + 0.25 + dataItemWidth on the row
				// axis.
				float p1z = ( (float)System.Math.Round((double)z_axis.Map((double)(row + 0.25))) );
				float p2z = ( (float)System.Math.Round((double)z_axis.Map((double)(row + 0.25 + dataItemWidth))) );
				for (int column=0; column<cols; column++)
				{
					objValue = this.data.GetObjectValue(row, column);
					value = 0.0;
					// A null cell is skipped under DontPlot; under Zero, and under any other
					// setting, value stays 0.
					if (objValue == null)
					{
						switch (nullHandler)
						{
							case NullHandling.DontPlot:
								continue;
							case NullHandling.Zero:
								value = 0.0;
								break;
						}
					}
					else
					{
						value = data.GetValue(row, column);
					}
					float p1y = ( (float)System.Math.Round((double)y_axis.Map((double)(column + 0.25))) );
					float p2y = ( (float)System.Math.Round((double)y_axis.Map((double)(column + 0.25 + dataItemWidth))) );

					// For value 5, p1.x is the mapped 5 and p2.x the zero line; for -3, p1.x is
					// the zero line and p2.x the mapped -3.
					Vector3D p1 = new Vector3D(value <= 0 ? zero : (float)System.Math.Round((double)x_axis.Map((double)value)), p2y, p2z);
					Vector3D p2 = new Vector3D(value > 0 ? zero : (float)System.Math.Round((double)x_axis.Map((double)value)), p1y, p1z);
					
					// p1 is capped at the window maximum and p2 raised to the window minimum,
					// trimming bars that run past the visible axis range.
					p1.x = ( p1.x > b3dBound.x ? b3dBound.x : p1.x);
					p1.z = ( p1.z > b3dBound.z ? b3dBound.z : p1.z);
					p1.y = ( p1.y > b3dBound.y ? b3dBound.y : p1.y);

					p2.x = ( p2.x < s3dBound.x ? s3dBound.x : p2.x);
					p2.z = ( p2.z < s3dBound.z ? s3dBound.z : p2.z);
					p2.y = ( p2.y < s3dBound.y ? s3dBound.y : p2.y);

					Box3D rect = new Box3D(p2, p1, this.colorModel.getFillColor(row, column, value), this.colorModel.getOutlineColor(row, column, value));
					rect.Column = column;
					rect.Row = row;
					rect.Value = value;
					rect.Caps = PCaps.Both;					
					rect.Chart = ChartType.Bar3D;
					rect.Layer = this;
					rect.Path = this.Path;
					// Unlike the stacked path, each box here is filtered by its own value.
					if (use_limits) 
					{
						if (min_limit <= value && max_limit >= value)
						{
							scene.Add(rect);
						}
					}
					else
					{
						scene.Add(rect);
					}
				}
			}
		}
		#endregion
	}
}
