/*
 * Turns a row/column data table into Box primitives, plus optional Text labels, inside a scene
 * graph, either stacked per row or laid out side by side. FillSceneGraph picks the path from
 * Stacked. Each path first calls base.FillSceneGraph, maps the X and Y axes onto outerBounds, and
 * sets their ranges from the data (Automatic) or from RangeMin/RangeMax (Custom). It then walks
 * every row and column, building a colored Box per cell through colorModel. The static stacked
 * helpers sum each row across its columns to supply axis extents and per-box totals.
 * ValidateDataForChart and GetDataInvalidMessage pair up to reject stacked data that crosses zero.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using System.Data;

using Infragistics.UltraChart.Core;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Core.Util;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Shared.Styles;
using System.Text;


namespace Infragistics.UltraChart.Core.Layers
{

	/// <summary>
	/// Summary description for ColumnLayer.
	/// </summary>
	public class ColumnLayer : ChartLayer
	{
		/// <summary>
		/// Re-read from the stack appearance on every stacked fill. LineGraph style rescales each
		/// row so its total reaches the axis end.
		/// </summary>
		StackStyle stackStyle;
		/// <summary>
		/// Starts as Zero and is overwritten from the column appearance at the start of every
		/// side-by-side fill.
		/// </summary>
		NullHandling nullHandler = NullHandling.Zero;

		/// <summary>
		/// The layer-ID delegate is bound once here, so changing ChartType later does not switch
		/// between the standard and hybrid IDs.
		/// </summary>
		public ColumnLayer(IChartComponent component, ChartCore core) : base(component, core)
		{
			goGetLayerID  = new getLayerID(getLayerStandardID);
			if (( core != null ) && 
				( core.ChartType == Infragistics.UltraChart.Shared.Styles.ChartType.Column3DLine ))
			{
				goGetLayerID  = new getLayerID(getLayerHybridID);
			}
		}

		protected override void ValidateDataForChart()
		{
			base.ValidateDataForChart();

			if ( this.dataIsValid )
			{
				ColumnChartAppearance contrColumn = (ColumnChartAppearance)this.component.GetChartAppearance( ChartAppearanceTypes.Column );

				double min = this.data.GetDataMin();
				double max = this.data.GetDataMax();

				// Stacked boxes are built assuming every running total stays on one side of zero,
				// so data with both negative and positive values is marked invalid.
				if ( this.Stacked && min < 0 && max > 0 )
				{
					this.dataIsValid = false;
					return;
				}

				this.dataIsValid = true;
			}
		}

		public override ChartAppearance GetAppearance()
		{
			// Column and Column3D read the standalone column appearance. Every other chart type
			// takes Column from the column-line appearance.
			if ( this.Core.ChartType == Infragistics.UltraChart.Shared.Styles.ChartType.Column ||
				this.Core.ChartType == Infragistics.UltraChart.Shared.Styles.ChartType.Column3D )
			{
				return this.component.GetChartAppearance( ChartAppearanceTypes.Column );
			}

			return ((ColumnLineChartAppearance)this.component.GetChartAppearance(ChartAppearanceTypes.ColumnLine)).Column;
		}

		/// <summary>
		/// Stacked layers get the SR_30 text formatted with "Column"; all others get SR_12.
		/// </summary>
		public override string GetDataInvalidMessage()
		{
			ColumnChartAppearance column = (ColumnChartAppearance)this.component.GetChartAppearance( ChartAppearanceTypes.Column );

			if (this.Stacked)
			{
				return string.Format( SR.GetString( "SR_30" ), "Column" );
			}

			return SR.GetString("SR_12");
		}

		private getLayerID goGetLayerID;

		private delegate string getLayerID();

		private string getLayerStandardID()
		{
			return base.LayerID;
		}

		/// <summary>
		/// Used for Column3DLine charts and returns a fixed ID, ignoring any value set through
		/// LayerID.
		/// </summary>
		private string getLayerHybridID()
		{
			return "00";
		}

		/// <summary>
		/// The getter goes through the delegate chosen in the constructor, while the setter always
		/// writes the base value.
		/// </summary>
		public override string LayerID
		{
			get
			{
				return goGetLayerID();
			}
			set
			{
				base.LayerID = value;
			}
		}

		public override void FillSceneGraph(SceneGraph scene)
		{
			if ( this.Stacked )
			{
				FillSceneGraphStacked( scene );
			}
			else
			{
				FillSceneGraphRegularAdvance( scene );
			}
		}

		#region FillSceneGraphStacked

		/// <summary>
		/// Each row becomes one column of stacked boxes: a running total per cell, with each box
		/// spanning from the previous total to the new one.
		/// </summary>
		private void FillSceneGraphStacked( SceneGraph scene )
		{
			base.FillSceneGraph( scene );

			DataAppearance contrData	= (DataAppearance)this.component.GetChartAppearance(ChartAppearanceTypes.Data);

			double min    = contrData.MinValue;
			double max    = contrData.MaxValue;
			bool   useMin = contrData.UseMinMax;

			ColumnChartAppearance contrColumn = (ColumnChartAppearance)this.GetAppearance();
			StackAppearance	contrStack = (StackAppearance)this.component.GetChartAppearance(ChartAppearanceTypes.Stack);
			stackStyle = contrStack.StackStyle;
			float oldval;

			double dataMin = data.GetDataMin();
			double dataMax = getStackedMaxSeries(data);
		
			IAdvanceAxis axisX = (IAdvanceAxis)Grid["X"];
			IAdvanceAxis axisY = (IAdvanceAxis)Grid["Y"];

			axisX.MapMinimum = outerBounds.Left;
			axisX.MapMaximum = outerBounds.Right;

			axisY.MapMinimum = outerBounds.Bottom;
			axisY.MapMaximum = outerBounds.Top;

			int rowcount = data.GetRowCount();

			int columncount = data.GetColumnCount();
			int wspace = contrColumn.ColumnSpacing;
			// One axis unit per row plus wspace gap units between rows. For example, 3 rows with
			// spacing 1 give 3 + 2 = 5.
			int totalmax = rowcount + ( ( rowcount -1 )* wspace);
			int rowMin, rowMax, min2, max2, totalmax2;
	
			switch ( axisX.RangeType ) 
			{
				case AxisRangeType.Automatic:
					axisX.Maximum = totalmax;
					axisX.Minimum = 0;
				break;
				case AxisRangeType.Custom:
					rowMin = 0;
					// Counts how many times rowcount can be subtracted while the value stays above
					// rowcount. For RangeMin 7 and rowcount 3: 7→4 (rowMin 1), 4→1 (rowMin 2).
					for( min2 = (int)axisX.RangeMin; min2 > rowcount; min2 -= rowcount ) 
					{
						rowMin++;
					}
					rowMax = rowcount - 1;
					for( max2 = (int)axisX.RangeMax; max2 > rowcount; max2 -= rowcount ) 
					{
						rowMax++;
					}
					// The width covers the rows from rowMin to rowMax, plus one spacing gap
					// between each neighboring pair.
					totalmax2 = ( (ColumnChart3DAppearance)contrColumn ).ColumnSpacing * ( rowMax - rowMin );
					totalmax2 += rowMax - rowMin + 1;
					axisX.Maximum = totalmax2;
					axisX.Minimum = 0;
				break;	
			}
			
			int rowpos = 0;
			// When all values are non-positive in LineGraph style, the extents switch to the
			// negative side, so the row loop takes its negative branch.
			if (this.stackStyle == StackStyle.LineGraph && data.GetDataMax() <= 0 && data.GetDataMin() <= 0)
			{
				dataMax = data.GetDataMax();
				dataMin  = getStackedMinNegativeSeries(data);
			}

			switch ( axisY.RangeType ) 
			{
				case AxisRangeType.Automatic:
						// Positive totals stack up from the axis zero to the largest row total.
						// Otherwise they stack down to the most negative total.
						if ( dataMax > 0 )
						{
							axisY.Maximum = getStackedMaxSeries(data);
							axisY.Minimum = axisY.Zero;
						}
						else
						{
							axisY.Maximum = axisY.Zero;
							axisY.Minimum = getStackedMinNegativeSeries(data);
						}
				break;
				case AxisRangeType.Custom:
					axisY.Maximum = axisY.RangeMax;
					axisY.Minimum = axisY.RangeMin;
				break;
			}

			ArrayList newcolumns = new ArrayList();


			for( int i = 0; i < rowcount; i++)
			{
				oldval = 0;
				double fMultFactor = 1;

				// In LineGraph style, fMultFactor stretches the row so its total lands on the axis
				// end. For example, dataMax 10 and a row total of 4 give a factor of 2.5. Rows
				// whose total is 0 keep a factor of 1.
				if (dataMax > 0)
				{
					dataMin = 0;
					if ( axisY.RangeType != AxisRangeType.Custom ) axisY.Minimum = dataMin;
					if (this.stackStyle == StackStyle.LineGraph && getStackedValueForColumnSeries(data, i) != 0)
					{
						fMultFactor = dataMax / getStackedValueForColumnSeries(data, i);
					}
				}
				else
				{
					dataMax = 0;
					if ( axisY.RangeType != AxisRangeType.Custom ) axisY.Maximum = dataMax;
					if (this.stackStyle == StackStyle.LineGraph && getStackedValueForColumnSeries(data, i) != 0)
					{
						fMultFactor = getStackedMinNegativeSeries(data) / getStackedValueForColumnSeries(data, i);
					}
				}
			
				// rowpos grows by wspace per row, so row i starts at i*(1+wspace). With spacing 1,
				// rows sit at 0, 2 and 4.
				int colpos = (int)axisX.Map( i + rowpos );
				int col2 = (int)axisX.Map( i + rowpos + 1 );
				int fwidth = col2  - colpos;
			
				int height , bottompos;
				
				if ( dataMax > 0 )
				{
					// Both edges start at the baseline pixel: the bottom for positive stacks, the
					// top for negative ones.
					height = bottompos = outerBounds.Bottom;
				}
				else
				{
					height = bottompos = outerBounds.Top;
				}


				for(int j = 0; j < columncount; j++)
				{
					// oldval is the running total, and each box spans from the previous edge to
					// the newly mapped total. For a non-negative total the old top becomes this
					// box's lower edge; for a negative total the old lower edge becomes its top.
					oldval = (float)data.GetValue(i,j) + oldval;
			
					if ( oldval < 0 )
					{
						bottompos = height;
						height = (int)axisY.Map( oldval * fMultFactor );
					}
					else
					{
						height = bottompos;
						bottompos = (int)axisY.Map( oldval * fMultFactor );
					}

					Box b = null;
					if ( oldval > 0)
					{
						b = new Box( new System.Drawing.Point( colpos, bottompos ) , fwidth, height - bottompos );
					}
					else
					{
						b = new Box( new System.Drawing.Point( colpos, bottompos ) , fwidth, height - bottompos );
					}
					b.drawColor = colorModel.getOutlineColor(i, j, oldval );	
					b.fillColor = colorModel.getFillColor	(i, j, oldval );
					b.Row = i;
					b.Column = j;
					b.Caps	   = PCaps.All;
					b.Chart	   = this.ChartCore.ChartType;
					b.Layer = this;
					b.Value		= oldval;
					b.Path		= this.Path;
					// Holds the unscaled row total, even when fMultFactor rescaled the box
					// positions.
					b.AccumulatedElementsValue = ColumnLayer.getStackedValueForColumnSeries(data, i);
					newcolumns.Add ( b );
				}

				IEnumerator b1 = newcolumns.GetEnumerator();
				// With UseMinMax, the whole row is added only if its final running total lies
				// within [min, max], and no labels are placed. Without it, every box is added and
				// matching ChartText entries are drawn.
				if(useMin)
				{
					if((min <= oldval && max >= oldval))
					{					
						while (b1.MoveNext())
						{
							scene.Add((Box)b1.Current);
						}					
					}		
				}
				else
				{		
					while (b1.MoveNext())
					{
						Box b = (Box)b1.Current;
						scene.Add(b);
										
						for (int k = 0; k < contrColumn.ChartText.Count; k++)
						{
							if (contrColumn.ChartText[k].Match(b.Row, b.Column) && contrColumn.ChartText[k].Visible)
							{
							    putText( b, scene, contrColumn.ChartText[k] );
							}
						}
					}			
				}
									
				// Cleared so that the next row enumerates only its own boxes.
				newcolumns.Clear();

				rowpos = rowpos + wspace;
			}
		}
		#endregion FillSceneGraphStacked

		#region FillSceneGraphRegular

		/// <summary>
		/// Places each cell as its own box, with columns spaced by wspace and rows (series) spaced
		/// by seriesspacing, each box extending from the zero line to its value.
		/// </summary>
		private void FillSceneGraphRegularAdvance( SceneGraph scene )
		{
			base.FillSceneGraph( scene );

			DataAppearance contrData	= (DataAppearance)this.component.GetChartAppearance(ChartAppearanceTypes.Data);
			ColumnChartAppearance contrColumn = (ColumnChartAppearance)this.GetAppearance();
			this.nullHandler = contrColumn.NullHandling;

			double min    = contrData.MinValue;
			double max    = contrData.MaxValue;
			bool   useMin = contrData.UseMinMax;
		
			IAdvanceAxis axisX = (IAdvanceAxis)Grid["X"];
			IAdvanceAxis axisY = (IAdvanceAxis)Grid["Y"];

			axisX.MapMinimum = outerBounds.Left;
			axisX.MapMaximum = outerBounds.Right;

			axisY.MapMinimum = outerBounds.Bottom;
			axisY.MapMaximum = outerBounds.Top;

			int rowcount = data.GetRowCount();

			int columncount = data.GetColumnCount();

			int seriesspacing = contrColumn.SeriesSpacing;
			int wspace        = contrColumn.ColumnSpacing;

			// This must equal the slot reached by the layout loop. With 2 rows, 3 columns, series
			// spacing 2 and column spacing 1, the positions are 0, 2, 4 and 7, 9, 11. The last box
			// ends at 12, which is 6 + 2 + 4.
			int totalmax = rowcount * columncount + ( (rowcount -1 ) * seriesspacing ) + ( ( columncount - 1 ) * (wspace  * rowcount ) );
	
			switch ( axisX.RangeType ) 
			{
				case AxisRangeType.Automatic:
					axisX.Maximum = totalmax;
					axisX.Minimum = 0;
				break;
				case AxisRangeType.Custom:
					axisX.Maximum = axisX.RangeMax;
					axisX.Minimum = axisX.RangeMin;
				break;
			}

			switch ( axisY.RangeType ) 
			{
				case AxisRangeType.Automatic:
					// Unlike the stacked path, the automatic Y range uses the raw cell extremes
					// rather than row totals.
					axisY.Maximum = data.GetDataMax();
					axisY.Minimum = data.GetDataMin();
				break;
				case AxisRangeType.Custom:
					axisY.Maximum = axisY.RangeMax;
					axisY.Minimum = axisY.RangeMin;
				break;
			}

			// declare variables used multiple times outside the loops
			double dataValue;
			object objectValue = null;
			
			// The "rowpos" controls how much room the series start away from one another.
			// General, this is just the series spacing. BUT when you have multiple columns per serie and multiple series,
			// you will get this simple layout:
			//
			//			-------[3D][3D][3D]-----[3D][3D][3D]
			//             Series #1         Series #2
			//
			// Without accounting for the "column spacing" (the ".". spacing indicated below), you will
			// get visually distinct serii but in really tight columns:
			//
			//			-------[3D][3D][3D]..--[3D][3D][3D]
			//
			// When the total number per series is only 3, this is fairly subtle. But, if you have 4 columns
			// then the columns look too close.

			int rowpos = 0;
			
			// We need this invariant value for group rendering
			int YZero = (int)Math.Round( axisY.Map( axisY.Zero ) );
			// For each series
			for( int i = 0; i < rowcount; i++)
			{
				// Reset per row so a previous row's value is never reused.
				objectValue = null;
				// for each column
				for(int j = 0; j < columncount; j++)
				{
					int iElementIndex = i * columncount + j;
					if ( axisX.ItemVisible( iElementIndex + 1 + rowpos ) ||
						 axisX.ItemVisible( iElementIndex + rowpos ) )
					{	// Look ahead and behind to ensure bar groups partially in a window
						// actually get rendered partically in the window. This could of
						// been wasted cycles but is part of the optimization to lessen
						// horizontal scrolling operations.

						// Snap to pixel for faster rendering and static values.
						int colpos = (int)Math.Round( axisX.Map( ((double)iElementIndex + rowpos) ) );
						int col2   = (int)Math.Round( axisX.Map( ((double)iElementIndex + rowpos + 1 ) ) );
						int fwidth = col2  - colpos;
			
						objectValue = data.GetObjectValue( i, j );

						dataValue = 0;

						// DontPlot skips the box but still advances rowpos by wspace here, because
						// continue bypasses the increment at the bottom of the column loop. Later
						// boxes therefore keep their slots.
						if ( objectValue == null )
						{
							switch ( this.nullHandler )
							{
								case NullHandling.DontPlot:
									if ( j != columncount - 1 )
										rowpos = rowpos + wspace;
									continue;

								case NullHandling.Zero:
								default:
									dataValue = 0.0;
									break;
							}												
						}
						else
						{
							dataValue = data.GetValue( i, j );
						}

						int height = (int)Math.Round( axisY.Map( dataValue ) );
						Box	b		= null;
						// Screen y grows downward, so a mapped value below YZero means a negative
						// value and the box is drawn downward from the zero line. A value of
						// exactly zero gives a zero-height box.
						if ( (int)height > YZero )
						{
							b = new Box( new Rectangle( colpos, YZero, fwidth, height - YZero ) );
						}
						else
						{
							b = new Box( new Rectangle( colpos, height, fwidth, YZero - height ) );
						}

						b.drawColor = colorModel.getOutlineColor( i, j, dataValue);	
						b.fillColor = colorModel.getFillColor	( i, j, dataValue);
						b.Row       = i;
						b.Column    = j;
						b.Caps	    = PCaps.All;
						b.Chart	    = this.ChartCore.ChartType;
						b.Layer     = this;
						b.Value		= dataValue;

						// With UseMinMax, boxes whose value is outside [min, max] are not added.
						// The label loop below runs whether or not the box was added.
						if( useMin )
						{
							if((min <= dataValue && max >= dataValue))
							{
								scene.Add(b);
							}		
						}
						else
						{		
							scene.Add(b);
						}

						for (int k = 0; k < contrColumn.ChartText.Count; k++)
						{
							if (contrColumn.ChartText[k].Match(b.Row, b.Column) && contrColumn.ChartText[k].Visible)
							{
							    putText( b, scene, contrColumn.ChartText[k] );
							}
						}
					}// End if window visible statement

					// No column gap is added after the last column; the series spacing follows
					// instead.
					if ( j != columncount - 1 )
						rowpos = rowpos + wspace;
				} // Next column
				rowpos = rowpos + seriesspacing;
			}// Next series
		}

		#endregion FillSceneGraphRegular

		#region putTest

		/// <summary>
		/// Draws one label for a box, anchored at the top-center of the box's rectangle, using the
		/// label appearance's font, color and alignment.
		/// </summary>
		private void putText( Box b1, SceneGraph scene, ChartTextAppearance chartTextAppearance )
		{
			int x0 = 0;
			int y0 = 0;

			string s1 = chartTextAppearance.ItemFormatString;
			
			// Feed Box's value info because it's valueSign is not correct for some reason
			this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = b1.Value;

			// Keywords in ItemFormatString are resolved against the environment, so the value
			// stored just above must be set before this call.
			s1 = Util.LabelFormatter.replaceKeywords( this.Core.Environment, s1 );

			System.Drawing.SizeF sizef1 = Platform.GetStringSizePixels( s1, chartTextAppearance.ChartTextFont );

			LabelStyle ltype = new LabelStyle();
			ltype.Font = chartTextAppearance.ChartTextFont;
			ltype.FontColor = chartTextAppearance.FontColor;
			ltype.VerticalAlign = chartTextAppearance.VerticalAlign;
			ltype.HorizontalAlign = chartTextAppearance.HorizontalAlign;

			x0 = b1.rect.X + b1.rect.Width / 2;
			y0 = b1.rect.Y;
				
			System.Drawing.Point loc = new System.Drawing.Point ( x0 , y0 );
			Text t = new Text(loc, s1, ltype);
			scene.Add (t);
		}

		#endregion

		#region getStackedForColumnSeries

		/// <summary>
		/// Sums one row across all its columns as a float. A table with no columns gives 0.
		/// </summary>
		internal static float getStackedValueForColumnSeries( IChartData data, int rowno )
		{
			float tot = 0;
			for( int p = 0; p < data.GetColumnCount(); p++ )
			{
				tot = (float)data.GetValue( rowno, p ) + tot;
			}
			return tot;
		}

		#endregion

		#region getStackedMaxSeries

		/// <summary>
		/// Returns the largest row total, but never less than 0, because it starts from 0. Row
		/// totals of -3, 5 and 2 give 5; all-negative rows give 0.
		/// </summary>
		internal static float getStackedMaxSeries( IChartData data )
		{
			float max = 0;
			float ch = 0;
			for( int i = 0; i < data.GetRowCount(); i ++ )
			{
				ch = 0;
				for( int j = 0; j < data.GetColumnCount(); j++ )
				{
					ch = (float)data.GetValue( i, j ) + ch;
				}
				if ( ch > max )
					max = ch;
			}
			return max;
		}

		#endregion

		#region getStackedMinSeries

		/// <summary>
		/// Starts from getStackedMaxSeries and lowers it to the smallest row total. Totals of 3 and
		/// 5 give 3.
		/// </summary>
		internal static float getStackedMinSeries( IChartData data )
		{
			float min = getStackedMaxSeries ( data );
			float ch = 0;
			for( int i = 0; i < data.GetRowCount(); i ++ )
			{
				ch = 0;
				for( int j = 0; j < data.GetColumnCount(); j++ )
				{
					ch = (float)data.GetValue( i, j ) + ch;
				}
				if ( ch < min )
					min = ch;
			}
			return min;
		}

		#endregion

		#region getStackedMinNegativeSeries

		/// <summary>
		/// Starts from the smallest single cell and lowers it to any smaller row total. A row of -2
		/// and -3 gives -5 rather than the cell minimum of -3.
		/// </summary>
		internal static float getStackedMinNegativeSeries( IChartData data )
		{
			float min = (float)data.GetDataMin();
			float ch  = 0;
			for( int i = 0; i < data.GetRowCount(); i ++ )
			{
				ch = 0;
				for( int j = 0; j < data.GetColumnCount(); j++ )
				{
					ch = (float)data.GetValue( i, j ) + ch;
				}
				if ( ch < min )
					min = ch;
			}
			return min;
		}

		#endregion

		#region getStackedMaxNegativeSeries

		/// <summary>
		/// Starts from row 0's total rather than from 0, so the result can be negative. Row totals
		/// of -4 and -1 give -1.
		/// </summary>
		internal static float getStackedMaxNegativeSeries( IChartData data )
		{
			float max = 0;
			for( int j = 0; j < data.GetColumnCount(); j++ )
			{
				max = (float)data.GetValue( 0, j ) + max;
			}
			float ch = 0;
			for( int i = 0; i < data.GetRowCount(); i ++ )
			{
				ch = 0;
				for( int j = 0; j < data.GetColumnCount(); j++ )
				{
					ch = (float)data.GetValue( i, j ) + ch;
				}
				if ( ch > max )
					max = ch;
			}
			return max;
		}

		#endregion
	
	}
}
