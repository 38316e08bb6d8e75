/*
 * Turns an arbitrary data object into an IChartData table and caches value ranges over it.
 * CreateAdapter tests the runtime type of the input in a fixed order and builds the matching
 * adapter, first copying nested or list-source rows into a new DataTable where needed; most
 * branches compute ranges right away. The abstract base keeps overall, per-column and per-row
 * minimum and maximum values. calculateMinMax fills them from the subclass's GetRowCount,
 * GetColumnCount, IsColumnNumeric and GetValue, and the public range getters recompute first while
 * staleMinMax is set. Zero alignment stretches each range so that it contains zero.
 */
using System;
using System.Data;
using System.Web;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;

namespace Infragistics.UltraChart.Data 
{
    public abstract class ChartDataAdapter : IChartData
    {
        public ChartDataAdapter()
        {
        }

        /// <summary>
        /// Chooses an adapter by the runtime type of data, and the order of tests matters because
        /// several inputs match more than one test. A string yields an adapter only when it ends
        /// with ".xml"; any other string returns null, as does an array whose element type is not
        /// double, int, float or long. Input matching no branch throws.
        /// </summary>
        public static IChartData CreateAdapter(object data, string dataMember, CurrencyManager cm, string relationName)
        {
            IChartData retVal = null;

            if ( data is string )
            {
                // The string is used as a path for DataSet.ReadXml, and only the first table it
                // produces is charted.
                if (data != null && data is System.String && (data as String).EndsWith(".xml")) 
                {
                    System.Data.DataSet rg = new System.Data.DataSet();
                    rg.ReadXml( data as String);
                    retVal = new XMLToChartAdapter(rg.Tables[0]);
                    (retVal as XMLToChartAdapter).calculateMinMax();
                }
            }
            else if ( data is DataSet && dataMember != null && cm != null && relationName != null )
            { // Nested dataset
                // Nested case: only the children, through relationName, of the parent row
                // currently selected in the CurrencyManager are charted. cm.Current must be a
                // DataRowView or the cast throws.
                DataRowView drv = ((DataRowView)cm.Current );
                DataRow parent = drv.Row;
                DataRow [] children = parent.GetChildRows(relationName);
                DataTable child_Aggregation = new DataTable();

                System.Collections.IEnumerator ie = ((DataSet)data).Tables[dataMember].Columns.GetEnumerator();
                ie.Reset();
                DataTable childtable = parent.Table.ChildRelations[relationName].ChildTable;
                // Only the child table's column names and types are copied into a fresh table, so
                // the child rows can be added by value without touching the original table.
                foreach ( DataColumn dc in childtable.Columns)
                {
                    DataColumn column = new DataColumn();
                    column.ColumnName = dc.ColumnName;
                    column.DataType = dc.DataType;
                    child_Aggregation.Columns.Add(column);
                }

                for (int i = 0; i < children.Length; i++)
                {
                    // ItemArray holds values in the child table's column order, which matches the
                    // columns just copied.
                    child_Aggregation.Rows.Add(children[i].ItemArray);
                }
                DataTableToChartAdapter dtca = new DataTableToChartAdapter(child_Aggregation);
                retVal = dtca;
                dtca.calculateMinMax();
            }
            else if ((data.GetType()).Name.IndexOf("UltraDataSource") > -1)
            {
                // This branch is for list-source data whose type name matches the check above. Its
                // list must also be an IBindingList and an ITypedList, or the casts throw.
                IBindingList dsList = (IBindingList)((IListSource)data).GetList();
                // Get Property information for the list created above
                ITypedList tl = (ITypedList) dsList;
                PropertyDescriptorCollection coll = tl.GetItemProperties(null);

                // Save the band descriptor, to create children rows later
                PropertyDescriptor pdBand = coll[0];

                // Get property descriptors for all the columns
                PropertyDescriptor [] bandprops = 
                    (PropertyDescriptor []) Array.CreateInstance(typeof(PropertyDescriptor), coll.Count);
                coll.CopyTo(bandprops, 0);
                // The top-level descriptors are passed as list accessors so the returned
                // collection describes the columns of the nested list reached through them, which
                // are the columns later read from each child row.
                coll = tl.GetItemProperties(bandprops);
                // Create a data table to populate with values from UltraDataSource

                DataTable dt = new DataTable();
                foreach (PropertyDescriptor pd in coll) 
                {
                    // Each column takes the property's name and type, so the values copied below
                    // keep their type in the table.
                    dt.Columns.Add(pd.Name, pd.PropertyType);
                }


                // Populate the child data using the band descriptor and columns collection created above 
                // The child information is at first[0] node, so add all of its child(siblings) rows.
                // dsList[0] points to the first index, so inorder to populate the child row need to use
                // row[0] in this case or first row.
                IList childRow = dsList.Count > 0 ? (IBindingList) pdBand.GetValue(dsList[0]) : new ArrayList();

                // foreach dataasource, for each row add all the column values to the datatable
                // create rows for the datatable for each of the rows
                foreach (object row in childRow)
                {
                    // Create a row for each datatable row
                    // Add child data
                    DataRow dr = dt.NewRow();
                    foreach (PropertyDescriptor pd in coll)
                    {
                        object dataObj = pd.GetValue(row);
                        dr[pd.Name] = dataObj;
                    }
                    dt.Rows.Add(dr);
                }
                // Only the children of the first top-level item are charted; an empty top-level
                // list gives a table with columns and no rows.
                DataTableToChartAdapter dstca = new DataTableToChartAdapter(dt);
                retVal = dstca;
                dstca.calculateMinMax();
            }
            else if (data is DataView )
            {
                // import data from dataview
                DataViewToChartAdapter temp = new DataViewToChartAdapter((DataView)data);
                
                // DataView also implements IBindingList, so it must be tested before the
                // IBindingList branch below or it would go to the list adapter.
                retVal = temp;
                temp.calculateMinMax();
            }
            else if (data is IBindingList )
            {
                // Unlike the neighbouring branches, no ranges are computed here at construction.
                retVal = new IListToChartAdapter2((IList)data);
            }
            else if ( data is CollectionBase)
            {
                // CollectionBase implements IList but not IBindingList, so it reaches this branch
                // rather than the IList branch at the end.
                CollectionBase cb = (CollectionBase) data;
                CollectionToChartAdapter temp = new CollectionToChartAdapter(cb);

                retVal = temp;
                temp.calculateMinMax();
            }
            else if ( data is System.IO.StreamReader)
            {
                FileStreamToChartAdapter temp = new FileStreamToChartAdapter((System.IO.StreamReader) data);
                retVal = temp;
                temp.calculateMinMax();
            }
            else if (data is DataTable || data is DataSet) 
            {
                // A DataSet reaches this branch when any of dataMember, cm or relationName is
                // null. A non-empty dataMember selects the table by name, otherwise the first
                // table is used.
                DataTable actualTable;
                if (data is DataSet) 
                {
                    if (dataMember != null && dataMember.Length > 0) 
                    {
                        actualTable = ((DataSet)data).Tables[dataMember];
                    } 
                    else 
                    {
                        actualTable = ((DataSet)data).Tables[0];
                    }
                } 
                else 
                {
                    actualTable = (DataTable)data;
                }
                DataTableToChartAdapter temp = new DataTableToChartAdapter(actualTable);
                retVal = temp;
                temp.calculateMinMax();
            }
            else if (data is object[]) 
            {
                // Array covariance makes any reference-type array, such as string[], an object[],
                // so those arrays come here; only value-type arrays like double[] fall through to
                // the next branch.
                ArrayToChartAdapter2 temp = new ArrayToChartAdapter2((object[]) data);
                retVal = temp;
                temp.calculateMinMax();
            }
            else if (data is Array) 
            {
                ArrayToChartAdapter temp = null;
                Type t = ((Array)data).GetType().GetElementType();
                int rank = ((Array)data).Rank;
                // For any other element type, such as decimal, temp stays null and the method
                // returns null without computing anything.
                if (t == typeof(double) || t == typeof(int) || t == typeof(float) || t == typeof(long)) 
                {
                    temp = new ArrayToChartAdapter((Array)data);
                }
                if (temp != null) 
                {
                    retVal = temp;
                    temp.calculateMinMax();
                }
            }
            else if (data is IList) 
            {
                IList dt = (IList)data;

                // Only the first element is inspected. A non-empty list starting with null or a
                // reference type goes to IListToChartAdapter2, while an empty list or one starting
                // with a value type, such as a List<double>, goes to IListToChartAdapter.
                if( dt.Count > 0 )
                {
                    if( dt[0] == null || !dt[0].GetType().IsValueType )
                    {
                        return new IListToChartAdapter2( dt );
                    }
                }

                retVal = new IListToChartAdapter(dt);	
            }
            else
            { // Unsupported datatype
                // Reached when the input matches none of the tests above.
                throw (new System.Exception(DataConstString.DataExcpText));
            }
            return retVal;
        }

