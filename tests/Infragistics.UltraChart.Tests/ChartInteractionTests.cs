using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using Infragistics.UltraChart.Core;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Events;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.Win.UltraWinChart;
using UltraChartExample;
using Xunit;

namespace Infragistics.UltraChart.Tests
{
	/// <summary>
	/// 3D charts, hit testing, layouts, rich-text labels and invalid data.
	/// </summary>
	public class ChartInteractionTests
	{
		private static DataTable Table(params double[] values)
		{
			DataTable table = new DataTable();
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Small", typeof(double));
			table.Columns.Add("Large", typeof(double));
			for (int i = 0; i + 1 < values.Length; i += 2)
				table.Rows.Add("r" + i / 2, values[i], values[i + 1]);
			return table;
		}

		/// <summary>Hits every fourth pixel and counts the hits per data column.</summary>
		private static int[] HitArea(ChartHost host, Bitmap bitmap, out Point last)
		{
			int[] area = new int[2];
			last = Point.Empty;
			for (int x = 0; x < bitmap.Width; x += 4)
				for (int y = 0; y < bitmap.Height; y += 4)
				{
					ChartDataEventArgs item = host.GetChartInfoFromPoint(new Point(x, y));
					if (item != null)
					{
						area[item.DataColumn - 1]++;
						last = new Point(x, y);
					}
				}
			return area;
		}

		[Fact]
		public void Column3DChartProjectsTheColumnsByValue()
		{
			ChartHost host = new ChartHost();
			Bitmap bitmap = host.Draw(ChartType.Column3DChart, Table(10, 40, 5, 30), 400, 300);
			Point hit;
			int[] area = HitArea(host, bitmap, out hit);
			Assert.True(area[1] > 2 * area[0], area[0] + " " + area[1]);
			Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(hit.X, hit.Y).ToArgb());

			// the row labels, the value axis numbered from 0 to the largest value, the series labels;
			// the row and series axes again on the far side
			ArrayList labels = new ArrayList();
			foreach (Primitive p in host.Core.SceneGraph)
				if (p is Text)
					labels.Add(((Text)p).GetTextString());
			Assert.Equal(new string[] { "r0", "r1", "0", "4", "8", "12", "16", "20", "24", "28", "32", "36", "40", "Small", "Large", "r0", "r1", "Small", "Large" },
				(string[])labels.ToArray(typeof(string)));

			// 3D bars number their value axis (the grid's Z) up to the largest value, not the stacked sum
			host.Draw(ChartType.Bar3DChart, Table(10, 40, 5, 30), 400, 300);
			labels.Clear();
			foreach (Primitive p in host.Core.SceneGraph)
				if (p is Text)
					labels.Add(((Text)p).GetTextString());
			Assert.Equal(new string[] { "r0", "r1", "Small", "Large", "0", "4", "8", "12", "16", "20", "24", "28", "32", "36", "40", "r0", "r1", "Small", "Large" },
				(string[])labels.ToArray(typeof(string)));
		}

		[Fact]
		public void HitTestReturnsTheClickedDataPoint()
		{
			ChartHost host = new ChartHost();
			host.Draw(ChartType.ColumnChart, Table(10, 40, 25, 5), 400, 300);
			Box second = (Box)host.Core.GetChartPrimitiveFromRowColumn(1, 0);
			ChartDataEventArgs item = host.GetChartInfoFromPoint(new Point(second.rect.X + second.rect.Width / 2, second.rect.Bottom - 2));
			Assert.Equal(1, item.DataRow);
			Assert.Equal(1, item.DataColumn);
			Assert.Equal(25.0, item.DataValue);
			Assert.Equal("r1", item.RowLabel);
			Assert.Equal("Small", item.ColumnLabel);
			Assert.Null(host.GetChartInfoFromPoint(new Point(2, 2)));
		}

		[Fact]
		public void LayoutIsSavedAndLoadedBack()
		{
			ChartHost host = new ChartHost();
			ChartGridAppearance saved = (ChartGridAppearance)host.GetChartAppearance(ChartAppearanceTypes.Grid);
			saved.X.Visible = false;
			saved.Y.RangeType = AxisRangeType.Custom;
			saved.Y.RangeMax = 250;
			saved.Y.Labels.Font = new Font(FontFamily.GenericSerif, 11f, FontStyle.Bold);
			saved.Y.MajorGridLines.Color = Color.Red;
			StringWriter layout = new StringWriter();
			XmlPersist.Persist(saved, layout);

			ChartGridAppearance loaded = new ChartGridAppearance(host);
			XmlPersist.UnPersist(loaded, new StreamReader(new MemoryStream(System.Text.Encoding.Unicode.GetBytes(layout.ToString())), System.Text.Encoding.Unicode));
			Assert.False(loaded.X.Visible);
			Assert.Equal(AxisRangeType.Custom, loaded.Y.RangeType);
			Assert.Equal(250.0, loaded.Y.RangeMax);
			Assert.True(loaded.Y.Labels.Font.Bold);
			Assert.Equal(Color.Red.ToArgb(), loaded.Y.MajorGridLines.Color.ToArgb());
			Assert.True(loaded.Y.Visible);
		}

