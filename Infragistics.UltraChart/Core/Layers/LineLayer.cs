/*
 * Turns each data row into one or more polylines in the scene graph. FillSceneGraph maps the axes
 * onto the layer's outer bounds and sets their ranges. It then walks every cell of a row,
 * collecting DataPoints in a shared buffer and adding chart text labels. RenderPointsToScene turns
 * the buffer into a Polyline and empties it. This happens when a DontPlot null breaks the line and
 * again at the end of each row. The layer ID comes from a delegate chosen once in the constructor.
 */
namespace Infragistics.UltraChart.Core.Layers
{
	using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Collections;

    using Infragistics.UltraChart.Resources;
    using Infragistics.UltraChart.Resources.Appearance;
    using Infragistics.UltraChart.Data;
    using Infragistics.UltraChart.Core.Util;
    using Infragistics.UltraChart.Shared.Styles;
    using Infragistics.UltraChart.Core.Primitives;

	/// <summary>
	///		A chart layer comprising data from a line chart.
	/// </summary>
	/// <remarks>
	///		The LineLayer is used internally to contain structure and data information 
	///		for a potential line or column-line chart.  
	/// </remarks>
	public class LineLayer : ChartLayer
	{
        /// <summary>
        /// Signature of the ID provider that LayerID calls on every read.
        /// </summary>
        private delegate string getLayerID();

        /// <summary>
        /// Set in the constructor. It is never null after construction.
        /// </summary>
        private getLayerID goGetLayerID = null;
        protected float		splineTension = 0F;
        protected NullHandling nullHandler = NullHandling.Zero;
        
        #region Constructor

		public LineLayer(IChartComponent component, ChartCore core) :  base(component, core)
        {
            // Default provider: the ID stored in the base class.
            this.goGetLayerID = new getLayerID(this.getLayerStandardID);
            
            // If this is a chart within a chart, the layer ID needs to be self-managed.
            if(null != core)
            {
                if(ChartType.ColumnLineChart == core.ChartType || 
                    ChartType.ScatterLineChart == core.ChartType)
                {
                    // For column-line and scatter-line charts, the ID is the fixed string "03" and
                    // ignores any value assigned through LayerID.
                    this.goGetLayerID = new getLayerID(this.getLayerHybridID);
                }
            }
        }
        #endregion Constructor

        #region GetDataInvalidMessage

        /// <summary>
        /// Returns the error message to be provided if the data within the chart is invalid.
        /// </summary>
        /// <returns>the message</returns>
        public override String GetDataInvalidMessage()
        {
            return SR.GetString("SR_14");
        }
        #endregion//GetDataInvalidMessage

        #region GetLayerID

        private String getLayerStandardID()
        {
            return base.LayerID;
        }

        private String getLayerHybridID()
        {
            return 3.ToString( "D2" );
        }


        /// <summary>
        /// Returns the current identity information for this chart layer.
        /// </summary>
        public override String LayerID
        {
            get
            {
                // The getter goes through the delegate, so a value assigned here is only returned
                // when the standard provider is active.
                return this.goGetLayerID();
            }
            set
            {
                base.LayerID = value;
            }
        }
        #endregion GetLayerID

        #region GetAppearance

        /// <summary>
		///		Retrieves the appearance object used for the chart.
		/// </summary>
		/// <returns>The appearance used for the chart.</returns>
		public override ChartAppearance GetAppearance()
		{
            if(this.Core.ChartType == ChartType.LineChart)
            {
                return component.GetChartAppearance(ChartAppearanceTypes.Line);
            }
            else if(this.Core.ChartType == ChartType.ScatterLineChart)
            {
                return ((ScatterLineAppearance) component.GetChartAppearance(ChartAppearanceTypes.ScatterLineChart)).Line;
            }

            // Every chart type other than line and scatter-line falls through to the column-line
            // appearance and its Line part.
            return ((ColumnLineChartAppearance) component.GetChartAppearance(ChartAppearanceTypes.ColumnLineChart)).Line;
        }
		#endregion GetAppearance