        /// <summary>
        /// Sized by calculateMinMax to the column and row counts current at that call.
        /// </summary>
        protected double [] dataMaxColumn;
        protected double [] dataMinColumn;
        protected double [] dataMaxRow;
        protected double [] dataMinRow;

        /// <summary>
        /// Start at the opposite extremes so the first numeric value replaces both.
        /// </summary>
        protected double dataMax = double.MinValue;
        protected double dataMin = double.MaxValue;

        /// <summary>
        /// When true, calculateMinMax widens every range that lies entirely on one side of zero so
        /// that it includes zero.
        /// </summary>
        protected bool zeroAligned = true;

        /// <summary>
        /// Stored and reported only; the label column stays -1 until SetRowLabelsColumn accepts a
        /// value.
        /// </summary>
        protected bool useRowLabel = false;
        protected int rowLabelsColumn = -1;

        /// <summary>
        /// Starts true so the first range getter computes lazily; calculateMinMax clears it and
        /// nothing in this class sets it again.
        /// </summary>
        protected bool staleMinMax = true;

        /// <summary>
        /// Recomputes only when the setting changes, and then with treatNullAsZero true. A range
        /// built by ReCalculateMinMax(false) is therefore replaced by one that reads null cells
        /// too.
        /// </summary>
        public void SetZeroAlignment(bool zero)
        {
            if (zero != zeroAligned) 
            {
                zeroAligned = zero;
                calculateMinMax();
            }
        }

