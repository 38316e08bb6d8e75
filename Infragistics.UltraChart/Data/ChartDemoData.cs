/*
 * Supplies a fixed grid of random numbers to the chart through the ChartDataAdapter overrides. A
 * constructor sizes and fills the data array once, then calls the inherited calculateMinMax, and
 * every accessor afterwards only reads that array. The swap flag, set through
 * SetSwapRowsAndColumns, makes the count, value and label methods read the same array transposed
 * instead of copying it.
 */
using System;

namespace Infragistics.UltraChart.Data
{
	/// <summary>
	/// Summary description for ChartDemoData.
	/// </summary>
	public class ChartDemoData: ChartDataAdapter, IChartData
    {
        /// <summary>
        /// Kept in [row, column] order as filled; swapping never reorders it, only the accessors
        /// index it transposed. It is sized once at construction, so the public MaxRows and
        /// MaxColumns fields must keep matching its dimensions, since the count methods report
        /// them.
        /// </summary>
        double[,]   data;

        public int  MaxRows     =   5;
        public int  MaxColumns  =   5;
        public double    MaxData     =   50.0;
        public double    MinData     =   -50.0;

        public string[] rowLabels       = { "Alice", "Bruno", "Clara", "Dmitri", "Elena", "Felix", "Greta" };
        public string[] columnLabels    = { "Pizza", "Cookies", "Sandwich", "IceCream", "Cheese Steak" };

        /// <summary>
        /// Set this flag to make rows become columns.
        /// </summary>
        bool    swapRowsAndColumns      =   false;

        public ChartDemoData() : base()
        {
            data = new double[MaxRows, MaxColumns];

            // FIll in demo data
            Random  rnd = new Random();
            double d;
	        double range = MaxData - MinData;
	        for (int i=0; i<MaxRows; i++)
		        for (int j=0; j<MaxColumns; j++)
		        {
			        // NextDouble is in [0, 1), so subtracting 0.5 and scaling by range gives
			        // values in [-50, 50) with the default bounds of 50 and -50.
			        d = (rnd.NextDouble() - 0.5)*range;
			        if (d > dataMax)
				        dataMax = d;
			        if (d < dataMin)
				        dataMin = d;
			        data[i,j] = d;
		        }

            calculateMinMax();
        }

        public ChartDemoData(int rows, int columns, double maxD, double minD, bool addRowLabels) : base()
        {
            MaxRows		=	rows;
            MaxColumns	=	columns;
            MaxData		=	maxD;
            MinData		=	minD;
            data = new double[MaxRows, MaxColumns];

            // FIll in demo data
            Random  rnd = new Random(74517);
            double d;
	        double range = MaxData - MinData;
	        // With addRowLabels, column 0 is left out of the random fill and later holds small
	        // integers instead.
	        int startColumn = addRowLabels ? 1 : 0;
            
            for (int i=0; i<MaxRows; i++)
		        for (int j=startColumn; j<MaxColumns; j++)
		        {
			        // Values fall in [minD, maxD); for minD 0 and maxD 10, a NextDouble of 0.25
			        // gives 2.5.
			        d = MinData + (rnd.NextDouble() * range);
			        data[i,j] = d;
		        }

            // Called before column 0 is filled, so the integers written below are added to data
            // after it returns.
            this.calculateMinMax();

            if (addRowLabels)
            {
                // rowLabels has 7 entries, so limit is 1 to 6 and each column-0 value is an
                // integer from 0 to limit - 1; with limit 3 the values are 0, 1 or 2. At least one
                // column is needed here, since column 0 is written for every row.
                int limit = rnd.Next(1, rowLabels.Length);
                for (int i=0; i<MaxRows; i++)
                {
                    data[i,0] = rnd.Next(0,limit);
                }
            }
        }

        /// <summary>
        /// Call this function to set flag to make rows become columns.
        /// </summary>
        /// <param name="swap">Flag to swap rows and columns. Set to TRUE to make rows become columns.</param>
        public void SetSwapRowsAndColumns(bool swap)
        {
            this.swapRowsAndColumns     =   swap;
            // Raises the inherited staleMinMax flag because the swap changes which values fall in
            // each row and column.
            staleMinMax                 =   true;
        }

        public bool GetSwapRowsAndColumns()
        {
            return this.swapRowsAndColumns;
        }

        public override int GetRowCount()
        {
            if (swapRowsAndColumns)
                return this.MaxColumns;

            return this.MaxRows;
        }
        public override int GetColumnCount()
        {
            if (swapRowsAndColumns)
                return this.MaxRows;

            return this.MaxColumns;
        }
        public override double GetValue(int row, int column)
        {
            if (swapRowsAndColumns)
                return data[column, row];

            return data[row, column];
        }
        public override object GetObjectValue(int row, int column)
        {
            if (swapRowsAndColumns)
                return this.data[column, row];

            return this.data[row, column];
        }
        public override string GetStringValue(int row, int column)
        {
            if (swapRowsAndColumns)
                return this.data[column, row].ToString();

            return this.data[row, column].ToString();
        }
        /// <summary>
        /// Returns the row-label prefix plus the index whether or not rows and columns are swapped.
        /// </summary>
        public override object GetRowLabel(int row)
        {
            if (swapRowsAndColumns)
                return DataConstString.DemoRowLabel+row.ToString();

            return DataConstString.DemoRowLabel+row.ToString();
        }
        public override object GetColumnLabel(int column)
        {
            // When swapped, columns are the original rows, so they take the row-label prefix;
            // otherwise the column-label prefix is used, each followed by the index.
            if (swapRowsAndColumns)
                return DataConstString.DemoRowLabel+column.ToString();

            return DataConstString.DemoColLabel+column.ToString();
        }
        /// <summary>
        /// Every column is reported numeric, including column 0 when it holds the integers from
        /// addRowLabels.
        /// </summary>
        public override bool IsColumnNumeric(int column)
        {
            return true;
        }
        public override bool IsColumnNumeric(int row, int column)
        {
            return true;
        }
        public override bool IsColumnDateTime(int column)
        {
            return false;
        }
        public override bool IsColumnString(int column)
        {
            return false;
        }
    }
}
