/*
 * Copies a collection into a private DataTable once, when the adapter is constructed, and then
 * answers all chart queries from that table. The first element decides the schema: an array gives
 * one column per element, typed by that element's runtime type, while any other object gives one
 * column per entry that NTV.GetNTV returns for it. FillData then turns every element into a row
 * the same way, so later changes to the collection are not seen. Numeric reads convert cells to
 * double and fall back to 0 on failure.
 */
using System;
using System.Data;
using System.Collections;

namespace Infragistics.UltraChart.Data
{
	/// <summary>
	/// To send Collection to the chart
	/// 
	/// First column contain information about the position on the axis
	/// 
    /// the rest of the columns will be represents as Series in simple chart
	/// </summary>
	public class CollectionToChartAdapter : ChartDataAdapter
	{
		#region Private 
		private System.Collections.CollectionBase collection;
        /// <summary>
        /// Set by CreateTable when the first element is not an array; FillData relies on it to
        /// choose how every element becomes a row, so all elements must be of the same kind as the
        /// first.
        /// </summary>
        private bool isStronglyTyped;
		#endregion //Private 

		//Connected Data Source
		DataTable		tableConnectedTo	=	new DataTable();

		#region Constructors
		public CollectionToChartAdapter(CollectionBase connectTo)
		{
			collection = connectTo;
		    FillTable();
		}
		#endregion
        
        private void FillTable()
        {
            // The columns must exist before FillData adds rows, since each row comes from
            // tableConnectedTo.NewRow().
            CreateTable();
            FillData();
        }

        private void CreateTable()
        {
            IEnumerator coll = collection.GetEnumerator();
            coll.Reset();
            // An empty collection leaves the table with no columns, and FillData then adds no
            // rows, so both counts are 0.
            if (!coll.MoveNext())
                return;
            Array obj = coll.Current as Array;
           
            if (obj != null)
            {
                // Every branch adds a column of the element's own runtime type, and the empty name
                // lets DataTable assign a default column name. A null entry in the first array
                // would throw at GetType.
                foreach (object curObj in obj)
                {
                    Type type = curObj.GetType();
                    if (type == typeof(double))
                    {
                        tableConnectedTo.Columns.Add(string.Empty, typeof(double));
                        continue;
                    }
                    if (type == typeof(int))
                    {
                        tableConnectedTo.Columns.Add(string.Empty, typeof(int));
                        continue;
                    }
                    if (type == typeof(float))
                    {
                        tableConnectedTo.Columns.Add(string.Empty, typeof(float));
                        continue;
                    }
                    if (type == typeof(DateTime))
                    {
                        tableConnectedTo.Columns.Add(string.Empty, typeof(DateTime));
                        continue;
                    }
                    if (type == typeof(string))
                    {
                        tableConnectedTo.Columns.Add(string.Empty, typeof(string));
                        continue;
                    }
                    tableConnectedTo.Columns.Add(string.Empty, type);

                }
            } else
            {
                isStronglyTyped = true;
                // Column names come from the first element's entries, and FillData later sets
                // cells by those same names.
                NTV[] ntv = NTV.GetNTV(coll.Current);
                foreach (NTV item in ntv)
                {
                    tableConnectedTo.Columns.Add(item.Name, item.Type);
                }
            }
        }
        
        private void FillData()
        {
            IEnumerator enumerat = collection.GetEnumerator();
            enumerat.Reset();
            while (enumerat.MoveNext())
            {
                DataRow row = tableConnectedTo.NewRow();
                
                if (isStronglyTyped)
                {
                    NTV[] ntv = NTV.GetNTV(enumerat.Current);
                    foreach (NTV item in ntv)
                    {
                        row[item.Name] = item.Value;
                    }
                } 
                else
                {
                    // The array becomes the row's ItemArray in order, so each later array must
                    // have no more elements than the first, since ItemArray takes at most one
                    // value per column.
                    Array values = (Array)enumerat.Current;
                    object[] items = new object[values.Length];
                    values.CopyTo(items, 0);
                    row.ItemArray = items;
                }
                tableConnectedTo.Rows.Add(row);
            }
        }  
    
