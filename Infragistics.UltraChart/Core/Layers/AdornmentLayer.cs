/*
 * Tracks which chart primitive is under the mouse and builds a separate scene graph of adornments
 * for it: an optional clipped highlight and a tooltip box with text. The mouse handlers hit-test
 * through the chart core and record the primitive found and the mouse point in shared fields.
 * DrawTooltip reads those fields and fills the core's Environment with the primitive's row,
 * column, labels and values. Chart-type helpers then adjust the format string, LabelFormatter
 * expands it, and a Box and a Text are added to the adornment graph. A hit test must set
 * highlightPrimitive before tooltip drawing, because every helper dereferences it; Clear resets
 * both the primitive and the graph.
 */
namespace Infragistics.UltraChart.Core.Layers
{
	using System;
    using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	#region Infragistics Namespaces

    using Infragistics.UltraChart.Core.Primitives;
    using Infragistics.UltraChart.Core.Util;
    using Infragistics.UltraChart.Core;
	using Infragistics.UltraChart.Resources;	
	using Infragistics.UltraChart.Resources.Appearance;
	using Infragistics.UltraChart.Shared.Events;
	using Infragistics.UltraChart.Shared.Styles;

	#endregion Infragistics Namespaces
	/// <summary>
	/// Layer that owns the adornment scene graph and the hover state (highlighted primitive, anchor
	/// point, last tooltip text) that the mouse handlers write and the tooltip drawing reads.
	/// </summary>
	public class AdornmentLayer: Layer
	{
		#region members
		/// <summary>
		/// Point where the highlighted primitive last changed. It is the tooltip anchor, so the
		/// tooltip stays where the cursor entered the primitive, not where it is now.
		/// </summary>
		public System.Drawing.Point mousePoint;
		/// <summary>
		/// Padding in pixels added to both the measured text width and height. At 0 the tooltip box
		/// is exactly the size of the text.
		/// </summary>
		int buffer = 0;
		/// <summary>
		/// Adornment primitives are kept apart from the main chart graph so they can be cleared and
		/// rebuilt on each hover without touching the chart itself.
		/// </summary>
		SceneGraph adornmentSceneGraph;
		/// <summary>
		/// Primitive currently under the cursor, or null. CheckForPrimitiveAtPoint compares it by
		/// reference, not by value.
		/// </summary>
		public Primitive highlightPrimitive;
		/// <summary>
		/// Expanded text of the most recent tooltip, kept after the Text primitive is built.
		/// </summary>
		public String tooltiptext = "";
		#endregion members

		public AdornmentLayer(IChartComponent component, ChartCore core) : base(component, core)
		{
			// Created once; Clear empties it rather than replacing it, so a reference returned by
			// GetAdornmentSceneGraph stays valid.
			adornmentSceneGraph = new SceneGraph();
		}

		public SceneGraph GetAdornmentSceneGraph()
		{
			return adornmentSceneGraph;
		}

        /// <summary>
        /// Returns the tooltip appearance; the methods below cast it to WinTooltipAppearance.
        /// </summary>
        public override ChartAppearance GetAppearance()
        {
            return component.GetChartAppearance(ChartAppearanceTypes.TooltipAppearance);
        }

		/// <summary>
		/// Adds a highlight for p to scene, but only when the appearance asks for data-point
		/// highlighting; otherwise scene is left unchanged. The highlight is bracketed by a clip
		/// set to the layer's outer bounds and then a clip reset. This keeps the outline and fill
		/// inside the layer, and primitives added after it are not clipped.
		/// </summary>
		public void FillSceneGraph(WinTooltipAppearance tooltipApp, SceneGraph scene, Primitive p)
		{
			if (tooltipApp.HighlightDataPoint)
			{
				GraphicsContext savecontext = new GraphicsContext();
				savecontext.SetClipBounds(this.outerBounds);
				scene.Add(savecontext);

				p.Highlight(scene, 
					tooltipApp.HighlightOutlineColor,
					tooltipApp.HighlightFillColor);

				// A new GraphicsContext is required here: the first one is already in the scene,
				// and changing it would alter the clip it applies.
				savecontext = new GraphicsContext();
				savecontext.ResetClip();
				scene.Add(savecontext);
			}
		}

