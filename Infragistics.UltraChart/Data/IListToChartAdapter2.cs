using System; 
using System.Collections;
using System.ComponentModel;

namespace Infragistics.UltraChart.Data
{
	#region IListToChartAdapter Documentation
	/// <summary>
	/// This class is an adapter wrapper for chart data maintained in an IList
	/// where the elements in the IList are of a class with public properties.
	///
	/// The IListToChartAdapter2 takes the IList containing the data maintained in 
	/// an instance of a class with public properties and uses the properties for
	/// provisioning the data maintained in tabular form and uses it in chart plotting.
	/// This class implements the <see cref="ChartDataAdapter"/> class and hence is used 
	/// to support chart component's data with the <see cref="BindableChartData"/> 
	/// cached data format.
	/// </summary>
	#endregion // IListToChartAdapter Documentation
	public class IListToChartAdapter2 : ChartDataAdapter
	{
		#region Private Variables

		private NTV[][] internalNTV;
		private int totalRows = 0;
		private int totalColumns = 0;

		#endregion // Private Variables

		#region Constructor
		/// <summary>
		/// Constructs a new IListToChartAdapter2 to wrap the specified IList.  The intention is
		/// that the list is a list of items each with public properties that can be used
		/// for the extraction of data.
		/// </summary>
		/// <param name="enumerable">List to wrap</param>
		public IListToChartAdapter2( System.Collections.IList enumerable )
		{
			IEnumerator nveEnuemrate = enumerable.GetEnumerator();
			nveEnuemrate.Reset();
			object objectUnderObservation = null;
			//need for initial number of rows
			while (nveEnuemrate.MoveNext())
			{
				objectUnderObservation = nveEnuemrate.Current;
				if( objectUnderObservation != null )
				{	
					totalRows++;
				}
			}
			nveEnuemrate.Reset();

			//guarding against non-initialization

			if (totalRows>0)
			{
				internalNTV = new NTV[totalRows][];
			
				//get the properties off each list object
				objectUnderObservation = null;
				int objectUnderObservationIndex = 0;
				while (nveEnuemrate.MoveNext())
				{
					objectUnderObservation = nveEnuemrate.Current;
					if( objectUnderObservation != null )
					{			
						internalNTV[objectUnderObservationIndex] = NTV.GetNTV(objectUnderObservation);			

						//keep the minimum of the property counts so that only
						//columns present in every row are reported.

						if (objectUnderObservationIndex == 0 ||
							internalNTV[objectUnderObservationIndex].Length<totalColumns)
						{
							totalColumns = internalNTV[objectUnderObservationIndex].Length;
						}

						objectUnderObservationIndex++;
					}
				}
			}

			nveEnuemrate.Reset();
		}
		#endregion Constructor

		#region IChartData overrides
		/// <summary>
		/// Returns the number of rows in the data table.
		/// </summary>
		/// <returns>Number of rows in the table</returns>
		public override int GetRowCount() 
		{
			return totalRows;
		}

		/// <summary>
		/// Returns the number of columns in the data table.
		/// </summary>
		/// <returns>Number of columns in the table</returns>
		public override int GetColumnCount() 
		{ 
			return totalColumns;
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
				object objectValue = internalNTV[row][column].Value;				
				return Convert.ToDouble(objectValue);			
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
				object objectValue = internalNTV[row][column].Value;
				return objectValue;			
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
			object objectValue = internalNTV[row][column].Value;
			return Convert.ToString(objectValue);
		}

		/// <summary>
		/// Returns a label for the given row.
		/// </summary>
		/// <param name="row">Specified row</param>
		/// <returns>Label for the specified row</returns>
		public override object GetRowLabel(int row)
		{
			string retStr = "ROW" + row;

			//for guard if wrong parameters
			if (row < GetRowCount())
			{
				foreach( NTV ntv in internalNTV[row] )
				{
					if( ntv.Type.Equals( typeof( System.String ) ) )
					{
						if(null == ntv.Value)
						{
							retStr = "null";
						}
						else
						{
							retStr = ntv.Value.ToString();
						}

						break;
					}
				}
			}

			return retStr;
		}

		/// <summary>
		/// Returns a label for the given column.
		/// </summary>
		/// <param name="column">Specified column</param>
		/// <returns>Label for the specified column</returns>
		public override object GetColumnLabel(int column)
		{
			return internalNTV[0][column].Name;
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
				||   ( GetObjectValue( 0, column ) is System.Int32 ) 
				||   ( GetObjectValue( 0, column ) is System.Decimal ) 
				||   ( GetObjectValue( 0, column ) is System.Int64 ) );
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
			return	( GetObjectValue( row, column ) is System.Double 
				||    GetObjectValue( row, column ) is System.Single 
				||	  GetObjectValue( row, column ) is System.Int32 
				||	  GetObjectValue( row, column ) is System.Decimal 
				||	  GetObjectValue( row, column ) is System.Int64 );
		}
		#endregion // IsColumnNumeric
	}

	/// <summary>
	/// Holds the name, type and value of a public property read by reflection.
	/// </summary>
	internal class NTV
	{
		private string _Name;
		private Type _Type;
		private object _Value;

		public string Name
		{
			get{return _Name;}
			set{_Name=value;}
		}

		public Type Type
		{
			get{return _Type;}
			set{_Type=value;}
		}
		public object Value
		{
			get{return _Value;}
			set{_Value=value;}
		}
		public NTV(string name, Type type, object val)
		{
			_Name = name;
			_Type = type;
			_Value = val;
		}

		public static NTV[] GetNTV(object objectUnderObservation)
		{
			PropertyDescriptorCollection propCol = TypeDescriptor.GetProperties(objectUnderObservation);
			NTV[] nameTypeValueArray = new NTV[propCol.Count];

			for (int i = 0; i < propCol.Count; i++)
			{
				//a DBNull value is treated as null
				object tmpVal = propCol[i].GetValue(objectUnderObservation);
				if (tmpVal is DBNull)
				{
					tmpVal = null;
				}

				nameTypeValueArray[i] = new NTV(propCol[i].Name, propCol[i].PropertyType,tmpVal);
			} 

			return nameTypeValueArray;
		}
	}
}
