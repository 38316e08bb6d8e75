/*
 * Builds a discrete color legend as scene-graph primitives: one colored Box and one Text label per
 * item, stacked top to bottom, wrapping into a new column when vertical space runs out, and ending
 * with a small warning text when horizontal space runs out. FillSceneGraph picks the path: a
 * linear color model goes to the gradient legend, pie layers without a custom color model go to
 * FillSceneGraphPie, and everything else uses the general layout. The pie path first calls
 * PieHelper, which fills the row and value fields that later GetLabel calls read. GetLabel writes
 * item values into the shared ChartCore.Environment and then expands the legend's format string
 * from it.
 */
#region Using directives

using System;

using System.Collections;
using System.Drawing;

using Infragistics.UltraChart.Core.ColorModel;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Core.Util;

using Infragistics.UltraChart.Data;

using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;

using Infragistics.UltraChart.Shared.Styles;


#endregion Using directives

namespace Infragistics.UltraChart.Core.Layers
{
	/// <summary>
	/// Legend layer whose entries are individual color swatches, one per row, column, palette range
	/// or pie slice, rather than a continuous gradient.
	/// </summary>
	public class DiscreteColorLegendLayer : LegendLayer
	{
		/// <summary>
		/// Row indices of pie data whose share meets the others threshold, in row order; rebuilt on
		/// each PieHelper call and null before the first one.
		/// </summary>
		private ArrayList rowsToShow = null;
		/// <summary>
		/// Maps each row index (boxed int) to its percent of the absolute total, plus the string
		/// key "other" for the folded share. Once filled, GetLabel reads it on every later call.
		/// </summary>
		private Hashtable rowsToShowPercentValue = null;
		/// <summary>
		/// Same keys as the percent table, mapping to each row's signed value, and "other" to the
		/// sum of absolute values of folded rows.
		/// </summary>
		private Hashtable rowsToShowDataValues = null;
		/// <summary>
		/// Color and Row/Column index used for the pie others entry: the row or column count, one
		/// past the last real item.
		/// </summary>
		private int othersRow = -1;
		public DiscreteColorLegendLayer(IChartComponent component, ChartCore core) : base(component, core){}

