/*
 * Exposes a caller's DataTable to the chart by reading it live on every call, without copying it.
 * GetObjectValue is the guarded path: it bounds-checks, skips deleted rows and maps DBNull to
 * null, and GetValue and GetStringValue build on it. Labels and column types come straight from
 * the table's rows and column schema.
 */
using System;
using System.Data;

namespace Infragistics.UltraChart.Data
{
	/// <summary>
	/// A Data Adapter acts as a go between from Your data store to the chart control.
	/// </summary>
	public class DataTableToChartAdapter : ChartDataAdapter
	{
		#region Private 
		/// <summary>
		/// Shared with the caller, so rows added, changed or deleted later show up in the next
		/// query.
		/// </summary>
		DataTable		tableConnectedTo;
		#endregion //Private 

		#region Constructors
		/// <summary>
		/// 
		/// This sets up a default adapter to table.
		/// </summary>
		public DataTableToChartAdapter(DataTable connectTo): base()
		{
			tableConnectedTo = connectTo;
		}
		#endregion

		public override int GetRowCount()
		{
			return this.tableConnectedTo.Rows.Count;
		}


		public override int GetColumnCount()
		{
			return this.tableConnectedTo.Columns.Count;
		}

		public override double GetValue(int row, int column)
		{
			double dblReturn = 0;

			// Anything past the end, deleted, null or not convertible, such as a string cell
			// holding "n/a", yields 0.
			if (row < GetRowCount() && column < GetColumnCount() )
			{
				object objValue = GetObjectValue(row, column);
				if (objValue != null)
				{
					try
					{
						dblReturn =  Convert.ToDouble(objValue);
					}
					catch
					{
					}
				}
			}

			return dblReturn;
		}

		public override object GetObjectValue(int row, int column)
		{
			object objReturn = null;
			// Skip deleted rows, since their data can no longer be read.
			if (row < GetRowCount() && column < GetColumnCount() && 
				row >= 0 && column >= 0 && (DataRowState.Deleted & this.tableConnectedTo.Rows[row].RowState) == 0)
			{
				objReturn = this.tableConnectedTo.Rows[row][column];
			}

			// If isNull is not checked for, then tooltips will appear that display no value 
			// on the pie chart.
			if (objReturn is System.DBNull)
				objReturn = null;

			return objReturn;
		}

		public override string GetStringValue(int row, int column)
		{
			object objValue = GetObjectValue(row, column);
			// String columns are cast straight through, so they return null for DBNull, deleted
			// rows or indexes out of range; other columns return the text "null" in those cases,
			// or else the value's own ToString, such as "3.5" for 3.5.
			if (this.IsColumnString(column))
			{
				return (string)objValue;
			}

			if (objValue == null)
				return "null";

			return objValue.ToString();
		}

		public override object GetRowLabel(int row)
		{
			object objRowLabel = "";

			// Reads the label cell straight from Rows, without the deleted-row and DBNull handling
			// of GetObjectValue.
			if (this.useRowLabel && this.rowLabelsColumn >= 0 && this.rowLabelsColumn < this.tableConnectedTo.Columns.Count)
			{
				objRowLabel = row < GetRowCount() ? this.tableConnectedTo.Rows[row][this.rowLabelsColumn] : null;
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

		/// <summary>
		/// Columns past the end get the column-label prefix plus the index instead of a column
		/// name.
		/// </summary>
		public override object GetColumnLabel(int column)
		{
			if (column >= this.tableConnectedTo.Columns.Count)
				return DataConstString.DemoColLabel+column;
			else
				return tableConnectedTo.Columns[column].ColumnName;
		}

		public bool IsTableDataValid()
		{
			if ( tableConnectedTo.DesignMode )
				return false;

			if( tableConnectedTo.Columns.Count<2 )
				return false;

			if( tableConnectedTo.Rows.Count<1 )
				return false;

			return true;
		}

		public override bool IsColumnNumeric(int column)
		{
			// Don't allow rowlabel to be numeric
			if (column < 0 || column >= GetColumnCount())
				return false;
			// Negative and out-of-range columns are rejected above; below, String and DateTime are
			// the only types not counted as numeric.
			if (this.tableConnectedTo == null || column >= this.tableConnectedTo.Columns.Count)
				return false;

			Type	type = this.tableConnectedTo.Columns[column].DataType;
			if (type == typeof(System.String) || type == typeof(System.DateTime))
				return false;
			return true;
		}

		public override bool IsColumnDateTime(int column)
		{
			if (column < 0 || column >= GetColumnCount())
				return false;
			if (this.tableConnectedTo == null || column >= this.tableConnectedTo.Columns.Count)
				return false;

			Type	type = this.tableConnectedTo.Columns[column].DataType;
			if (type == typeof(System.DateTime))
					return true;
			return false;
		}


		public override bool IsColumnString(int column)
		{
			if (column < 0 || column >= GetColumnCount())
				return false;
			if (this.tableConnectedTo == null || column >= this.tableConnectedTo.Columns.Count)
				return false;

			Type	type = this.tableConnectedTo.Columns[column].DataType;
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
