using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.Win.UltraWinChart;

namespace UltraChartExample
{
	/// <summary>
	/// Draws a column chart and a pie chart of a small table into PNG files, through the chart core
	/// and renderer; the UltraChart control itself asks for a licence key first.
	/// </summary>
	static class Program
	{
		static int Main(string[] args)
		{
			string folder = args.Length > 0 ? args[0] : ".";

			DataTable sales = new DataTable("Sales");
			sales.Columns.Add("Region", typeof(string));
			sales.Columns.Add("2006", typeof(double));
			sales.Columns.Add("2007", typeof(double));
			sales.Rows.Add("North", 120.0, 150.0);
			sales.Rows.Add("South", 80.0, 95.0);
			sales.Rows.Add("East", 200.0, 170.0);
			sales.Rows.Add("West", 60.0, 110.0);

			ChartHost host = new ChartHost();
			Save(host.Draw(ChartType.ColumnChart, sales, 500, 350), System.IO.Path.Combine(folder, "column.png"));
			Save(host.Draw(ChartType.PieChart, sales, 500, 350), System.IO.Path.Combine(folder, "pie.png"));

			try
			{
				new UltraChart();
				Console.WriteLine("UltraChart: created");
			}
			catch (LicenseException e)
			{
				Console.WriteLine("UltraChart: " + e.Message);
			}
			return 0;
		}

		static void Save(Bitmap bitmap, string path)
		{
			bitmap.Save(path, ImageFormat.Png);
			Console.WriteLine("wrote " + path);
		}
	}
}