		#region FillSceneGraph

		/// <summary>
        ///		Generates scene items using data and provided inputs for a
        ///		line chart.
		/// </summary>
		/// <param name="scene">The scenegraph to fill.</param>
		public override void FillSceneGraph(SceneGraph scene)
        {	
			base.FillSceneGraph(scene);

			LineChartAppearance lineApp = (LineChartAppearance) GetAppearance();
            // Hybrid charts draw this layer against the secondary X2/Y2 axes, leaving X/Y to the
            // other layer.
            bool hybrid = (this.ChartCore.ChartType == ChartType.ScatterLineChart ||
                            this.ChartCore.ChartType == ChartType.ColumnLineChart);
			IAdvanceAxis X = (IAdvanceAxis) Grid[hybrid ? "X2" : "X"];
			IAdvanceAxis Y = (IAdvanceAxis) Grid[hybrid ? "Y2" : "Y"];
			
			X.MapMinimum = this.outerBounds.Left;
			X.MapMaximum = this.outerBounds.Right;
			// Bottom is mapped to the minimum, so larger values get smaller screen y and plot
			// higher.
			Y.MapMinimum = this.outerBounds.Bottom;
			Y.MapMaximum = this.outerBounds.Top;
            this.nullHandler = lineApp.NullHandling;
			
			int numberRows = this.data.GetRowCount();
			int numberColumns = this.data.GetColumnCount();
            // With a single column, the automatic X range becomes 0..1 instead of 0..0, so the
            // maximum never equals the minimum.
            int columnsNeeded = numberColumns==1?2:numberColumns;
			
			double value = 0;
            object valueObj = null;
            // Automatic takes the range from the data, Custom takes it from RangeMin/RangeMax, and
            // any other range type leaves the axis values as they are.
            switch(Y.RangeType)
			{
				case AxisRangeType.Automatic:
					Y.Maximum = this.data.GetDataMax();
					Y.Minimum = this.data.GetDataMin();
					break;

				case AxisRangeType.Custom:
					Y.Maximum = Y.RangeMax;
					Y.Minimum = Y.RangeMin;
					break;

				default:
					break;
			}
			
			switch(X.RangeType)
			{
				case AxisRangeType.Automatic:
					X.Maximum = columnsNeeded - 1;
					X.Minimum = 0;
					break;

				case AxisRangeType.Custom:
					X.Maximum = X.RangeMax;
					X.Minimum = X.RangeMin;
					break;

				default:
					break;
			}

            // recompute rendering y-base-line-offset-value
            double yMax = (double)Y.Maximum;
            double yMin = (double)Y.Minimum;

            double yBaseLineOffsetValue = 0.0;

            // The baseline is the value nearest zero inside the range. For 10..50 it is 10, for
            // -50..-10 it is -10, and for -20..30 it is 0.
            if( yMax >= 0 && yMin >= 0 )
                yBaseLineOffsetValue = yMin;
            else if( yMax <= 0 && yMin <= 0 )
                yBaseLineOffsetValue = yMax;
            else if( yMax >= 0 && yMin <= 0 )
                yBaseLineOffsetValue = 0.0;

            // Converted to pixels here, then truncated to int when passed to RenderPointsToScene.
            yBaseLineOffsetValue = Y.Map( yBaseLineOffsetValue );

            // Reused for every row. It is cleared at the start of each row and after each flush.
            ArrayList pointsForLineUnderConstruction = new ArrayList( );

			for (int i=0;i<numberRows;i++)
			{
                valueObj = null;

                pointsForLineUnderConstruction.Clear( );
				
				for (int j=0;j < numberColumns;j++) 
				{
                    valueObj = this.data.GetObjectValue( i, j );
                    
                    value = 0;
                    if(null == valueObj)
                    {
                        switch ( this.nullHandler )
                        {
                            // Renders the points gathered so far as their own polyline and skips
                            // this cell. For values 5, null, 7, 8 this gives one line holding the
                            // single point 5, then a line through 7 and 8. The single point is not
                            // padded, because padding only happens at the row end.
                            case NullHandling.DontPlot:
                                // flush the previous line
                                this.RenderPointsToScene( lineApp, scene, pointsForLineUnderConstruction, i, (int)yBaseLineOffsetValue );
                                continue;
                            case NullHandling.Zero:
                                value = 0;
                                break;
                            // Any other null mode also leaves the value at 0.
                            default:
                                break;
                        }	
                    }
                    else
                    {
                        // The numeric value is read only for non-null cells.
                        value = this.data.GetValue(i, j);
                    }

                    DataPoint line = new DataPoint();
					
					// X comes from the column index, so points are evenly spaced across the X
					// range. Both coordinates are truncated to whole pixels.
					line.point.X = (int) X.Map(j);
					line.point.Y = (int) Y.Map(value);
					
					line.Row = i;
					line.Column = j;
					line.Caps = PCaps.Outline | PCaps.Interior | PCaps.Middle;
					line.Chart = this.ChartCore.ChartType;
                    
                    line.Layer = this;
                    // Value is read from the data again rather than taken from the substituted
                    // value above.
                    line.Value = this.data.GetValue(i, j);
                    
                    pointsForLineUnderConstruction.Add( line );

					// Every visible ChartText entry whose Match accepts this row and column adds
					// its own label at the point.
					for (int k=0;k<lineApp.ChartText.Count;k++)
					{				
						if(((ChartTextAppearance)lineApp.ChartText[k]).Match(i,j)
							&& ((ChartTextAppearance)lineApp.ChartText[k]).Visible)
						{
							putText(line, scene, lineApp.ChartText[k]);
						}
					}
				}

                // A row ending with exactly one buffered point would give a one-point polyline. A
                // copy 2 pixels to the right is added so the line has length.
                if( pointsForLineUnderConstruction.Count == 1 )
                {
                    // try to create a corresponding line
                    DataPoint dpFirst = (DataPoint)pointsForLineUnderConstruction[0];
                    
                    DataPoint dpWild = new DataPoint();

                    dpWild.point.X = dpFirst.point.X+2;
                    dpWild.point.Y = dpFirst.point.Y;
                    dpWild.Row = dpFirst.Row;
					dpWild.Column = dpFirst.Column;
					dpWild.Caps = dpFirst.Caps;
					dpWild.Chart = dpFirst.Chart;
                    dpWild.Layer = dpFirst.Layer;
                    dpWild.Value = dpFirst.Value;

                    pointsForLineUnderConstruction.Add( dpWild );
                }

                // Final flush for the row. If the buffer is empty because of trailing DontPlot
                // nulls, nothing is added.
                this.RenderPointsToScene( lineApp, scene, pointsForLineUnderConstruction, i, (int)yBaseLineOffsetValue );
			}
		}

