using System; 
using System.Collections;

namespace Infragistics.UltraChart.Data
{
	#region IListToChartAdapter Documentation
	/// <summary>
	/// This class is an adapter wrapper for chart data maintained in an IList.
	///
	/// The IListToChartAdapter takes the IList containing the data maintained in tabular
	/// form and uses it in chart plotting. This class implements the <see cref="ChartDataAdapter"/>
	/// class and hence is used to support chart component's data with the 
	/// <see cref="BindableChartData"/> cached data format.
	/// </summary>
	#endregion // IListToChartAdapter Documentation
	public class IListToChartAdapter : ChartDataAdapter
	{
		#region Private Variables
		/// <summary>
		/// private variable to hold IList connected to the adapter
		/// </summary>
		IList connectedTo;
		#endregion // Private Variables

		#region Constructor
		/// <summary>
		/// Constructs a new IListToChartAdapter adapter to wrap the specified IList.
		/// </summary>
		/// <param name="list">List to wrap</param>
		public IListToChartAdapter( System.Collections.IList list )
		{
			connectedTo = list;
		}
		#endregion // Constructor

		#region IChartData overrides
		/// <summary>
		/// Returns the number of rows in the data table.
		/// </summary>
		/// <returns>Number of rows in the table</returns>
		public override int GetRowCount() 
		{
			return connectedTo.Count;
		}

		/// <summary>
		/// Returns the number of columns in the data table.
		/// </summary>
		/// <returns>Number of columns in the table</returns>
		public override int GetColumnCount() 
		{ 
			return 1;
		}

		/// <summary>
		/// Returns the double at the specified row and column. 
		/// </summary>
		/// <param name="row">Specified row</param>
		/// <param name="column">Specified column</param>
		/// <returns>Double value at the specified row and column.</returns>
		public override double GetValue(int row, int column)
		{
			if ( row < GetRowCount() )
			{
				return Convert.ToDouble(connectedTo[row]);			
			}
			return 0;
		}
		
		/// <summary>
		/// Returns the object at the specified row and column.
		/// </summary>
		/// <param name="row">Specified row</param>
		/// <param name="column">Specified column</param>
		/// <returns>Object value at the specified row and column</returns>
		public override object GetObjectValue(int row, int column)
		{
			if ( row < GetRowCount() )
			{
				return (object) connectedTo[row];			
			}
			return null;
		}

		/// <summary>
		/// Returns the string at the specified row and column.
		/// </summary>
		/// <param name="row">Specified row</param>
		/// <param name="column">Specified column</param>
		/// <returns>String value at the specified row and column</returns>
		public override string GetStringValue(int row, int column)
		{
			return Convert.ToString(GetObjectValue(row, column));
		}

		/// <summary>
		/// Returns a label for the given row.
		/// </summary>
		/// <param name="row">Specified row</param>
		/// <returns>Label for the specified row</returns>
		public override object GetRowLabel(int row)
		{
			return DataConstString.DemoRowLabel + row.ToString();
		}

		/// <summary>
		/// Returns a label for the given column.
		/// </summary>
		/// <param name="column">Specified column</param>
		/// <returns>Label for the specified column</returns>
		public override object GetColumnLabel(int column)
		{
			return DataConstString.DemoColLabel + column.ToString();
		}
		#endregion // IChartData overrides

		#region IsColumnNumeric
		/// <summary>
		/// Tests for the numeric designation of the specified column.
		/// </summary>
		/// <param name="column">Specified column</param>
		/// <returns>true if the column has only numeric values, false otherwise.</returns>
		public override bool IsColumnNumeric( int column )
		{
			return ( ( GetObjectValue( 0, column ) is System.Double )
				||   ( GetObjectValue( 0, column ) is System.Single )
				||   ( GetObjectValue( 0, column ) is System.Int32  ) );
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
			return (GetObjectValue( 0, column ) is System.DateTime);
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
			return (GetObjectValue( 0, column ) is System.String);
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
			return	( ( GetObjectValue( row, column ) is System.Double )
				||   ( GetObjectValue( row, column ) is System.Single )
				||   ( GetObjectValue( row, column ) is System.Int32  ) );
		}
		#endregion // IsColumnNumeric
	}
}
