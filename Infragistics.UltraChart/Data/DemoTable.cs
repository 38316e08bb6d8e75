/*
 * Builds small in-memory DataTables of sample data for the chart. Table(type) picks the layout: 1
 * gives dated stock rows, 4 gives tasks with start and end times, and any other value, 0 and 3
 * included, gives a 3 by 3 grid of random integers from -100 to 99. AllPositive gives the same
 * grid with values from 0 to 99. Each call returns a new table, and all random values come from
 * one shared static Random.
 */
using System;
using System.Data;

namespace Infragistics.UltraChart.Data
{
    public class DemoTable
    {
        /// <summary>
        /// Shared by every call, so successive tables draw different values from one sequence
        /// rather than each creating its own Random.
        /// </summary>
        static Random rnd = new Random();

        public DemoTable()
        {}

        public static System.Data.DataTable Table()
        {
            return Table(0);
        }

        public static System.Data.DataTable AllPositive()
        {
            System.Data.DataTable newTable = new DataTable("DemoData");
            System.Data.DataColumn column;
            for (int i=0; i<3; i++)
            {
                // Type.GetType("System.Double") resolves to typeof(double); the int values drawn
                // below are converted to double when stored.
                column = new DataColumn("COL" + i, System.Type.GetType("System.Double"));
                newTable.Columns.Add(column);
            }
            for (int i=0; i<3; i++)
            {
                System.Data.DataRow row = newTable.NewRow();
                // Next(0, 100) excludes its upper bound, so each cell is 0 to 99.
                row.ItemArray = new object[3]
				{
					rnd.Next(0, 100),
					rnd.Next(0, 100),
					rnd.Next(0, 100)
				};
                newTable.Rows.Add(row);
            }
            return newTable;
        }

