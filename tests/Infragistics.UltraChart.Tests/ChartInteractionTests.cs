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
			Bitmap bitmap = host.Draw(ChartType.Column3DChart, Table(10, 40), 400, 300);
			Point hit;
			int[] area = HitArea(host, bitmap, out hit);
			Assert.True(area[1] > 2 * area[0], area[0] + " " + area[1]);
			Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(hit.X, hit.Y).ToArgb());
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

		private static int Ink(string text)
		{
			ChartHost host = new ChartHost();
			SceneGraph scene = new SceneGraph();
			LabelStyle style = new LabelStyle();
			style.Font = new Font(FontFamily.GenericSansSerif, 20f);
			scene.Add(new Text(new Point(10, 10), text, style));
			host.Render.RenderChart(scene, 300, 80);
			Bitmap bitmap = host.Render.GetImage();
			int ink = 0;
			for (int x = 0; x < bitmap.Width; x++)
				for (int y = 0; y < bitmap.Height; y++)
					if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f)
						ink++;
			return ink;
		}

		[Fact]
		public void RichTextLabelDrawsItsBoldRunBold()
		{
			int plain = Ink("WWW MMM");
			int bold = Ink("WWW <b>MMM</b>");
			Assert.True(plain > 0);
			Assert.True(bold > plain * 1.1, plain + " " + bold);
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