		/// <summary>
		/// The entries are either every index from 0 to colCount-1, or the kept rows followed by
		/// one others entry. Example: six rows with rows 2 and 5 below the threshold give rows
		/// {0,1,3,4} and colCount 5. Entry 4 then takes its colors from othersRow 6 and its text
		/// from GetLabel(-1).
		/// </summary>
		private void FillSceneGraphPie(SceneGraph scene)
		{
			// PieHelper has to run first because it rebuilds rowsToShow and the value tables the
			// labels below depend on.
			bool filtered = PieHelper(scene);

			int[] rows = new int[rowsToShow.Count];
			rowsToShow.CopyTo(rows);

			LegendAppearance app = (LegendAppearance)this.GetAppearance();
			Rectangle drawRect = this.GetOuterDrawRect();
			// The inner area shrinks by boundsBuffer on every side. For example, a 200x100 rect
			// with buffer 5 becomes 190x90 at offset (5,5).
			Rectangle lDrawRect =
				new Rectangle(drawRect.X + this.boundsBuffer, drawRect.Y + this.boundsBuffer, drawRect.Width - this.boundsBuffer * 2, drawRect.Height - this.boundsBuffer * 2);
			// Nothing is drawn once the buffer has consumed the whole area.
			if (lDrawRect.Width <= 0 || lDrawRect.Height <= 0)
				return;
			int legendBoxPCWidth = 10;
			int legendTextPCWidth = 100 - legendBoxPCWidth;

			bool colorTypeByRow = this.GetColorByRow();

			int colCount = colorTypeByRow ? this.data.GetRowCount() : this.data.GetColumnCount();
			if (colorTypeByRow) 
			{
				this.othersRow = this.data.GetRowCount();
			}
			else 
			{
				this.othersRow = this.data.GetColumnCount();
			}

			// When folding happened, the entry count is the kept rows plus the others entry,
			// replacing the full row or column count.
			if (filtered)
				colCount = rows.Length + 1;

			int boxWidth = ((int)(legendBoxPCWidth * lDrawRect.Width / 100));
			int boxHeight = (int)(legendTextPCWidth * lDrawRect.Width / 100);
			int cellHeight = lDrawRect.Height / colCount;

			SizeF hSize = Platform.GetStringSizePixels("Test String", app.Font);
			SizeF cSize = Platform.GetStringSizePixels("T", app.Font);

			// Row height starts at the height of a sample string and grows to fit the tallest
			// label.
			int holderHeight = (int)hSize.Height; 
			string[] strings = new string[colCount];

			int i;
			for(i = 0; i < colCount; i ++)
			{
				strings[i] = GetLabel(i, app.FormatString);
				holderHeight = (int)System.Math.Max(holderHeight,
					Platform.GetStringSizePixels(strings[i], app.Font).Height);
			}
			// The average label width, measured by the Platform helper with argument 80, is the
			// column width used when wrapping.
			int stringWidth = Platform.GetStringArrayAverageSizePixels(strings, app.Font, 80);

			// The swatch is as wide as the sample string is tall and as high as the tallest label.
			// Twice that width separates adjacent columns.
			boxWidth = (int)hSize.Height;
			int boxHeight2 = holderHeight;
			int heightPerCol = boxWidth * 2;

			int lastColumnX = 0;
			int lastRowY = 0;
			// Row pitch is 1.5 times the tallest label. For example, a tallest label of 14 gives
			// 21.
			holderHeight += holderHeight / 2;

			string warning = SR.GetString("SR_27");
			// Add each Row to the scene
			for(i = 0; i < colCount; i++) 
			{
				// When the next row would pass the bottom, layout moves right by label width plus
				// box width plus gap. The first item never shifts, even if it doesn't fit
				// vertically.
				if (holderHeight * lastRowY + holderHeight > lDrawRect.Height) 
				{
					if (i!=0) 
					{
						lastColumnX += stringWidth + boxWidth + heightPerCol;
					}

					// If the new column's label would cross the right edge, the localized warning
					// goes at bottom-right in a 7pt sans-serif font and rendering stops. Entries
					// already added stay in the scene.
					if (lastColumnX + stringWidth > lDrawRect.Width) 
					{
						// Stop Rendering
						Font warningFont = new Font(FontFamily.GenericSansSerif, 7);
						SizeF wrapSize = Platform.GetStringSizePixels(warning, warningFont);
						Text warningDesc = new Text(new Point(lDrawRect.Right - (int)wrapSize.Width, lDrawRect.Bottom - (int)wrapSize.Height + 5), warning);
						warningDesc.GetLabelStyle().Font = warningFont;
						warningDesc.Path = Path;
						scene.Add(warningDesc);
				
						return;
					}
					lastRowY = 0;
				}

				Box box = new Box(new Point(lDrawRect.X + lastColumnX, lDrawRect.Y + holderHeight * lastRowY), boxWidth, boxHeight2);


				if(!filtered)
				{
					box.drawColor = GetOutlineColor(i);
					box.fillColor = GetFillColor(i);
					box.Row = box.Column = i;
				}
				else if(filtered && i == colCount - 1)
				{
					// The last entry of a folded legend is the others entry, colored by the index
					// one past the real items.
					box.drawColor = GetOutlineColor(this.othersRow);
					box.fillColor = GetFillColor(this.othersRow);
					box.Row = box.Column = this.othersRow;
				}
				else
				{
					box.drawColor = GetOutlineColor(rows[i]);
					box.fillColor = GetFillColor(rows[i]);
					box.Row = box.Column = rows[i];
				}

				box.Path = Path;	

				box.Caps = PCaps.Skin;
				scene.Add(box);

				Text item = null;
				// we have rows by column
				// otherwise they have taken a filtered set
				if(!filtered)
				{
					// The text starts right of the swatch, and its width spans the legend area
					// less one character width, independent of column width.
					Rectangle textrect = new Rectangle(lDrawRect.X + lastColumnX + boxWidth, lDrawRect.Y + holderHeight * lastRowY, 
						lDrawRect.Width - (int)cSize.Width, lDrawRect.Height);
					
					item = new Text(
						textrect, 
						GetLabel(i, app.FormatString),
						new LabelStyle());
				}
				else if(filtered && i == colCount - 1)
				{
					Rectangle textrect = new Rectangle(
						lDrawRect.X + lastColumnX + boxWidth, lDrawRect.Y + holderHeight * lastRowY, 
						lDrawRect.Width - (int)cSize.Width, lDrawRect.Height);
					// Passing -1 sends GetLabel into its others branch, which uses the "other"
					// values and OthersCategoryText.
					item = new Text(textrect, GetLabel(-1, app.FormatString), new LabelStyle());
				}
				else
				{
					Rectangle textrect = new Rectangle(
						lDrawRect.X + lastColumnX + boxWidth, lDrawRect.Y + holderHeight * lastRowY, 
						lDrawRect.Width - (int)cSize.Width, lDrawRect.Height);
					item = new Text(
						textrect, 
						GetLabel(rows[i], app.FormatString),
						new LabelStyle());
				}

				// This replaces the style given to the constructor, then applies the legend font
				// and color with near alignment on both axes.
				item.labelStyle = new LabelStyle();
				item.labelStyle.Font = app.Font;
				item.labelStyle.FontColor = app.FontColor;
				item.labelStyle.HorizontalAlign = StringAlignment.Near;
				item.labelStyle.VerticalAlign = StringAlignment.Near;
				item.Path = Path;
				scene.Add(item);

				lastRowY++;
			}
		}