        public override int GetRowCount()
        {
            return tableConnectedTo.Rows.Count;
        }

        public override int GetColumnCount()
        {
            return tableConnectedTo.Columns.Count;
        }

        public override double GetValue(int row, int column)
        {
            double dblReturn = 0;
            // Indexes past the end give 0; row and column are expected to be non-negative.
            if (row < GetRowCount() && column < GetColumnCount() )
            {
                object objValue = tableConnectedTo.Rows[row][column];
                try
                {
                    // A value that cannot convert, such as DBNull or the string "abc", throws here
                    // and leaves the result at 0.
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
                objReturn = tableConnectedTo.Rows[row][column];
            }
            return objReturn;
        }

        public override string GetStringValue(int row, int column)
        {
            // String columns return the cell text; every other column goes through GetValue, so an
            // unconvertible cell or an index past the end reads as "0".
            if (this.IsColumnString(column))
            {
                return Convert.ToString(tableConnectedTo.Rows[row][column]);
            }
                // Return some reasonable number of digits
            else
                return GetValue(row, column).ToString();
        }

        public override object GetRowLabel(int row)
        {
            object objRowLabel = null;
            // The cell in rowLabelsColumn is used only when row labels are on and that column
            // exists; a row past the end, or labels off, gives the row-label prefix plus the
            // index.
            if (useRowLabel && rowLabelsColumn >= 0 
                && rowLabelsColumn < tableConnectedTo.Columns.Count )
            {
                objRowLabel = row < GetRowCount() ? tableConnectedTo.Rows[row][rowLabelsColumn] : null;
                if (row >= GetRowCount() || rowLabelsColumn >= GetColumnCount())
                {
                    objRowLabel = DataConstString.DemoRowLabel + row;
                }
            }
            else
            {
                objRowLabel = DataConstString.DemoRowLabel + row.ToString() ;
            }
                return objRowLabel;
            
        }

        public override object GetColumnLabel(int column)
        {
            // Columns past the end get the column-label prefix plus the index; others return the
            // table's column name, which for array elements is the default name DataTable
            // assigned.
            if (column >= tableConnectedTo.Columns.Count)
                return DataConstString.DemoColLabel + column;
            else
                return tableConnectedTo.Columns[column].ColumnName;
            
        }

        public bool IsTableDataValid()
        {
            if (tableConnectedTo.DesignMode)
                return false;
            if ( tableConnectedTo.Columns.Count<2)
                return false;
            if ( tableConnectedTo.Rows.Count<1)
                return false;
            
            return true;
        }

        public override bool IsColumnNumeric(int column)
        {
            // Don't allow rowlabel to be numeric
            if (tableConnectedTo == null || column >= tableConnectedTo.Columns.Count)
                return false;

            // Any type other than String or DateTime counts as numeric, so a column of bool or
            // object is reported numeric too.
            Type type = tableConnectedTo.Columns[column].DataType;

            if (type == typeof(System.String) || type == typeof(System.DateTime))
                return false;
            
            return true;

        }
        public override bool IsColumnDateTime(int column)
        {
            if (tableConnectedTo == null || column >= tableConnectedTo.Columns.Count)
                return false;
            Type type = tableConnectedTo.Columns[column].DataType;

            if (type == typeof(System.DateTime))
                    return true;
            return false;
        }
        public override bool IsColumnString(int column)
        {
            if (tableConnectedTo == null || column >= tableConnectedTo.Columns.Count)
                return false;

            Type    type = tableConnectedTo.Columns[column].DataType;

            if (type == typeof(System.String))
                return true;
            return false;
        }

        /// <summary>
        /// The row is ignored, since each column has a single type.
        /// </summary>
        public override bool IsColumnNumeric(int row, int column)
        {
            return IsColumnNumeric(column);
        }
    }
}