        public static System.Data.DataTable Table(int type)
        {
			// Built fresh on every call, so overwriting each row's date below never affects a
			// later call. Each row holds a date, open, high, low, close and volume, in the order
			// of the columns added in case 1.
			object[] data = new object[20]
			{
				new object[6] { new DateTime(1,9,24), 6.95, 7.10, 5.44, 5.90, 377200},
				new object[6] { new DateTime(1,9,17), 7.50, 7.75, 6.51, 6.92, 461800},
				new object[6] { new DateTime(1,9,10), 8.10, 8.11, 7.78, 7.88, 150200},
				new object[6] { new DateTime(1,9, 3), 7.55, 8.12, 7.51, 8.00, 120600},
				new object[6] { new DateTime(1,8,27), 8.15, 8.23, 7.42, 7.50,  89200},
				new object[6] { new DateTime(1,8,20), 7.98, 8.25, 7.91, 8.15, 174000},
				new object[6] { new DateTime(1,8,13), 7.90, 8.07, 7.70, 7.93, 272800},
				new object[6] { new DateTime(1,8, 6), 7.93, 8.00, 7.52, 7.85, 132400},
				new object[6] { new DateTime(1,7,30), 8.50, 8.96, 7.73, 7.78, 184500},
				new object[6] { new DateTime(1,7,23), 8.95, 8.96, 8.10, 8.45, 218700},
				new object[6] { new DateTime(1,7,16), 8.08, 8.85, 7.95, 8.85, 212300},
				new object[6] { new DateTime(1,7, 9), 8.00, 8.50, 7.60, 8.08, 288000},
				new object[6] { new DateTime(1,7, 2), 7.90, 8.20, 7.40, 7.96, 415400},
				new object[6] { new DateTime(1,6,25), 9.10,10.20, 7.75, 7.90, 448800},
				new object[6] { new DateTime(1,6,18),10.60,10.79, 8.90, 9.09, 207800},
				new object[6] { new DateTime(1,6,11),11.77,11.90,10.58,11.00, 151000},
				new object[6] { new DateTime(1,6, 4),12.85,13.20,11.36,11.67, 139200},
				new object[6] { new DateTime(1,5,28),12.90,13.20,12.50,12.75, 174200},
				new object[6] { new DateTime(1,5,21),13.50,14.10,12.45,12.55, 321200},
				new object[6] { new DateTime(1,5,14),12.90,13.52,12.90,13.50, 644900}
			};

			System.Data.DataTable newTable = new DataTable("DemoData");
			System.Data.DataColumn column;
			System.Data.DataRow row;

			switch (type)
			{
				case 1: // Stock data
				{
					column = new DataColumn("Date", System.Type.GetType("System.DateTime"));
					newTable.Columns.Add(column);
					column = new DataColumn("Open", System.Type.GetType("System.Double"));
					newTable.Columns.Add(column);
					column = new DataColumn("High", System.Type.GetType("System.Double"));
					newTable.Columns.Add(column);
					column = new DataColumn("Low", System.Type.GetType("System.Double"));
					newTable.Columns.Add(column);
					column = new DataColumn("Close", System.Type.GetType("System.Double"));
					newTable.Columns.Add(column);
					// Volume is typed double though the source values are integers; they are
					// converted when the row is stored.
					column = new DataColumn("Volume", System.Type.GetType("System.Double"));
					newTable.Columns.Add(column);

					for (int i=0, count=data.Length; i<count; i++)
					{
						row = newTable.NewRow();
						((object[])data[i])[0] = DateTime.Now.Subtract(new TimeSpan((count - i), 0, 0, 0));
						row.ItemArray = (object[])data[i];
						newTable.Rows.Add(row);
					}
					break;
				}
				// Identical to the default case, so type 3 and any unlisted type give the same
				// random grid.
				case 3: // Randomize integer values
				{
                    for (int i=0; i<3; i++)
                    {
                        column = new DataColumn("COL" + i, System.Type.GetType("System.Double"));
                        newTable.Columns.Add(column);
                    }
                    for (int i=0; i<3; i++)
                    {
                        row = newTable.NewRow();
                        // Next(-100, 100) yields -100 to 99.
                        row.ItemArray = new object[3]
					    {
                            rnd.Next(-100, 100),
						    rnd.Next(-100, 100),
						    rnd.Next(-100, 100)
					    };
                        newTable.Rows.Add(row);
                    }

					break;
				}
				case 4: // Gantt Data (using DateTime)
                {
                    // String task names with DateTime start and end columns; in each row the end
                    // comes after the start, spanning 2 to 6 days.
                    newTable.Columns.AddRange(new DataColumn[] {
                        new DataColumn("Task", typeof(System.String)),
                        new DataColumn("Start", typeof(System.DateTime)),
                        new DataColumn("End", typeof(System.DateTime))});
                    // Every row is offset from one captured time, so the intervals line up
                    // exactly.
                    DateTime now = System.DateTime.Now;
                    newTable.Rows.Add(new object[] {"Task 1", now, now.AddDays(2)});
                    newTable.Rows.Add(new object[] {"Task 2", now.AddDays(2), now.AddDays(4)});
                    newTable.Rows.Add(new object[] {"Task 3", now, now.AddDays(6)});
                    newTable.Rows.Add(new object[] {"Task 1", now.AddDays(6), now.AddDays(12)});
                    newTable.Rows.Add(new object[] {"Task 5", now.AddDays(12), now.AddDays(15)});
                    break;
                }
				default:
				{
					for (int i=0; i<3; i++)
					{
						column = new DataColumn("COL" + i, System.Type.GetType("System.Double"));
						newTable.Columns.Add(column);
					}
					for (int i=0; i<3; i++)
					{
						row = newTable.NewRow();
						row.ItemArray = new object[3]
						{
							rnd.Next(-100, 100),
							rnd.Next(-100, 100),
							rnd.Next(-100, 100)
						};
						newTable.Rows.Add(row);
					}

					break;
				}
			}

            return newTable;

        }

    }
}
