using System;
using System.Collections;
using System.Data;
using System.Drawing;
using Infragistics.UltraChart.Core;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;
using UltraChartExample;
using Xunit;

namespace Infragistics.UltraChart.Tests
{
	/// <summary>
	/// Each chart group drawn from a table through ChartCore and ChartRender: the data items are
	/// laid out by their values and painted where they were laid out.
	/// </summary>
	public class ChartRenderTests
	{
		private static DataTable Table(params double[] values)
		{
			DataTable table = new DataTable();
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("X", typeof(double));
			table.Columns.Add("Y", typeof(double));
			table.Columns.Add("Z", typeof(double));
			for (int i = 0; i + 2 < values.Length; i += 3)
				table.Rows.Add("r" + i / 3, values[i], values[i + 1], values[i + 2]);
			return table;
		}

		private static ArrayList Items(ChartHost host, Type type)
		{
			ArrayList items = new ArrayList();
			foreach (Primitive p in host.Core.SceneGraph)
			{
				if (type.IsInstanceOfType(p) && p.Row >= 0 && p.Column >= 0)
					items.Add(p);
				IList children = p.GetPrimitives();
				if (children != null)
					foreach (Primitive c in children)
						if (c != null && type.IsInstanceOfType(c) && c.Row >= 0)
							items.Add(c);
			}
			return items;
		}

		private static bool Painted(Bitmap b, Point p)
		{
			Color c = b.GetPixel(p.X, p.Y);
			return c.ToArgb() != Color.White.ToArgb();
		}

		private static void Near(int expected, int actual, int tolerance)
		{
			Assert.InRange(actual, expected - tolerance, expected + tolerance);
		}

		private static Point Center(Rectangle r)
		{
			return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
		}

		[Fact]
		public void ColumnsAndBarsGrowWithTheirValues()
		{
			ChartHost host = new ChartHost();
			Bitmap bitmap = host.Draw(ChartType.ColumnChart, Table(10, 30, 20), 400, 300);
			ArrayList boxes = Items(host, typeof(Box));
			Assert.Equal(3, boxes.Count);
			Box x = (Box)boxes[0], y = (Box)boxes[1];
			Near(3 * x.rect.Height, y.rect.Height, 3);
			Assert.Equal(x.rect.Bottom, y.rect.Bottom);
			Assert.Equal(x.fillColor.ToArgb(), bitmap.GetPixel(Center(x.rect).X, Center(x.rect).Y).ToArgb());
			Assert.False(Painted(bitmap, new Point(Center(x.rect).X, x.rect.Top - 5)));

			bitmap = host.Draw(ChartType.BarChart, Table(10, 30, 20), 400, 300);
			boxes = Items(host, typeof(Box));
			Box bx = (Box)boxes[0], by = (Box)boxes[1];
			Near(3 * bx.rect.Width, by.rect.Width, 3);
			Assert.True(Painted(bitmap, Center(by.rect)));
		}

		[Fact]
		public void StackedColumnsSitOnEachOther()
		{
			ChartHost host = new ChartHost();
			Bitmap bitmap = host.Draw(ChartType.StackColumnChart, Table(10, 30, 20, 5, 5, 5), 400, 300);
			ArrayList boxes = Items(host, typeof(Box));
			Assert.Equal(6, boxes.Count);
			Box first = (Box)boxes[0], second = (Box)boxes[1];
			Near(first.rect.Top, second.rect.Bottom, 1);
			Assert.Equal(first.rect.Left, second.rect.Left);
			Assert.True(Painted(bitmap, Center(second.rect)));

			// a custom value range holds for every stack: 10 to 50, so the first stack's middle box (10 to 40)
			// is three times as long as the second's bottom one (10 to 20), the columns' along Y, the bars' along X
			ChartGridAppearance grid = (ChartGridAppearance)host.GetChartAppearance(ChartAppearanceTypes.Grid);
			foreach (ChartType type in new ChartType[] { ChartType.StackColumnChart, ChartType.StackBarChart })
			{
				bool columns = type == ChartType.StackColumnChart;
				AxisAppearance values = columns ? grid.Y : grid.X;
				values.RangeType = AxisRangeType.Custom;
				values.RangeMin = 10;
				values.RangeMax = 50;
				host.Draw(type, Table(10, 30, 5, 20, 5, 5), 400, 300);
				boxes = Items(host, typeof(Box));
				Rectangle middle = ((Box)boxes[1]).rect, bottom = ((Box)boxes[3]).rect;
				Near(3 * (columns ? bottom.Height : bottom.Width), columns ? middle.Height : middle.Width, 3);
			}
		}

