/*
 * Presents a System.Array as a chart data table of doubles: the first dimension gives the rows,
 * the second the columns, and a one-dimensional array is treated as a single column. The rank is
 * read once at construction and chooses the path each accessor takes. The object and string
 * accessors both go through GetValue, so every cell reaches callers as a converted double.
 */
using System;

namespace Infragistics.UltraChart.Data 
{
    public class ArrayToChartAdapter : ChartDataAdapter
    {

        System.Array arrayConnectedTo;
        private int arrayRank;

        public ArrayToChartAdapter(System.Array connectTo) 
        {
            arrayConnectedTo = connectTo;
            arrayRank = arrayConnectedTo.Rank;
        }

        public override int GetRowCount() 
        {
            return arrayConnectedTo.GetLength(0);
        }
        public override int GetColumnCount() 
        {
            // A rank-1 array of five elements reports 5 rows and 1 column; a 3 by 4 array reports
            // 3 rows and 4 columns.
            if (arrayRank == 1) 
            {
                return 1;
            }
            return arrayConnectedTo.GetLength(1);
        }

        public override double GetValue(int row, int column) 
        {
            // The column argument is ignored for rank-1 arrays, and an index at or past the array
            // length returns 0 instead of throwing.
            if (arrayRank == 1) 
            {
                if (row < arrayConnectedTo.GetLength(0))
                {
                    return Convert.ToDouble(arrayConnectedTo.GetValue(row));
                }
            } 
            else 
            {
                if (row < arrayConnectedTo.GetLength(0) &&
                    column < arrayConnectedTo.GetLength(1)) 
                {
                    return Convert.ToDouble(arrayConnectedTo.GetValue(row, column));
                }
            }
            return 0;
        }
        public override object GetObjectValue(int row, int column) 
        {
            return GetValue(row,column);
        }
        public override string GetStringValue(int row, int column) 
        {
            return GetValue(row,column).ToString();
        }

        public override object GetRowLabel(int row) 
        {
            // With row labels on and a label column chosen, the label is that column's converted
            // double, e.g. "2.5"; otherwise the demo prefix is joined with the row index.
            if (useRowLabel && rowLabelsColumn >= 0)
            {
                return GetStringValue(row, rowLabelsColumn);
            }
            return  DataConstString.DemoRowLabel + row;
        }
        public override object GetColumnLabel(int column) 
        {
            return DataConstString.DemoColLabel + column;
        }

        public override bool IsColumnNumeric(int column) 
        {
            if (arrayRank == 1) 
            {
                if (column == 0) 
                {
                    return true;
                }
            } 
            else 
            {
                // Every in-range column counts as numeric, while the date and string checks below
                // always answer false.
                if (column >= 0 && column < arrayConnectedTo.GetLength(1)) 
                {
                    return true;
                }
            }
            return false;
        }
        public override bool IsColumnDateTime(int column) 
        {
            return false;
        }
        public override bool IsColumnString(int column) 
        {
            return false;
        }
        public override bool IsColumnNumeric(int row, int column) 
        {
            return true;
        }
    }
}
