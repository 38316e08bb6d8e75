/*
 * Exposes a DataView to the chart, reading it live on every call. Row indexes are positions in the
 * view, so its sort and filter decide which rows appear and in what order, while columns, their
 * names and their types come from the view's underlying Table. Numeric reads convert cells to
 * double and fall back to 0.
 */
using System;
using System.Data;

namespace Infragistics.UltraChart.Data
{
	/// <summary>
	/// A Data Adapter acts as a go between from Your data store to the chart control.
	/// </summary>
	public class DataViewToChartAdapter : ChartDataAdapter
	{
		#region Private 
		/// <summary>
		/// Shared with the caller; changing its RowFilter or Sort changes what the next query
		/// returns.
		/// </summary>
		DataView		dataViewConnectedTo;
		#endregion //Private 

		#region Constructors
		/// <summary>
		/// 
		/// This sets up a default adapter to table.
		/// </summary>
		public DataViewToChartAdapter(DataView connectTo): base()
		{
			dataViewConnectedTo = connectTo;
		}
		#endregion

		public override int GetRowCount()
		{
			// Counts the rows visible through the view, not all rows of the underlying table.
			return this.dataViewConnectedTo.Count;
		}


		public override int GetColumnCount()
		{
			return this.dataViewConnectedTo.Table.Columns.Count;
		}

		public override double GetValue(int row, int column)
		{
			double dblReturn = 0;

			// Values that cannot convert, DBNull among them, throw and are caught, leaving 0;
			// indexes past the end also give 0.
			if (row < GetRowCount() && column < GetColumnCount() )
			{
				object objValue = this.dataViewConnectedTo[row][column];
				try
				{
					dblReturn =  Convert.ToDouble(objValue);
				}
				catch (Exception ex)
				{
					ex.ToString();
				}
			}

			return dblReturn;
		}

		public override object GetObjectValue(int row, int column)
		{
			object objReturn = null;

			if (row < GetRowCount() && column < GetColumnCount())
			{
				objReturn = this.dataViewConnectedTo[row][column];
			}

			// DBNull becomes null, as in DataTableToChartAdapter, so callers can test for a
			// missing value with a null check.
			if (objReturn is System.DBNull)
				return null;

			return objReturn;
		}

		public override string GetStringValue(int row, int column)
		{
			if (IsColumnString(column))
			{
				// String columns return the cell text without a bounds check; others are formatted
				// from GetValue, so a failed conversion prints "0".
				return Convert.ToString(this.dataViewConnectedTo[row][column]);
			}
			// Return some reasonable number of digits

			return GetValue(row, column).ToString();
		}

		public override object GetRowLabel(int row)
		{
			object objRowLabel = "";

			if (this.useRowLabel && this.rowLabelsColumn >= 0 && this.rowLabelsColumn < this.dataViewConnectedTo.Table.Columns.Count)
			{
				// The label cell is used only when row labels are on and rowLabelsColumn is a real
				// column; otherwise, or past the last row, the row-label prefix plus the index is
				// returned.
				objRowLabel = row < GetRowCount() ? this.dataViewConnectedTo[row][this.rowLabelsColumn] : null;
				if (row >= GetRowCount() || this.rowLabelsColumn >= GetColumnCount())
				{
					objRowLabel = DataConstString.DemoRowLabel+row;
				}
			} else
			{
				objRowLabel = DataConstString.DemoRowLabel+row.ToString();
			}

			return objRowLabel;
		}

		public override object GetColumnLabel(int column)
		{
			if (column >= this.dataViewConnectedTo.Table.Columns.Count)
				return DataConstString.DemoColLabel+column;
			else
				return dataViewConnectedTo.Table.Columns[column].ColumnName;
		}

		public bool IsTableDataValid()
		{
			if ( dataViewConnectedTo.DesignMode )
				return false;

			if( dataViewConnectedTo.Table.Columns.Count<2 )
				return false;

			if( dataViewConnectedTo.Count<1 )
				return false;

			return true;
		}

		public override bool IsColumnNumeric(int column)
		{
			// Don't allow rowlabel to be numeric
			if (this.dataViewConnectedTo == null || column >= this.dataViewConnectedTo.Table.Columns.Count)
				return false;

			Type	type = this.dataViewConnectedTo.Table.Columns[column].DataType;
			// Any type other than String or DateTime, bool included, counts as numeric.
			if (type == typeof(System.String) || type == typeof(System.DateTime))
				return false;
			return true;
		}

		public override bool IsColumnDateTime(int column)
		{
			if (this.dataViewConnectedTo == null || column >= this.dataViewConnectedTo.Table.Columns.Count)
				return false;

			Type	type = this.dataViewConnectedTo.Table.Columns[column].DataType;
			if (type == typeof(System.DateTime))
					return true;
			return false;
		}


		public override bool IsColumnString(int column)
		{
			if (this.dataViewConnectedTo == null || column >= this.dataViewConnectedTo.Table.Columns.Count)
				return false;

			Type	type = this.dataViewConnectedTo.Table.Columns[column].DataType;
			if (type == typeof(System.String))
				return true;
			return false;
		}

		public override bool IsColumnNumeric(int row, int column)
		{
			return IsColumnNumeric(column);
		}

	}
}
