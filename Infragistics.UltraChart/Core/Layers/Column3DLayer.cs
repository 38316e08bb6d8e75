/*
 * Builds the scene primitives for a 3-D column chart, one Box3D per data cell, with each column's
 * height running along the y component of the chart volume. FillSceneGraph reads the stack style
 * and takes the stacked path when the layer is stacked, and the plain path otherwise. Both paths
 * call the base FillSceneGraph first and then add boxes to the scene. The stacked path keeps a
 * running total across each row's columns and draws each segment from the previous total to the
 * new one, rescaling every row when full-stacked. The plain path maps each value through advance
 * axes, draws from the zero line and clips boxes to the axis windows.
 */
using System;
using System.Data;
using System.Collections;
using System.Drawing;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;
using System.Text;

namespace Infragistics.UltraChart.Core.Layers
{
	/// <summary>
	/// Produces a 3-dimensional Column Chart.
	/// </summary>
	public class Column3DLayer : ChartLayer3D
	{
		#region Class Data
		/// <summary>
		/// Set by FillSceneGraph just before the stacked fill, which branches on it throughout.
		/// </summary>
		private Infragistics.UltraChart.Shared.Styles.StackStyle stackStyle;
		/// <summary>
		/// Overwritten from the column appearance on each plain fill; a null cell is skipped under
		/// DontPlot and drawn as zero otherwise.
		/// </summary>
		private Infragistics.UltraChart.Shared.Styles.NullHandling nullHandler = NullHandling.Zero;
		/// <summary>
		/// constructor
		/// </summary>
		public Column3DLayer(IChartComponent component, ChartCore core) : base(component, core)
		{			
		}
		#endregion

		#region Method Overrides
		/// <summary>
		/// Checks whether the data can be drawn by this chart.
		/// </summary>
		protected override void ValidateDataForChart()
		{
			base.ValidateDataForChart ();
			ColumnChart3DAppearance apply = (ColumnChart3DAppearance)component.GetChartAppearance(ChartAppearanceTypes.ColumnChart3D);
			// Rejects stacked data that mixes negative and positive values, because the stacked
			// fill only emits boxes when all data is non-negative or all is non-positive.
			double min = data.GetDataMin();
			double max = data.GetDataMax();

			// if stacked with negative
			if (Stacked && min < 0 && max > 0)
				dataIsValid = false;
		}
        /// <summary>
        /// Returns type of appearance for ColumnLayer.
        /// </summary>
        public override ChartAppearance GetAppearance()
		{
			return component.GetChartAppearance(ChartAppearanceTypes.ColumnChart3D);
		}
		public override string GetDataInvalidMessage()
		{
			ColumnChart3DAppearance apply = (ColumnChart3DAppearance)component.GetChartAppearance(ChartAppearanceTypes.ColumnChart3D);
			if (Stacked)
				return SR.GetString("SR_31");
			return SR.GetString("SR_3");
		}
		/// <summary>
		/// Adds the chart's primitives to the scene graph.
		/// </summary>
		public override void FillSceneGraph(SceneGraph scene)
		{
			if (this.Stacked)
			{
				// stackStyle must be current before FillSceneGraphStacked runs.
				StackAppearance stackApply = (StackAppearance)this.component.GetChartAppearance(ChartAppearanceTypes.Stacked);
				stackStyle = stackApply.StackStyle;
				FillSceneGraphStacked(scene);
			}
			else
				FillSceneGraphRegularAdvance(scene);

		}
		#endregion

		#region FilScene

