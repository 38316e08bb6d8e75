using System;
using System.IO;
using System.Windows.Forms;
using System.Data;

namespace Infragistics.UltraChart.Data
{
	#region FileStreamToChartAdapter Documentation
	/// <summary>
	/// This class is an adapter wrapper for chart data maintained in a file.
	///
	/// The FileStreamToChartAdapter takes the file containing the data maintained in tabular
	/// form and creates a DataTable out of it which is used in chart plotting. This class implements
	/// the <see cref="ChartDataAdapter"/> class and hence is used to support chart component's
	/// data with <see cref="BindableChartData"/> cached data format.
	/// </summary>
	#endregion // FileStreamToChartAdapter Documentation
	public class FileStreamToChartAdapter : ChartDataAdapter
	{
		#region Private variables
		/// <summary>
		/// private variable to hold StreamReader object containing data
		/// </summary>
		private StreamReader reader = null;

		/// <summary>
		/// private variable to hold DataTable created out of file
		/// containing data
		/// </summary>
		private System.Data.DataTable tableConnectedTo = new DataTable();
		#endregion //Private variable

		#region Constructor(connectTo)
		/// <summary>
		/// Constructs a new FileStreamToChartAdapter adapter to
		/// wrap the specified StreamReader object.
		/// </summary>
		/// <param name="connectTo">stream reader containing the data</param>
		public FileStreamToChartAdapter( StreamReader connectTo )
		{
			reader = connectTo;
			FillTable();
		}
		#endregion // Constructor(..)
		
		#region FillTable
		/// <summary>
		/// Populates DataTable using provided StreamReader
		/// </summary>
		private void FillTable()
		{
			CreateTable();
			FillData();
		}
		#endregion // FillTable
		
		#region CreateTable
		/// <summary>
		/// Creates DataTable structure from provided StreamReader
		/// layout
		/// </summary>
		private void CreateTable()
		{
			string readString = reader.ReadLine();
				
			foreach( string str in readString.Split(new char[]{' ',',','\t'}) ) 
			{
				string[] strTokens = str.Split(new char[]{'.'});
				if ( strTokens.Length < 2 )
				{
					if ( str.Length > 0 )
						tableConnectedTo.Columns.Add( str, typeof(System.String) );
					continue;
				}
				if ( strTokens[1].Equals("int"))
				{
					tableConnectedTo.Columns.Add( strTokens[0],typeof(System.Int32) );
				}
				else if ( strTokens[1].Equals("string") )
				{
					tableConnectedTo.Columns.Add( strTokens[0],typeof(System.String) );
				}
				else if ( strTokens[1].Equals("byte") )
				{
					tableConnectedTo.Columns.Add( strTokens[0],typeof(System.Byte) );
				}
				else if ( strTokens[1].Equals("decimal") )
				{
					tableConnectedTo.Columns.Add( strTokens[0],typeof(System.Decimal) );
				}
				else if ( strTokens[1].Equals("float") )
				{
					tableConnectedTo.Columns.Add( strTokens[0],typeof(System.Single) );
				}
				else if ( strTokens[1].Equals("double") )
				{
					tableConnectedTo.Columns.Add( strTokens[0],typeof(System.Double) );
				}
				else if ( strTokens[1].Equals("date"))
				{
					tableConnectedTo.Columns.Add( strTokens[0],typeof(System.DateTime) );
				}
			}
		}
		#endregion // CreateTable
			
		#region FillData
		/// <summary>
		/// Populates DataTable with data from provided
		/// StreamReader
		/// </summary>
		private void FillData()
		{
			while (reader.Peek() != -1)
			{
				string readString = reader.ReadLine();
				string[] values;
				DataRow newDataRow;
					
				values = readString.Split(new char[] {'\t', ','});
				newDataRow = tableConnectedTo.NewRow();
				newDataRow.ItemArray = values;
				tableConnectedTo.Rows.Add( newDataRow );
			}

			reader.BaseStream.Seek(0,SeekOrigin.Begin);
		}
		#endregion // FillData

		#region IChartData overides
		/// <summary>
		/// Returns the number of rows in the data table.
		/// </summary>
		/// <returns>Number of rows in the table</returns>
		public override int GetRowCount() 
		{ 
			return tableConnectedTo.Rows.Count; 
		}

		/// <summary>
		/// Returns the number of columns in the data table.
		/// </summary>
		/// <returns>Number of columns in the table</returns>
		public override int GetColumnCount() 
		{ 
			return tableConnectedTo.Columns.Count; 
		}

		/// <summary>
		/// Returns the double at the specified row and column. 
		/// </summary>
		/// <param name="row">Specified row</param>
		/// <param name="column">Specified column</param>
		/// <returns>Double value at the specified row and column.</returns>
		public override double GetValue(int row, int column)
		{
			double ret = 0;

			if ( row < GetRowCount() && column < GetColumnCount() )
			{
				Object val = tableConnectedTo.Rows[row][column];
				try 
				{
					ret = Convert.ToDouble(val);
				}
				catch( Exception e )
				{
					e.ToString();
				}
			}

			return ret;
		}
		