		/// <summary>
		/// Runs the base Layer fill on scene, then reads the tooltip appearance.
		/// </summary>
		public void FillSceneGraph1(SceneGraph scene)
		{
			base.FillSceneGraph(scene);
			WinTooltipAppearance tooltipApp = (WinTooltipAppearance)this.GetAppearance();
		}

		/// <summary>
		/// Drops the highlighted primitive and empties the adornment graph, so the next hit test
		/// against any primitive reports a change.
		/// </summary>
		public void Clear()
		{
			highlightPrimitive = null;
			adornmentSceneGraph.Clear();			
		}

		/// <summary>
		/// Returns true when the click should lead to a redraw or a hit. In MouseClick mode it is
		/// true when the primitive under the point differs from the current one.
		/// </summary>
		public bool OnMouseClick(int x, int y)
		{
			WinTooltipAppearance app = (WinTooltipAppearance)this.GetAppearance();
            if (app.Display == TooltipDisplay.MouseClick)
            {
                return CheckForPrimitiveAtPoint(x, y);
            }
            // In MouseMove mode the current primitive is cleared first, so a click on any
            // primitive returns true, even the one already highlighted. A click on empty space
            // gives null against null and returns false.
            if (app.Display == TooltipDisplay.MouseMove)
            {
                highlightPrimitive = null;
                return CheckForPrimitiveAtPoint(x, y);
            }
            // In Never mode the hover state is left alone; the result only says whether a chart
            // primitive lies at the point. Any other display setting returns false.
            if(app.Display == TooltipDisplay.Never)
            {
				Primitive prim = this.Core.GetChartPrimitiveFromPoint(new Point(x, y));
				if (prim != null)
					return true;
				else
					return false;
            }
			return false;
		}

		/// <summary>
		/// Updates the hover state only in MouseMove mode, returning true when the primitive under
		/// the cursor has changed; in every other mode it returns false and changes nothing.
		/// </summary>
		public bool OnMouseMove(int x, int y)
		{
            WinTooltipAppearance app = (WinTooltipAppearance)this.GetAppearance();
			if (app.Display == TooltipDisplay.MouseMove)
				return CheckForPrimitiveAtPoint(x, y);
			else return false;
		}
	
        /// <summary>
        /// For stacked bars and columns, puts the element's own value and its accumulated stack
        /// value into the Environment. The format string is returned unchanged.
        /// </summary>
        private String DrawStackSpecificToolTips(String toolTipFormatString)
        {
            this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = highlightPrimitive.Value;
            this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_ACCUMULATED_ELEMENT] = highlightPrimitive.AccumulatedElementsValue;
            return toolTipFormatString;
        }
        
        /// <summary>
        /// Expects Value to be an object array of at least four entries: inner right, outer right,
        /// inner left and outer left. A non-null entry is stored under its keyword. For a null
        /// entry, the tag starting with that keyword, up to the next '&gt;', is cut out of the
        /// format string. For example, "A&lt;DATA_VALUE_INNERRIGHT:0.0&gt; B" becomes "A B". Each
        /// cut assumes the tag is closed by a '&gt;'.
        /// </summary>
        private String DrawHeatMap3DSpecificToolTips(String toolTipFormatString)
        {
            Object[] dataValuesArray = (Object[])highlightPrimitive.Value;
            int idStartPosition = 0;
            int idEndPosition = 0;
            String labelToRemove = "";
            if (dataValuesArray[0] == null)
            {
                //remove the INNER RIGHT tag 
                idStartPosition = toolTipFormatString.IndexOf("<DATA_VALUE_INNERRIGHT");
                if (idStartPosition > -1)
                {
                    idEndPosition = toolTipFormatString.IndexOf(">", idStartPosition);
                    labelToRemove = toolTipFormatString.Substring(idStartPosition, idEndPosition - idStartPosition + 1);

                    // Replace removes every identical copy of the tag, not only the first one
                    // found.
                    toolTipFormatString = toolTipFormatString.Replace(labelToRemove, "");
                }
            }
            else
                this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_INNERRIGHT] = dataValuesArray[0];

