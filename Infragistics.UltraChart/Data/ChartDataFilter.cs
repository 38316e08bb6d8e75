/*
 * Presents another IChartData through a sorted list of included raw column indices, optionally
 * transposed so that included columns become rows and raw rows become columns. Every cell, label
 * and type query maps its filtered index through that list before calling the wrapped source.
 * Label arrays, when set, replace the source's labels. The base-class ranges are computed over
 * this filtered view by the constructor and by each IncludeColumn call that changes the list;
 * toggling the swap recomputes nothing by itself.
 */
using System;
using System.Collections;
using Infragistics.UltraChart.Data;

namespace Infragistics.UltraChart.Data
{
    public class ChartDataFilter : ChartDataAdapter, IChartDataFilter
    {
        /// <summary>
        /// The wrapped source; every value is read from it on demand.
        /// </summary>
        private IChartData connectTo;

        /// <summary>
        /// Raw column indices, kept ascending and free of duplicates by IncludeColumn; filtered
        /// column i is raw column columns[i].
        /// </summary>
        private ArrayList columns = new ArrayList();

        private bool swapRowsAndColumns = false;
        /// <summary>
        /// Optional label overrides indexed cyclically: with three row labels, row 4 uses label 1.
        /// </summary>
        protected string[] rowLabelArray;
        protected string[] columnLabelArray;

        /// <summary>
        /// The list starts empty, so the first range pass sees no columns and leaves the overall
        /// range at 0..1. Setting the capacity only preallocates.
        /// </summary>
        public ChartDataFilter(IChartData connectTo) 
        {
            this.connectTo = connectTo;
            columns.Capacity = this.connectTo.GetColumnCount();
            calculateMinMax();
        }

        public IChartData GetRawData() 
        {
            return connectTo;
        }        

        public int GetRealRowNumber(int row)
        {
            return row;
        }

        /// <summary>
        /// Maps a filtered column index to a raw index; an index outside the list comes back
        /// unchanged.
        /// </summary>
        public int GetRealColumnNumber(int column) 
        {
            if (column >= 0 && column < columns.Count) 
            {
                return (int)columns[column];
            }
            return column;
        }

        /// <summary>
        /// When swapped, filtered rows are included columns, so the raw column number is looked up
        /// by position and -1 means it is not included. With columns {1, 3}, raw 3 gives 1.
        /// </summary>
        public int GetFilteredRowNumber(int row) 
        {
            if (swapRowsAndColumns) 
            {
                for (int i = 0; i < columns.Count; i++) 
                {
                    if ((int)columns[i] == row) 
                    {
                        return i;
                    }
                }
                return -1;
            }
            if (row < 0 || row >= connectTo.GetRowCount()) 
            {
                return -1;
            }
            return row;
        }
        
        public int GetFilteredColumnNumber(int column) 
        {
            if (swapRowsAndColumns) 
            {
                if (column < 0 || column >= connectTo.GetRowCount()) 
                {
                    return -1;
                }
                return column;
            }
            for (int i = 0; i < columns.Count; i++) 
            {
                if ((int)columns[i] == column) 
                {
                    return i;
                }
            }
            return -1;
        }    

        public bool GetZeroAlignment() 
        {
            return zeroAligned;
        }

        public override int GetRowCount() 
        {
            if (swapRowsAndColumns) 
            {
                return columns.Count;
            }
            return connectTo.GetRowCount();
        }
        public override int GetColumnCount() 
        {
            if (swapRowsAndColumns) 
            {
                return connectTo.GetRowCount();
            }
            return columns.Count;
        }

        /// <summary>
        /// When swapped, the row picks the included raw column and the column is the raw row: with
        /// columns {1, 3}, GetValue(1, 0) reads raw cell (0, 3).
        /// </summary>
        public override double GetValue(int row, int column) 
        {
            if (swapRowsAndColumns) 
            {
                return connectTo.GetValue(column, (int)columns[row]);
            }
            return connectTo.GetValue(row, (int)columns[column]);
        }
        public override object GetObjectValue(int row, int column) 
        {
            if (swapRowsAndColumns) 
            {
                return connectTo.GetObjectValue(column, (int)columns[row]);
            }
            return connectTo.GetObjectValue(row, (int)columns[column]);
        }
        public override string GetStringValue(int row, int column) 
        {
            if (swapRowsAndColumns) 
            {
                return connectTo.GetStringValue(column, (int)columns[row]);
            }
            return connectTo.GetStringValue(row, (int)columns[column]);
        }