		[Fact]
		public void LinesAndAreasPassThroughTheirPoints()
		{
			foreach (ChartType type in new ChartType[] { ChartType.LineChart, ChartType.AreaChart, ChartType.SplineChart })
			{
				ChartHost host = new ChartHost();
				Bitmap bitmap = host.Draw(type, Table(10, 30, 20, 40, 5, 25), 400, 300);
				ArrayList points = Items(host, typeof(DataPoint));
				Assert.True(points.Count >= 6, type.ToString());
				DataPoint low = (DataPoint)points[0], high = (DataPoint)points[1];
				Assert.True(high.point.Y < low.point.Y, type.ToString());
				Assert.True(Painted(bitmap, high.point), type.ToString());
			}

			// a line without a paint element is drawn one pixel wide
			ChartHost plain = new ChartHost();
			SceneGraph scene = new SceneGraph();
			Polyline line = new Polyline(new DataPoint[] { new DataPoint(10, 50), new DataPoint(190, 50) });
			line.PE = null;
			line.drawColor = Color.Red;
			scene.Add(line);
			plain.Render.RenderChart(scene, 200, 100);
			Assert.True(Painted(plain.Render.GetImage(), new Point(100, 50)));
		}

		[Fact]
		public void PieSlicesShareTheCircleByValue()
		{
			foreach (ChartType type in new ChartType[] { ChartType.PieChart, ChartType.DoughnutChart })
			{
				ChartHost host = new ChartHost();
				DataTable table = Table(10, 1, 1, 30, 1, 1);
				Bitmap bitmap = host.Draw(type, table, 400, 300);
				ArrayList wedges = Items(host, typeof(Wedge));
				Assert.Equal(2, wedges.Count);
				Wedge a = (Wedge)wedges[0], b = (Wedge)wedges[1];
				Near((int)(3 * a.angleSweep), (int)b.angleSweep, 1);
				double mid = (b.startAngle + b.angleSweep / 3) * Math.PI / 180; // off the leader line
				int r = (a.Radius + a.RadiusInner) / 2;
				Point inside = new Point(b.Center.X + (int)(r * Math.Cos(mid)), b.Center.Y + (int)(r * Math.Sin(mid)));
				Assert.Equal(b.fillColor.ToArgb(), bitmap.GetPixel(inside.X, inside.Y).ToArgb());
			}

			// rows and columns swapped: the pie of the fourth row, its slices the row's values
			ChartHost swapped = new ChartHost();
			swapped.Data.SwapRowsAndColumns = true;
			((PieChartAppearance)swapped.GetChartAppearance(ChartAppearanceTypes.PieChart)).ColumnIndex = 3;
			swapped.Draw(ChartType.PieChart, Table(10, 1, 1, 20, 2, 2, 30, 3, 3, 10, 30, 4), 400, 300);
			ArrayList slices = Items(swapped, typeof(Wedge));
			Assert.Equal(3, slices.Count);
			Near((int)(3 * ((Wedge)slices[0]).angleSweep), (int)((Wedge)slices[1]).angleSweep, 1);
		}

		[Fact]
		public void ScatterAndBubblePointsSitAtTheirValues()
		{
			ChartHost host = new ChartHost();
			ScatterChartAppearance scatter = (ScatterChartAppearance)host.GetChartAppearance(ChartAppearanceTypes.ScatterChart);
			scatter.ColumnX = 1;
			scatter.ColumnY = 2;
			Bitmap bitmap = host.Draw(ChartType.ScatterChart, Table(1, 10, 0, 2, 30, 0, 3, 20, 0), 400, 300);
			ArrayList points = Items(host, typeof(DataPoint));
			Assert.Equal(3, points.Count);
			Point p0 = ((DataPoint)points[0]).point, p1 = ((DataPoint)points[1]).point;
			Assert.True(p1.X > p0.X && p1.Y < p0.Y);
			Assert.True(Painted(bitmap, p1));

			BubbleChartAppearance bubble = (BubbleChartAppearance)host.GetChartAppearance(ChartAppearanceTypes.BubbleChart);
			bubble.ColumnX = 1;
			bubble.ColumnY = 2;
			bubble.ColumnZ = 3;
			bitmap = host.Draw(ChartType.BubbleChart, Table(1, 10, 1, 2, 30, 4), 400, 300);
			ArrayList bubbles = Items(host, typeof(Ellipse));
			Ellipse big = (Ellipse)bubbles[0], small = (Ellipse)bubbles[1];
			Near(2 * small.p2.X, big.p2.X, 2);
			Assert.True(Painted(bitmap, new Point(big.p1.X + big.p2.X / 2, big.p1.Y + big.p2.Y / 2)));
		}

