namespace Infragistics.UltraChart.Data
{
    #region IChartDataFilter Documentation
	/// <summary>
	/// The IChartDataFilter interface is an extension of the IChartData and 
	/// provides methods the chart uses to allow the raw data to be filtered. 
	/// </summary>
	/// <seealso cref="IChartData"/>
	#endregion // IChartDataFilter Documentation

	/// <summary>
	/// Interface that provides all the nessecary attributes and methods for 
	/// applying filters to the chart's data.
	/// 
	/// Filtering the chart data means providing accessors allowing a user
	/// to specify which rows/columns to include in the data to be charted.
	/// Users may also swap rows and columns and apply transposition.
	/// </summary>
	/// <seealso cref="IChartData"/>
	/// <seealso cref="ChartDataFilter"/>
	/// <seealso cref="BindableChartData"/>
	public interface IChartDataFilter
	{
		#region GetRawData

		/// <summary>
		/// Returns the raw data of the chart data model.
		/// </summary>
		/// <returns>Raw data</returns>
		IChartData GetRawData();

		#endregion // GetRawData

		#region GetRealRowNumber

		/// <summary>
		/// Returns the raw row number for the specified row.
		/// </summary>
		/// <param name="row">Specified row</param>
		/// <returns>Raw data row for the specified data row</returns>
		int GetRealRowNumber( int row );

		#endregion // GetRealRowNumber

		#region GetRealColumnNumber
	
		/// <summary>
		/// Returns the raw column number for the specified column.
		/// </summary>
		/// <param name="column">Specified column</param>
		/// <returns>Raw data row for the specified data column</returns>
		int GetRealColumnNumber( int column );

		#endregion // GetRealColumnNumber

		#region GetFilteredRowNumber

		/// <summary>
		/// Returns the filtered row number for the specified row.
		/// </summary>
		/// <param name="row">Specified row</param>
		/// <returns>Filtered data row for the specified data row</returns>
		int GetFilteredRowNumber( int row );

		#endregion // GetFilteredRowNumber

		#region GetFilteredColumnNumber

		/// <summary>
		/// Returns the filtered column number for the specified column.
		/// </summary>
		/// <param name="column">Specified column</param>
		/// <returns>Filtered data row for the specified data column</returns>
		int GetFilteredColumnNumber( int column );

		#endregion // GetFilteredColumnNumber

		#region ResetColumnList

		/// <summary>
		/// Clears the column inclusion list and repopulates it with all the 
		/// columns of the raw data.
		/// </summary>
		void ResetColumnList();

		#endregion // ResetColumnList

		#region IncludeColumn

		/// <summary>
		/// Sets a flag indicating if the specified column should be included in the filtering.
		/// </summary>
		/// <param name="realColumnNum">Column to specify inclusion</param>
		/// <param name="include">true to include column, false otherwise</param>
		void IncludeColumn( int realColumnNum, bool include );

		#endregion // IncludeColumn

		#region IsColumnIncluded

		/// <summary>
		/// Returns a flag indicating if the specified column should be included in the filtering.
		/// </summary>
		/// <param name="realColumnNum">Specified column</param>
		/// <returns>true if included, false otherwise</returns>
		bool IsColumnIncluded( int realColumnNum );

		#endregion // IsColumnIncluded

		#region GetZeroAlignment

		/// <summary>
		/// Returns a flag indicating if the zero data value should be aligned
		/// with a particular axis tick.
		/// </summary>
		/// <returns>true if zero should be aligned, false otherwise</returns>
		bool GetZeroAlignment();

		#endregion // GetZeroAlignment

		#region SetZeroAlignment

		/// <summary>
		/// Set a flag to align zero's in the data
		/// </summary>
		/// <param name="zero">True to zero align</param>
		void SetZeroAlignment( bool zero );

		#endregion // SetZeroAlignment

		#region GetSwapRowsAndColumns

		/// <summary>
		/// Returns swap rows and columns flag
		/// </summary>
		/// <returns>True if rows and columns are to be swapped, false otherwise.</returns>
		bool GetSwapRowsAndColumns();

		#endregion // GetSwapRowsAndColumns

		#region SetSwapRowsAndColumns

		/// <summary>
		/// Sets swap rows and column flag.
		/// </summary>
		/// <param name="swap">True swaps rows and columns, false otherwise.</param>
		void SetSwapRowsAndColumns( bool swap );

		#endregion // SetSwapRowsAndColumns
	}
}