        /// <summary>
        /// Builds one Polyline from the buffered points, styled from the appearance and coloured by
        /// the row. An empty buffer adds nothing, so consecutive nulls never produce empty lines.
        /// </summary>
        private void RenderPointsToScene( LineChartAppearance lineApp, SceneGraph scene, ArrayList pointsForLineUnderConstruction, int row, int baseLineDataMapped )
        {
            if( pointsForLineUnderConstruction.Count > 0 )
            {
                DataPoint[] points = (DataPoint[])pointsForLineUnderConstruction.ToArray( typeof( DataPoint ) );

				LineStyle lineStyle = new LineStyle( lineApp.StartStyle, lineApp.EndStyle, lineApp.DrawStyle );
				lineStyle.MidPointAnchors = lineApp.MidPointAnchors;
				
                Polyline poly = new Polyline(points, lineStyle );
				
				poly.Chart = ChartType.LineChart;
				
				poly.PE.StrokeWidth = lineApp.Thickness;
				poly.drawColor = this.colorModel.getOutlineColor(row, 0, 0.0);
				poly.fillColor = this.colorModel.getFillColor(row, 0, 0.0);
                poly.lineStyle = new LineStyle(lineApp.StartStyle, lineApp.EndStyle, lineApp.DrawStyle);
                poly.lineStyle.MidPointAnchors = lineApp.MidPointAnchors;
                poly.splineTension = this.splineTension;
                poly.Path = Path;
                poly.Caps = PCaps.Outline | PCaps.Interior | PCaps.Middle;
                poly.Chart = this.ChartCore.ChartType;
                poly.Layer = this;
                poly.HighLightLine = lineApp.HighLightLines;
                // Row and Column both carry the row index, identifying the polyline by its series.
                poly.Column = poly.Row = row;
				
				scene.Add(poly);
                // Emptying the buffer lets FillSceneGraph keep appending points for the same row
                // after a mid-row flush.
                pointsForLineUnderConstruction.Clear( );
            }
        }