		[Fact]
		public void CombinedAndSpecialChartsDrawTheirItems()
		{
			DataTable table = Table(10, 30, 20, 40, 5, 25, 15, 15, 35);
			foreach (ChartType type in new ChartType[] { ChartType.ColumnLineChart, ChartType.RadarChart, ChartType.HeatMapChart })
			{
				ChartHost host = new ChartHost();
				Bitmap bitmap = host.Draw(type, table, 400, 300);
				ArrayList items = Items(host, typeof(Primitive));
				Assert.True(items.Count >= 9, type.ToString());
				int painted = 0;
				foreach (Primitive p in items)
				{
					if (p is Box && Painted(bitmap, Center(((Box)p).rect)))
						painted++;
					if (p is DataPoint && Painted(bitmap, ((DataPoint)p).point))
						painted++;
				}
				Assert.True(painted >= 9, type + " " + painted);
			}
		}

		[Fact]
		public void CandlesAndStepLinesFollowTheDates()
		{
			DataTable quotes = new DataTable();
			quotes.Columns.Add("Date", typeof(DateTime));
			foreach (string name in new string[] { "Open", "High", "Low", "Close", "Volume" })
				quotes.Columns.Add(name, typeof(double));
			for (int i = 0; i < 6; i++)
				quotes.Rows.Add(new DateTime(2007, 1, 1).AddDays(i), 10.0 + i, 14.0 + i, 8.0 + i, 12.0 + i, 2.0);

			ChartHost host = new ChartHost();
			Bitmap bitmap = host.Draw(ChartType.CandleChart, quotes, 400, 300);
			ArrayList boxes = Items(host, typeof(Box));
			Assert.True(boxes.Count >= 6);
			Assert.True(Painted(bitmap, Center(((Box)boxes[boxes.Count - 1]).rect)));

			host.Draw(ChartType.StepLineChart, quotes, 400, 300);
			ArrayList points = Items(host, typeof(DataPoint));
			Assert.True(((DataPoint)points[points.Count - 1]).point.X > ((DataPoint)points[0]).point.X);
			Assert.True(((DataPoint)points[points.Count - 1]).point.Y < ((DataPoint)points[0]).point.Y);
		}

		[Fact]
		public void EachKindOfSourceBindsToColumns()
		{
			DataTable table = Table(10, 30, 20, 40, 5, 25);
			string xml = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ultrachart-test.xml");
			DataSet set = new DataSet("Chart");
			set.Tables.Add(table.Copy());
			set.WriteXml(xml, XmlWriteMode.WriteSchema);
			object[] sources = { table.DefaultView, new double[,] { { 10, 30, 20 }, { 40, 5, 25 } }, new ArrayList(new double[] { 10, 30, 20 }), xml };
			int[] expected = { 6, 6, 3, 6 };
			for (int i = 0; i < sources.Length; i++)
			{
				ChartHost host = new ChartHost();
				host.Draw(ChartType.ColumnChart, sources[i], 400, 300);
				Assert.True(expected[i] == Items(host, typeof(Box)).Count, sources[i].GetType().Name);
			}
		}

		[Fact]
		public void DataWithoutDataBindShowsTheEmptyChartText()
		{
			ChartHost host = new ChartHost();
			host.Core.SetSize(300, 200);
			host.Core.DrawChart();
			Assert.Empty(Items(host, typeof(Box)));
			bool message = false;
			foreach (Primitive p in host.Core.SceneGraph)
				message |= p is Text && ((Text)p).GetTextString() == host.Core.DataBindNotCalledMessage;
			Assert.True(message);
		}
	}
}