		/// <summary>
		/// Draws stacked columns row by row: each column adds its value to a running total and
		/// emits a box from the previous total to the new one along y. Here minValueStacked and
		/// maxValueStacked are the start and end of the value range.
		/// </summary>
		private void FillSceneGraphStacked(SceneGraph scene)
		{
			base.FillSceneGraph(scene);
			ColumnChart3DAppearance apply = (ColumnChart3DAppearance)this.GetAppearance();
			double space = apply.ColumnSpacing;
			float value = 0;
			float previous = 0;
			int dataItems = 1;
			int rows = data.GetRowCount();
			// Default range: from the data minimum up to the largest stacked series total.
			double minValueStacked = data.GetDataMin();
			DataAppearance dataApply = (DataAppearance)component.GetChartAppearance(ChartAppearanceTypes.Data);
			double maxValueStacked = ColumnLayer.getStackedMaxSeries(data);
			double min_limit = dataApply.MinValue;
			double max_limit = dataApply.MaxValue;
			bool use_limits = dataApply.UseMinMax;

			// Positive stacked data without zero alignment starts the range at the smallest
			// stacked total.
			if (data.GetDataMax() > 0 && this.stackStyle == StackStyle.Stacked && data.GetDataMax() >= 0 )
			{
				// if we are stacked and on positive finish out this code path
				// data.GetDataMin only sets zero if < 0 , so for negative vals it doesnt work right
				if (! (( ChartDataFilter ) data).GetZeroAlignment())
				{
					minValueStacked = ColumnLayer.getStackedMinSeries(data);
				}
			}
			else if (this.stackStyle == StackStyle.Stacked)
			{
				//Stacked Negative
				if ((( ChartDataFilter )data).GetZeroAlignment())
				{
					// Zero-aligned negative stacks end the range at the data maximum and start it
					// at the most negative stacked total.
					maxValueStacked =  data.GetDataMax();
					minValueStacked = ColumnLayer.getStackedMinNegativeSeries(data);
				}
				else
				{
					// Without zero alignment, the end comes from getStackedMaxNegativeSeries
					// instead.
					maxValueStacked = ColumnLayer.getStackedMaxNegativeSeries(data);
					minValueStacked = ColumnLayer.getStackedMinNegativeSeries(data);
				}
			}
			else if (this.stackStyle == StackStyle.FullStacked && data.GetDataMax() <= 0 && data.GetDataMin() <= 0)
			{
				// Full-stacked data with no positive values uses the zero-aligned negative range.
				maxValueStacked = 	data.GetDataMax();
				minValueStacked = ColumnLayer.getStackedMinNegativeSeries(data);
			}
			int r = data.GetRowCount();
			int c = data.GetColumnCount();
			// dataItemWidth is computed for all rows against volume.x and becomes each box's
			// width; dataSeriesStart is computed for one item against volume.z and becomes its
			// depth.
			double dataItemWidth = Axis.setDataItemWidth(rows, rows, apply.ColumnSpacing, apply.ColumnSpacing, (int)volume.x);
			double dataSeriesStart = Axis.setDataItemWidth(dataItems, dataItems, apply.ColumnSpacing, apply.ColumnSpacing, (int)volume.z);
			// Collects one row's boxes; it is emptied after each row.
			ArrayList toSort = new ArrayList();

			for (int row=0; row<r; row++)
			{
				//If the StackStyle is FullStacked, calculate the maximum value of all the data items
				//in the row.  Stack all the values and convert them to percentages using the
				//max.
				previous = 0;
				value = 0;
				// Stays 1 unless full-stacked, so plain stacks are drawn unscaled.
				double percentageAdjustment = 1;
				if (this.stackStyle == StackStyle.FullStacked)
				{
					float rowTotal = ColumnLayer.getStackedValueForColumnSeries(data, row);
					// Each row is scaled so its total reaches the non-zero bound: a bound of 80
					// and a row total of 40 give a factor of 2. A zero total keeps the factor at
					// 1, which avoids dividing by zero. The other bound is set to 0 so the range
					// runs from zero.
					if (maxValueStacked > 0)
					{
						minValueStacked = 0;
						percentageAdjustment = rowTotal == 0 ? 1 : maxValueStacked/rowTotal;
					}
					else
					{
						maxValueStacked = 0;
						percentageAdjustment = rowTotal == 0 ? 1 : ColumnLayer.getStackedMinNegativeSeries(data) / rowTotal;
					}
				}
				

				for (int column=0; column<c; column++)
				{
					// previous and value are the running totals before and after this column, so
					// each box covers only this column's share.
					previous = value;
					value = (float)data.GetValue(row,column) + value;

					float p1x = (float)Axis.dataToDoubleLinear(0.0, (double)data.GetRowCount(), -volume.x/2, volume.x/2, row);
					float p1y = (float)Axis.dataToDoubleLinear(minValueStacked, maxValueStacked, 0.0, volume.y, (previous*percentageAdjustment));
					// A range starting above zero clips segments that begin below it; for example,
					// a start of 20 and a previous total of 10 give a box beginning at 20. A range
					// ending below zero clips at the end instead.
					if (minValueStacked > 0) 
					{
						double v = previous;
						if (previous < minValueStacked)
						{
							v = minValueStacked;
						}
						p1y = (float)Axis.dataToDoubleLinear((double)minValueStacked, (double)maxValueStacked, 0.0, volume.y, v*percentageAdjustment);
					}
					else if (maxValueStacked < 0)
					{
						double v = previous;
						if (previous > maxValueStacked)
						{
							v = maxValueStacked;
						}
						p1y = (float)Axis.dataToDoubleLinear((double)minValueStacked, (double)maxValueStacked, 0.0, volume.y, v*percentageAdjustment);
					}
					// p1z maps 0 into the column range, giving the same low edge for every box,
					// while p1x steps across x by row.
					float p1z = (float)Axis.dataToDoubleLinear((double)0.0, (double)data.GetColumnCount(), -volume.z/2, volume.z/2, (double)0.0);
					float p2x = (float)Axis.dataToDoubleLinear(0.0, (double)data.GetRowCount(), -volume.x/2, volume.x/2, row) + (float) dataItemWidth;
					float p2y = (float)Axis.dataToDoubleLinear(minValueStacked, maxValueStacked, 0.0, volume.y, value * percentageAdjustment);
					if (maxValueStacked < 0)
						p2y = (float)Axis.dataToDoubleLinear(minValueStacked, maxValueStacked, 0.0, volume.y, value * percentageAdjustment);
					float p2z = (float)Axis.dataToDoubleLinear((double)0.0, (double)data.GetColumnCount(), -volume.z/2, volume.z/2, (double)0.0) + (float) dataSeriesStart;
					Box3D rect = null;
					// The computed x and z values are placed in the vector's z and x slots, so
					// rows advance along the third component. Only all-non-negative data reaches
					// this branch, and only segments whose total passes the range start.
					if (value > minValueStacked && data.GetDataMin() >= 0)
					{
						rect = new Box3D(new Vector3D(p1z, p1y, p1x), new Vector3D(p2z, p2y, p2x), this.colorModel.getFillColor(column, row, value), colorModel.getOutlineColor(column, row, value));
						rect.Column = column;
						rect.Row = row;
						rect.Value = value;
						rect.Caps = UltraChart.Core.Primitives.PCaps.Both;						
						rect.Path = this.Path;
						rect.Chart = ChartType.StackColumn3D;
						rect.Layer = this;
						toSort.Add(rect);
					}
					else if (value < maxValueStacked && data.GetDataMax() <= 0)
					{
						// For all-non-positive data, the y corners are swapped relative to the
						// positive case.
						rect = new Box3D(new Vector3D(p1z, p2y, p1x), new Vector3D(p2z, p1y, p2x), colorModel.getFillColor(column, row, value), colorModel.getOutlineColor(column, row, value));
						rect.Column = column;
						rect.Row = row;
						rect.Value = value;
						rect.Caps = PCaps.Both;						
						rect.Path = this.Path;
						rect.Chart = ChartType.StackColumn3D;
						rect.Layer = this;
						toSort.Add(rect);
					}
				}
				
				IEnumerator enumerator = toSort.GetEnumerator();
				// With limits on, value holds the row's final running total, so either every box
				// of the row is added or none is.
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
		/// Draws one box per cell between the zero line and the value along y, with columns across
		/// x and rows along z.
		/// </summary>
		private void FillSceneGraphRegularAdvance(SceneGraph scene)
		{
			base.FillSceneGraph(scene);			
			DataAppearance dataApply = (DataAppearance)component.GetChartAppearance(ChartAppearanceTypes.Data);
			ColumnChart3DAppearance apply = (ColumnChart3DAppearance)this.GetAppearance();
			// Column width in axis units, shrinking as ColumnSpacing grows: a spacing of 2 gives
			// 0.7 - 0.07 = 0.63.
			float dataItemWidth = 0.7f-apply.ColumnSpacing/(1)*0.035f;
			nullHandler = apply.NullHandling;
			double min_limit = dataApply.MinValue;
			double max_limit = dataApply.MaxValue;
			bool use_limits = dataApply.UseMinMax;
			double value;
			
			int rows = data.GetRowCount();
			int cols = data.GetColumnCount();

			// z_axis carries the values but fills the vector's y component, and y_axis carries the
			// rows but fills z, matching the bounds set below.
			IAdvanceAxis x_axis = this.InitAdvanceAxis(AxisNumber.X_Axis, cols, 0.0, (int)volume.x, 0);
			IAdvanceAxis y_axis = this.InitAdvanceAxis(AxisNumber.Y_Axis, rows, 0.0, (int)volume.y, 0);
			IAdvanceAxis z_axis = this.InitAdvanceAxis(AxisNumber.Z_Axis, data.GetDataMax(), data.GetDataMin(), (int)volume.z, 0);
			
			double zeroLine = this.CalculateZeroLine();				
			// Screen position of the zero line, where each column starts.
			float zero = (float)( z_axis.Map((double)zeroLine));	

			// Rounded window limits of each axis, used below to clip every box.
			Vector3D s3dBound = new Vector3D();
			Vector3D b3dBound = new Vector3D();
			s3dBound.x = ( (float)System.Math.Round((double)x_axis.Map((object)(x_axis.WindowMinimum))) );
			b3dBound.x = ( (float)System.Math.Round((double)x_axis.Map((object)(x_axis.WindowMaximum))) );
			s3dBound.z = ( (float)System.Math.Round((double)y_axis.Map((object)(y_axis.WindowMinimum))) );
			b3dBound.z = ( (float)System.Math.Round((double)y_axis.Map((object)(y_axis.WindowMaximum))) );
			s3dBound.y = ( (float)System.Math.Round((double)z_axis.Map((object)(z_axis.WindowMinimum))) );
			b3dBound.y = ( (float)System.Math.Round((double)z_axis.Map((object)(z_axis.WindowMaximum))) );


			for (int row=0; row<rows; row++)
			{
				float p1z = ( (float)System.Math.Round((double)y_axis.Map((double)row)) );
				float p2z = ( (float)System.Math.Round((double)y_axis.Map((double)((double)row + (double)dataItemWidth))) );
				for (int column=0; column<cols; column++)
				{
					object objValue = this.data.GetObjectValue(row, column);
					value = 0.0;
					// A null cell is skipped under DontPlot; otherwise value stays 0.
					if (objValue == null)
					{
						switch (this.nullHandler)
						{
							case NullHandling.Zero:
								break;
							case NullHandling.DontPlot:
								continue;
						}
					}
					else
					{
						value = data.GetValue(row, column);
						
					}
					
					Vector3D p1 = new Vector3D();
					Vector3D p2 = new Vector3D();

					// Each column spans from column + 0.15 to column + 0.15 + dataItemWidth on the
					// x axis.
					p1.x = ( (float)System.Math.Round((double)x_axis.Map((double)(column + 0.15))) );
					// For value 5, p1.y is the zero line and p2.y the mapped 5; for -3, p1.y is
					// the mapped -3 and p2.y the zero line.
					p1.y = ( value > 0 ? zero : (float)System.Math.Round((double)z_axis.Map((double)value)) );
					p1.z = p1z;
					p2.x = ( (float)System.Math.Round((double)x_axis.Map((double)(column + 0.15 + (double)dataItemWidth))) );
					p2.y = ( value <= 0 ? zero : (float)System.Math.Round((double)z_axis.Map((double)value)) );
					p2.z = p2z;

					// p1 is raised to the window minimum and p2 capped at the window maximum,
					// trimming columns that run past the visible axis range.
					p1.x = ( p1.x < s3dBound.x ? s3dBound.x : p1.x);
					p1.z = ( p1.z < s3dBound.z ? s3dBound.z : p1.z);
					p1.y = ( p1.y < s3dBound.y ? s3dBound.y : p1.y);

					p2.x = ( p2.x > b3dBound.x ? b3dBound.x : p2.x);
					p2.z = ( p2.z > b3dBound.z ? b3dBound.z : p2.z);
					p2.y = ( p2.y > b3dBound.y ? b3dBound.y : p2.y);

					// The outline here is always black, whereas the bar layer asks the color model
					// for it.
					Box3D box = new Box3D(p1, p2, this.colorModel.getFillColor(row, column, value), System.Drawing.Color.Black);
					box.Row = row;
					box.Column = column;
					box.Caps = PCaps.Both;
					box.Value = value;
					box.Chart = ChartType.Column3D;
					box.Layer = this;
					box.Path = this.Path;
					// Unlike the stacked path, each box is filtered by its own value.
					if (use_limits) 
					{
						if (min_limit <= value && max_limit >= value)
						{
							scene.Add(box);
						}
					}
					else
					{
						scene.Add(box);
					}
				}
			}
		}
		#endregion
	}
}
