using System.Data;
using Infragistics.UltraChart.Data;
using Xunit;

namespace Infragistics.UltraChart.Tests
{
	public class ChartDataTests
	{
		[Fact]
		public void DataTableBindsThroughCreateAdapter()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Sales", typeof(double));
			table.Columns.Add("Costs", typeof(int));
			table.Rows.Add("North", 12.5, 4);
			table.Rows.Add("South", 30.0, 9);

			IChartData data = ChartDataAdapter.CreateAdapter(table, null, null, null);

			Assert.Equal(2, data.GetRowCount());
			Assert.Equal(3, data.GetColumnCount());
			Assert.Equal(30.0, data.GetValue(1, 1));
			Assert.Equal(4.0, data.GetValue(0, 2));
			Assert.Equal("South", data.GetStringValue(1, 0));
			Assert.Equal(30.0, data.GetDataMax());
			Assert.Equal(0.0, data.GetDataMin()); // zero-aligned
		}

		[Fact]
		public void IntListScalesToItsLargestValue()
		{
			IChartData data = ChartDataAdapter.CreateAdapter(new System.Collections.ArrayList { 3, 7, 5 }, null, null, null);

			Assert.Equal(3, data.GetRowCount());
			Assert.Equal(7.0, data.GetDataMax());
		}

		[Fact]
		public void ObjectListWhoseFirstItemIsNullBindsTheOtherObjects()
		{
			IChartData data = ChartDataAdapter.CreateAdapter(new System.Collections.ArrayList { null, new { Sales = 12.5 }, new { Sales = 30.0 } }, null, null, null);

			Assert.Equal(2, data.GetRowCount());
			Assert.Equal(30.0, data.GetDataMax());
		}
	}
}