        /// <summary>
        /// Removes the invisible points.
        /// </summary>
        /// <param name="pt">Points in the line</param>
        /// <param name="X">the X axis</param>
        /// <returns></returns>
        internal static DataPoint[] giveOnlyVisiblePoints( DataPoint[] pt, IAdvanceAxis X )
        {
            // Keeps the run of points starting at the first visible index, plus one neighbour on
            // each side, and stops at the first hidden index after it. For five points with
            // visibility F,T,T,F,F the result is pt0..pt3.
            ArrayList list = new ArrayList();
            bool found = false;
            // The loop stops at Length-2, so the last point's own visibility is never tested.
            // Arrays shorter than two points come back unchanged.
            for ( int i = 0; i < pt.Length - 1; i++ )
            {
                if ( !found && X.ItemVisible( i ) )
                {
                    if ( i - 1 > -1 )
                        list.Add( pt[i - 1] );

                    found = true;
                }

                if ( found )
                {
                    list.Add( pt[i] );
                    if ( i == pt.Length - 2 || !X.ItemVisible( i + 1 ) )
                    {
                        list.Add( pt[i + 1] );
                        // Only the first visible run is kept. Later runs separated by hidden items
                        // are dropped.
                        break;
                    }
                }
            }
            // If no tested index is visible, the original array is returned rather than an empty
            // one.
            if (list.Count == 0)
                return pt;

            return (DataPoint[]) list.ToArray( typeof( DataPoint ) );
        }

        /// <summary>
        /// Adds the chart text
        /// </summary>
        /// <param name="b1">the datapoint</param>
        /// <param name="scene">the scene</param>
        /// <param name="chartTextAppearance">the chart text appearance</param>
        private void putText(DataPoint b1, SceneGraph scene, ChartTextAppearance chartTextAppearance)
		{
			String formatString = chartTextAppearance.ItemFormatString;
			
			//set env values to evaluate them
			this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = b1.Value;
			String itemLabel = LabelFormatter.replaceKeywords(this.Core.Environment, formatString);
			
			LabelStyle valTxtStyle = new LabelStyle();
			valTxtStyle.Font = chartTextAppearance.ChartTextFont;
			valTxtStyle.FontColor = chartTextAppearance.FontColor;
			valTxtStyle.VerticalAlign = chartTextAppearance.VerticalAlign;
			valTxtStyle.HorizontalAlign = chartTextAppearance.HorizontalAlign;

            // The label is anchored at the point's pixel position and aligned by the appearance's
            // horizontal and vertical settings.
            Text text = new Text(b1.point, itemLabel, valTxtStyle);
            scene.Add(text);
		}
		#endregion FillSceneGraph
	}
}
