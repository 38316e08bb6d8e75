/*
 * Adapts a jagged array to the chart data interface: each element of the outer object array is
 * itself an Array holding one row. The column count comes from the first row's length, and the
 * column-type checks look only at row 0, so all rows are expected to share that layout. The typed
 * accessors all start from GetObjectValue, which returns null outside the bounds.
 */
using System;

namespace Infragistics.UltraChart.Data 
{
    public class ArrayToChartAdapter2 : ChartDataAdapter
    {
        object[] arrayConnectedTo;

        public ArrayToChartAdapter2(object[] connectTo) 
        {
            arrayConnectedTo = connectTo;
        }
        
        public override int GetRowCount() 
        {
            if (arrayConnectedTo != null)
            {
                return arrayConnectedTo.Length;
            }
            return 0;
        }
        public override int GetColumnCount() 
        {
            // Only the first row is measured, and a first element that is not an Array makes the
            // cast throw.
            if (arrayConnectedTo != null && GetRowCount() > 0)
            {
                return ((Array)arrayConnectedTo[0]).Length;
            }
            return 0;
        }

        public override double GetValue(int row, int column) 
        {
            try
            {
                return Convert.ToDouble(this.GetObjectValue(row,column));
            }
            catch 
            {};
            
            return 0;
        }
        public override object GetObjectValue(int row, int column) 
        {
            if (arrayConnectedTo != null &&
                GetColumnCount() > column &&
                GetRowCount() > row) 
            {
                return ((Array)arrayConnectedTo[row]).GetValue(column);
            }
            return null;
        }
        public override string GetStringValue(int row, int column) 
        {
            object value = GetObjectValue(row,column);
            // Strings are returned as stored, so for a row {"North", 4} column 0 gives "North",
            // while GetValue would give 0.
            if (value is String)
                return (String)value;
            return GetValue(row,column).ToString();
        }

        public override object GetRowLabel(int row) 
        {
            if (useRowLabel && rowLabelsColumn >= 0)
            {
                return GetStringValue(row, rowLabelsColumn);
            }
            return DataConstString.DemoRowLabel + row;
        }
        public override object GetColumnLabel(int column) 
        {
            return DataConstString.DemoColLabel + column;
        }

        
        public override bool IsColumnNumeric(int column) 
        {
            // Only double, float, int and long count as numeric; other numeric types such as
            // decimal or short report false.
            object value = GetObjectValue(0, column);
            if (value is double) 
                return true;
            if (value is float)
                return true;
            if (value is int)
                return true;
            if (value is long)
                return true;
            
            return false;
        }

        public override bool IsColumnDateTime(int column) 
        {
            object value = GetObjectValue(0, column);
            if (value is DateTime)
                return true;

            return false;
        }
        
        public override bool IsColumnString(int column) 
        {
            object value = GetObjectValue(0, column);
            if (value is String)
                return true;

            return false;
        }

        /// <summary>
        /// The row argument is ignored, so the answer always comes from row 0 of the column.
        /// </summary>
        public override bool IsColumnNumeric(int row, int column) 
        {
            return IsColumnNumeric(column);
        }
    }
}
