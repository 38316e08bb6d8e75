/*
 * Builds chart legends as scene-graph primitives. LegendLayer keeps the outer bounds the caller
 * gives it, removes the appearance margins to get a drawing rectangle, then removes a fixed buffer
 * to get an inner rectangle. It draws a bordered background box and can also draw a gradient bar
 * labelled with the data minimum, midpoint and maximum. CandleLegendLayer lets the base draw the
 * background, then lays out five entries (an icon in candle appearance colors plus a text label)
 * in columns that wrap when a column fills. When no further column fits, it stops and draws a
 * small text marker. Bounds must be set before filling the scene, and data as well for the
 * gradient; every added primitive gets this layer's Path.
 */
using System;
using System.Drawing;

using Infragistics.UltraChart.Core.ColorModel;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Core.Util;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core.Layers 
{
	/// <summary>
	/// Summary description for LegendLayer.
	/// </summary>
	public class LegendLayer : ChartLayer
	{
		protected ChartLayer chart = null;
		/// <summary>
		/// Pixels inset on each side from the outer draw rectangle to the inner one; it also pads
		/// the gradient labels from the bar's ends.
		/// </summary>
		protected int boundsBuffer = 5;
		protected int iconBuffer = 8;

		public LegendLayer(IChartComponent component,ChartCore core):base(component,core)
		{
		}

		public override ChartAppearance GetAppearance() 
		{
			return component.GetChartAppearance(ChartAppearanceTypes.Legend);
		}

		
		public void SetChart(ChartLayer chart) 
		{
			this.chart = chart;
		}


		public override void SetData(IChartData data) 
		{
			this.data = data;
		}

		/// <summary>
		/// With reCalculateAfter false, only the outer bounds change and CalculateInnerBounds is
		/// skipped, so inner bounds keep their previous value until recalculated.
		/// </summary>
		internal void SetBounds(Rectangle bounds, bool reCalculateAfter) 
		{
			this.outerBounds = bounds;

			if (reCalculateAfter) 
			{
				this.CalculateInnerBounds();
			}
		}

		/// <summary>
		/// Unlike the internal overload, this one always recalculates the inner bounds after
		/// storing the outer bounds.
		/// </summary>
		public override void SetBounds(Rectangle bounds) 
		{
			this.outerBounds = bounds;
			this.CalculateInnerBounds();
		}

		/// <summary>
		/// The cast assumes the Legend appearance is a LegendAppearance; a different type would
		/// throw InvalidCastException here.
		/// </summary>
		public override bool IsVisible() 
		{
			LegendAppearance la = (LegendAppearance)this.GetAppearance();
			
			return la.Visible;
		}


		protected void FillSceneGraphLinearGradient(SceneGraph scene, bool isHeatMap) 
		{
			LegendAppearance la = (LegendAppearance)this.GetAppearance();

			Rectangle innerDrawRect = this.GetInnerDrawRect();
			// Nothing is added when margins plus the 5-pixel buffer consume the space; for
			// example, an outer width of 20 with margins of 5 each gives a draw width of 9 and an
			// inner width of -1.
			if ((innerDrawRect.Width <= 0) || (innerDrawRect.Height <= 0)) 
			{
				return;
			}

			Box gradBox = null;
			Text minText = null;
			Text midText = null;
			Text maxText = null;

			// we are currently going to ignore the palettes and assume that we 
			// use the 2 ends of the spectra
			double dataMin = this.data.GetDataMin();
			double dataMax = this.data.GetDataMax();
			// For example, min 2 and max 10 give a midpoint of 6, drawn as the middle label.
			double dataMidpoint = (dataMax + dataMin) / 2.0;

			Color startColor;
			Color endColor;

			// For heat maps the start color comes from cell (0,0) at value 0.0 and the end color
			// from the last row and column at dataMax. Otherwise the colors swap roles, so
			// dataMin's color becomes the end color.
			if (isHeatMap) 
			{
				startColor = colorModel.getFillColor(0, 0, 0.0);
				endColor = colorModel.getFillColor(this.data.GetRowCount() - 1,
					this.data.GetColumnCount() - 1, dataMax);
			} 
			else 
			{
				endColor = colorModel.getFillColor(0,0,dataMin);
				startColor = colorModel.getFillColor(this.data.GetRowCount() - 1,
					this.data.GetColumnCount() - 1, dataMax);
			}

			// prepare the text labels
			LabelStyle ls = new LabelStyle();
			ls.HorizontalAlign = StringAlignment.Center;
			ls.VerticalAlign = StringAlignment.Center;
			ls.Font = la.Font;
			ls.FontColor = la.FontColor;

			// we need to take the longest label and use it to determine how
			// large we should make the gradient portion of the legend
			SizeF dataMinLS = Platform.GetStringSizePixels(dataMin.ToString(), ls.Font);

			// Left or right legends get a vertical gradient with three label bands one text-line
			// tall: top and bottom inset by boundsBuffer, and middle centred minus the buffer.
			if (la.Location == LegendLocation.Left || la.Location == LegendLocation.Right) 
			{
				gradBox = new Box(innerDrawRect);
				gradBox.PE.FillGradientStyle = GradientStyle.Vertical;
				gradBox.PE.Fill = startColor;
				gradBox.PE.FillStopColor = endColor;

				Rectangle midRect = new Rectangle(innerDrawRect.Left, innerDrawRect.Top-
					this.boundsBuffer+(innerDrawRect.Height/2),
					innerDrawRect.Width, (int)dataMinLS.Height);

				Rectangle topRect = new Rectangle(innerDrawRect.Left,
					innerDrawRect.Top+this.boundsBuffer,
					innerDrawRect.Width, (int)dataMinLS.Height);

				Rectangle botRect = new Rectangle(innerDrawRect.Left,
					innerDrawRect.Bottom-this.boundsBuffer-(int)dataMinLS.Height,
					innerDrawRect.Width, (int)dataMinLS.Height);

				// Heat maps put the minimum at the top; other charts put the maximum at the top,
				// matching the color order chosen above. The "#.00" format drops a leading zero,
				// so 0.5 shows as ".50".
				if (isHeatMap) 
				{
					minText = new Text(topRect, dataMin.ToString("#.00"), ls);
					maxText = new Text(botRect, dataMax.ToString("#.00"), ls);
				} 
				else 
				{
					minText = new Text(botRect, dataMin.ToString("#.00"), ls);
					maxText = new Text(topRect, dataMax.ToString("#.00"), ls);
				}

				midText = new Text(midRect, dataMidpoint.ToString("#.00"), ls);


			} 
			else 
			{
				// construct the center line that is the gradient
				gradBox = new Box(innerDrawRect);
				gradBox.PE.FillGradientStyle = GradientStyle.Horizontal;
				
				// Fill and stop colors are swapped for non-heat maps, so dataMin's color sits at
				// the left edge.
				if (isHeatMap) 
				{
					gradBox.PE.Fill = startColor;
					gradBox.PE.FillStopColor = endColor;
				} 
				else 
				{
					gradBox.PE.FillStopColor = startColor;
					gradBox.PE.Fill = endColor;
				}

				// setup for text labels to be drawn horizontally
				ls.Orientation = TextOrientation.Horizontal;

				// setup the text labels
				minText = new Text(new Point(innerDrawRect.Left + 
					(int)dataMinLS.Height + this.boundsBuffer,
					innerDrawRect.Top+innerDrawRect.Height/2), dataMin.ToString("#0.0#"), ls);
				// Horizontal labels are anchored at points on the bar's vertical centre. The end
				// offsets use the text height plus the buffer, not the text width, and "#0.0#"
				// keeps the leading zero (0.5 shows as "0.5").
				maxText = new Text(new Point(innerDrawRect.Right - 
					(int)dataMinLS.Height - this.boundsBuffer,
					innerDrawRect.Top+innerDrawRect.Height/2), dataMax.ToString("#0.0#"), ls);
				midText = new Text(new Point(innerDrawRect.Left + 
					innerDrawRect.Width/2 + this.boundsBuffer,
					innerDrawRect.Top+innerDrawRect.Height/2), dataMidpoint.ToString("#0.0#"), ls);
			}

			// set the Paths for the drawn items
			gradBox.Path = minText.Path = maxText.Path = midText.Path = this.Path;

			// add all the stuff in
			scene.Add(gradBox);
			scene.Add(minText);
			scene.Add(midText);
			scene.Add(maxText);
		}


		public override void FillSceneGraph(SceneGraph scene) 
		{
			// The base layer's scene content is added before the legend background box.
			base.FillSceneGraph (scene);

			LegendAppearance la = (LegendAppearance)this.GetAppearance();
	
			// step 1 is to draw the Bounding box
			Rectangle outerDrawRect = this.GetOuterDrawRect();
			if ((outerDrawRect.Width <= 0) || (outerDrawRect.Height <= 0)) 
			{
				return;
			}

			Box bounds = new Box(outerDrawRect);
			// AlphaLevel is applied as the alpha channel of the background color, so a lower value
			// gives a more transparent fill.
			bounds.fillColor = System.Drawing.Color.FromArgb((int)la.AlphaLevel, la.BackgroundColor);
			bounds.drawColor = la.BorderColor;

			// A zero border thickness clears the draw color so no outline is stroked.
			if (la.BorderThickness == 0) 
			{
				bounds.drawColor = Color.Empty;
			}

			bounds.PE.StrokeWidth = la.BorderThickness;
			bounds.lineStyle.DrawStyle = la.BorderStyle;
			bounds.Path = this.Path;
			scene.Add(bounds);
		}


		protected Rectangle GetOuterDrawRect() 
		{
			LegendAppearance la = (LegendAppearance)this.GetAppearance();

			// For example, bounds (0,0,200,100) with 10-pixel margins give (10,10,179,79). The
			// extra -1 puts the right and bottom edges one pixel inside the margin line.
			Rectangle drawRect = new Rectangle(this.outerBounds.X+la.Margins.Left,
				this.outerBounds.Y+la.Margins.Top, 
				this.outerBounds.Width-la.Margins.Left-la.Margins.Right-1,
				this.outerBounds.Height-la.Margins.Top-la.Margins.Bottom-1);
			return drawRect;
		}

		protected Rectangle GetInnerDrawRect() 
		{
			Rectangle outerBounds = this.GetOuterDrawRect();
			// Continuing the example, a 5-pixel buffer turns (10,10,179,79) into (15,15,169,69).
			Rectangle innerBounds = new Rectangle(outerBounds.X+this.boundsBuffer,
				outerBounds.Y+this.boundsBuffer, 
				outerBounds.Width-(this.boundsBuffer*2),
				outerBounds.Height-(this.boundsBuffer*2));
			
			return innerBounds;
		}
	} //end LegendLayer


	/// <summary>
	/// Legend layer for candle chart
	/// </summary>
	public class CandleLegendLayer : LegendLayer
	{

		public CandleLegendLayer(IChartComponent component,ChartCore core):base(component,core)
		{

		}


		/// <summary>
		/// Implementation of the layer function
		/// </summary>
		public override void FillSceneGraph(SceneGraph scene) 
		{
			//draw the bounding box
			base.FillSceneGraph (scene);
			
			LegendAppearance la =(LegendAppearance)(this.GetAppearance());

			Rectangle outerDrawRect = this.GetOuterDrawRect();
			// Same arithmetic as GetInnerDrawRect, computed inline from the outer draw rectangle.
			Rectangle innerDrawRect = new Rectangle(outerDrawRect.X+this.boundsBuffer,
				outerDrawRect.Y+this.boundsBuffer, 
				outerDrawRect.Width-(this.boundsBuffer*2),
				outerDrawRect.Height-(this.boundsBuffer*2));
			
			if ((innerDrawRect.Width <= 0) || (innerDrawRect.Height <= 0)) 
			{
				return;
			}

			int rows = this.GetTotalLegendsCount();

			System.Drawing.SizeF textMeasureSizeF = Infragistics.UltraChart.Core.Util.Platform.GetStringSizePixels("Test String", la.Font);
			System.Drawing.SizeF  singleCharMeasureSizeF = Infragistics.UltraChart.Core.Util.Platform.GetStringSizePixels("T", la.Font);
			
			int textMeasureHeight = (int)textMeasureSizeF.Height;

			string[] legendPanelStrings = new String[rows];
			for (int i = 0; i < rows; i++)
				legendPanelStrings[i] = this.GetLabel(i);

			// The column width is the average pixel width of all labels, so a label longer than
			// the average can reach into the next column.
			int maxLengthOfTexts =  Infragistics.UltraChart.Core.Util.Platform.GetStringArrayAverageSizePixels(legendPanelStrings, la.Font, 80);

			// Icons are one text line square; the text offset of two icon heights is used only in
			// the column spacing.
			int iconDrawHeight = textMeasureHeight;  
			int iconDrawWidth2 = iconDrawHeight;
			int legendTextOffset  = iconDrawHeight *2;
            
			int rowOffsetX = 0;
			int rowNumber = 0;

			// Each row is 1.5 text lines tall. With a text height of 12 and an inner height of 69,
			// rows 0 to 2 fit (3×18=54) and a fourth (72) would not.
			int textDrawHeight = textMeasureHeight+textMeasureHeight/2;
			string unitStr =SR.GetString("SR_27");
				
			for(int iLegNo = 0; iLegNo < rows; iLegNo++) 
			{
				// When the next row would pass the inner bottom, the layout moves one column right
				// by average text width + icon height + two icon heights; with 60 and 12 that is
				// 96 pixels.
				if (((textDrawHeight * rowNumber)+textDrawHeight) > innerDrawRect.Height) 
				{
					rowOffsetX += maxLengthOfTexts + iconDrawHeight + legendTextOffset;
					
					// If even a new column's text would pass the right edge, a resource string in
					// 7-point sans serif goes at the bottom-right corner and the remaining entries
					// are not drawn.
					if ((rowOffsetX + maxLengthOfTexts) > innerDrawRect.Width) 
					{
						// out of room, bail out
						Font labelFont = new Font(FontFamily.GenericSansSerif, 7);
						SizeF unitsFontBounds = Infragistics.UltraChart.Core.Util.Platform.GetStringSizePixels(unitStr, labelFont);

						Text text = new Text(new Point(innerDrawRect.Right - (int)unitsFontBounds.Width, 
							innerDrawRect.Bottom - (int)unitsFontBounds.Height +5), unitStr);

						text.GetLabelStyle().Font = labelFont;
						text.Path = this.Path;
						scene.Add(text);

						return;
					}

					// A new column starts again at the top row.
					rowNumber = 0;
				}

				// The row height is passed as textHeight, and both icon sizes equal the text
				// height.
				PrimitiveShape icon =(PrimitiveShape)DrawLegendIcons(innerDrawRect.X, rowOffsetX, innerDrawRect.Y,textDrawHeight, 
					rowNumber, iconDrawHeight,iconDrawWidth2, iLegNo);
		 
				icon.Path = this.Path;
				scene.Add(icon);

				// The label starts one icon height right of the column start, after the icon.
				Rectangle textLabelBounds = new Rectangle(innerDrawRect.X+rowOffsetX+iconDrawHeight,
					innerDrawRect.Y+textDrawHeight*rowNumber, 
					innerDrawRect.Width-(int)singleCharMeasureSizeF.Width, innerDrawRect.Height);

				// The style given to the constructor is replaced on the next line, so the legend
				// font, color and near alignment are what take effect.
				Text legendLabel = new Text(textLabelBounds, GetLabel(iLegNo), new LabelStyle());
                legendLabel.labelStyle = new LabelStyle();
                legendLabel.labelStyle.Font = la.Font;
                legendLabel.labelStyle.FontColor = la.FontColor;
                legendLabel.labelStyle.HorizontalAlign = StringAlignment.Near;
                legendLabel.labelStyle.VerticalAlign = StringAlignment.Near;
				legendLabel.Path = this.Path;
				scene.Add (legendLabel);

				rowNumber++;

			} //end for
		} // end function


		/// <summary>
		/// Indices 0 to 3 map to resource strings; any other index, including entry 4, yields an
		/// empty label.
		/// </summary>
		private string GetLabel(int i) 
		{
			string label = "";

			CandleChartAppearance appearance = (CandleChartAppearance)
				(this.component.GetChartAppearance(ChartAppearanceTypes.Candle));

		            

			switch(i) 
			{
				case 0:
					label = SR.GetString("SR_21");
					break;
				case 1:
					label =SR.GetString("SR_22");
					break;
				case 2:
					label =SR.GetString("SR_23");
					break;

				case 3:
					label =SR.GetString("SR_20");
					break;
			}

			return label;
		}

		/// <summary>
		/// Entry 0 takes the negative range color, 1 the positive, 2 the wick color, and 3 and 4
		/// the volume color; other indices keep a default Color.
		/// </summary>
		private Color GetFillColor(int i) 
		{
			CandleChartAppearance appearance = (CandleChartAppearance)(this.component.GetChartAppearance(ChartAppearanceTypes.Candle));
	            
			Color c = new Color();
			switch (i) 
			{
				case 0:
					c = appearance.NegativeRangeColor;
					break;
				case 1:
					c = appearance.PositiveRangeColor;
					break;
				case 2:
					c = appearance.WickColor;
					break;
				case 3:
					c = appearance.VolumeColor;
					break;
				case 4:
					c = appearance.VolumeColor;
					break;
			}

			return c;
		} 

		
		/// <summary>
		/// The outline is looked up from the color model at row 0, with the entry index as the
		/// column.
		/// </summary>
		private Color GetOutlineColor(int i) 
		{
			// set the fill color
			Color c = this.colorModel.getOutlineColor(0, i, 0.0);
			return c;
		}

		private bool GetColorByRow() 
		{
			// The cast requires the color model to be a SimpleColorModel.
			return ((SimpleColorModel)colorModel).GetColorByRow();
		}


		private int GetTotalLegendsCount() 
		{
			// Five entries, matching the icon cases 0 to 4 in DrawLegendIcons.
			return 5;
		}




		private Core.Primitives.PrimitiveShape DrawLegendIcons(int drawRectX,int rowOffsetX, int drawRectY, int textHeight, 
			int rowNumber, int innerWidth, int innerHeight, int legendNo) 
		{
			Core.Primitives.PrimitiveShape obj = null;
			
			// Entries 0 and 1 are boxes half the icon width, in the range colors.
			if(legendNo == 0 ||legendNo == 1)
			{
				Core.Primitives.Box box =
					new Box(new Point(drawRectX+rowOffsetX,drawRectY + 
					textHeight *rowNumber), innerWidth/2, innerHeight);
				
				box.drawColor = GetOutlineColor(legendNo);
				box.fillColor = GetFillColor(legendNo);	
				
				obj = box;
			}

			// Entry 2 is a horizontal line across the icon width at the row's vertical middle,
			// drawn in the wick color and thickness.
			if(legendNo == 2)
			{
				Core.Primitives.Line line = new Core.Primitives.Line(new Point(drawRectX+rowOffsetX, drawRectY + 
					textHeight * rowNumber + textHeight/2), new Point(drawRectX+rowOffsetX+innerWidth, drawRectY + 
					textHeight * rowNumber + textHeight/2));
				
				line.drawColor = ((CandleChartAppearance) this.component.GetChartAppearance (ChartAppearanceTypes.Candle)).WickColor;	
				line.PE.StrokeWidth = ((CandleChartAppearance) this.component.GetChartAppearance 
					(ChartAppearanceTypes.Candle)).WickThickness;

				obj = line;
			}
			
			if(legendNo == 3)
			{
				Core.Primitives.Box box = 
					new Box(new Point(drawRectX+rowOffsetX,drawRectY + 
					textHeight*rowNumber), innerWidth , innerHeight);
				
				box.drawColor = GetOutlineColor(legendNo);
				box.fillColor = GetFillColor(legendNo);	

				obj = box;
			}

			// Entry 4 is a zero-width box placed at drawRectX without the column offset. Any index
			// outside 0 to 4 returns null.
			if(legendNo == 4)
			{
				Core.Primitives.Box box = new Box(new Point(drawRectX, 
					drawRectY + textHeight*rowNumber), 0, innerHeight);
				
				box.drawColor = GetOutlineColor(legendNo);
				box.fillColor = GetFillColor(legendNo);	

				obj = box;
			}

			return obj;
		}
	}
}