		/// <summary>
		/// Resolves the pie's data column and computes each row's percent of the sum of absolute
		/// values. Rows at or above OthersCategoryPercent are kept. Example: values 50, -30, 15, 5
		/// with threshold 10 give a sum of 100 and percents 50, 30, 15, 5. Row 3 folds, "other"
		/// becomes 5%, and the method returns true.
		/// </summary>
		private bool PieHelper(SceneGraph scene)
		{
			this.rowsToShow = new ArrayList();
			this.rowsToShowPercentValue = new Hashtable();
			this.rowsToShowDataValues = new Hashtable();

			PieChartAppearance pca = null;
			// Any layer that isn't a PieLayer is cast to Pie3DLayer, so the chart must be one of
			// the two.
			if(this.chart is PieLayer)
			{
				PieLayer pl = (PieLayer)this.chart;
				pca = (PieChartAppearance)pl.GetAppearance();
			}
			else
			{
				Pie3DLayer pl3d = (Pie3DLayer)this.chart;
				pca = (PieChartAppearance)pl3d.GetAppearance();
			}

			double othersValue = 0.0d;
			int dataCol = pca.ColumnIndex;

			// With a filtering data source, the appearance's column index is mapped to the
			// filtered column. If that column is filtered out (-1), column 0 is used and written
			// back into the appearance.
			if(this.data is IChartDataFilter)
			{
				IChartDataFilter filter = (IChartDataFilter)this.data;
				dataCol = filter.GetFilteredColumnNumber(pca.ColumnIndex);
				if(dataCol == -1)
				{
					dataCol = 0;
					pca.SetDataColumnIndex(dataCol);
				}
			}
			else if(this.data is ChartDemoData)
				dataCol = DefaultConstants.D_PieChartDataColIndex;

			int rowCount = this.data.GetRowCount();
			double sum = 0.0d;

			for(int i = 0; i < rowCount; i++)
				sum += System.Math.Abs(this.data.GetValue(i, dataCol));

			for(int i = 0; i < rowCount; i++)
			{
				double value = this.data.GetValue(i, dataCol);
				// Magnitudes are used, so negative slices count by size. For example, -30 out of a
				// total of 100 is 30%.
				double percent = (System.Math.Abs(value) * 100) / sum;

				this.rowsToShowPercentValue[i] = percent;
				this.rowsToShowDataValues[i] = value;

				// The comparison is strict, so a row exactly at the threshold keeps its own entry.
				if(percent < pca.OthersCategoryPercent)
					othersValue += System.Math.Abs(value);
				else
					this.rowsToShow.Add(i);
			}

			// If everything folded was zero, or the threshold is zero, the method returns false.
			// The caller then lists every row by index and ignores rowsToShow.
			if(othersValue > 0 && pca.OthersCategoryPercent > 0)
			{
				// A string key keeps the folded totals apart from the integer row keys.
				this.rowsToShowPercentValue["other"] = 100 * othersValue / sum;
				this.rowsToShowDataValues["other"] = othersValue;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Dispatches on the color model's exact runtime type, so subclasses of the checked types
		/// don't match. Otherwise it lays out one entry per row, column, custom palette range or
		/// single high-low item.
		/// </summary>
		public override void FillSceneGraph(SceneGraph scene)
		{
			base.FillSceneGraph(scene);

			// If we're dealing with continuous color, then (for now at least)
			// we won't bother with a complex legend
			System.Type t = this.colorModel.GetType();
			if(t == typeof(DataValueLinearColorModel))
			{
				FillSceneGraphLinearGradient(scene, false);
				return;
			}

			//special case
			if((this.chart is PieLayer || this.chart is Pie3DLayer) && t != typeof(DataValueCustomColorModel))
			{
				FillSceneGraphPie(scene);
				return;
			}

			LegendAppearance app = (LegendAppearance)this.GetAppearance();
			Rectangle drawRect = this.GetOuterDrawRect();
			Rectangle lDrawRect =
				new Rectangle(drawRect.X + this.boundsBuffer, drawRect.Y + this.boundsBuffer, drawRect.Width - this.boundsBuffer * 2, drawRect.Height - this.boundsBuffer * 2);

			if (lDrawRect.Width <= 0 || lDrawRect.Height <= 0)
				return;
			int legendBoxPCWidth = 10;
			int legendTextPCWidth = 100 - legendBoxPCWidth;

			// Row-wise coloring follows the skin's ApplyRowWise when skinned colors are in use.
			// High-low charts always go by column, and all other charts use the color model.
			bool bSkinnedColors = ((ColorAppearance)this.ChartComponent.GetChartAppearance(ChartAppearanceTypes.ColorModel)).ModelStyle == ColorModels.ColorSkin;
			bool colorTypeByRow;
			if (bSkinnedColors)
			{
				colorTypeByRow = ((SkinAppearance)this.ChartComponent.GetChartAppearance(ChartAppearanceTypes.Skin)).ApplyRowWise;
			}
			else if ( this.ChartCore.ChartType == ChartType.HighLowArea || this.ChartCore.ChartType == ChartType.HighLowBar )
			{
				colorTypeByRow = false;
			}
			else
			{
				colorTypeByRow = this.GetColorByRow();
			}
			int colCount;

            // A custom model yields one entry per palette range, and high-low charts yield one
            // entry. Otherwise there is one entry per row or column, matching colorTypeByRow.
            if (t == typeof(DataValueCustomColorModel))
			{
				colCount = ((DataValueCustomColorModel)this.colorModel).CustomPaletteLength;
			}
			else if ( this.ChartCore.ChartType == ChartType.HighLowArea || this.ChartCore.ChartType == ChartType.HighLowBar )
			{
				colCount = 1;
			}
			else
			{
				colCount = colorTypeByRow ? this.data.GetRowCount() : this.data.GetColumnCount();
			}

			int boxWidth = ((int)(legendBoxPCWidth * lDrawRect.Width / 100));
			int boxHeight = (int)(legendTextPCWidth * lDrawRect.Width / 100);
			int cellHeight = lDrawRect.Height / colCount;

			SizeF hSize = Platform.GetStringSizePixels("Test String", app.Font);
			SizeF cSize = Platform.GetStringSizePixels("T", app.Font);

			int holderHeight = 1;
			string[] strings = new string[colCount];
			int[] itemIndices = new int[colCount];

            // High-low charts show a single entry labeled and colored as item 1. With a custom
            // model, that entry's string stays null and its index stays 0.
            if (this.ChartCore.ChartType == ChartType.HighLowArea || this.ChartCore.ChartType == ChartType.HighLowBar)
			{
				if (t != typeof(DataValueCustomColorModel))
				{
					strings[0] = GetLabel(1, app.FormatString);
					itemIndices[0] = 1;
				}
			}
			else
			{

				int i;
				for(i = 0; i < colCount; i ++)
				{
					strings[i] = GetLabel(i, app.FormatString, colorTypeByRow, t);					
					itemIndices[i] = i;

					holderHeight = (int)System.Math.Max(holderHeight,
						Platform.GetStringSizePixels(strings[i], app.Font).Height);
				}
			}
			
			

			// Column width is 5 pixels plus the average label width, then capped just below at the
			// area width less one swatch.
			int stringWidth = 5 + Infragistics.UltraChart.Core.Util.Platform.GetStringArrayAverageSizePixels(strings, app.Font, 100);
			boxWidth = (int)hSize.Height;
			int boxHeight2 = holderHeight;
			int heightPerCol = boxWidth * 2;

			int lastColumnX = 0;
			int lastRowY = 0;
			holderHeight += holderHeight/2;

			string warning = SR.GetString("SR_27");
			ArrayList labelsOnLine = new ArrayList();

			stringWidth = (stringWidth > lDrawRect.Width - boxWidth) ? lDrawRect.Width - boxWidth : stringWidth;

			// This is true when not all entries fit in one column but at least one row does. For
			// example, a row height of 21 with 10 entries and height 100 gives 210 > 100 and 100 ≥
			// 21.
			bool singleColumn = (holderHeight * strings.Length) > lDrawRect.Height && !(lDrawRect.Height < holderHeight);

			if (singleColumn)
			{
				int maxLinesPerColumn = (int)System.Math.Ceiling((double)lDrawRect.Height / holderHeight);
				int columnCount = strings.Length / maxLinesPerColumn;

			}

			// Add each Row to the scene
			for(int i = 0; i < colCount; i++)
			{
				if (holderHeight * lastRowY + holderHeight > lDrawRect.Height)
				{
					// Outside the singleColumn case, the next column's spacing is recomputed from
					// the labels gathered in the column just finished, with the same cap.
					if (!singleColumn && i > 0)
					{
						// Recalculate extension width to fit labels in collumn
						stringWidth = 5 + Platform.GetStringArrayAverageSizePixels((string[])labelsOnLine.ToArray(typeof(string)), app.Font, 100);
						stringWidth = (stringWidth > lDrawRect.Width - boxWidth) ? lDrawRect.Width - boxWidth : stringWidth;
					}

					if (i!=0) 
					{
						lastColumnX += stringWidth + boxWidth + heightPerCol;
					}

					if (lastColumnX + stringWidth > lDrawRect.Width) 
					{
						// Stop Rendering
						Font warningFont = new Font(FontFamily.GenericSansSerif, 7);
						SizeF wrapSize = Platform.GetStringSizePixels(warning, warningFont);
						Text warningDesc = new Text(new Point(lDrawRect.Right - (int)wrapSize.Width, lDrawRect.Bottom - (int)wrapSize.Height + 5), warning);
						warningDesc.GetLabelStyle().Font = warningFont;
						warningDesc.Path = Path;
						scene.Add(warningDesc);
				
						return;
					}
					lastRowY = 0;
					// Label collection restarts for each new column so the next recomputation only
					// sees that column's labels.
					labelsOnLine.Clear();
				}

				Box box = new Box(
					new Point(lDrawRect.X + lastColumnX, lDrawRect.Y + holderHeight * lastRowY), boxWidth, boxHeight2);
	
				box.drawColor = GetOutlineColor(itemIndices[i]);

				// The fill color's alpha is also applied as the primitive's fill opacity.
				Color fillColor = GetFillColor(itemIndices[i], t); 
                
				box.PE.Fill = fillColor;
                box.PE.FillOpacity = fillColor.A;
				box.Path = Path;	
		
				box.Caps = PCaps.Skin;
				// Row and Column both carry the item index, whether it stands for a row, a column
				// or a palette range.
				box.Row = box.Column = itemIndices[i];
				scene.Add(box);

				labelsOnLine.Add( strings[i] );


				// Unlike the pie path, the text rect is limited to the computed column width.
				Rectangle textrect = new Rectangle(
					lDrawRect.X + lastColumnX + boxWidth, lDrawRect.Y + holderHeight * lastRowY, 
					stringWidth, lDrawRect.Height);

				Text item = new Text(textrect, strings[i], new LabelStyle());

				item.labelStyle.Font = app.Font;
				item.labelStyle.FontColor = app.FontColor;
				item.labelStyle.HorizontalAlign = StringAlignment.Near;
				item.labelStyle.VerticalAlign = StringAlignment.Near;
				item.Path = Path;
				scene.Add(item);

				lastRowY++;
			}
		
		}


		/// <summary>
		/// Forwards with the color model's own row-wise setting and type.
		/// </summary>
		private string GetLabel(int i, string format)
		{
			return GetLabel(i, format, this.GetColorByRow());
		}
        
		private string GetLabel(int i, string format, System.Type colorModelType)
		{
			return GetLabel(i, format, this.GetColorByRow(), colorModelType);
		}

		/// <summary>
		/// Forwards using GetColorByRow and the color model's runtime type.
		/// </summary>
		private string GetLabel(int i, string format, bool pColorByRow)
		{
			return GetLabel(i, format, this.GetColorByRow(), this.colorModel.GetType());
		}

		/// <summary>
		/// Item location and number are written first, then pie percent and value when the tables
		/// exist, then ITEM_LABEL. ITEM_LABEL is a palette range, a row or column label, or the
		/// others text, and the format string is expanded last. Keys not overwritten keep values
		/// from earlier calls. For example, a custom range from 0 to 10 gives "0 ... 10".
		/// </summary>
		private string GetLabel(int i, string format, bool pColorByRow, System.Type colorModelType)
		{	
			ChartCore.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.Legend;
			ChartCore.Environment["ITEM_NUMBER"] = i;

			// The tables exist only after a pie fill. An index missing from them reports -1.
			if(this.rowsToShowPercentValue != null && this.rowsToShowDataValues != null)
			{
				object percentValue = -1;
				if (this.rowsToShowPercentValue[i] != null)
					percentValue = this.rowsToShowPercentValue[i];
				
				ChartCore.Environment[DefaultConstants.ENV_PERCENT_VALUE] = percentValue;
				
				object dataValue = -1;
				if (this.rowsToShowDataValues[i] != null)
					dataValue = this.rowsToShowDataValues[i];
				
				ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = dataValue;
			}

			if (colorModelType == typeof(DataValueCustomColorModel))
			{
				DataValueCustomColorModel customColorModel = (DataValueCustomColorModel)this.colorModel;
				double minValue = customColorModel.GetItemRangeBottomAt(i);
				double maxValue = customColorModel.GetItemRangeTopAt(i);

				ChartCore.Environment["ITEM_MIN"] = minValue;
				ChartCore.Environment["ITEM_MAX"] = maxValue;
				ChartCore.Environment["ITEM_LABEL"] = minValue + " ... " + maxValue;
			}
			else if(i >= 0)
			{
				if(pColorByRow)
				{
					this.ChartCore.Environment["ITEM_LABEL"] = this.data.GetRowLabel(i);
					ChartCore.Environment[DefaultConstants.ENV_DATA_ROW] = i;
				}
				else
				{
					this.ChartCore.Environment["ITEM_LABEL"] = this.data.GetColumnLabel(i);
					ChartCore.Environment[DefaultConstants.ENV_DATA_COLUMN] = i;
				}
			}
			else
			{
				// A negative index reads the "other" entries, which PieHelper stores only when it
				// folds rows. If the chart layer has no pie appearance, ITEM_LABEL keeps its
				// previous value.
				ChartCore.Environment[DefaultConstants.ENV_PERCENT_VALUE] = rowsToShowPercentValue[(object)"other"];
				ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = rowsToShowDataValues[(object)"other"];

				ChartLayer cl = this.ChartCore.GetChartLayer();
				PieChartAppearance pa = cl.GetAppearance() as PieChartAppearance;
				if(pa != null)
					this.ChartCore.Environment["ITEM_LABEL"] = pa.OthersCategoryText;
			}

			return LabelFormatter.replaceKeywords(Core.Environment, format);
		}

		/// <summary>
		/// A custom model returns its palette color at i. Otherwise i is passed as the row or the
		/// column argument, matching row-wise coloring, with a data value of 0.
		/// </summary>
		private Color GetFillColor(int i, System.Type colorModelType)
		{
			if (colorModelType == typeof(DataValueCustomColorModel))
			{
				DataValueCustomColorModel customColorModel = (DataValueCustomColorModel)this.colorModel;
				return customColorModel.GetFillColorAtIndex(i);

			}
			else
			{
				if(this.GetColorByRow())
					return this.colorModel.getFillColor(i, 0, 0.0d);
				else
					return this.colorModel.getFillColor(0, i, 0.0d);
			}
		}

		private Color GetFillColor(int i)
		{
			return GetFillColor(i, this.colorModel.GetType());
		}

		/// <summary>
		/// Always passes i as the column argument, with row 0 and value 0.
		/// </summary>
		private Color GetOutlineColor(int i)
		{	
			return colorModel.getOutlineColor(0, i, 0.0d);
		}


		/// <summary>
		/// The color model must be a SimpleColorModel, or the cast throws InvalidCastException.
		/// </summary>
		private bool GetColorByRow()
		{
			return ((SimpleColorModel)colorModel).GetColorByRow();
		}
	}		
}
