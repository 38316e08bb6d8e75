/*
 * Builds a chart's tooltip as two scene graph primitives: a box sized to the measured text, and a
 * text primitive centred inside it. The primitive-based FillSceneGraph first asks GetTooltipFormat
 * for a format template. For some chart types, a helper writes extra keys into
 * ChartCore.Environment or strips placeholders for missing values. It then copies the primitive's
 * chart info into the same Environment, expands the keywords with LabelFormatter, and hands the
 * result to the text-based FillSceneGraph. The Environment is shared mutable state: every value
 * must be written before replaceKeywords reads it. The Text property and GetOuterBounds report
 * what the last text-based call produced.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.UltraChart.Core;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Core.Util;
using Infragistics.UltraChart.Resources;
using is_ = Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Shared.Events;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources.Appearance;

namespace Infragistics.UltraChart.Core.Layers
{
	/// <summary>
	/// Layer that draws a single tooltip; its size and text are set by each FillSceneGraph call
	/// rather than by the chart layout.
	/// </summary>
	public class TooltipLayer :Layer
	{
		/// <summary>
		/// Pixels of padding added to the measured text width and height; for example, text
		/// measuring 40.7 by 12.2 gives a 45 by 17 box.
		/// </summary>
		private int buffer = 5;
		/// <summary>
		/// Last tooltip text rendered; it is cleared at the start of the primitive overload, so it
		/// stays empty when no chart info is found.
		/// </summary>
		private string tooltiptext = string.Empty;

		/// <summary>
		/// The base constructor receives the arguments before these checks run; a null component or
		/// core then raises ArgumentNullException.
		/// </summary>
		public TooltipLayer( Infragistics.UltraChart.Resources.IChartComponent component, ChartCore core ) : base( component, core ) 
		{
			if ( component == null )
			{
				throw new System.ArgumentNullException( "component" );
			}

			if ( core == null )
			{
				throw new System.ArgumentNullException( "core" );
			}
		}

		/// <summary>
		/// Both FillSceneGraph and GetTooltipFormat cast this result to WinTooltipAppearance.
		/// </summary>
		public override Infragistics.UltraChart.Resources.Appearance.ChartAppearance GetAppearance()
		{
			return this.component.GetChartAppearance( Infragistics.UltraChart.Resources.Appearance.ChartAppearanceTypes.WinTooltip );
		}

		
		/// <summary>
		/// Renders the given text as the tooltip at origin (0,0); the box and the text share the
		/// same bounds, so the centred label sits in the middle of the box.
		/// </summary>
		public void FillSceneGraph( SceneGraph scene, string text )
		{			
			WinTooltipAppearance tooltip = (WinTooltipAppearance)this.GetAppearance( );			

			System.Drawing.SizeF ts = Platform.GetStringSizePixels(text , tooltip.Font );	
			// The cast truncates the fractional part of the measured size before the padding is
			// added.
			int w = (int)ts.Width + buffer;
			int h = (int)ts.Height + buffer;
			Rectangle bounds = new Rectangle (0, 0, w, h);
			// Stores the size for GetOuterBounds; the one-pixel growth below applies only to the
			// reported bounds, not to the drawn box.
			this.outerBounds = bounds;

			// add a little here just becauce GetOuterBounds paints on the
			// right of the rectangle and not on the left. This is nice and
			// centers the tooltip around your cursor.
			this.outerBounds.Width += 1;
			this.outerBounds.Height += 1;

			LineStyle linestyle = new LineStyle();
			linestyle.DrawStyle = tooltip.BorderStyle;

			Infragistics.UltraChart.Core.Primitives.Box bx = new Infragistics.UltraChart.Core.Primitives.Box ( bounds, linestyle );				
			// With zero border thickness, the outline is drawn in the back colour so it does not
			// show as a separate border; either way the outline gets the appearance's alpha, while
			// the fill below uses BackColor as is.
			if ( tooltip.BorderThickness == 0 )
			{
				bx.drawColor = Color.FromArgb( (int)tooltip.AlphaLevel, tooltip.BackColor );

			}
			else
			{
				bx.drawColor = Color.FromArgb( (int)tooltip.AlphaLevel, tooltip.BorderColor );
			}

			bx.fillColor = tooltip.BackColor;

			// The box's own paint element is replaced only when the appearance supplies one.
			if ( tooltip.PE != null )
				bx.PE = tooltip.PE;

			scene.Add( bx );			

			// Font and colour come from the tooltip appearance; centring on both axes places the
			// text in the middle of the padded box.
			LabelStyle ls = new LabelStyle();
			ls.Font = tooltip.Font;
			ls.FontColor = tooltip.FontColor;					
			ls.VerticalAlign  = System.Drawing.StringAlignment.Center;
			ls.HorizontalAlign = System.Drawing.StringAlignment.Center;
						
			Infragistics.UltraChart.Core.Primitives.Text tx = new Infragistics.UltraChart.Core.Primitives.Text ( bounds, text, ls );
			scene.Add( tx );
			// Recorded so callers can read the rendered text through Text.
			this.tooltiptext = text;
		}

		/// <summary>
		/// Returns an empty string when tooltips are set to Never or the format string is null or
		/// empty; otherwise it returns the template, adjusted for the chart types listed below and
		/// unchanged for all others. Most helpers write into ChartCore.Environment as a side
		/// effect, and some also remove placeholders from the template.
		/// </summary>
		private string GetTooltipFormat(is_.ChartType currentChart, Primitive primitiveUnderObservation)
		{
			WinTooltipAppearance tooltip = (WinTooltipAppearance)this.GetAppearance( );
			if ( tooltip.Display == Shared.Styles.TooltipDisplay.Never || tooltip.FormatString == null )
			{
				return string.Empty;
			}
			else if (tooltip.FormatString == string.Empty)
			{
				return string.Empty;
			}
			else
			{
				String toolTipFormatStringTemplate = tooltip.FormatString;

				switch (currentChart)
				{
					case Shared.Styles.ChartType.ScatterChart : 
					case Shared.Styles.ChartType.ScatterLineChart : 
						toolTipFormatStringTemplate = DrawScatterSpecificToolTips(toolTipFormatStringTemplate, primitiveUnderObservation);
						break;
					case Shared.Styles.ChartType.PieChart :
					case Shared.Styles.ChartType.DoughnutChart :
						// The list expansion happens only when the template has a tag starting
						// with "<DATA_VALUE" and the hovered slice's row label equals the pie
						// appearance's OthersCategoryText, that is, the combined "others" slice.
						if (toolTipFormatStringTemplate.IndexOf("<DATA_VALUE") != -1)
						{
							ChartDataEventArgs chartInfo = this.Core.GetChartInfoFromPrimitive(primitiveUnderObservation);
							if (chartInfo != null )
							{
								if (chartInfo.RowLabel == (this.ChartCore.GetChartLayer().GetAppearance() as PieChartAppearance).OthersCategoryText)
								{
									toolTipFormatStringTemplate = DoMultiValueLabellingForPieChartsToolTips(toolTipFormatStringTemplate, primitiveUnderObservation);
								}
							}
						}
						break;
					// Same test as the 2D pie case; DoMultiValueLabellingForPieChartsToolTips
					// picks the 3D layer because the chart type is not Pie or Doughnut.
					case Shared.Styles.ChartType.Pie3DChart :
						if (toolTipFormatStringTemplate.IndexOf("<DATA_VALUE") != -1)
						{
							ChartDataEventArgs chartInfo = this.Core.GetChartInfoFromPrimitive(primitiveUnderObservation);
							if (chartInfo != null)
							{
								if (chartInfo.RowLabel == (this.ChartCore.GetChartLayer().GetAppearance() as PieChartAppearance).OthersCategoryText)
								{
									toolTipFormatStringTemplate = DoMultiValueLabellingForPieChartsToolTips(toolTipFormatStringTemplate, primitiveUnderObservation);
								}
							}
						}
						break;
					case Shared.Styles.ChartType.AreaChart :
					case Shared.Styles.ChartType.SplineAreaChart :
						toolTipFormatStringTemplate = DrawAreaSpecificToolTips(toolTipFormatStringTemplate, primitiveUnderObservation);
						break;
					case Shared.Styles.ChartType.Area3DChart :
						toolTipFormatStringTemplate = DrawArea3DSpecificToolTips(toolTipFormatStringTemplate, primitiveUnderObservation);
						break;
					case Shared.Styles.ChartType.BubbleChart :
						toolTipFormatStringTemplate = DrawBubbleSpecificToolTips(toolTipFormatStringTemplate, primitiveUnderObservation);
						break;
					case Shared.Styles.ChartType.HeatMapChart :
						toolTipFormatStringTemplate = DrawHeatMapSpecificToolTips(toolTipFormatStringTemplate, primitiveUnderObservation);
						break;
					case Shared.Styles.ChartType.HeatMap3DChart :
						toolTipFormatStringTemplate = DrawHeatMap3DSpecificToolTips(toolTipFormatStringTemplate, primitiveUnderObservation);
						break;
					case Shared.Styles.ChartType.VerticalBarStackedChart:
					case Shared.Styles.ChartType.HorizontalBarStackedChart:
						toolTipFormatStringTemplate = DrawStackSpecificToolTips(toolTipFormatStringTemplate, primitiveUnderObservation);
						break;				
				}

				return toolTipFormatStringTemplate;
			}
		}

		/// <summary>
		/// Builds the tooltip for the primitive under the mouse: it formats the template, fills the
		/// Environment from the primitive's chart info, then renders the expanded text.
		/// </summary>
		public void FillSceneGraph( SceneGraph scene, Primitive primitiveUnderObservation )
		{		
			string text = null;

			tooltiptext = string.Empty;
			text = this.GetTooltipFormat(this.ChartCore.ChartType, primitiveUnderObservation);
			// When no chart info is found for the primitive, nothing is added to the scene and
			// Text stays empty.
			ChartDataEventArgs chartInfo = this.Core.GetChartInfoFromPrimitive(primitiveUnderObservation);
			if (chartInfo != null)
			{				
				// These writes run after GetTooltipFormat, so the data value key ends up holding
				// chartInfo.DataValue even if a chart-specific helper stored another value there.
				ChartCore.Environment[DefaultConstants.ENV_ITEM_LABEL] = chartInfo.RowLabel;
				ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = chartInfo.DataValue;
				ChartCore.Environment[DefaultConstants.ENV_DATA_ROW] = chartInfo.DataRow;
				ChartCore.Environment[DefaultConstants.ENV_DATA_COLUMN] = chartInfo.DataColumn;
				// The percent comes from casting the primitive to the wedge type matching the
				// active chart layer.
				if (this.Core.GetChartLayer() is PieLayer)
				{
					ChartCore.Environment[DefaultConstants.ENV_PERCENT_VALUE] = ((Wedge)primitiveUnderObservation).Percent;
				}
				else if (this.Core.GetChartLayer() is Pie3DLayer)
				{
					ChartCore.Environment[DefaultConstants.ENV_PERCENT_VALUE] = ((Wedge3D)primitiveUnderObservation).Percent;
				}
				ChartCore.Environment[ DefaultConstants.ENV_SERIES_LABEL ] = chartInfo.RowLabel;
				
				// SwapRowsAndColumns decides which of the row and column labels is the item and
				// which is the series, overriding the item and series labels written above.
				DataAppearance dataAppearance = (DataAppearance)this.component.GetChartAppearance( ChartAppearanceTypes.Data );
				if ( dataAppearance.SwapRowsAndColumns )
				{
					ChartCore.Environment[ DefaultConstants.ENV_ITEM_LABEL ] = chartInfo.RowLabel;
					ChartCore.Environment[ DefaultConstants.ENV_SERIES_LABEL ] = chartInfo.ColumnLabel;	
				}
				else
				{
					ChartCore.Environment[ DefaultConstants.ENV_ITEM_LABEL ] = chartInfo.ColumnLabel;
					ChartCore.Environment[ DefaultConstants.ENV_SERIES_LABEL ] = chartInfo.RowLabel;							
				}

				// Set before replaceKeywords so that the expansion sees an OutsideEnd render
				// location.
				ChartCore.Environment[ "LABEL_RENDER_LOCATION" ] = is_.LabelRenderLocation.OutsideEnd;
				// Expands every keyword in the template against the Environment filled above, then
				// draws the result.
				FillSceneGraph( scene, LabelFormatter.replaceKeywords( this.Core.Environment, text ) );
			}				
			
		}

		/// <summary>
		/// Reports the size set by the last text-based FillSceneGraph, including its extra pixel in
		/// each direction.
		/// </summary>
		public override Rectangle GetOuterBounds( )
		{
			return this.outerBounds;
		}

		/// <summary>
		/// For stacked bars, exposes both the segment's own value and the accumulated value of the
		/// stack's elements.
		/// </summary>
		private string DrawStackSpecificToolTips(string toolTipFormatString, Primitive primitiveUnderObservation)
		{
			this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = primitiveUnderObservation.Value;
			this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_ACCUMULATED_ELEMENT] = primitiveUnderObservation.AccumulatedElementsValue;
			return toolTipFormatString;					
		}

		/// <summary>
		/// Expects Value to be an object array of at least four slots: 0 inner right, 1 outer
		/// right, 2 inner left, 3 outer left. For a null slot, the matching tag (from its start
		/// through the next '&gt;') is cut out of the template; for example, "A
		/// &lt;DATA_VALUE_INNERRIGHT:0.0&gt; B" with slot 0 null becomes "A  B".
		/// </summary>
		private string DrawHeatMap3DSpecificToolTips(string toolTipFormatString, Primitive primitiveUnderObservation)
		{
			object[] valueArr = null;

			valueArr = (object[])primitiveUnderObservation.Value;

			int labelStartIndex = 0;
			int labelEndIndex = 0;
			string placeholder = string.Empty;

			if (valueArr[0] == null)
			{	
				labelStartIndex = toolTipFormatString.IndexOf("<DATA_VALUE_INNERRIGHT");
				if ( labelStartIndex > -1 )
				{
					labelEndIndex = toolTipFormatString.IndexOf(">", labelStartIndex);
					placeholder = toolTipFormatString.Substring(labelStartIndex, labelEndIndex - labelStartIndex + 1);

					// Replace removes every copy of that exact tag text, not only the first one
					// found.
					toolTipFormatString = toolTipFormatString.Replace(placeholder, "");
				}					
			}
			else
			{					
				ChartCore.Environment[ DefaultConstants.ENV_DATA_VALUE_INNERRIGHT ] = valueArr[0];
			}

			if (valueArr[1] == null)
			{		
				labelStartIndex = toolTipFormatString.IndexOf("<DATA_VALUE_OUTERRIGHT");
				if ( labelStartIndex > -1 )
				{
					labelEndIndex = toolTipFormatString.IndexOf(">", labelStartIndex);
					placeholder = toolTipFormatString.Substring(labelStartIndex, labelEndIndex - labelStartIndex + 1);

					toolTipFormatString = toolTipFormatString.Replace(placeholder, "");
				}
			}
			else
			{					
				ChartCore.Environment[ DefaultConstants.ENV_DATA_VALUE_OUTERRIGHT ] = valueArr[1];
			}

			if (valueArr[2] == null)
			{	
				labelStartIndex = toolTipFormatString.IndexOf("<DATA_VALUE_INNERLEFT");
				if ( labelStartIndex > -1 )
				{
					labelEndIndex = toolTipFormatString.IndexOf(">", labelStartIndex);
					placeholder = toolTipFormatString.Substring(labelStartIndex, labelEndIndex - labelStartIndex + 1);

					toolTipFormatString = toolTipFormatString.Replace(placeholder, "");
				}					
			}
			else
			{					
				ChartCore.Environment[ DefaultConstants.ENV_DATA_VALUE_INNERLEFT ] = valueArr[2];
			}

			if (valueArr[3] == null)
			{		
				labelStartIndex = toolTipFormatString.IndexOf("<DATA_VALUE_OUTERLEFT");
				if ( labelStartIndex > -1 )
				{
					labelEndIndex = toolTipFormatString.IndexOf(">", labelStartIndex);
					placeholder = toolTipFormatString.Substring(labelStartIndex, labelEndIndex - labelStartIndex + 1);

					toolTipFormatString = toolTipFormatString.Replace(placeholder, "");
				}
			}
			else
			{					
				ChartCore.Environment[ DefaultConstants.ENV_DATA_VALUE_OUTERLEFT ] = valueArr[3];
			}
			// The plain data value shown is the inner left slot.
			this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = valueArr[2];
			return toolTipFormatString;
		}

		/// <summary>
		/// Accepts two shapes of Value: an object array of X then Y, or a single value whose X
		/// comes from the primitive's Column; in both cases the data value is Y.
		/// </summary>
		private string DrawScatterSpecificToolTips(string toolTipFormatString, Primitive primitiveUnderObservation)
		{
			object[] valueArr = primitiveUnderObservation.Value as object[];
			if (valueArr != null)
			{
				this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_X] = valueArr[0];
				this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_Y] = valueArr[1];
				this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = valueArr[1];							
			}
			else
			{
				this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_X] = primitiveUnderObservation.Column;
				this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_Y] = primitiveUnderObservation.Value;
				this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = primitiveUnderObservation.Value;
			}

			return toolTipFormatString;
		}

		/// <summary>
		/// Value must be an object array of X, Y and radius at indexes 0, 1 and 2; the plain data
		/// value shown is the radius.
		/// </summary>
		private string DrawBubbleSpecificToolTips(string toolTipFormatString, Primitive primitiveUnderObservation)
		{
			object[] valueArr = null;

			valueArr = (object[])primitiveUnderObservation.Value;					
			
			this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_X] = valueArr[0];
			this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_RADIUS] = valueArr[2];
			this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_Y] = valueArr[1];

			this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = valueArr[2];
			
			return toolTipFormatString;
		}

		/// <summary>
		/// Value must be an object array where index 0 is the left value, 1 the point's own value
		/// and 2 the right value; null neighbours have their tags removed from the template.
		/// </summary>
		private string DrawAreaSpecificToolTips(string toolTipFormatString, Primitive primitiveUnderObservation)
		{
			object[] valueArr = null;

			valueArr = (object[])primitiveUnderObservation.Value;

			int labelStartIndex = 0;
			int labelEndIndex = 0;
			string placeholder = string.Empty;

			if (valueArr[0] == null)
			{										
				labelStartIndex = toolTipFormatString.IndexOf("<DATA_VALUE_LEFT");
				if (labelStartIndex > -1)
				{
					labelEndIndex = toolTipFormatString.IndexOf(">", labelStartIndex);
					placeholder = toolTipFormatString.Substring(labelStartIndex, labelEndIndex - labelStartIndex + 1);

					toolTipFormatString = toolTipFormatString.Replace(placeholder, string.Empty);
				}
			}
			else
			{
				ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_LEFT] = valueArr[0];				
			}

			if ( valueArr[2] == null)
			{					
				labelStartIndex = toolTipFormatString.IndexOf("<DATA_VALUE_RIGHT");
				if ( labelStartIndex > -1 )
				{
					labelEndIndex = toolTipFormatString.IndexOf(">", labelStartIndex);
					placeholder = toolTipFormatString.Substring(labelStartIndex, labelEndIndex - labelStartIndex + 1);

					toolTipFormatString = toolTipFormatString.Replace(placeholder,"");	
				}					
			}
			else
			{
				ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_RIGHT] = valueArr[2];									
			}
			// For 2D areas, the plain data value is the middle slot.
			this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = valueArr[1];
			return toolTipFormatString;
		}

		/// <summary>
		/// Like the 2D area helper, but the array holds only left at 0 and right at 1, and the
		/// plain data value is the left slot.
		/// </summary>
		private string DrawArea3DSpecificToolTips(string toolTipFormatString, Primitive primitiveUnderObservation)
		{
			object[] valueArr = null;

			valueArr = (object[])primitiveUnderObservation.Value;

			int labelStartIndex = 0;
			int labelEndIndex = 0;
			string placeholder = "";

			if (valueArr[0] == null)
			{										
				labelStartIndex = toolTipFormatString.IndexOf("<DATA_VALUE_LEFT");
				if (labelStartIndex > -1)
				{
					labelEndIndex = toolTipFormatString.IndexOf(">", labelStartIndex);
					placeholder = toolTipFormatString.Substring(labelStartIndex, labelEndIndex - labelStartIndex + 1);

					toolTipFormatString = toolTipFormatString.Replace(placeholder, "");
				}
			}
			else
			{
				ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_LEFT] = valueArr[0];				
			}

			if ( valueArr[1] == null)
			{					
				labelStartIndex = toolTipFormatString.IndexOf("<DATA_VALUE_RIGHT");
				if ( labelStartIndex > -1 )
				{
					labelEndIndex = toolTipFormatString.IndexOf(">", labelStartIndex);
					placeholder = toolTipFormatString.Substring(labelStartIndex, labelEndIndex - labelStartIndex + 1);

					toolTipFormatString = toolTipFormatString.Replace(placeholder,"");	
				}					
			}
			else
			{
				ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_RIGHT] = valueArr[1];									
			}
			this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = valueArr[0];
			return toolTipFormatString;
		}
		
		/// <summary>
		/// Value must hold four corner values: 0 top left, 1 top right, 2 bottom left, 3 bottom
		/// right; a null corner removes its tag, and the plain data value is the top-left corner.
		/// </summary>
		private string DrawHeatMapSpecificToolTips(string toolTipFormatString, Primitive primitiveUnderObservation)
		{
			object[] valueArr = null;

			valueArr = (object[])primitiveUnderObservation.Value;

			int labelStartIndex = 0;
			int labelEndIndex = 0;
			string placeholder = string.Empty;

			if (valueArr[0] == null)
			{
				labelStartIndex = toolTipFormatString.IndexOf("<DATA_VALUE_TOPLEFT");
				if (labelStartIndex > -1)
				{
					labelEndIndex = toolTipFormatString.IndexOf(">", labelStartIndex);
					placeholder = toolTipFormatString.Substring(labelStartIndex, labelEndIndex - labelStartIndex + 1);

					toolTipFormatString = toolTipFormatString.Replace(placeholder, "");
				}
			}
			else
			{					
				ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_TOPLEFT] = valueArr[0];
			}

			if (valueArr[1] == null)
			{
				labelStartIndex = toolTipFormatString.IndexOf("<DATA_VALUE_TOPRIGHT");
				if (labelStartIndex > -1)
				{
					labelEndIndex = toolTipFormatString.IndexOf(">", labelStartIndex);
					placeholder = toolTipFormatString.Substring(labelStartIndex, labelEndIndex - labelStartIndex + 1);

					toolTipFormatString = toolTipFormatString.Replace(placeholder, "");
				}
			}
			else
			{					
				ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_TOPRIGHT] = valueArr[1];
			}

			if (valueArr[2] == null)
			{
				labelStartIndex = toolTipFormatString.IndexOf("<DATA_VALUE_BOTTOMLEFT");
				if (labelStartIndex > -1)
				{
					labelEndIndex = toolTipFormatString.IndexOf(">", labelStartIndex);
					placeholder = toolTipFormatString.Substring(labelStartIndex, labelEndIndex - labelStartIndex + 1);

					toolTipFormatString = toolTipFormatString.Replace(placeholder, "");
				}
			}
			else
			{					
				ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_BOTTOMLEFT] = valueArr[2];
			}

			if (valueArr[3] == null)
			{
				labelStartIndex = toolTipFormatString.IndexOf("<DATA_VALUE_BOTTOMRIGHT");
				if (labelStartIndex > -1)
				{
					labelEndIndex = toolTipFormatString.IndexOf(">", labelStartIndex);
					placeholder = toolTipFormatString.Substring(labelStartIndex, labelEndIndex - labelStartIndex + 1);

					toolTipFormatString = toolTipFormatString.Replace(placeholder, "");
				}
			}
			else
			{					
				ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE_BOTTOMRIGHT] = valueArr[3];
			}

			this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = valueArr[0];
			return toolTipFormatString;
		}

		/// <summary>
		/// Replaces the first "&lt;DATA_VALUE" tag with a comma-separated list of the "others"
		/// slice values, each formatted by that same tag. For a list {2, 3} and the tag
		/// "&lt;DATA_VALUE:0&gt;", the tag becomes "2, 3". A null or empty list leaves the template
		/// unchanged.
		/// </summary>
		private string DoMultiValueLabellingForPieChartsToolTips(string toolTipFormatString, Primitive primitiveUnderObservation)
		{
			System.Collections.ArrayList list;

			if ( this.Core.ChartType == Shared.Styles.ChartType.PieChart
				|| this.Core.ChartType == Shared.Styles.ChartType.DoughnutChart )
			{
				PieLayer layer = (PieLayer)this.Core.GetChartLayer();
				list = layer.GetOthersListValue();
			}
			else
			{
				Pie3DLayer layer = (Pie3DLayer)this.Core.GetChartLayer();
				list = layer.GetOthersListValue();
			}
						
			string tooltipValues = string.Empty;

			if (list != null && list.Count > 0)
			{
				System.Collections.IEnumerator enumerator = list.GetEnumerator();

				int labelStartIndex = toolTipFormatString.IndexOf("<DATA_VALUE");
				int labelEndIndex = toolTipFormatString.IndexOf(">", labelStartIndex);
				string placeholder = toolTipFormatString.Substring(labelStartIndex, labelEndIndex - labelStartIndex + 1);

				while (enumerator.MoveNext())
				{
					// Each element is unboxed as a double, and the data value key is overwritten
					// on every pass, so it ends up holding the last list value.
					this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = ((double)enumerator.Current);
					tooltipValues = tooltipValues + LabelFormatter.replaceKeywords(this.Core.Environment, placeholder) + ", ";
				}

				// Drops the trailing ", " added after the last value; the list has at least one
				// item here, so the string is at least two characters long.
				tooltipValues = tooltipValues.Remove(tooltipValues.Length - 2, 2);
				toolTipFormatString = toolTipFormatString.Replace(placeholder, tooltipValues);
			}
			return toolTipFormatString;
		}

		/// <summary>
		/// Text rendered by the most recent text-based FillSceneGraph, or empty after a primitive
		/// call that found no chart info.
		/// </summary>
		public string Text
		{
			get
			{
				return this.tooltiptext;
			}
		}
	}
}
