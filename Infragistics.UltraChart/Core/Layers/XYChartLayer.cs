namespace Infragistics.UltraChart.Core.Layers
{
	using Resources;
    using Resources.Appearance;
	using Data;

	/// <summary>
	/// XYChartLayer checks and maps the data columns used by the Scatter and Bubble charts.
	/// </summary>
	/// <seealso cref="ChartLayer">ChartLayer</seealso>
	/// <seealso cref="SceneGraph">SceneGraph</seealso>
	/// <seealso cref="Box">Box</seealso>
	public class XYChartLayer : ChartLayer
	{

		/// <summary>
		/// Constructor for the XYChartLayer class.
		/// </summary>
		/// <param name="component"></param>
		/// <param name="core"></param>
		public XYChartLayer(IChartComponent component, ChartCore core ) : base( component, core )
		{
		}

		/// <summary>
		/// Validates that the Data Grid in the Chart is compatible for this Scatter or Bubble Layer.
		/// </summary>
		protected override void ValidateDataForChart()
		{
			base.ValidateDataForChart();

			int realColumnX, realColumnY, realColumnZ;			
			int numColumns = data.GetColumnCount();
			IChartDataFilter filtered = data as IChartDataFilter;
			ScatterChartAppearance scatterAppearance = GetAppearance() as ScatterChartAppearance;
			BubbleChartAppearance bubbleAppearance = GetAppearance() as BubbleChartAppearance;			

			if( null != filtered )
			{
				if( null != scatterAppearance )
				{
					realColumnX = filtered.GetFilteredColumnNumber( scatterAppearance.ColumnX );
					realColumnY = filtered.GetFilteredColumnNumber( scatterAppearance.ColumnY );
					// Scatter has no Z column. Using 0 lets the Z tests below pass, so only X and
					// Y decide validity.
					realColumnZ = 0;
				}
				else if( null != bubbleAppearance )
				{
					realColumnX = filtered.GetFilteredColumnNumber( bubbleAppearance.ColumnX );
					realColumnY = filtered.GetFilteredColumnNumber( bubbleAppearance.ColumnY );
					realColumnZ = filtered.GetFilteredColumnNumber( bubbleAppearance.ColumnZ );
				}
				else
					return;

				// A mapped index of -1, or one at or beyond the column count, marks the data
				// invalid. This branch never sets dataIsValid to true, so it keeps whatever value
				// the base validation left.
				if ( realColumnX >= numColumns || realColumnY >= numColumns 
					|| realColumnZ >= numColumns || realColumnX == -1 || realColumnY == -1 || realColumnZ == -1 )
				{
					this.dataIsValid = false;
					return;
				}
			}
			else //IChartDataFilter  == null 
			{				
				if( null != scatterAppearance )
				{

					if(data.IsColumnNumeric( 0, scatterAppearance.ColumnX ) == false || data.IsColumnNumeric( 0, scatterAppearance.ColumnY )== false )
						this.dataIsValid = false;
					else
						this.dataIsValid = true;
				}
				else if( null != bubbleAppearance )
				{
					// Without a filter, a bubble chart needs at least three numeric columns, in
					// any position. The configured X, Y and Z columns are not checked. With no
					// rows, the data stays invalid.
					int currVals = 0;
					dataIsValid = false;
	 
					if ( data.GetRowCount() > 0 )
					{
						int colCount = data.GetColumnCount();
						for ( int i = 0; i < colCount; i++ )
						{
							if ( data.IsColumnNumeric( i ) )
							{
								currVals++;
								if ( currVals == 3 )
								{
									dataIsValid = true;
									break;
								}
							}
						}
					}//(data.GetRowCount() > 0
				}//else if( null != bubbleAppearance 
			}			
		} // ValidateDataForChart()

		/// <summary>
		/// Maps the X, Y and Z columns of the appearance to their real positions in the filtered data grid.
		/// </summary>
		public override void SetupDataFilter()
		{
			// create a filtered view of the data by including only the
			// series we will actually use in our chart.
			base.SetupDataFilter();
			if( !( data is IChartDataFilter ) ) return;

			ScatterChartAppearance scatterAppearance = GetAppearance() as ScatterChartAppearance;
			BubbleChartAppearance bubbleAppearance = GetAppearance() as BubbleChartAppearance;			
 
			int realColumnX, realColumnY, realColumnZ;		

			if( null != scatterAppearance )
			{
				realColumnX = scatterAppearance.ColumnX;
				realColumnY = scatterAppearance.ColumnY;		
				// For scatter charts, Z is still mapped below, but the result is never stored.
				realColumnZ = -1;		//this allows to determine whether it's a scatter or a bubble 
			}
			else if( null != bubbleAppearance )
			{
				realColumnX = bubbleAppearance.ColumnX;
				realColumnY = bubbleAppearance.ColumnY;
				realColumnZ = bubbleAppearance.ColumnZ;		
			}
			else
				return;
      
			IChartDataFilter filtered = (IChartDataFilter)data;
			// When rows and columns are swapped, the appearance indices refer to rows and are
			// mapped through the row lookup. Only indices not already included in the filter are
			// remapped.
			if ( filtered.GetSwapRowsAndColumns() )
			{
				if(!filtered.IsColumnIncluded( realColumnX ) )
					realColumnX = filtered.GetRealRowNumber( realColumnX );
				if(!filtered.IsColumnIncluded( realColumnY ) )
					realColumnY  = filtered.GetRealRowNumber( realColumnY );
				if ( !filtered.IsColumnIncluded( realColumnZ ))
					realColumnZ = filtered.GetRealRowNumber( realColumnZ );
			}
			else
			{
				if(!filtered.IsColumnIncluded( realColumnX ) )
					realColumnX = filtered.GetRealColumnNumber( realColumnX );
				if(!filtered.IsColumnIncluded( realColumnY ) )
					realColumnY = filtered.GetRealColumnNumber( realColumnY );
				if (!filtered.IsColumnIncluded( realColumnZ ))
					realColumnZ = filtered.GetRealColumnNumber( realColumnZ );

			} //if/else filtered.GetSwapRowsAndColumns()

			// Scatter results go into the columnXVar and columnYVar fields, which leaves ColumnX
			// and ColumnY unchanged. For bubble charts, the configured ColumnX, ColumnY and
			// ColumnZ are replaced by the mapped indices.
			if( null != scatterAppearance )
			{
				scatterAppearance.columnXVar = realColumnX;
				scatterAppearance.columnYVar = realColumnY;
			}
			else if( null != bubbleAppearance )
			{
				bubbleAppearance.ColumnX = realColumnX;
				bubbleAppearance.ColumnY = realColumnY;
				bubbleAppearance.ColumnZ = realColumnZ;
			}
		} //end SetupDataFilter
	} //end XYChartLayer class
}
