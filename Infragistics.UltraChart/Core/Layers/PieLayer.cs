/*
 * Draws pie and doughnut charts as wedge primitives in a scene graph. FillSceneGraph picks a data
 * column, sums the absolute row values, and walks the rows. Rows under OthersCategoryPercent are
 * pooled into one final "others" wedge, and every other row gets its own wedge sized by its share
 * of the full circle, plus optional chart text and a boxed label from AddTextLabelsToScene. The
 * core Environment dictionary is shared state: row, column, label, value and percent keys are
 * written just before each LabelFormatter.replaceKeywords call reads them. DoughnutLayer sets
 * innerRadius before delegating, and GetDataInvalidMessage reads the flag left by the last
 * ValidateDataForChart.
 */
using System;
using System.Drawing;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Core.Util;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Resources.Appearance;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.UltraChart.Core.Layers
{
	public class PieLayer : ChartLayer
	{
        /// <summary>
        /// Written by ValidateDataForChart and read by GetDataInvalidMessage to choose the error
        /// text.
        /// </summary>
        private bool columnIndexIsValid;
		/// <summary>
		/// Number of wedges built in the last fill, the others wedge included; SetData resets it to
		/// -1 until the next fill.
		/// </summary>
		private int sliceCount = 0;

		/// <summary>
		/// Sum of the absolute values of all rows pooled into the others slice during the last
		/// fill.
		/// </summary>
		protected double othersCumulativeTotal = 0;
		double totalVal=0;

		/// <summary>
		/// Inner radius as a percentage of each wedge's radius; 0 draws a full pie, and
		/// DoughnutLayer sets it from its appearance.
		/// </summary>
		protected int innerRadius = 0;

		/// <summary>
		/// Absolute values of the pooled rows, in row order, as exposed by GetOthersListValue.
		/// </summary>
		private ArrayList othersArrayList = new ArrayList();

		public PieLayer(IChartComponent component, Infragistics.UltraChart.Core.ChartCore chartcore) : base(component, chartcore)
		{
		}

        public override ChartAppearance GetAppearance()
        {
            return component.GetChartAppearance(Resources.Appearance.ChartAppearanceTypes.PieChartAppearance);
        }

		public override void SetData(Infragistics.UltraChart.Data.IChartData data)
		{
			base.SetData(data);
			// -1 marks that no slices have been counted for the new data yet.
			sliceCount = -1;
		}

		public override void FillSceneGraph(SceneGraph scene)
		{
			Point center = new Point(outerBounds.X + outerBounds.Width/2, outerBounds.Y + outerBounds.Height/2);
			totalVal=0;

			base.FillSceneGraph (scene);

			DataAppearance dataAppearance = (DataAppearance)component.GetChartAppearance(Resources.Appearance.ChartAppearanceTypes.DataAppearance);

			double minValue=dataAppearance.MinValue;
			double maxValue=dataAppearance.MaxValue;
			bool useMinMax=dataAppearance.UseMinMax;

			PieChartAppearance pieApp = (PieChartAppearance)GetAppearance();
			sliceCount = 0;

			// Starts from the configured index, which is replaced below for filtered and demo
			// data.
			int dataCol = pieApp.ColumnIndex;
			int colCount = data.GetColumnCount();

            IList rollup = pieApp.GetOnlyExplicitlyBrokenSlices();

            IChartDataFilter filter = null; 

			if (data is IChartDataFilter)
			{
				filter = (IChartDataFilter) data;
				int totalColCount = filter.GetRawData().GetColumnCount();
				// A ColumnIndex of -1 means the first numeric column of the filtered data is used.
				if (pieApp.ColumnIndex == -1) 
				{	// find 1st numeric column
					for(int i = 0; i < data.GetColumnCount(); i ++) 
					{
						if (data.IsColumnNumeric(i)) 
						{
							dataCol = i;
							break;
						}
					}
				}
				else 
				{
					// Converts the raw column index into the filtered data's index; a column
					// missing from the filter falls back to column 0.
					dataCol = filter.GetFilteredColumnNumber(pieApp.ColumnIndex);

					if(dataCol == -1)
						dataCol = 0;
				}
			}
			else if(data is ChartDemoData)
			{
				dataCol = DefaultConstants.D_PieChartDataColIndex;
			}			
			int rowCount = data.GetRowCount();

			double total;
			double val;
			double percent;

			// compute the total absolute magnitude of the slices we have to display
			//
			total = 0;
			// Absolute values are summed so negative rows still get a positive share; for example,
			// rows 30, -10 and 60 give a total of 100.
			for (int row = 0; row < rowCount; row++)
			{
				total += System.Math.Abs(data.GetValue(row, dataCol));
			}
			// With a zero total no wedges are drawn; a "0.0" label is placed at the center with
			// radius 0, and sliceCount stays 0.
			if (total == 0)
			{
				AddTextLabelsToScene(scene,"0.0",pieApp,center,0,0 );
				return;
			}
			string[] legendText = new string[rowCount];
    
			// Formats one legend string per row, writing the row, label, value and percent into
			// the Environment before the keywords are replaced.
			this.ChartCore.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.None;
			this.ChartCore.Environment["DATA_COLUMN"] = dataCol;
			// build the legend text array names				
			for(int row=0;row<rowCount;row++)
			{     
                this.ChartCore.Environment["DATA_ROW"] = row;

				this.ChartCore.Environment[DefaultConstants.ENV_ITEM_LABEL] = data.GetRowLabel(row); 
				this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = data.GetValue(row,dataCol); 
				// Percent uses the absolute value; in the 30, -10, 60 example the second row is
				// 10.
				this.ChartCore.Environment[DefaultConstants.ENV_PERCENT_VALUE] = ( System.Math.Abs(data.GetValue(row,dataCol))*100/total);
    			legendText[row] = LabelFormatter.replaceKeywords(this.Core.Environment, pieApp.Labels.FormatString);
			}

			int labeloffset = 15;
			// When labels are visible, the radius gives up 15 pixels of room for them.
			int gapOffset = pieApp.Labels.Visible?labeloffset:0;

			// Half the smaller side, minus the label gap, scaled by RadiusFactor. For example,
			// bounds of 300x200 with labels visible and RadiusFactor 80 give (100 - 15) * 80 / 100
			// = 68.
			int radius = (outerBounds.Width	< outerBounds.Height ? 
				outerBounds.Width : outerBounds.Height)/2-gapOffset;

			radius = radius*pieApp.RadiusFactor/100;

			int breakTotalX = pieApp.BreakDistancePercentage * radius/100;

			// StartAngle is in degrees; the wedge loop works in radians.
			double theta = DegreeToRadian(pieApp.StartAngle);
			double dval=0;
			double dtheta;
            // If any break mode or an explicit rollup is active, every wedge radius shrinks by
            // BreakDistancePercentage, broken or not, so all slices keep the same size.
            bool breakdueToRollUp = (pieApp.BreakAllSlices || pieApp.BreakOthersSlice || pieApp.BreakAlternatingSlices || (rollup!=null && rollup.Count > 0 ));

			int othersIndex = 0;

			othersCumulativeTotal = 0;
			othersArrayList.Clear();

			for(int row=0;row<rowCount;row++)
			{
				val = dval = data.GetValue(row,dataCol);
				totalVal += val;															
				//For blank rows, return value of GetRealRowNumber will be -1
                int realRow = (filter!=null)?filter.GetRealRowNumber(row):row;

				percent= System.Math.Abs(val)*100/total;

                // Rows under the threshold get no wedge of their own. othersIndex keeps the last
                // such row, and it picks the others wedge's color.
                if ( percent < pieApp.OthersCategoryPercent)
                {
					othersArrayList.Add (System.Math.Abs(val));
					othersCumulativeTotal += System.Math.Abs(val);
					othersIndex = row;
				} 
				else 
				{

					// The slice angle is its share of 2π; for example, 25 of a total of 100 gives
					// π/2.
					dtheta = Axis.dataToAngleLinear(0,total,0,2*System.Math.PI, System.Math.Abs(val));

					//initialize params
					Point b1center = new Point(center.X, center.Y);								
					int radiustotal = radius;  

					//overide radiustotal for brokenmodes
					if (breakdueToRollUp)
					{	
						// For example, radius 68 with BreakDistancePercentage 10 gives 68 - 6 =
						// 62.
						radiustotal = radius - (int)((pieApp.BreakDistancePercentage * radius ) / 100);
					}

					//chheck for over-rides
					if (pieApp.BreakAllSlices || (pieApp.BreakAlternatingSlices && (row%2 == 0)) || (rollup != null && (rollup.Count > 0) && (  rollup.Contains(realRow) ))  )
					{
						// A slice breaks out when all slices break, on even rows in alternating
						// mode, or when its raw row number is in the rollup list; its center moves
						// along the bisecting angle theta + dtheta/2.
						b1center = Axis.angularToCartesian(center, pieApp.BreakDistancePercentage, theta + (dtheta / 2) );
						
					}
         
					// Wedge angles are in degrees, normalized by RadianToDegree.
					Wedge b1 = new Wedge(b1center, radiustotal, (float)RadianToDegree(theta), (float)RadianToDegree(dtheta));
					// The doughnut hole is a percentage of this wedge's radius; for example, 62
					// with innerRadius 50 gives 31.
					b1.RadiusInner = System.Math.Max(((radiustotal * innerRadius) / 100), 0);
					b1.fillColor = colorModel.getFillColor(row, dataCol, dval);

					// Row and column are stored both on the wedge and in the Environment for later
					// formatting.
					this.ChartCore.Environment["DATA_ROW"] = b1.Row = row;
					this.ChartCore.Environment["DATA_COLUMN"] = b1.Column = dataCol;
					
					b1.Caps = PCaps.Begin | PCaps.Fill | PCaps.Outline;
					b1.Chart = this.ChartCore.ChartType;
					b1.Layer = this;
					b1.Value = dval;
					b1.Path = Path;				
					// With UseMinMax, out-of-range slices are not added, but theta still advances,
					// so their angular space stays empty.
					if(useMinMax )
					{
						if(minValue<=dval && maxValue>=dval)
						{
							scene.Add(b1);
						}
					}
					else
					{
						scene.Add(b1);
					}

					//build primitives for text in each slice
					for (int i=0; i < pieApp.ChartText.Count; i++)
					{
						// Every ChartText entry matching this row adds a text primitive to the
						// slice.
						if (pieApp.ChartText[i].Match(b1.Row ,PCValue.AllRow))
						{
							if ((pieApp.ChartText[i])!=null && (pieApp.ChartText[i]).Visible)
							{
								putText(b1, scene, pieApp.ChartText[i],percent);
							}
						}                        
					}

					// Counted whether or not the min/max range hid the wedge.
					sliceCount++;
							
                    //build primitives for labels in each slice
					this.ChartCore.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.None;
					// Label keywords are resolved from the Environment values set here; the slice
					// percent is also stored on the wedge.
					if(pieApp.Labels.Format != PieLabelFormat.None)
					{
						this.ChartCore.Environment[DefaultConstants.ENV_ITEM_LABEL] = data.GetRowLabel(row);
						this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = val;
						b1.Percent = this.ChartCore.Environment[DefaultConstants.ENV_PERCENT_VALUE] = percent;

						string labelStr = LabelFormatter.replaceKeywords(this.Core.Environment, pieApp.Labels.FormatString);
            					
						if (useMinMax  )
						{
							if(minValue<=dval && maxValue>=dval)
							{
								// The label is placed along the slice's bisecting angle, outside
								// radiustotal.
								this.AddTextLabelsToScene(scene,labelStr,pieApp,b1center,radiustotal,theta+dtheta/2);
							}
						}
						else
						{
							this.AddTextLabelsToScene(scene,labelStr,pieApp,b1center,radiustotal,theta+dtheta/2);
						}
					}

					// The next slice starts where this one ends.
					theta += dtheta;
				}
			}

			// The others wedge is built after all rows, so it always comes last in angle order.
			if (othersCumulativeTotal>0 && pieApp.OthersCategoryPercent > 0)
			{
				percent= System.Math.Abs(othersCumulativeTotal)*100/total;

				// The others wedge's angle uses its pooled absolute total, just as single rows do.
				dtheta = Axis.dataToAngleLinear(0,total,0,2*System.Math.PI, System.Math.Abs(othersCumulativeTotal));

				//initialize params
				Point b1center = new Point(center.X, center.Y);								
				int radiustotal = radius;  

				//overide radiustotal for brokenmodes
				if (breakdueToRollUp)
				{	
					radiustotal = radius - (int)((pieApp.BreakDistancePercentage * radius ) / 100);
				}

				//chheck for over-rides
				if (pieApp.BreakAllSlices || pieApp.BreakOthersSlice)
				{
					// The others slice breaks out only when all slices break or BreakOthersSlice
					// is set; the rollup list does not apply to it.
					b1center = Axis.angularToCartesian(center, pieApp.BreakDistancePercentage, theta + (dtheta / 2) );						
				}

				Point point = Axis.angularToCartesian(b1center, radiustotal+20, theta + (dtheta / 2) );

                Wedge b1 = new Wedge(b1center, radiustotal, (float)RadianToDegree(theta), (float)RadianToDegree(dtheta));
				b1.RadiusInner = System.Math.Max(((radiustotal * innerRadius) / 100), 0);
				// The color is keyed to the last pooled row rather than to a row of its own.
				b1.fillColor = colorModel.getFillColor(othersIndex, dataCol, dval);

				// Row is set to rowCount, one past the last real row, so ChartText matching and
				// the Environment see the others slice as an extra row.
				this.ChartCore.Environment["DATA_ROW"] = b1.Row = rowCount;
				this.ChartCore.Environment["DATA_COLUMN"] = b1.Column = dataCol;
				this.ChartCore.Environment["ITEM_LABEL"] = pieApp.OthersCategoryText;

				b1.Caps = PCaps.Begin | PCaps.Fill | PCaps.Outline;
				b1.Chart = this.ChartCore.ChartType;
				b1.Layer = this;
				b1.Value = othersCumulativeTotal;
				b1.Path = Path;				
				if(useMinMax )
				{
					if(minValue<=othersCumulativeTotal && maxValue>=othersCumulativeTotal)
					{
						scene.Add(b1);
					}
				}
				else
				{
					scene.Add(b1);
				}

				//build primitives for text in each slice
				for (int i=0; i < pieApp.ChartText.Count; i++)
				{
					if (pieApp.ChartText[i].Match(b1.Row ,PCValue.AllRow))
					{
                        if ((pieApp.ChartText[i])!=null && (pieApp.ChartText[i]).Visible)
                        {
                            putText(b1, scene, pieApp.ChartText[i],percent);
                        }
					}                        
				}

				// The others wedge counts toward sliceCount like any other slice.
				sliceCount++;
							
                //build primitives for labels in each slice
				this.ChartCore.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.None;
				if(pieApp.Labels.Format != PieLabelFormat.None)
				{
					this.ChartCore.Environment[DefaultConstants.ENV_ITEM_LABEL] = pieApp.OthersCategoryText;
					this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = othersCumulativeTotal;										
					b1.Percent = this.ChartCore.Environment[DefaultConstants.ENV_PERCENT_VALUE] = percent;

					string labelStr = LabelFormatter.replaceKeywords(this.Core.Environment, pieApp.Labels.FormatString);

					// An empty formatted label falls back to a resource string.
					if(labelStr.Length<1)
					{
						labelStr = SR.GetString("SR_19");
					}
            					
					if (useMinMax  )
					{
						if(minValue<=othersCumulativeTotal && maxValue>=othersCumulativeTotal)
						{
							this.AddTextLabelsToScene(scene,labelStr,pieApp,b1center,radiustotal,theta+dtheta/2);
						}
					}
					else
					{
						this.AddTextLabelsToScene(scene,labelStr, pieApp, b1center,radiustotal,theta+dtheta/2);
					}
				}

				theta += dtheta;
			}
        }
		/// <summary>
		/// Formats ItemFormatString with the wedge's value and the given percent, then places the
		/// text along the wedge's bisector at PositionFromRadius percent of its radius; for
		/// example, radius 62 at 50 gives 31 pixels from the wedge center.
		/// </summary>
		private void putText(Wedge b1, SceneGraph scene, ChartTextAppearance chartTextAppearance, double dataPercentage  )
		{
            string itemFormatStr = chartTextAppearance.ItemFormatString;

            this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = b1.Value;
            this.ChartCore.Environment[DefaultConstants.ENV_PERCENT_VALUE] = dataPercentage;
			
            string tValue = LabelFormatter.replaceKeywords(this.Core.Environment, itemFormatStr);

            LabelStyle textStyle = new LabelStyle();
			textStyle.Font = chartTextAppearance.ChartTextFont;
			textStyle.FontColor = chartTextAppearance.FontColor;

            textStyle.VerticalAlign = chartTextAppearance.VerticalAlign;
            textStyle.HorizontalAlign = chartTextAppearance.HorizontalAlign;

            Point textPoint = Axis.angularToCartesian(new Point(b1.Center.X,b1.Center.Y), b1.Radius*chartTextAppearance.PositionFromRadius/100 ,DegreeToRadian(b1.startAngle+b1.angleSweep/2));
            Text chartText = new Text(textPoint, tValue, textStyle);
            scene.Add(chartText);
		}

		/// <summary>
		/// Rounds to two decimals, then wraps into 0..360. The upper loop uses &gt; 360, so a
		/// full-circle sweep of 2π stays 360 and a single slice still draws a whole circle; for
		/// example, -π/2 becomes 270.
		/// </summary>
		public double RadianToDegree(double theta)
		{
			double dval=System.Math.Round((theta*180)/System.Math.PI,2);
            
			while (dval>360)
			{
				dval=dval-360;
			}
			while (dval<0)
			{

				dval=dval+360;
			}
			return dval;
		}

		public double DegreeToRadian(double degree)
		{
			return (degree/180)*System.Math.PI;
		}

		/// <summary>
		/// The int is cast to double before multiplying, so the square is computed in double
		/// precision.
		/// </summary>
		private static double Squared(int value)
		{
			return (double)value * value;
		}

		/// <summary>
		/// Places a label rectangle beyond the slice edge at the given angle, optionally adds a
		/// leader line to its nearest corner, and then adds a background box. The text itself is
		/// added only when Labels.Visible is set.
		/// </summary>
		protected void AddTextLabelsToScene(SceneGraph scene,string labelStr,PieChartAppearance pieApp,Point center,int radius,double theta)
		{
			SizeF stringSize;
			// Two pixels of padding are added to each dimension of the measured text.
			stringSize = Platform.GetStringSizePixels(labelStr,pieApp.Labels.Font);
			// pad in a little extra
			stringSize.Width+=2;
			stringSize.Height+=2;

			// offset center by radius + 10 pixels in unit radius (chartscene), create rectangle

			int sep = (int)(System.Math.Sqrt(stringSize.Width/2*(stringSize.Width/2)+(stringSize.Height/2*(stringSize.Height/2))));
			int lineleg = 10;
			
			// The label center sits radius + 10 + sep from the wedge center, and the rectangle is
			// centered on that point.
			Point origin = Axis.angularToCartesian(center, radius + lineleg+sep, theta);
			Rectangle rect = new Rectangle(new Point((int)(origin.X - (stringSize.Width/2)), (int)(origin.Y - (stringSize.Height/2))), stringSize.ToSize());

			// create text primivtive
			LabelStyle lstyle = new LabelStyle();
			lstyle.Font = pieApp.Labels.Font;
			lstyle.FontColor = pieApp.Labels.FontColor;
			lstyle.HorizontalAlign = StringAlignment.Center;
			Text txt = new Text(rect, labelStr, lstyle);

			if (pieApp.Labels.LeaderLinesVisible)
			{
				
				// The leader line starts halfway out the radius, or at the hole's edge for a
				// doughnut.
				int temp = (radius/2);

				// in case of donut the leader line is placed at the inner donut radius
				if(this.innerRadius != 0)
					temp = (this.innerRadius * radius) / 100;

				//finding shortest distance from the center providing that the leader is connected from the rectangle edge
				double[] distance = new double[4];
				// The distance from the wedge center to each rectangle corner; the nearest corner
				// becomes the line's endpoint, and ties go to the earlier corner.
				distance[0] = System.Math.Sqrt(Squared( center.X - rect.Left ) + Squared( center.Y - rect.Top )); // TopLeft
				distance[1] = System.Math.Sqrt(Squared( center.X - rect.Right ) + Squared( center.Y - rect.Top )); // TopRight
				distance[2] = System.Math.Sqrt(Squared( center.X - rect.Right ) + Squared( center.Y - rect.Bottom )); // BottomRight
				distance[3] = System.Math.Sqrt(Squared( center.X - rect.Left ) + Squared( center.Y - rect.Bottom )); // BottomLeft

				double minDistance = Double.MaxValue;
				int index = 0;
				for( int i = 0 ; i < distance.Length ; i++ )
				{
					if( distance[i] < minDistance )
					{
						minDistance = distance[i];
						index = i;
					}
				}

				Point rectLoc = Point.Empty;
				switch( index )
				{
					case 0: // TL
						rectLoc = new Point( rect.Left, rect.Top );
						break;
					case 1: // TR
						rectLoc = new Point( rect.Right, rect.Top );
						break;
					case 2: // BR
						rectLoc = new Point( rect.Right, rect.Bottom );
						break;
					case 3: // BL
						rectLoc = new Point( rect.Left, rect.Bottom );
						break;
				}
				// The line runs from the inner start point along the same angle to the chosen
				// corner.
				Point origin1 = Axis.angularToCartesian(center, temp, theta);
				LineStyle lineStyle = new LineStyle();
				lineStyle.DrawStyle = pieApp.Labels.LeaderDrawStyle;
				lineStyle.EndStyle = pieApp.Labels.LeaderEndStyle;
				Line line = new Line(origin1,rectLoc,lineStyle);
				line.PE.StrokeWidth = pieApp.Labels.LeaderLineThickness;
				line.Path = Path;
				scene.Add(line);
			}
			// The border box is added whether or not Labels.Visible is set; only the text depends
			// on it.
			Box lBox = new Box(rect,new LineStyle(LineCapStyle.Flat, LineCapStyle.Flat, pieApp.Labels.BorderDrawStyle));
			lBox.drawColor = pieApp.Labels.BorderColor;
			lBox.PE.StrokeWidth = pieApp.Labels.BorderThickness;
			lBox.fillColor = pieApp.Labels.FillColor;
			// With zero border thickness, the outline takes the fill color so no visible border
			// appears.
			if (pieApp.Labels.BorderThickness == 0)
				lBox.drawColor = pieApp.Labels.FillColor;
			lBox.Path = Path;
			scene.Add( lBox );

			// add it to scenegraph
			txt.Path = Path;
			if ( pieApp.Labels.Visible )
				scene.Add(txt);
		}

		/// <summary>
		/// Returns -1 after SetData until FillSceneGraph runs again.
		/// </summary>
		public int GetSliceCount()
		{
			return sliceCount; 
		}

		public ArrayList GetOthersListValue()
		{
			return othersArrayList;
		}

		public double GetOthersValue()
		{
			return othersCumulativeTotal;
		}

		/// <summary>
		/// Returns the column-index message when the last validation rejected the configured
		/// column, and the general message otherwise.
		/// </summary>
		public override string GetDataInvalidMessage()
		{
			string result = SR.GetString("SR_16");

			PieChartAppearance chartAppearance = (PieChartAppearance)this.GetAppearance();
            
            if (!this.columnIndexIsValid )
            {
                result = SR.GetString("SR_36");
            }

			return result;
		}

        /// <summary>
        /// Overriden to check that the configured column index refers to a numeric column.
        /// </summary>
        protected override void ValidateDataForChart()
        {
            // The base checks run first, then the column flag is reset before it is re-evaluated.
            base.ValidateDataForChart();
            columnIndexIsValid = true;

            PieChartAppearance chartAppearance = (PieChartAppearance)this.GetAppearance();
			int columnIndex;

			IChartDataFilter filter = data as IChartDataFilter;

			if(filter != null )
			{
				// The check uses the filtered column number, because FillSceneGraph reads the data
				// through the filter.
				columnIndex = filter.GetFilteredColumnNumber(chartAppearance.ColumnIndex);
			}
			else
			{
				columnIndex = chartAppearance.ColumnIndex;
			}

            // An index of -1 selects a column automatically and is not checked here.
            if( chartAppearance.ColumnIndex != -1 )
            {
				// Fails when the mapped column is out of range or not numeric; this marks both the
				// data and the column flag invalid.
				if (columnIndex >= this.data.GetColumnCount() || columnIndex < 0 || !this.data.IsColumnNumeric(columnIndex))
				{
					dataIsValid = false;
					columnIndexIsValid = false;
				}
            }        
        }
	}

    /// <summary>
    /// A pie whose wedges have a hole, sized by the doughnut appearance's InnerRadius.
    /// </summary>
    public class DoughnutLayer : PieLayer
	{
		public DoughnutLayer(IChartComponent component, Infragistics.UltraChart.Core.ChartCore chartcore): base (component, chartcore)
		{			
		}

		public override ChartAppearance GetAppearance()
		{
            return component.GetChartAppearance( Resources.Appearance.ChartAppearanceTypes.DoughnutChartAppearance );
        }
		
		public override void FillSceneGraph(SceneGraph scene)
		{
			DoughnutChartAppearance chartAppearance = (DoughnutChartAppearance)GetAppearance();
			// This must be set before the base fill, because each wedge reads innerRadius as it is
			// created.
			innerRadius = chartAppearance.InnerRadius ;
            
			base.FillSceneGraph(scene);
		}

		/// <summary>
		/// Always returns the general message, whatever the column validation found.
		/// </summary>
		public override string GetDataInvalidMessage()
		{
			string result = SR.GetString("SR_16");

			return result;
		}
	}
}
