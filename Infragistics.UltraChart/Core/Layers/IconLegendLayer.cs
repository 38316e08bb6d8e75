namespace Infragistics.UltraChart.Core.Layers
{
	using System;
	using System.Drawing;
	using System.Runtime.CompilerServices;
	using Infragistics.UltraChart.Core;
	using Infragistics.UltraChart.Core.ColorModel;
	using Infragistics.UltraChart.Core.Primitives;
	using Infragistics.UltraChart.Core.Util;
	using Infragistics.UltraChart.Data;
	using Infragistics.UltraChart.Resources;
	using Infragistics.UltraChart.Resources.Appearance;
	using Infragistics.UltraChart.Shared.Styles;
	using SR = Infragistics.UltraChart.Core.SR;

	public class IconLegendLayer : LegendLayer
	{

		public IconLegendLayer(IChartComponent component, ChartCore core) : base(component, core)
		{
		}

		// ========================================================================
	public override void FillSceneGraph(SceneGraph scene)
	{
		base.FillSceneGraph (scene);

		// Return if chart is null or data is null
		if (this.chart == null || colorModel == null || this.data == null)
		{
		return;
		}

		// if we are using a linear color model we will need to shortcut out of here
		// because it does not rely on discrete values for each color change
		// and has values alotted for the entire range of data.
		if (this.colorModel is DataValueLinearColorModel)
		{
		FillSceneGraphLinearGradient(scene, false);
		return;
		}

		// based on chart type, call the appropriate function for legend icons.
		if (this.chart is ScatterLayer)
		{
		FillSceneGraphScatter(scene);
		}
		else if (this.chart is BubbleLayer)
		{
		FillSceneGraphBubble(scene);
		}
		else if (this.chart is HeatMapLayer)
		{
		FillSceneGraphLinearGradient(scene, true);
		}
		else if (this.chart is Heatmap3DLayer)
		{
		FillSceneGraphLinearGradient(scene, true);
		}
	}
		// ========================================================================


		// ========================================================================
		protected void FillSceneGraphScatter(SceneGraph scene)
		{
			// Local Variable Declarations
			ScatterLayer scatter = (ScatterLayer)this.chart;
			ScatterChartAppearance scatterChartAppearance = (ScatterChartAppearance)scatter.GetAppearance();
			LegendAppearance la = (LegendAppearance)this.GetAppearance();
			SymbolIcon icon;
			SymbolIconSize iconSize = scatterChartAppearance.IconSize;
			int height;
			int seriesCount = scatter.GetSeriesCount();

			//If there are no series, just quit right away
			if (seriesCount <= 0)
			{
				return;
			}

			//This is a new way to calculate the default icon size for scatter charts (no series labels)
			//based upon the number of series.
			//Instead of having just one default icon size (medium), it will now use a large icon for
			//less than 5 series, medium for less than 10 series, and small for everything else.
			if (iconSize == SymbolIconSize.Default)
			{
				if (seriesCount < 5)
				{
					iconSize = SymbolIconSize.Large;
				}
				else if (seriesCount < 10)
				{
					iconSize = SymbolIconSize.Medium;
				}
				else
				{
					iconSize = SymbolIconSize.Small;
				}
			}

			//First we need to compute our drawing rectangle.  We won't be able to
			//draw all of the icons with their labels, and there is no way to resize
			//the legend to fit, so we will need to draw as many icons and labels
			// across and down to fit the legend size.
			Rectangle rcDraw = GetInnerDrawRect();

			// if the inner draw rect is invalid, the legend is being drawn too small
			if (rcDraw.Width <= 0 || rcDraw.Height <= 0)
			{
				return;
			}

			//Compute a sample text sized based upon the given font so
			//that we can calculate the center of all of our text.
			SizeF dimensionsForString = Platform.GetStringSizePixels("Test String", la.Font);
			SizeF dimensionsForLeast = Platform.GetStringSizePixels("T", la.Font);
			int legendLabelHeight = (int)dimensionsForString.Height;
			int averageStringWidth = Platform.GetStringArrayAverageSizePixels((string[])scatter.GetSeriesLabels(), la.Font,80);

			// the earlier method, using the default enumeration, calculated a height that overwhelmed
			// the space available for drawing (where icon was drawn bigger than label)
			// sample height as the label height
			height = legendLabelHeight;
			int checkHeight = height; // keep this height
			legendLabelHeight += legendLabelHeight / 2;

			// prepare some bounds for dealing with scatter charts, keep the longest label size in mind....
			// and pre-add the height for icon size or small label
			int horizoffset = height * 3;

			//local variables for determining our proper x/y coordinates within the draw rectangle
			int startX = 0;
			int startY = 0;

			int currentColumn = 1;

			// prepare the more data error, just in case we'll need it later
			string moreData = SR.GetString("SR_27");

			//Foreach series present, calculate its render x/y within the drawing rectangle, and draw it
			for(int d = 0; d < seriesCount; d++)
			{
				// check to see if the next series height is about to exceed the boundary
				if (legendLabelHeight*startY + legendLabelHeight > rcDraw.Height)
				{
					// we need to account for the fact that we are dealing with a set width here
					// so keep track of the relative start X value.
					// then check to see if this new offset will make us float above the boundaries of the
					// container rectangle
					startX += (averageStringWidth + height + horizoffset);

					// if the next series label height exceeds the horizontal container edge, we need to place a special string in the
					if (startX + averageStringWidth > rcDraw.Width)
					{
						// special string is the "more series" string
						Font additionalInfoFont = new Font(FontFamily.GenericSansSerif, 7);
						SizeF addInfoDimensions = Platform.GetStringSizePixels(moreData, additionalInfoFont);
						Text addInfo = new Text(new Point(rcDraw.Right - (int)addInfoDimensions.Width, rcDraw.Bottom - (int)addInfoDimensions.Height + 5), moreData);
						addInfo.GetLabelStyle().Font = additionalInfoFont;
						addInfo.Path = this.Path;
						scene.Add(addInfo);

						// abort the legend drawing procedure, we ran out of legend room.
						return;
					}
					else // just wrap to the next row, reset Y
					{
						// otherwise just reset our start y coordinate back to zero
						startY = 0;
					}

				} // if

				//First we need to check to see if we should render a series char, instead
				//of a spcific symbol identified by "select icon"
				if (scatterChartAppearance.Icon == SymbolIcon.None)
				{
					//Render out our series character, followed by the series label.
					char c = scatter.GetSeriesCharacter(d, scatterChartAppearance.Character);
					Text text = new Text(new Point(rcDraw.X + startX, rcDraw.Y + legendLabelHeight * startY), c.ToString());
					Font f = new Font(scatterChartAppearance.CharacterFont.FontFamily, scatterChartAppearance.CharacterFont.SizeInPoints,
						scatterChartAppearance.CharacterFont.Style);
					text.GetLabelStyle().Font = f;
					Color customColor = colorModel.getFillColor(d * currentColumn, 0, 0.0);
					if (customColor == Color.Transparent)
					{
						text.GetLabelStyle().FontColor = Color.Black;
					}
					else
					{
						text.GetLabelStyle().FontColor = customColor;
					}

					//we always want to render character padded directly next to left labelside
					text.GetLabelStyle().VerticalAlign = StringAlignment.Near;
					text.GetLabelStyle().HorizontalAlign = StringAlignment.Near;
					text.Path = this.Path;

					//Add our text to our scene graph
					scene.Add(text);
				}
				else
				{
					//Determine our symbol icon to use and draw it
					icon = scatter.GetSeriesSymbolIcon(d, scatterChartAppearance);
					Symbol symbol = new Symbol(new Point(rcDraw.X + startX + height / 2, rcDraw.Y + legendLabelHeight * startY + checkHeight / 2), icon, iconSize);
					symbol.fillColor = colorModel.getFillColor(d * currentColumn, 0, 0.0);
					if (symbol.fillColor == Color.Transparent)
					{
						symbol.drawColor = Color.Black;
					}
					else
					{
						symbol.drawColor = MiscFunctions.DarkenColor(symbol.fillColor, .2);
					}
					symbol.Path = this.Path;

					//Add our symbol to our scene graph
					scene.Add(symbol);
				}
				//Determine our legend text caption and add it to our scene graph
				// The label will be the legend text that will print.
				// In order for the keywords to actually resolve to the
				// correct values, they must be put in the chart environment FIRST.
				this.ChartCore.Environment["ITEM_LABEL"] = scatter.GetSeriesLabel(d);
				this.ChartCore.Environment["ITEM_NUMBER"] = d;
				//Create label string by replacing text format for labels
				string text2 = LabelFormatter.replaceKeywords(this.ChartCore.Environment, la.FormatString);
				Rectangle rcText = new Rectangle(rcDraw.X + startX + height, rcDraw.Y + legendLabelHeight * startY, 
										rcDraw.Width-(int)dimensionsForLeast.Width, rcDraw.Height);

				Text text3 = new Text(rcText, text2, new LabelStyle());
				text3.labelStyle = new LabelStyle();
				text3.labelStyle.Font = la.Font;
				text3.labelStyle.FontColor = la.FontColor;
				text3.labelStyle.HorizontalAlign = StringAlignment.Near;
				text3.labelStyle.VerticalAlign = StringAlignment.Near;
				text3.Path = this.Path;

				//Add our label to our scene graph
				scene.Add(text3);

				//Increment our current row.
				startY++;

			}
		}
		// ========================================================================


		// ========================================================================
		protected void FillSceneGraphBubble(SceneGraph scene)
		{
			// Local variable declarations.
			BubbleLayer bubble = (BubbleLayer)this.chart;
			BubbleChartAppearance bubbleChartAppearance = (BubbleChartAppearance)bubble.GetAppearance();
			LegendAppearance la = (LegendAppearance)this.GetAppearance();

			//First we need to compute our drawing rectangle.  We won't be able to
			//draw all of the icons with their labels, and there is no way to resize
			//the legend to fit, so we will need to draw as many icons and labels
			// across and down to fit the legend size.
			Rectangle rcDraw = GetInnerDrawRect();

			// if the inner draw rect is invalid, the legend is probably being squeezed out
			if (rcDraw.Width <= 0 || rcDraw.Height <= 0)
			{
				return;
			}

			//Create our data ellipse
			Ellipse dataEllipse;
			LabelStyle textStyle = new LabelStyle();
			textStyle.FontColor = la.FontColor;
			textStyle.Font = la.Font;

			// get the current column indices from the chart appearance, then cast the data source
			// to the data filter interface.  If there is no column order (the old legacy data)
			// , then we'll use the default column order instead.
			// Demo data always uses the default column order.
			int columnX = bubbleChartAppearance.ColumnX;
			int columnY = bubbleChartAppearance.ColumnY;
			int columnColor = bubbleChartAppearance.ColumnZ;

			if (this.GetData() is ChartDemoData)
			{
				columnX = 0;
				columnY = 1;
				columnColor = 2;

			} else if (this.data is IChartDataFilter) {

				// decache current column
				IChartDataFilter dataSourceWithFilter = (IChartDataFilter)this.data;

				// check our current column assignments for anything retrieved as a -1.
				// if we see this, most likely the data in the data source is not consistent
				// with the column order, reset the specified column order to [0].[1].[2]
				columnX = dataSourceWithFilter.GetFilteredColumnNumber(columnX);
				columnY = dataSourceWithFilter.GetFilteredColumnNumber(columnY);
				columnColor = dataSourceWithFilter.GetFilteredColumnNumber(columnColor);

				// if we're missing any of these columns, issue a fall back to
				// the specified column order.
				if (columnX == -1 || columnY == -1 || columnColor == -1)
				{

					columnX = 0;
					columnY = 1;
					columnColor = 2;
				}

			}

			double minData = data.GetDataMinColumn(columnColor);
			double maxData = data.GetDataMaxColumn(columnColor);

			//local variable declarations
			int max;

			//Offsets to draw our ellipse icons at
			Point currentPoint;
			Point currentPointLast;

			// if the legend location is something where we have extra width, we can put our bubbles in lines
			// and we can scale to fit those lines, instead of placing them in rows.
			if (la.Location == LegendLocation.Top || la.Location == LegendLocation.Bottom)
			{
				//Initially calculate our max diameter bubble so that we can get
				//start drawing from the bottom left hand corner
				max = (int)(rcDraw.Height * 0.1);
				if (max > (rcDraw.Width - this.boundsBuffer - this.boundsBuffer) / 2)
				{
					max = (rcDraw.Width - this.boundsBuffer - this.boundsBuffer) / 2;
				}

				// remember the largest bubble size for placing the labels
				int minBubble = max;
				double weightDecrement = 0.2;
				int indentFromIconBuffer = this.boundsBuffer;

				//start drawing, from the bottom left, until we fill in or run out of room!
				//the bottom left allows us to keep all the analysis colors neat and ensure consistent color
				//representation for a certain size of bubble that's an essential part of reading analysis
				currentPoint = new Point(rcDraw.X + max + this.boundsBuffer, rcDraw.Bottom - max - this.boundsBuffer);
				currentPointLast = new Point(currentPoint.X, currentPoint.Y);
				while (currentPoint.Y > rcDraw.Y + max + this.boundsBuffer) {
					dataEllipse = new Ellipse(currentPoint, max);
					dataEllipse.drawColor = this.colorModel.getOutlineColor(0, 0, 0.0);
					dataEllipse.fillColor = this.colorModel.getFillColor(0, 0, 0.0);
					dataEllipse.Path = this.Path;
					dataEllipse.Caps = PCaps.Skin;
					dataEllipse.Row = dataEllipse.Column = 0;

					scene.Add(dataEllipse);
					currentPoint.Y -= max;
					max -= (int)(max * weightDecrement);
					currentPoint.Y -= max;
					currentPoint.Y -= indentFromIconBuffer;

					if (max < 2) {
						break;
					}
				}

				// calcualte the points where the text will go next to the bubbles that we just laid out
				Point topText = new Point(currentPoint.X, currentPoint.Y + max + max + this.boundsBuffer);
				textStyle.HorizontalAlign = StringAlignment.Center;
				textStyle.VerticalAlign = StringAlignment.Center;
				topText.X += this.iconBuffer + minBubble;
				topText.X += (rcDraw.Right - topText.X) / 2;
				currentPointLast.X = topText.X;
				Text minText = new Text(topText, minData.ToString("0.00"), textStyle);
				Text maxText = new Text(currentPointLast, maxData.ToString("0.00"), textStyle);
				minText.Path = maxText.Path = this.Path;
				scene.Add(minText);
				scene.Add(maxText);
				SizeF innerSize = Platform.GetStringSizePixels("Top Label", textStyle.Font);
				LineStyle axisStyle = new LineStyle();
				axisStyle.EndStyle = LineCapStyle.Flat;
				topText.Y += (int)innerSize.Height + 2;
				currentPointLast.Y -= (int)innerSize.Height - 2;
				Line axisLine = new Line(topText, currentPointLast, axisStyle);
				axisLine.PE.StrokeWidth = 5;
				axisLine.Path = this.Path;
				scene.Add(axisLine);

			} else {

				//Initially calculate our max diameter bubble so that we can get
				//start drawing from thetop right hand corner
				max = (rcDraw.Height - this.boundsBuffer - this.boundsBuffer - this.iconBuffer) / 2;
				if (max > (rcDraw.Width - this.boundsBuffer - this.boundsBuffer) / 2)
				{
					max = (rcDraw.Width - this.boundsBuffer - this.boundsBuffer) / 2;
				}

				// remember the largest bubble size for placing the labels
				int minBubble = max;
				double weightDecrement = 0.2;
				int indentFromIconBuffer = this.boundsBuffer * 5;

				//start drawing, from the top upper corner
				//the top two corners allows us to keep all the analysis colors neat and ensure consistent color
				//representation for a certain size of bubble that's an essential part of reading analysis
				currentPoint = new Point(rcDraw.Right - max - this.boundsBuffer, rcDraw.Top + max + this.boundsBuffer);
				currentPointLast = new Point(currentPoint.X, currentPoint.Y);
				while (currentPoint.X > rcDraw.X + max + this.boundsBuffer) {
					dataEllipse = new Ellipse(currentPoint, max);
					dataEllipse.drawColor = this.colorModel.getOutlineColor(0, 0, 0.0);
					dataEllipse.fillColor = this.colorModel.getFillColor(0, 0, 0.0);
					dataEllipse.Path = this.Path;

					scene.Add(dataEllipse);
					currentPoint.X -= max;
					max -= (int)(max * weightDecrement);
					currentPoint.X -= max;
					currentPoint.X -= indentFromIconBuffer;

					if (max < 2) {
						break;
					}
				}

				// calcualte the points where the text will go next to the bubbles that we just laid out
				Point bottomText = new Point(currentPoint.X + max + max + this.boundsBuffer + indentFromIconBuffer, currentPoint.Y);
				textStyle.HorizontalAlign = StringAlignment.Center;
				textStyle.VerticalAlign = StringAlignment.Center;
				bottomText.Y += this.iconBuffer + minBubble;
				bottomText.Y += (rcDraw.Bottom - bottomText.Y) / 2;
				currentPointLast.Y = bottomText.Y;
				string bottomString = minData.ToString("0.00");
				string topString = maxData.ToString("0.00");
				Text minText = new Text(bottomText, bottomString, textStyle);
				Text maxText = new Text(currentPointLast, topString, textStyle);
				minText.Path = maxText.Path = this.Path;
				scene.Add(minText);
				scene.Add(maxText);
				LineStyle axisStyle = new LineStyle();
				axisStyle.EndStyle = LineCapStyle.Flat;
				SizeF innerSize = Platform.GetStringSizePixels(bottomString, textStyle.Font);
				bottomText.X += (int)innerSize.Width + 2;
				innerSize = Platform.GetStringSizePixels(topString, textStyle.Font);
				currentPointLast.X -= (int)innerSize.Width - 2;
				Line axisLine = new Line(bottomText, currentPointLast, axisStyle);
				axisLine.PE.StrokeWidth = 5;
				axisLine.Path = this.Path;
				scene.Add(axisLine);

			} // if-else
		}
		// ========================================================================
	}
}