        protected void calculateMinMax() 
        {
            calculateMinMax(true);
        }

        /// <summary>
        /// Scans every cell once and skips cells for which IsColumnNumeric(row, column) is false,
        /// updating the overall, column and row extremes together. Example: rows {2, 5} and {-1, 3}
        /// give overall -1..5, column 0 -1..2, column 1 3..5 and row 0 2..5. With zero alignment,
        /// column 1 becomes 0..5 and row 0 becomes 0..5.
        /// </summary>
        protected void calculateMinMax(bool treatNullAsZero) 
        {
            int columns = GetColumnCount();
            int rows = GetRowCount();
            dataMax = double.MinValue;
            dataMin = double.MaxValue;
            dataMaxColumn = new double[columns];
            dataMinColumn = new double[columns];
            dataMaxRow = new double[rows];
            dataMinRow = new double[rows];
            double temp;
            for (int i = 0; i < rows; i++) 
            {
                dataMaxRow[i] = double.MinValue;
                dataMinRow[i] = double.MaxValue;
            }
            for (int i = 0; i < columns; i++) 
            {
                dataMaxColumn[i] = double.MinValue;
                dataMinColumn[i] = double.MaxValue;
                for (int j = 0; j < rows; j++) 
                {
                    if (IsColumnNumeric(j, i)) 
                    {
                        // When nulls are not treated as zero, cells whose object value is null are
                        // left out of every range; otherwise GetValue is read for them like any
                        // other cell.
                        if (!treatNullAsZero)
                        {
                            //check for a null value
                            object val = GetObjectValue(j, i);
                            if (val == null)
                            {
                                continue;
                            }
                        }
                        
                        temp = GetValue(j,i);

                        if(temp > dataMax) 
                        {
                            dataMax = temp;
                        }
                        if(temp < dataMin) 
                        {
                            dataMin = temp;
                        }
                        if(temp > dataMaxColumn[i]) 
                        {
                            dataMaxColumn[i] = temp;
                        }
                        if(temp < dataMinColumn[i]) 
                        {
                            dataMinColumn[i] = temp;
                        }
                        if(temp > dataMaxRow[j]) 
                        {
                            dataMaxRow[j] = temp;
                        }
                        if(temp < dataMinRow[j]) 
                        {
                            dataMinRow[j] = temp;
                        }
                    }
                }
            }
            // If there's no legitimate data in this dataset, it should be 0?
            if (dataMin == double.MaxValue || dataMax == double.MinValue) 
            {
                // With no numeric cell at all, both limits become 0, and the width check below
                // then turns the range into 0..1.
                dataMin = 0;
                dataMax = 0;
            }
            if (zeroAligned) 
            {
                // A range entirely below zero gets max 0 and one entirely above gets min 0; a
                // range that already spans zero is unchanged. A column or row with no numeric cell
                // keeps its MaxValue/MinValue sentinels, which neither test matches.
                if (dataMin < 0 && dataMax < 0) 
                {
                    dataMax = 0;
                } 
                else if (dataMin > 0 && dataMax > 0) 
                {
                    dataMin = 0;
                }
                for (int i = 0; i < dataMinColumn.Length; i++) 
                {
                    if (dataMinColumn[i] < 0 && dataMaxColumn[i] < 0) 
                    {
                        dataMaxColumn[i] = 0;
                    } 
                    else if (dataMinColumn[i] > 0 && dataMaxColumn[i] > 0) 
                    {
                        dataMinColumn[i] = 0;
                    }
                }
                for (int i = 0; i < dataMinRow.Length; i++) 
                {
                    if (dataMinRow[i] < 0 && dataMaxRow[i] < 0) 
                    {
                        dataMaxRow[i] = 0;
                    } 
                    else if (dataMinRow[i] > 0 && dataMaxRow[i] > 0) 
                    {
                        dataMinRow[i] = 0;
                    }
                }
            }
            // Will almost certainly divide by zero!
            if (Math.Abs(dataMax - dataMin) < 1e-323) 
            {
                // An overall range of zero width is widened by one: every value equal to 7 with
                // zero alignment off gives 7..8.
                dataMax = dataMin + 1;
            }
            staleMinMax = false;
        }
        /// <summary>
        /// Each range getter recomputes first while the cache is stale.
        /// </summary>
        public double GetDataMax() 
        {
            if (staleMinMax) 
            {
                calculateMinMax();
            }
            return dataMax;
        }
        public double GetDataMin() 
        {
            if (staleMinMax) 
            {
                calculateMinMax();
            }
            return dataMin;
        }
        /// <summary>
        /// The per-column and per-row getters return 0 for an index outside the current count
        /// instead of throwing.
        /// </summary>
        public double GetDataMaxColumn(int column) 
        {
            if (staleMinMax) 
            {
                calculateMinMax();
            }
            if (column < 0 || column >= GetColumnCount()) 
            {
                return 0;
            }
            return dataMaxColumn[column];
        }
        public double GetDataMinColumn(int column) 
        {
            if (staleMinMax) 
            {
                calculateMinMax();
            }
            if (column < 0 || column >= GetColumnCount()) 
            {
                return 0;
            }
            return dataMinColumn[column];
        }
        public double GetDataMaxRow(int row) 
        {
            if (staleMinMax) 
            {
                calculateMinMax();
            }
            if (row < 0 || row >= GetRowCount()) 
            {
                return 0;
            }
            return dataMaxRow[row];
        }
        public double GetDataMinRow(int row) 
        {
            if (staleMinMax) 
            {
                calculateMinMax();
            }
            if (row < 0 || row >= GetRowCount()) 
            {
                return 0;
            }
            return dataMinRow[row];
        }
        /// <summary>
        /// An index outside the current column count is ignored and the previous value kept.
        /// </summary>
        public void SetRowLabelsColumn(int column) 
        {
            if (column >= 0 && column < GetColumnCount()) 
            {
                rowLabelsColumn = column;
            }
        }
        public int GetRowLabelsColumn() 
        {
            return rowLabelsColumn;
        }
        public void SetUseRowLabels(bool use) 
        {
            useRowLabel = use;
        }
        public bool GetUseRowLabels() 
        {
            return useRowLabel;
        }

