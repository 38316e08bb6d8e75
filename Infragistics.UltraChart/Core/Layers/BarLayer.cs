namespace Infragistics.UltraChart.Core.Layers
{
	using System;
	using System.Collections;
	using System.Drawing;
	using Infragistics.UltraChart.Core;
	using Infragistics.UltraChart.Core.Primitives;
	using Infragistics.UltraChart.Data;
	using Infragistics.UltraChart.Resources;
	using Infragistics.UltraChart.Resources.Appearance;
	using Infragistics.UltraChart.Shared.Styles;
	using SR = Infragistics.UltraChart.Core.SR;

	/// <summary>
	/// BarLayer creates the Scene Graph of Bar Elements to associate  with   
	/// the UltraChart Control.
	/// </summary>
	/// <seealso cref="ChartLayer">ChartLayer</seealso>
	/// <seealso cref="SceneGraph">SceneGraph</seealso>
	/// <seealso cref="Box">Box</seealso>	
	public class BarLayer : ChartLayer
	{
		NullHandling nullHandler = NullHandling.Zero;
		StackStyle stackStyle;

		/// <summary>
		/// Constructor for the BarLayer class.
		/// </summary>
		/// <param name="component"></param>
		/// <param name="core"></param>
		public BarLayer(IChartComponent component, ChartCore core ) : base(component, core)
		{
		}

		/// <summary>
		/// Gets the Appearance of the Layer Hierarchy. This Appearance could be used if required, to modify the look of the Chart.
		/// </summary>
		/// <returns></returns>
		public override ChartAppearance GetAppearance()
		{
			return component.GetChartAppearance(ChartAppearanceTypes.ChartStyleBarChart);
		}

		/// <summary>
		/// Validates that the Data Grid in the Chart is compatible for this Bar Layer.
		/// </summary>
		protected override void ValidateDataForChart()
		{
			base.ValidateDataForChart();
			object temp = component.GetChartAppearance(ChartAppearanceTypes.ChartStyleBarChart);
			BarChartAppearance appearance = (BarChartAppearance) temp;
			
			double dataMinValue = this.data.GetDataMin();
			double dataMaxValue = this.data.GetDataMax();

			if ( this.Stacked && dataMinValue < 0 && dataMaxValue > 0 )
				this.dataIsValid = false;
		}

		/// <summary>
		/// Gets the appropriate localized message of invalid data for the Bar Chart.
		/// </summary>
		/// <returns></returns>
		public override string GetDataInvalidMessage()
		{
			object temp = component.GetChartAppearance(ChartAppearanceTypes.ChartStyleBarChart);
			BarChartAppearance appearance = (BarChartAppearance) temp;
			
			if ( this.Stacked )
				return string.Format(SR.GetString("SR_30"), "Bar");
			else
				return SR.GetString("SR_8");
		}


		/// <summary>
		/// Fills the Scene Graph contained in the input parameter. It adds the Elements
		/// (Box, GradientBox, Shadow, etc) to the input parameter (Scene Graph). During the process, 
		/// it also sets up all the necessary settings for each of the Axis involved.
		/// There are places in Chart Drawing process, where we call the FillSceneGraph method
		/// to kinda draw the Scene, and then massage that Scenegraph for various different operation.
		/// One example is Pie Chart calling this method in order to draw the actual Chart, and then
		/// talk to each individual Pie Charts
		/// </summary>
		/// <param name="scene">Scene Graph that is to be filled in</param>
		public override void FillSceneGraph(SceneGraph scene)
		{
			if (Stacked == true)
				FillSceneGraphStacked(scene);
			else
				FillSceneGraphRegularAdvance(scene);
		}
        
		private void FillSceneGraphRegularAdvance(SceneGraph scene)
		{
			base.FillSceneGraph(scene);
			object temp = component.GetChartAppearance(ChartAppearanceTypes.DataAppearance);
			DataAppearance appearance1 = (DataAppearance) temp;

			double lowMark = appearance1.MinValue;
			double highMark = appearance1.MaxValue;
			bool useOutlier = appearance1.UseMinMax;
			BarChartAppearance appearance = (BarChartAppearance) GetAppearance();
			nullHandler = appearance.NullHandling;
        
			// Setting up the Map for the two Axis
			IAdvanceAxis xAxis = (IAdvanceAxis) Grid["X"];
			IAdvanceAxis yAxis = (IAdvanceAxis) Grid["Y"];
			xAxis.MapMinimum = outerBounds.Left;
			xAxis.MapMaximum = outerBounds.Right;

			// As long as we are able to figure out the scroll range, 
			// getting the Scroll DataIndex is a breeze
			int numRows = data.GetRowCount();
			int numCols = data.GetColumnCount();

			yAxis.MapMinimum = outerBounds.Bottom;
			yAxis.MapMaximum = outerBounds.Top;

			int seriesSpacing = appearance.SeriesSpacing;
			int barSpacing = ((BarChart3DAppearance) appearance).BarSpacing;
			// First Measure the full Scroll width (plus extra)
			int fullwidth = numRows * numCols + (numRows - 1) * seriesSpacing + (numCols - 1) * barSpacing * numRows; 

			// First, figure out thte Scroll Data Range
			switch ( yAxis.RangeType )
			{
				case AxisRangeType.Dynamic:
			        yAxis.Maximum = fullwidth;
					yAxis.Minimum = 0;
					break;
				case AxisRangeType.Custom:
				
					// first measure the beginning
					int scrollBegin = 0;
					int customMin = (int) yAxis.RangeMin;
					while ( customMin > numCols )
					{
						scrollBegin ++;
						customMin -= numCols;
					}

					// Then the end
					int scrollEnd = numRows - 1;
					int customMax = (int) yAxis.RangeMax;
					while ( customMax > numCols )
					{
						scrollEnd ++;
						customMax -= numCols;
					}

					// Finall, measure the actual spread
					int barspread = 0;
					int elementIndex = customMin;

					for (int i = scrollBegin; i < scrollEnd; i++)
					{
						if ( elementIndex >= 0 )
						{
							barspread += (numCols - elementIndex - 1) * (barSpacing + 1);
							elementIndex = -1;
						}
						else
							barspread += numCols * (barSpacing + 1);

						barspread += seriesSpacing;
					}
					// Add the extra amount
					barspread += (numCols - customMax - 1) * (barSpacing + 1);

					yAxis.Maximum = barspread;
					yAxis.Minimum = 0;

					break;	
			}

			// Setting up the X axis map
			switch ( xAxis.RangeType )
			{
				case AxisRangeType.Dynamic:
				{
					xAxis.Maximum = data.GetDataMax();
					xAxis.Minimum = data.GetDataMin();
					break;
				}
				case AxisRangeType.Custom:
				{
					xAxis.Maximum = xAxis.RangeMax;
					xAxis.Minimum = xAxis.RangeMin;
					break;
				}
			}
            
			object val = null;
			int index = 0;
			for(int i=0;i<numRows;i++)
			{
				val = null;

				for(int j = 0;j<numCols;j++)
				{
					int v = i * numCols + j;	// actual mapping variable
					
					// First Check for Visibility
					if (yAxis.ItemVisible(v + 1 + index) || yAxis.ItemVisible(v + index))
					{
						int coordinateXa = (int) System.Math.Round(yAxis.Map((double)(v + index)));
						int coordinateXb = (int) System.Math.Round(yAxis.Map((double)(v + index + 1)));
						double dataValue = 0;
						
						val = data.GetObjectValue(i, j);
						dataValue = 0;
						if( val == null )
						{
							switch( nullHandler )
							{
								case NullHandling.DontPlot :
									if ( j != numCols - 1 )
										index += barSpacing;
									continue;
								case NullHandling.Zero :
									dataValue = 0;
									break;
	                        
								default :
									break;
							}
						}
						else
						{
							dataValue = this.data.GetValue(i,j);
						}

						int zero = System.Math.Max((int) System.Math.Round(xAxis.Map(xAxis.Zero)), outerBounds.Left);
						int coordinateYa = (int) System.Math.Round(xAxis.Map(dataValue));

						// send the box out
						Box box = null;
						if (dataValue < 0)
							box = new Box(new Rectangle(coordinateYa, coordinateXb, zero - coordinateYa , coordinateXa - coordinateXb));
						else
							box = new Box(new Rectangle(zero, coordinateXb , coordinateYa - zero,coordinateXa - coordinateXb));

						box.drawColor = this.colorModel.getOutlineColor(i,j,dataValue);
						box.fillColor =  this.colorModel.getFillColor(i,j,dataValue);
						box.Row = i;
						box.Column = j;
						box.Caps = PCaps.Round;
						box.Chart = this.ChartCore.ChartType;
						box.Layer = this;
						box.Value = dataValue;
	 
						if (useOutlier)
						{
							// outlier set -- only put part of range in
							if ((lowMark <= dataValue) && (highMark >=dataValue))
							{
								scene.Add(box);
							}
						}
						else // DEFAULT -- put it all in
						{
							scene.Add(box);
						}

						for (int ii = 0; ii < appearance.ChartText.Count; ii++)
						{
							if (((ChartTextAppearance)appearance.ChartText[ii]).Match(i, j) && ((ChartTextAppearance)appearance.ChartText[ii]).Visible )
							{
								this.putText(box, scene, (ChartTextAppearance) appearance.ChartText[ii]);
							}
						}
					}
					if ( j != numCols - 1 )
						index += barSpacing;
				}
				index += seriesSpacing;
			}
		}

		private void FillSceneGraphStacked(SceneGraph scene)
		{
			base.FillSceneGraph(scene);
			object temp = component.GetChartAppearance(ChartAppearanceTypes.DataAppearance);
			DataAppearance appearance1 = (DataAppearance) temp;

			double lowMark = appearance1.MinValue;
			double highMark = appearance1.MaxValue;
			bool useOutlier = appearance1.UseMinMax;
			BarChartAppearance appearance = (BarChartAppearance) GetAppearance();
			temp = component.GetChartAppearance(ChartAppearanceTypes.StackAppearance);
			StackAppearance stackAppearance = (StackAppearance) temp;

			stackStyle = stackAppearance.StackStyle;
			float prevValue;
			int seriesSpacing = ((BarChart3DAppearance) appearance).BarSpacing;
			double dataMin,dataMax;
			
			dataMax = ColumnLayer.getStackedMaxSeries( this.data );

			if ( this.stackStyle == StackStyle.Proportional && this.data.GetDataMax() <= 0 && this.data.GetDataMin() <=0 )
			{
				dataMax = this.data.GetDataMax();
				dataMin = ColumnLayer.getStackedMinNegativeSeries( this.data );
			}
			else
				dataMin = this.data.GetDataMin();

			double baseLineValue = 0;

			if (dataMax < 0)
				baseLineValue = dataMax;
			else if (dataMin > 0)
				baseLineValue = dataMin;
       
			IAdvanceAxis xAxis = (IAdvanceAxis) Grid["X"];
			IAdvanceAxis yAxis = (IAdvanceAxis) Grid["Y"];
			xAxis.MapMinimum = outerBounds.Left;
			xAxis.MapMaximum = outerBounds.Right;

			// As long as we are able to figure out the scroll range, 
			// getting the Scroll DataIndex is a breeze
			int numRows = data.GetRowCount();
			int numCols = data.GetColumnCount();

			yAxis.MapMinimum = outerBounds.Bottom;
			yAxis.MapMaximum = outerBounds.Top;

			int barSpacing = ((BarChart3DAppearance) appearance).BarSpacing;

			// Measure the setup
			int fullwidth = numRows + (numRows - 1) * barSpacing; 

			// First, figure out thte Scroll Data Range
			switch ( yAxis.RangeType )
			{
				case AxisRangeType.Dynamic:
			        yAxis.Maximum = fullwidth;
					yAxis.Minimum = 0;
					break;
				case AxisRangeType.Custom:
				{
					int scrollBegin = 0;
					int customMin = (int) yAxis.RangeMin;

					while ( customMin > numRows )
					{
						scrollBegin ++;
						customMin -= numRows;
					}

					int scrollEnd = numRows - 1;
					int customMax = (int) yAxis.RangeMax;
					while ( customMax > numRows )
					{
						scrollEnd ++;
						customMax -= numRows;
					}

					int barspread = ((BarChart3DAppearance) appearance).BarSpacing * (scrollEnd - scrollBegin);
					barspread += scrollEnd - scrollBegin + 1;

					yAxis.Maximum = barspread;
					yAxis.Minimum = 0;
					break;	
				}
			}

			// Setting up the X axis map
			switch ( xAxis.RangeType )
			{
				case AxisRangeType.Dynamic:
				{
					// This means the axis can move around indefinitely.
					if ( dataMax > 0 )
					{
						xAxis.Maximum = ColumnLayer.getStackedMaxSeries( this.data );
						xAxis.Minimum = xAxis.Zero;
					}
					else
					{
						xAxis.Maximum = xAxis.Zero;
						xAxis.Minimum = ColumnLayer.getStackedMinNegativeSeries( this.data );
					}
					break;
				}
				case AxisRangeType.Custom:
				{
					xAxis.Maximum = xAxis.RangeMax;
					xAxis.Minimum = xAxis.RangeMin;
					break;
				}
			}
			
			int index = 0;
			System.Drawing.Point bottom = new Point((int)xAxis.Map(baseLineValue),(int)yAxis.Map(1));
			ArrayList temporaryArray = new ArrayList ();

			for (int i=0;i<numRows;i++)
			{
				prevValue = 0.0f;
				double ratio = 1d;

				if ( dataMax > 0 )
				{
					dataMin = 0;
					if ( xAxis.RangeType != AxisRangeType.Custom ) xAxis.Minimum = dataMin;
					if ( this.stackStyle == StackStyle.Proportional && ColumnLayer.getStackedValueForColumnSeries( this.data, i ) != 0 )
						ratio = dataMax / ColumnLayer.getStackedValueForColumnSeries( this.data, i );
				}
				else
				{
					dataMax = 0;
					if ( xAxis.RangeType != AxisRangeType.Custom ) xAxis.Maximum = dataMax;
					if ( this.stackStyle == StackStyle.Proportional && ColumnLayer.getStackedValueForColumnSeries( this.data, i ) != 0 )
						ratio = ColumnLayer.getStackedMinNegativeSeries( this.data ) / ColumnLayer.getStackedValueForColumnSeries( this.data, i );
					
				}

				int coordinateY = (int)yAxis.Map(fullwidth - i - index);
				int coordinateOldY = (int)yAxis.Map(fullwidth - i - index - 1);
				int height = coordinateOldY - coordinateY;

				int x, xOld;
				if (dataMax > 0)
					x = xOld = outerBounds.Left;
				else
					x = xOld = outerBounds.Right;

				for(int j=0;j<numCols;j++)
				{
					prevValue += (float) this.data.GetValue(i,j);

					if(prevValue < 0)
					{
						xOld = x; x = (int)xAxis.Map(prevValue * ratio );
					}
					else
					{
						x = xOld;
						xOld = (int)xAxis.Map(prevValue * ratio );
					}

					Box newBox;
					if(prevValue > 0)
						newBox = new Box(new Point(x,coordinateY),xOld-x,height);
					else
						newBox = new Box(new Point(x,coordinateY),xOld-x,height);

					newBox.drawColor = this.colorModel.getOutlineColor(i,j,prevValue);

					newBox.fillColor = this.colorModel.getFillColor(i,j,prevValue);
					newBox.Row = i;
					newBox.Column = j;
					newBox.Caps = PCaps.Round;
					newBox.Chart = this.ChartCore.ChartType;
					newBox.Layer = this;
					newBox.Value = prevValue;
					newBox.Path = this.Path;
					newBox.AccumulatedElementsValue = ColumnLayer.getStackedValueForColumnSeries( this.data, i );
					newBox.Layer = this;
					temporaryArray.Add( newBox );
				}
				IEnumerator en = temporaryArray.GetEnumerator();
				
				if(useOutlier)
				{
					if((lowMark <= prevValue) && (highMark >= prevValue))
					{

						// outlier set -- only put part of range in
						while( en.MoveNext() )
							scene.Add((Box)en.Current);
					}
				}
				else // DEFAULT -- put it all in
				{

					while( en.MoveNext() )
					{
                        Box box = ( Box )en.Current;
						scene.Add(box) ;

						for (int ii = 0; ii < appearance.ChartText.Count; ii++)
						{
							ChartTextAppearance chartTextAppearance = (ChartTextAppearance)appearance.ChartText[ii];
							if (chartTextAppearance.Match(box.Row, box.Column) && chartTextAppearance.Visible )
							{
								this.putText(box, scene, chartTextAppearance);
							}
						}
					}
				}
				temporaryArray.Clear();
				index += seriesSpacing;
			}
		}
       
		private void putText(Box b1, SceneGraph scene, ChartTextAppearance chartTextAppearance)
		{
			int xLb, yLb;
			string st = chartTextAppearance.ItemFormatString;

			this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = b1.Value;

			string labels = Util.LabelFormatter.replaceKeywords(this.Core.Environment, st);

			SizeF labelSize = Util.Platform.GetStringSizePixels(labels,chartTextAppearance.ChartTextFont);
			int width = (int)labelSize.Width;

			LabelStyle textStyle = new LabelStyle();
			textStyle.Font = chartTextAppearance.ChartTextFont;
			textStyle.FontColor = chartTextAppearance.FontColor;
			textStyle.VerticalAlign = chartTextAppearance.VerticalAlign;
			textStyle.HorizontalAlign = chartTextAppearance.HorizontalAlign;

			switch ( chartTextAppearance.HorizontalAlign)
			{
				case StringAlignment.Near:
					xLb = Math.Max(b1.rect.X + b1.rect.Width - 1 - width , 0);
					break;
				case StringAlignment.Center:
					xLb = Math.Max(b1.rect.X + b1.rect.Width, 0);
					break;
				default :
					xLb = Math.Max(b1.rect.X + b1.rect.Width, 0) + width + 1;
					break;
			}

			switch ( chartTextAppearance.VerticalAlign)
			{
				case StringAlignment.Near:
					yLb = b1.rect.Y;
					break;
				case StringAlignment.Center:
					yLb = b1.rect.Y + b1.rect.Height / 2;
					break;
				default :
					yLb = b1.rect.Y + b1.rect.Height;
					break;
			}

			Point p = new Point(xLb, yLb );
			Text t = new Text(p, labels,textStyle);
			scene.Add(t);
		}
	}
}
