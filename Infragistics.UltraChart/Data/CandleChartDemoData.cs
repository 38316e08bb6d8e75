/*
 * Serves a fixed table of weekly price rows as demo data for candle charts: column 0 holds dates,
 * and columns 1 to 5 hold doubles labelled Open, High, Low, Close and Volume. The constructor
 * fills the table first and then derives dataMax from column 2 and dataMin from column 3, so that
 * order must stay. Column types are answered by position, while the row-and-column overload
 * inspects the actual cell.
 */
using System;

namespace Infragistics.UltraChart.Data
{
    public class CandleChartDemoData : ChartDataAdapter, IChartData
    {
        object[,] data;
        void setData() 
        {
            data = new object[17, 6]  { 
                {new DateTime(2,1,21), 8.0, 8.34, 8.00, 8.25, 62300.0},
                {new DateTime(2,1,14), 8.34, 8.42, 7.88, 7.92, 94900.0},
                {new DateTime(2,1,7), 8.50, 8.98, 8.35, 8.37, 103100.0},
                {new DateTime(1,12, 31), 8.85, 8.89, 8.11, 8.49, 146100.0},
                {new DateTime(1,12,24), 9.2, 9.2, 8.64, 8.95, 51200.0},
                {new DateTime(1,12,17), 7.95, 9.4, 7.8, 9.4, 183000.0},
                {new DateTime(1,12,10), 7.4, 8.0, 7.3, 7.91, 135500.0},
                {new DateTime(1,12,3), 6.49, 7.35, 6.01, 7.34, 213000.0},
                {new DateTime(1,11,26), 7.25, 7.35, 6.43, 6.58, 257500.0},
                {new DateTime(1,11,19), 7.12, 7.50, 6.75, 7.15, 58500.0},
                {new DateTime(1,11,12), 7.70, 7.95, 6.83, 7.02, 84600.0},
                {new DateTime(1,11,5), 7.55, 7.88, 6.85, 7.80, 79000.0},
                {new DateTime(1,10, 29), 8.14, 8.40, 7.10, 7.55, 92800.0},
                {new DateTime(1,10,22), 7.6, 8.4, 7.5, 8.04, 90300.0},
                {new DateTime(1,10,15), 7.85, 7.88, 7.1, 7.5, 81900.0},
                {new DateTime(1,10,8), 7.45, 8.0, 7.15, 7.95, 151800.0},
                {new DateTime(1,10,1), 5.95, 7.45, 5.7, 7.45, 118500.0}
            };
            // The literal dates are replaced so the rows run forward one day at a time from the
            // current time: row 0 is now, and row 3 is now plus three days.
            for (int i = 0; i < data.GetLength(0); i++) 
            {
                data[i,0] = DateTime.Now.Add(new TimeSpan(i, 0, 0, 0));
            }
        }

        public double MaxData = 50;
        public double MinData = -50;
        public string[] columnLabels = {
                                           "Date", "Open", "High", "Low", "Close", "Volume", "Adj. Close"
                                       };

  
        public CandleChartDemoData() 
        {
            this.setData();
            dataMax = GetDataMaxColumn(2);
            dataMin = GetDataMinColumn(3);
        }

        public override bool IsColumnNumeric(int row, int column) 
        {
            bool retVal = false;
            // Checks the boxed cell itself, so the DateTime in column 0 reports false and the
            // doubles in the other columns report true.
            if (data[row,column] is System.Int32 || 
                data[row,column] is System.Double ||
                data[row,column] is System.Single) 
            {
                retVal = true;
            }
            return retVal;
        }

        public override int GetRowCount() 
        {
            return data.GetLength(0);
        }
        public override int GetColumnCount() 
        {
            int retVal = data.GetLength(1);
            return retVal;
        }

        public override double GetValue(int row, int column) 
        {
            // Unboxing needs the cell to hold a double; the cells in column 0 hold DateTime values
            // and cannot be read this way.
            double retVal = (double)data[row,column];
            return retVal;
        }
        public override object GetObjectValue(int row, int column) 
        {
            return (object)data[row,column];
        }
        public override string GetStringValue(int row, int column) 
        {
            return data[row,column].ToString();
        }

        public override object GetRowLabel(int row) 
        {
            // Labels use the two-digit year, abbreviated month and day of the regenerated date in
            // column 0, formatted under the current culture.
            return ((DateTime)data[row,0]).ToString("yy-MMM-dd");
        }
        public override object GetColumnLabel(int column) 
        {
            return columnLabels[column];
        }
        
        public override bool IsColumnNumeric(int column) 
        {
            return (column > 0);
        }
        public override bool IsColumnDateTime(int column) 
        {
            return column == 0;
        }
        public override bool IsColumnString(int column) 
        {
            return false;
        }
    }
}