            if (dataValuesArray[1] == null)
            {
                //remove the OUTER RIGHT tag 
                idStartPosition = toolTipFormatString.IndexOf("<DATA_VALUE_OUTERRIGHT");
                if (idStartPosition > -1)
                {
                    idEndPosition = toolTipFormatString.IndexOf(">", idStartPosition);
                    labelToRemove = toolTipFormatString.Substring(idStartPosition, idEndPosition - idStartPosition + 1);

                    toolTipFormatString = toolTipFormatString.Replace(labelToRemove, "");
                }
            }
            else
                this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_OUTERRIGHT] = dataValuesArray[1];

            if (dataValuesArray[2] == null)
            {
                //remove the INNER LEFT tag 
                idStartPosition = toolTipFormatString.IndexOf("<DATA_VALUE_INNERLEFT");
                if (idStartPosition > -1)
                {
                    idEndPosition = toolTipFormatString.IndexOf(">", idStartPosition);
                    labelToRemove = toolTipFormatString.Substring(idStartPosition, idEndPosition - idStartPosition + 1);
                    
                    toolTipFormatString = toolTipFormatString.Replace(labelToRemove, "");
                }
            }
            else
                this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_INNERLEFT] = dataValuesArray[2];

            if (dataValuesArray[3] == null)
            {
                //remove the OUTER LEFT tag 
                idStartPosition = toolTipFormatString.IndexOf("<DATA_VALUE_OUTERLEFT");
                if (idStartPosition > -1)
                {
                    idEndPosition = toolTipFormatString.IndexOf(">", idStartPosition);
                    labelToRemove = toolTipFormatString.Substring(idStartPosition, idEndPosition - idStartPosition + 1);

                    toolTipFormatString = toolTipFormatString.Replace(labelToRemove, "");
                }
            }
            else
                this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_OUTERLEFT] = dataValuesArray[3];

            // The plain data value is taken from the inner-left entry (index 2), even when that
            // entry is null.
            this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = dataValuesArray[2]; 

            return toolTipFormatString;
        }

        /// <summary>
        /// Scatter values arrive as [x, y]; the plain data value is the y entry.
        /// </summary>
        private String DrawScatterSpecificToolTips(String toolTipFormatString)
        {
            Object[] dataValuesArray = (Object[])highlightPrimitive.Value;
            this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_X] = dataValuesArray[0];
            this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_Y] = dataValuesArray[1];
            this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = dataValuesArray[1];
            return toolTipFormatString;
        }

        /// <summary>
        /// Bubble values arrive as [x, y, radius]; the plain data value is the radius, not y.
        /// </summary>
        private String DrawBubbleSpecificToolTips(String toolTipFormatString)
        {
            Object[] dataValuesArray = (Object[])highlightPrimitive.Value;
            this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_X] = dataValuesArray[0];
            this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_RADIUS] = dataValuesArray[2];						
			this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_Y] = dataValuesArray[1];
            this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = dataValuesArray[2];
            return toolTipFormatString;
        }

        /// <summary>
        /// Area values arrive as [left, value, right]. A null left or right entry removes its tag,
        /// as in the heat-map helper, and the middle entry becomes the plain data value.
        /// </summary>
        private String DrawAreaSpecificToolTips(String toolTipFormatString)
        {
            Object[] dataValuesArray = (Object[])highlightPrimitive.Value;
            int idStartPosition = 0;
            int idEndPosition = 0;
            String labelToRemove = "";
            if (dataValuesArray[0] == null)
            {
                //remove the LEFT tag 
                idStartPosition = toolTipFormatString.IndexOf("<DATA_VALUE_LEFT");
                if (idStartPosition > -1)
                {
                    idEndPosition = toolTipFormatString.IndexOf(">", idStartPosition);
                    labelToRemove = toolTipFormatString.Substring(idStartPosition, idEndPosition - idStartPosition + 1);

                    toolTipFormatString = toolTipFormatString.Replace(labelToRemove, "");
                }
            }
            else
                this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_LEFT] = dataValuesArray[0];

            // The right neighbour is index 2; index 1 holds the point's own value.
            if (dataValuesArray[2] == null)
            {
                //remove the RIGHT tag 
                idStartPosition = toolTipFormatString.IndexOf("<DATA_VALUE_RIGHT");
                if (idStartPosition > -1)
                {
                    idEndPosition = toolTipFormatString.IndexOf(">", idStartPosition);
                    labelToRemove = toolTipFormatString.Substring(idStartPosition, idEndPosition - idStartPosition + 1);

                    toolTipFormatString = toolTipFormatString.Replace(labelToRemove, "");
                }
            }
            else
                this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_RIGHT] = dataValuesArray[2];

            this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = dataValuesArray[1];

            return toolTipFormatString;
        }

        /// <summary>
        /// 3D area values arrive as [left, right]; unlike the 2D layout, the plain data value comes
        /// from the left entry.
        /// </summary>
        private String DrawArea3DSpecificToolTips(String toolTipFormatString)
        {
            Object[] dataValuesArray = (Object[])highlightPrimitive.Value;
            int idStartPosition = 0;
            int idEndPosition = 0;
            String labelToRemove = "";
            if (dataValuesArray[0] == null)
            {
                //remove the LEFT tag 
                idStartPosition = toolTipFormatString.IndexOf("<DATA_VALUE_LEFT");
                if (idStartPosition > -1)
                {
                    idEndPosition = toolTipFormatString.IndexOf(">", idStartPosition);
                    labelToRemove = toolTipFormatString.Substring(idStartPosition, idEndPosition - idStartPosition + 1);

                    toolTipFormatString = toolTipFormatString.Replace(labelToRemove, "");
                }
            }
            else
                this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_LEFT] = dataValuesArray[0];

            if (dataValuesArray[1] == null)
            {
                //remove the RIGHT tag 
                idStartPosition = toolTipFormatString.IndexOf("<DATA_VALUE_RIGHT");
                if (idStartPosition > -1)
                {
                    idEndPosition = toolTipFormatString.IndexOf(">", idStartPosition);
                    labelToRemove = toolTipFormatString.Substring(idStartPosition, idEndPosition - idStartPosition + 1);

                    toolTipFormatString = toolTipFormatString.Replace(labelToRemove, "");
                }
            }
            else
                this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_RIGHT] = dataValuesArray[1];

            this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = dataValuesArray[0];

            return toolTipFormatString;
        }

        /// <summary>
        /// Heat-map values arrive as [top-left, top-right, bottom-left, bottom-right]. Null corners
        /// have their tags removed, and the top-left corner becomes the plain data value.
        /// </summary>
        private String DrawHeatMapSpecificToolTips(String toolTipFormatString)
        {
            Object[] dataValuesArray = (Object[])highlightPrimitive.Value;
            int idStartPosition = 0;
            int idEndPosition = 0;
            String labelToRemove = "";
            if (dataValuesArray[0] == null)
            {
                //remove the TOP LEFT tag 
                idStartPosition = toolTipFormatString.IndexOf("<DATA_VALUE_TOPLEFT");
                if (idStartPosition > -1)
                {
                    idEndPosition = toolTipFormatString.IndexOf(">", idStartPosition);
                    labelToRemove = toolTipFormatString.Substring(idStartPosition, idEndPosition - idStartPosition + 1);

                    toolTipFormatString = toolTipFormatString.Replace(labelToRemove, "");
                }
            }
            else
                this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_TOPLEFT] = dataValuesArray[0];

            if (dataValuesArray[1] == null)
            {
                //remove the TOP RIGHT tag 
                idStartPosition = toolTipFormatString.IndexOf("<DATA_VALUE_TOPRIGHT");
                if (idStartPosition > -1)
                {
                    idEndPosition = toolTipFormatString.IndexOf(">", idStartPosition);
                    labelToRemove = toolTipFormatString.Substring(idStartPosition, idEndPosition - idStartPosition + 1);

                    toolTipFormatString = toolTipFormatString.Replace(labelToRemove, "");
                }
            }
            else
                this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_TOPRIGHT] = dataValuesArray[1];

            if (dataValuesArray[2] == null)
            {
                //remove the BOTTOM LEFT tag 
                idStartPosition = toolTipFormatString.IndexOf("<DATA_VALUE_BOTTOMLEFT");
                if (idStartPosition > -1)
                {
                    idEndPosition = toolTipFormatString.IndexOf(">", idStartPosition);
                    labelToRemove = toolTipFormatString.Substring(idStartPosition, idEndPosition - idStartPosition + 1);

                    toolTipFormatString = toolTipFormatString.Replace(labelToRemove, "");
                }
            }
            else
                this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_BOTTOMLEFT] = dataValuesArray[2];

            if (dataValuesArray[3] == null)
            {
                //remove the BOTTOM RIGHT tag 
                idStartPosition = toolTipFormatString.IndexOf("<DATA_VALUE_BOTTOMRIGHT");
                if (idStartPosition > -1)
                {
                    idEndPosition = toolTipFormatString.IndexOf(">", idStartPosition);
                    labelToRemove = toolTipFormatString.Substring(idStartPosition, idEndPosition - idStartPosition + 1);

                    toolTipFormatString = toolTipFormatString.Replace(labelToRemove, "");
                }
            }
            else
                this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_BOTTOMRIGHT] = dataValuesArray[3];
			
            this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = dataValuesArray[0]; 

            return toolTipFormatString;
        }

        /// <summary>
        /// Expands the first DATA_VALUE tag once for each value merged into the pie's "others"
        /// slice. The list comes from PieLayer for 2D pie and doughnut charts, and from Pie3DLayer
        /// otherwise. A null or empty list leaves the format string unchanged.
        /// </summary>
        private String DoMultiValueLabellingForPieChartsToolTips(String toolTipFormatString)
        {
            System.Collections.ArrayList listOfMergedValues;
        	if (this.Core.ChartType == ChartType.PieChart || this.Core.ChartType == ChartType.DoughnutChart)
            {
                PieLayer pieLayer = (PieLayer)this.Core.GetChartLayer();
                listOfMergedValues = pieLayer.GetOthersListValue();
            }
            else
            {
                Pie3DLayer pieLayer = (Pie3DLayer)this.Core.GetChartLayer();
                listOfMergedValues = pieLayer.GetOthersListValue();
            }
            String newToolTipFormatString = "";
            if (listOfMergedValues != null && listOfMergedValues.Count > 0)
            {
                System.Collections.IEnumerator enumarator = listOfMergedValues.GetEnumerator();

                // Get the list of keywords based on the XML tags from the formatString
                int idStartPosition = toolTipFormatString.IndexOf("<DATA_VALUE");
                // Callers invoke this only after finding "<DATA_VALUE" in the string, so
                // idStartPosition is never -1 here.
                int idEndPosition = toolTipFormatString.IndexOf(">", idStartPosition);
                string labelToReplace = toolTipFormatString.Substring(idStartPosition, idEndPosition - idStartPosition + 1);
                // Each entry must be a boxed double for the cast. Expansions e1 and e2 build "e1,
                // e2, ", and the trailing ", " is then trimmed to give "e1, e2". ENV_DATA_VALUE is
                // left holding the last merged value.
                while (enumarator.MoveNext())
                {
                    this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = (double)enumarator.Current;
                    newToolTipFormatString = newToolTipFormatString + LabelFormatter.replaceKeywords(this.Core.Environment, labelToReplace) + ", ";
                }
                newToolTipFormatString = newToolTipFormatString.Remove(newToolTipFormatString.Length - 2, 2);
                toolTipFormatString = toolTipFormatString.Replace(labelToReplace, newToolTipFormatString);
            }
            return toolTipFormatString;
        }

        /// <summary>
        /// Builds the tooltip for highlightPrimitive. Nothing is drawn when the core cannot map the
        /// primitive back to a data cell.
        /// </summary>
        private void DrawTooltip(WinTooltipAppearance tooltipApp)
		{
			ChartDataEventArgs rowAndColOfPrim = this.Core.GetChartInfoFromPrimitive(highlightPrimitive);
			if(rowAndColOfPrim != null)
			{
				this.ChartCore.Environment[DefaultConstants.ENV_ITEM_LABEL] = rowAndColOfPrim.RowLabel;
				this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = rowAndColOfPrim.DataValue;
				this.ChartCore.Environment[DefaultConstants.ENV_DATA_ROW] = rowAndColOfPrim.DataRow;
				this.ChartCore.Environment[DefaultConstants.ENV_DATA_COLUMN] = rowAndColOfPrim.DataColumn;
				// The percent cast assumes a highlighted primitive on a pie layer is a Wedge, and
				// on a 3D pie layer a Wedge3D.
				if (this.Core.GetChartLayer() is PieLayer)
                    this.ChartCore.Environment[DefaultConstants.ENV_PERCENT_VALUE] = ((Wedge)highlightPrimitive).Percent;
				else if (this.Core.GetChartLayer() is Pie3DLayer)
                    this.ChartCore.Environment[DefaultConstants.ENV_PERCENT_VALUE] = ((Wedge3D)highlightPrimitive).Percent;
				this.ChartCore.Environment[DefaultConstants.ENV_SERIES_LABEL] = rowAndColOfPrim.RowLabel;

				// The item and series labels set above are overwritten here. Swapped data uses row
				// as item and column as series; unswapped data does the reverse.
				DataAppearance dataApp = (DataAppearance)this.component.GetChartAppearance(ChartAppearanceTypes.Data);
				if (dataApp.SwapRowsAndColumns)
				{
					this.ChartCore.Environment[DefaultConstants.ENV_ITEM_LABEL] = rowAndColOfPrim.RowLabel;
					this.ChartCore.Environment[DefaultConstants.ENV_SERIES_LABEL] = rowAndColOfPrim.ColumnLabel;
				}
				else
				{
					this.ChartCore.Environment[DefaultConstants.ENV_ITEM_LABEL] = rowAndColOfPrim.ColumnLabel;
					this.ChartCore.Environment[DefaultConstants.ENV_SERIES_LABEL] = rowAndColOfPrim.RowLabel;
				}

				// Tells the label formatter that this text is rendered as a tooltip.
				this.ChartCore.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.toolTip;
			
				String formatString = tooltipApp.FormatString;
                // Scatter and 2D pie handling run before the chart-type chain below, so neither is
                // excluded by it.
                if (this.Core.ChartType == ChartType.ScatterChart)
                {
                    formatString = DrawScatterSpecificToolTips(formatString);
                }
				if (this.Core.ChartType == ChartType.PieChart || this.Core.ChartType == ChartType.DoughnutChart)
                {
                    if (formatString.IndexOf("<DATA_VALUE") != -1)
                    {
                        // A slice counts as the "others" slice when its value equals the layer's
                        // others total exactly; only then are the merged values listed.
                        if (((PieLayer)this.Core.GetChartLayer()).GetOthersValue() == (double)rowAndColOfPrim.DataValue)
                        {
                            formatString = DoMultiValueLabellingForPieChartsToolTips(formatString);
                        }
                    }
                }
                
                //handle the AREA and AREA 3D tooltips
                if ((this.Core.ChartType == ChartType.AreaChart) || (this.Core.ChartType == ChartType.FilledLineChart))
                    formatString = DrawAreaSpecificToolTips(formatString);
                else if (this.Core.ChartType == ChartType.Area3D)
                    formatString = DrawArea3DSpecificToolTips(formatString);
                else if (this.Core.ChartType == ChartType.BubbleChart)
                    formatString = DrawBubbleSpecificToolTips(formatString);
                else if (this.Core.ChartType == ChartType.HeatMapChart)
                    formatString = DrawHeatMapSpecificToolTips(formatString);
                else if (this.Core.ChartType == ChartType.HeatMap3D)
                    formatString = DrawHeatMap3DSpecificToolTips(formatString);
                else if ((this.Core.ChartType == ChartType.Pie3D)
           				&& (formatString.IndexOf("<DATA_VALUE") != -1) 
                        && (((Pie3DLayer)this.Core.GetChartLayer()).GetOthersValue() == (double)rowAndColOfPrim.DataValue))
                            formatString = DoMultiValueLabellingForPieChartsToolTips(formatString);

                //For stack bars and stack columns, the value Y of the StackElement needs to be notified in the tooltip
                else if ((this.Core.ChartType == ChartType.StackBarChart) || (this.Core.ChartType == ChartType.StackColumnChart))
                {
                    formatString = DrawStackSpecificToolTips(formatString);
                }
                
                // Expansion happens after every helper has set its Environment keys and removed
                // its empty tags.
                String resultFormatString = LabelFormatter.replaceKeywords(this.Core.Environment, formatString);
                //the text to be shown
				SizeF formatSize = Platform.GetStringSizePixels(resultFormatString, tooltipApp.Font);
				// The box is sized from the expanded text, measured in pixels with the tooltip
				// font, plus the buffer.
				int iWidth = (int)formatSize.Width + this.buffer;
				int iHeight = (int)formatSize.Height + this.buffer;

				//find adjusted tooltip placement, don't want it to run off the bounds of the Graphic area
				int xAdjustedLoc = this.mousePoint.X;
				// Places the box's bottom edge at the cursor, so the tooltip sits just above it.
				int yAdjustedLoc = this.mousePoint.Y - iHeight; //put the tooltip above the mouse cursor

				// Shifts the box left so its right edge ends one pixel inside the layer. Example:
				// X 380, width 50, Right 400 gives 380 - (431 - 400) = 349, so the box spans 349
				// to 398. The left edge is not clamped.
				if (xAdjustedLoc + iWidth > this.outerBounds.Right)
				{
					xAdjustedLoc = xAdjustedLoc - ((xAdjustedLoc + iWidth + 1) - this.outerBounds.Right);
				}
				// Only the top is clamped; a box taller than the space above the cursor slides
				// down over it.
				if (yAdjustedLoc < this.outerBounds.Top)
					yAdjustedLoc = this.outerBounds.Top;
			
				System.Drawing.Rectangle r = new Rectangle(xAdjustedLoc, yAdjustedLoc, iWidth, iHeight);

				LineStyle ls = new LineStyle();
				ls.DrawStyle = tooltipApp.BorderStyle;
				Box box = new Box(r, ls);
                // With a border thickness of 0 the outline is drawn in the back colour, so no
                // contrasting border shows. Alpha is applied to the outline colour only; the fill
                // uses BackColor as given.
                if (tooltipApp.BorderThickness == 0)
                    box.drawColor = System.Drawing.Color.FromArgb((int)tooltipApp.AlphaLevel, tooltipApp.BackColor);
                else
				    box.drawColor = System.Drawing.Color.FromArgb((int)tooltipApp.AlphaLevel, tooltipApp.BorderColor);
				box.fillColor = tooltipApp.BackColor;
				box.PE.StrokeWidth = tooltipApp.BorderThickness;

				// The box is added before the text so the text draws on top of it.
				adornmentSceneGraph.Add(box);

				LabelStyle LS = new LabelStyle();
				LS.Font = tooltipApp.Font;
				LS.FontColor = tooltipApp.FontColor;
                LS.VerticalAlign = StringAlignment.Center;
                LS.HorizontalAlign = StringAlignment.Center;
				Text tx = new Text(r, resultFormatString, LS);
				adornmentSceneGraph.Add(tx);
				this.tooltiptext = resultFormatString;
			}
		}

		/// <summary>
		/// Hit-tests the point and records the result only when it is a different primitive (by
		/// reference), and returns whether it changed. Moving from a primitive onto empty space
		/// sets null and also returns true. mousePoint moves only on a change, which keeps the
		/// tooltip anchored.
		/// </summary>
		protected bool CheckForPrimitiveAtPoint(int x, int y)
		{
			System.Drawing.Point p = new System.Drawing.Point(x,y);
			Primitive prim = this.Core.GetChartPrimitiveFromPoint(p);
			if (!object.ReferenceEquals(prim, this.highlightPrimitive))
			{
				this.highlightPrimitive = prim;
				this.mousePoint = p;
				return true;
			}
			return false;
		}

		/// <summary>
		/// True while any primitive is recorded as under the cursor.
		/// </summary>
		public bool IsPrimitiveHighlighted()
		{
			if (this.highlightPrimitive == null)
				return false;
			return true;
		}
	}
}