		/// <summary>
		/// Draws the label and counts its dark pixels; gives the box of the ink and the widths of the gaps
		/// between words (blank columns at least 7 px wide: a space of the 20pt font is 8 px, letters stand closer).
		/// </summary>
		private static int Ink(string text, out Rectangle extent, out ArrayList gaps)
		{
			ChartHost host = new ChartHost();
			SceneGraph scene = new SceneGraph();
			LabelStyle style = new LabelStyle();
			style.Font = new Font(FontFamily.GenericSansSerif, 20f);
			scene.Add(new Text(new Point(10, 10), text, style));
			host.Render.RenderChart(scene, 500, 120);
			Bitmap bitmap = host.Render.GetImage();
			int ink = 0, left = -1, right = -1, top = bitmap.Height, bottom = -1;
			gaps = new ArrayList();
			for (int x = 0; x < bitmap.Width; x++)
			{
				bool inked = false;
				for (int y = 0; y < bitmap.Height; y++)
					if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f)
					{
						ink++;
						inked = true;
						top = Math.Min(top, y);
						bottom = Math.Max(bottom, y);
					}
				if (inked)
				{
					if (right >= 0 && x - right - 1 >= 7)
						gaps.Add(x - right - 1);
					if (left < 0)
						left = x;
					right = x;
				}
			}
			extent = Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
			return ink;
		}

		[Fact]
		public void RichTextLabelDrawsItsBoldRunBold()
		{
			Rectangle plainExtent, richExtent;
			ArrayList plainGaps, richGaps;
			int plain = Ink("WWW MMM", out plainExtent, out plainGaps);
			int bold = Ink("WWW <b>MMM</b>", out richExtent, out richGaps);
			Assert.True(plain > 0);
			Assert.True(bold > plain * 1.1, plain + " " + bold);

			// a run is as wide as its text with its trailing space: the rich label keeps the spaces
			// before its tags as wide as the plain text's, and stays on one line
			Ink("plain bold it", out plainExtent, out plainGaps);
			Ink("plain <b>bold</b> <i>it</i>", out richExtent, out richGaps);
			Assert.Equal(2, plainGaps.Count);
			Assert.Equal(2, richGaps.Count);
			for (int i = 0; i < 2; i++)
				Assert.InRange((int)richGaps[i], (int)plainGaps[i] - 2, (int)plainGaps[i] + 2);
			Assert.InRange(richExtent.Height, plainExtent.Height - 2, plainExtent.Height + 2);

			// a label wider than 200 px is not broken inside a word: one line, as without tags
			Ink("some bold and underlined words", out plainExtent, out plainGaps);
			Ink("some <b>bold</b> and <u>underlined</u> words", out richExtent, out richGaps);
			Assert.True(richExtent.Width > 250, richExtent.ToString());
			Assert.InRange(richExtent.Height, plainExtent.Height - 2, plainExtent.Height + 2);
			Assert.Equal(4, richGaps.Count);
		}

		[Fact]
		public void RichTextLabelWrapsAWordWiderThanItsLine()
		{
			ChartHost host = new ChartHost();
			SceneGraph scene = new SceneGraph();
			LabelStyle style = new LabelStyle();
			style.Font = new Font(FontFamily.GenericSansSerif, 20f);
			style.WrapText = true;
			scene.Add(new Text(new Rectangle(10, 10, 120, 100), "Averyveryverylongword <b>x</b>", style));
			// the word is cut by characters: the wrap ends
			Assert.True(System.Threading.Tasks.Task.Run(() => host.Render.RenderChart(scene, 500, 120)).Wait(10000));
		}

		[Fact]
		public void InvalidDataIsReportedAndDrawnAsItsMessage()
		{
			ChartHost host = new ChartHost();
			host.Draw(ChartType.StackColumnChart, Table(10, -40, 25, 5), 400, 300);
			Assert.NotNull(host.InvalidData);
			Assert.Contains("Column", host.InvalidData.Text);
			bool drawn = false;
			foreach (Primitive p in host.Core.SceneGraph)
				drawn |= p is Text && ((Text)p).GetTextString() == host.InvalidData.Text;
			Assert.True(drawn);
		}
	}
}