        public abstract int GetRowCount();
        public abstract int GetColumnCount();

        public abstract double GetValue(int row, int column);
        public abstract object GetObjectValue(int row, int column);
        public abstract string GetStringValue(int row, int column);

        public abstract object GetRowLabel(int row);
        public abstract object GetColumnLabel(int column);
    
        public abstract bool IsColumnNumeric(int column);
        public abstract bool IsColumnNumeric(int row, int column);
        public abstract bool IsColumnDateTime(int column);
        public abstract bool IsColumnString(int column);

        /// <summary>
        /// Dumps every accessor's result as text. The range getters it calls can trigger
        /// calculateMinMax, and each column and row pair is written min first, then max.
        /// </summary>
        public override string ToString() 
        {
            string retVal = "";
            retVal += "int    GetRowCount()        ="   + GetRowCount()                    + "\n";
            retVal += "int    GetColumnCount()     ="   + GetColumnCount()                 + "\n";
            retVal += "double GetDataMax()         ="   + GetDataMax()                     + "\n";
            retVal += "double GetDataMin()         ="   + GetDataMin()                     + "\n";
            retVal += "int    GetRowLabelsColumn() ="   + GetRowLabelsColumn()             + "\n";
            retVal += "bool   GetUseRowLabels()    ="   + GetUseRowLabels()                + "\n";
            retVal += "double GetValue      ={";
            for (int row = 0; row < GetRowCount(); row++) 
            {
                retVal += "{";
                for (int column = 0; column < GetColumnCount(); column++) 
                {
                    retVal += GetValue(row, column)                + ",";
                }
                retVal += "}, ";
            }
            retVal += "}\n";
            retVal += "object GetObjectValue={";
            for (int row = 0; row < GetRowCount(); row++) 
            {
                retVal += "{";
                for (int column = 0; column < GetColumnCount(); column++) 
                {
                    object nobj = GetObjectValue(row, column);
                    retVal += (nobj == null ? "null" : nobj.ToString())         + ",";
                }
                retVal += "}, ";
            }
            retVal += "}\n";
            retVal += "string GetStringValue={";
            for (int row = 0; row < GetRowCount(); row++) 
            {
                retVal += "{";
                for (int column = 0; column < GetColumnCount(); column++) 
                {
                    object nobj = GetStringValue(row, column);
                    retVal += (nobj == null ? "null" : nobj.ToString())         + ",";
                }
                retVal += "}, ";
            }
            retVal += "}\n";
            retVal += "object GetRowLabel   ={";
            for (int row = 0; row < GetRowCount(); row++) 
            {
                object nobj = GetRowLabel(row);
                retVal += (nobj == null ? "null" : nobj.ToString())         + ",";
            }
            retVal += "}\n";            
            retVal += "object GetColumnLabel={";
            for (int column = 0; column < GetColumnCount(); column++) 
            {
                object nobj = GetColumnLabel(column);
                retVal += (nobj == null ? "null" : nobj.ToString())         + ",";
            }
            retVal += "}\n";
            retVal += "double Col {min, max}={";
            for (int column = 0; column < GetColumnCount(); column++) 
            {
                double a = GetDataMaxColumn(column);
                double b = GetDataMinColumn(column);
                retVal += "{" + b + ", " + a + "}, ";
            }
            retVal += "}\n";    
            retVal += "double Row {min, max}={";
            for (int row = 0; row < GetRowCount(); row++) 
            {
                double a = GetDataMaxRow(row);
                double b = GetDataMinRow(row);
                retVal += "{" + b + ", " + a + "}, ";
            }
            retVal += "}\n";    
            retVal += "bool IsColumnNumeric={";
            for (int column = 0; column < GetColumnCount(); column++) 
            {
                retVal += IsColumnNumeric(column) + ", ";
            }
            retVal += "}\n";    
            retVal += "bool IsColumnDateTime={";
            for (int column = 0; column < GetColumnCount(); column++) 
            {
                retVal += IsColumnDateTime(column) + ", ";
            }
            retVal += "}\n";
            retVal += "bool IsColumnString={";
            for (int column = 0; column < GetColumnCount(); column++) 
            {
                retVal += IsColumnString(column) + ", ";
            }
            retVal += "}\n";
            return retVal;
        }

		/// <summary>
		/// Recomputes with the chosen null policy, but the choice is not stored for later
		/// recomputations.
		/// </summary>
		public void ReCalculateMinMax(bool treatNullAsZero)
		{
            calculateMinMax(treatNullAsZero);
		}
    }
}