		/// <summary>
		/// Returns the object at the specified row and column.
		/// </summary>
		/// <param name="row">Specified row</param>
		/// <param name="column">Specified column</param>
		/// <returns>Object value at the specified row and column</returns>
		public override object GetObjectValue(int row, int column)
		{
			Object val = null;

			if ( row < GetRowCount() &&	column < GetColumnCount() )
			{
				val = tableConnectedTo.Rows[row][column];
			}

			return val;
		}

		/// <summary>
		/// Returns the string at the specified row and column.
		/// </summary>
		/// <param name="row">Specified row</param>
		/// <param name="column">Specified column</param>
		/// <returns>String value at the specified row and column</returns>
		public override string GetStringValue(int row, int column)
		{
			if ( IsColumnString( column ) )
			{
				return Convert.ToString(tableConnectedTo.Rows[row][column]);
			}
			return GetValue( row, column ).ToString();
		}

		/// <summary>
		/// Returns a label for the given row.
		/// </summary>
		/// <param name="row">Specified row</param>
		/// <returns>Label for the specified row</returns>
		public override object GetRowLabel(int row)
		{
			Object val = null;

			if ( useRowLabel &&
				rowLabelsColumn >= 0  && 
				rowLabelsColumn < tableConnectedTo.Columns.Count )
			{
				if ( row >= GetRowCount() || rowLabelsColumn >= GetColumnCount() )
				{
					val = DataConstString.DemoRowLabel + row.ToString();
				}
				else
				{
					val = tableConnectedTo.Rows[row][rowLabelsColumn];
				}
							
			}
			else
			{
				val = DataConstString.DemoRowLabel + row.ToString();
			}

			return val;
		}

		/// <summary>
		/// Returns a label for the given column.
		/// </summary>
		/// <param name="column">Specified column</param>
		/// <returns>Label for the specified column</returns>
		public override object GetColumnLabel(int column)
		{
			if ( column >= tableConnectedTo.Columns.Count )
				return DataConstString.DemoColLabel + column.ToString();

			return tableConnectedTo.Columns[column].ColumnName;
		}
		#endregion // IChartData overrides

		#region IsTableDataValid
		/// <summary>
		/// Checks if table has valid data
		/// </summary>
		/// <returns>
		/// true - valid data table
		/// false - invalid data table
		/// </returns>
		public bool IsTableDataValid()
		{
			if ( tableConnectedTo.DesignMode || 
				tableConnectedTo.Columns.Count < 2 ||
				tableConnectedTo.Rows.Count < 1 )
				return false;

			return true;
		}
		#endregion // IsTableDataValid

		#region IsColumnNumeric
		/// <summary>
		/// Tests for the numeric designation of the specified column.
		/// </summary>
		/// <param name="column">Specified column</param>
		/// <returns>true if the column has only numeric values, false otherwise.</returns>
		public override bool IsColumnNumeric( int column )
		{
			if ( tableConnectedTo == null ||
				column >= tableConnectedTo.Columns.Count)
				return false;

			Type columnDataType = tableConnectedTo.Columns[column].DataType;

			if(columnDataType == typeof(System.String) || 
				columnDataType == typeof(System.DateTime))
				return false;
			
			return true;
	      }
		#endregion // IsColumnNumeric

		#region IsColumnDateTime
		/// <summary>
		/// Tests for the datetime designation of the specified column.
		/// </summary>
		/// <param name="column">Specified column</param>
		/// <returns>true if the column has only datetime values, false otherwise.</returns>
		public override bool IsColumnDateTime( int column )
		{
			if ( tableConnectedTo == null ||
				column >= tableConnectedTo.Columns.Count)
				return false;	

			Type columnDataType = tableConnectedTo.Columns[column].DataType;
			
			if( columnDataType == typeof(System.DateTime) )
				return true;
			
			return false;
	      }
		#endregion // IsColumnDateTime

		#region IsColumnString
		/// <summary>
		/// Tests for the string designation of the specified column.
		/// </summary>
		/// <param name="column">Specified column</param>
		/// <returns>true if the column has only string values, false otherwise.</returns>
		public override bool IsColumnString( int column )
		{
			if ( tableConnectedTo == null ||
				column >= tableConnectedTo.Columns.Count)
				return false;	

			Type columnDataType = tableConnectedTo.Columns[column].DataType;
			
			if( columnDataType == typeof(System.String) )
				return true;
			
			return false;
	      }
		#endregion // IsColumnString

		#region IsColumnNumeric( row, column )
		/// <summary>
		/// Tests the cell for the numeric designation.
		/// </summary>
		/// <param name="row">Specified row</param>
		/// <param name="column">Specified column</param>
		/// <returns>true if the cell is has a numeric value, false otherwise</returns>
		public override bool IsColumnNumeric( int row, int column)
		{
			return IsColumnNumeric( column );
		}
		#endregion // IsColumnNumeric
	}
}