        /// <summary>
        /// Swapping also swaps which override array and which source label is used.
        /// </summary>
        public override object GetRowLabel(int row) 
        {
            if (swapRowsAndColumns) 
            {
                if (columnLabelArray != null) 
                {
                    return this.columnLabelArray[row % columnLabelArray.Length];
                }
                return connectTo.GetColumnLabel((int)columns[row]);
            }
            if (rowLabelArray != null) 
            {
                return this.rowLabelArray[row % rowLabelArray.Length];
            }
            return connectTo.GetRowLabel(row);
        }
        public override object GetColumnLabel(int column) 
        {
            if (swapRowsAndColumns) 
            {
                if (rowLabelArray != null) 
                {
                    return rowLabelArray[column % rowLabelArray.Length];
                }
                return connectTo.GetRowLabel(column);
            }
            if (columnLabelArray != null) 
            {
                return columnLabelArray[column % columnLabelArray.Length];
            }
            return connectTo.GetColumnLabel((int)columns[column]);
        }
        
        public override bool IsColumnNumeric(int column) 
        {
            if (swapRowsAndColumns) 
            {
                // a swapped column is a row of the raw data: numeric when each included column is
                for (int i = 0; i < columns.Count; i++) 
                {
                    if (!connectTo.IsColumnNumeric((int)columns[i])) 
                    {
                        return false;
                    }
                }
                // With no columns included, a swapped column counts as non-numeric.
                return columns.Count > 0;
            }
            return connectTo.IsColumnNumeric((int)columns[column]);
        }
        /// <summary>
        /// Only the raw column decides, so this is a per-column test even though a row is passed.
        /// </summary>
        public override bool IsColumnNumeric(int row, int column) 
        {
            if (swapRowsAndColumns) 
            {
                return connectTo.IsColumnNumeric((int)columns[row]);
            }
            return connectTo.IsColumnNumeric((int)columns[column]);
        }
        public override bool IsColumnDateTime(int column) 
        {
            return connectTo.IsColumnDateTime((int)columns[column]);
        }
        public override bool IsColumnString(int column) 
        {
            return connectTo.IsColumnString((int)columns[column]);
        }
        
        public bool GetSwapRowsAndColumns() 
        {
            return swapRowsAndColumns;
        }
        public void SetSwapRowsAndColumns (bool swap) 
        {
            swapRowsAndColumns = swap;
        }

        /// <summary>
        /// Ranges are not recomputed here, so the cached values stay until a later IncludeColumn or
        /// ReCalculateMinMax.
        /// </summary>
        public void ResetColumnList() 
        {
            columns.Clear();
        }
        
        /// <summary>
        /// Walks the ascending list to find the value or the first larger one. With {0, 2, 5},
        /// including 3 inserts before 5, giving {0, 2, 3, 5}. Including 2 or excluding 4 returns at
        /// once, including 7 appends, and excluding 7 does nothing. Ranges are recomputed only when
        /// the list changes.
        /// </summary>
        public void IncludeColumn(int realColumnNum, bool include) 
        {
            int sortedInsert = -1;
            for (int i = 0; i < columns.Count; i++) 
            {
                if ((int)columns[i] == realColumnNum) 
                {
                    if (include) 
                    {
                        return;
                    }
                    sortedInsert = i;
                    break;
                }
                if ((int)columns[i] > realColumnNum) 
                {
                    if (!include) 
                    {
                        return;
                    }
                    sortedInsert = i;
                    break;
                }
            }
            if (sortedInsert >= 0) 
            {
                if (include) 
                {
                    columns.Insert(sortedInsert, realColumnNum);
                    calculateMinMax();
                } 
                else 
                {
                    columns.RemoveAt(sortedInsert);
                    calculateMinMax();
                }
            } 
            else 
            {
                if (include) 
                {
                    columns.Add(realColumnNum);
                    calculateMinMax();
                } 
            }
        }

        /// <summary>
        /// The early false on a larger value relies on the list being ascending.
        /// </summary>
        public bool IsColumnIncluded(int realColumnNum) 
        {
            for (int i = 0; i < columns.Count; i++) 
            {
                if ((int)columns[i] == realColumnNum) 
                {
                    return true;
                }
                if ((int)columns[i] > realColumnNum) 
                {
                    return false;
                }
            }
            return false;
        }

        public void SetRowLabels(string[] labels) 
        {
            rowLabelArray = labels;
        }
        public string[] GetRowLabels() 
        {
            return rowLabelArray;
        }

        public void SetColumnLabels (string[] labels) 
        {
            columnLabelArray = labels;
        }
        
        /// <summary>
        /// Hides the base method: the bound is the wrapped source's column count rather than the
        /// filtered count. A call through a ChartDataAdapter reference runs the base version
        /// instead.
        /// </summary>
        public void SetRowLabelsColumn(int column) 
        {
            if (column >= 0 && column < connectTo.GetColumnCount()) 
            {
                rowLabelsColumn = column;
            }
        }

        /// <summary>
        /// Explicit interface member that forwards to the base implementation, which recomputes
        /// ranges only when the setting changes.
        /// </summary>
        void IChartDataFilter.SetZeroAlignment(bool a)
        {
            this.SetZeroAlignment (a);
        }
    }
}
