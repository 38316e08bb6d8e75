using System;
   
namespace Infragistics.UltraChart.Data
{
    #region IChartData Documentation
	/// <summary>
	/// The IChartData interface provides methods that the chart uses to extract
	/// the numeric data and associated labels which are then charted.
	///
	/// The actual implementation of the IChartData interface must be capable of
	/// accessing a two dimensional data through a simplified view of rows and
	/// columns.  This order does not imply that the underlying data has content
	/// in all the cells, but rather that the data is organized or reorganized
	/// in a manner that allows concentrates the numeric data in the upper left
	/// hand corner of the data in such a way as to build a rectangle which makes
	/// the access to the underlying values easier to handle.
	/// </summary>
	#endregion // IChartData Documentation

	/// <summary>
	/// Interface for chart's data model, a chart's data source must implement this
	/// interface to be able to be a data source for chart data.
	/// </summary>
	public interface IChartData
	{
		#region GetRowCount

		/// <summary>
		/// Returns the number of rows in the data table.
		/// </summary>
		/// <returns>Number of rows in the table</returns>
		int GetRowCount();

		#endregion // GetRowCount

		#region GetColumnCount

		/// <summary>
		/// Returns the number of columns in the data table.
		/// </summary>
		/// <returns>Number of columns in the table</returns>
		int GetColumnCount();

		#endregion // GetColumnCount

		#region GetDataMax

		/// <summary>
		/// Returns the maximum data value in the data table.
		/// </summary>
		/// <returns>Maximum data value</returns>
		double GetDataMax();

		#endregion // GetDataMax

		#region GetDataMin

		/// <summary>
		/// Returns the minimum data value in the data table.
 		/// </summary>
		/// <returns>Minimum data value</returns>
		double GetDataMin();

		#endregion // GetDataMin

		#region GetValue

		/// <summary>
		/// Returns the double at the specified row and column. 
		/// </summary>
		/// <param name="row">Specified row</param>
		/// <param name="column">Specified column</param>
		/// <returns>Double value at the specified row and column.</returns>
		double GetValue(int row, int column);

		#endregion // GetValue

		#region GetStringValue

		/// <summary>
		/// Returns the string at the specified row and column.
		/// </summary>
		/// <param name="row">Specified row</param>
		/// <param name="column">Specified column</param>
		/// <returns>String value at the specified row and column</returns>
		string GetStringValue(int row, int column);

		#endregion // GetStringValue

		#region GetObjectValue

		/// <summary>
		/// Returns the object at the specified row and column.
		/// </summary>
		/// <param name="row">Specified row</param>
		/// <param name="column">Specified column</param>
		/// <returns>Object value at the specified row and column</returns>
		object GetObjectValue(int row, int column);

		#endregion // GetObjectValue

		#region GetRowLabel

		/// <summary>
		/// Returns a label for the given row.
		/// </summary>
		/// <param name="row">Specified row</param>
		/// <returns>Label for the specified row</returns>
		object GetRowLabel(int row);

		#endregion // GetRowLabel

		#region GetColumnLabel

		/// <summary>
		/// Returns a label for the given column.
		/// </summary>
		/// <param name="column">Specified column</param>
		/// <returns>Label for the specified column</returns>
		object GetColumnLabel(int column);

		#endregion // GetColumnLabel

		#region SetRowLabelsColumn

		/// <summary>
		/// Sets the column that contains row labels.
		/// </summary>
		/// <param name="column">Specified column</param>
		void SetRowLabelsColumn(int column);

		#endregion // SetRowLabelsColumn

		#region GetRowLabelsColumn

		/// <summary>
		/// Returns the column containing the row labels.
		/// </summary>
		/// <returns>Column containing row labels</returns>
		int GetRowLabelsColumn();

		#endregion // GetRowLabelsColumn

		#region SetUseRowLabels

		/// <summary>
		/// Flag indicating whether or not to use row labels.
		/// </summary>
		/// <param name="use">true to use row labels</param>
		void SetUseRowLabels(bool use);

		#endregion // SetUseRowLabels

		#region GetUseRowLabels

		/// <summary>
		/// Flag indicating whether or not to use row labels.
		/// </summary>
		/// <returns>true to use row labels</returns>
		bool GetUseRowLabels();

		#endregion // GetUseRowLabels

		#region GetDataMaxColumn

		/// <summary>
		/// Returns the maximum data value from the specified column. 
		/// </summary>
		/// <param name="column">Specified column</param>
		/// <returns>Maximum data value in the specified column</returns>
		double GetDataMaxColumn(int column);

		#endregion // GetDataMaxColumn

		#region GetDataMinColumn

		/// <summary>
		/// Returns the minimum data value from the specified column. 
		/// </summary>
		/// <param name="column">Specified column</param>
		/// <returns>Minimum data value in the specified column</returns>
		double GetDataMinColumn(int column);

		#endregion // GetDataMinColumn

		#region GetDataMaxRow

		/// <summary>
		/// Returns the maximum data value from the specified row. 
		/// </summary>
		/// <param name="row">Specified row</param>
		double GetDataMaxRow(int row);

		#endregion // GetDataMaxRow

		#region GetDataMinRow

		/// <summary>
		/// Returns the minimum data value from the specified row. 
		/// </summary>
		/// <param name="row">Specified row</param>
		double GetDataMinRow(int row);

		#endregion // GetDataMinRow

		#region IsColumnNumeric

		/// <summary>
		/// Tests for the numeric designation of the specified column.
		/// </summary>
		/// <param name="column">Specified column</param>
		/// <returns>true if the column has only numeric values, false otherwise.</returns>
		bool IsColumnNumeric(int column );

		#endregion // IsColumnNumeric

		#region IsColumnDateTime

		/// <summary>
		/// Tests for the datetime designation of the specified column.
		/// </summary>
		/// <param name="column">Specified column</param>
		/// <returns>true if the column has only datetime values, false otherwise.</returns>
		bool IsColumnDateTime( int column );

		#endregion // IsColumnDateTime

		#region IsColumnString

		/// <summary>
		/// Tests for the string designation of the specified column.
		/// </summary>
		/// <param name="column">Specified column</param>
		/// <returns>true if the column has only string values, false otherwise.</returns>
		bool IsColumnString( int column );

		#endregion // IsColumnString

		#region IsColumnNumeric( row, column )

		/// <summary>
		/// Tests the cell for the numeric designation.
		/// </summary>
		/// <param name="row">Specified row</param>
		/// <param name="column">Specified column</param>
		/// <returns>true if the cell is has a numeric value, false otherwise</returns>
		bool IsColumnNumeric( int row, int column);

		#endregion // IsColumnNumeric
	}
}
