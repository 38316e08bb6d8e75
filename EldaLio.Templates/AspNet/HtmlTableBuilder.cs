/*
 * Collects rows of controls for an HTML table and numbers the controls across rows. AddRow gives
 * each control in the new row a running Order that continues after the controls already added,
 * then appends the row. ApplyHtml, called once all rows are in, has each row apply the markup for
 * its position.
 */
using System;
using System.Collections.Generic;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
    public class HtmlTableBuilder
    {
        private LinkedList<HtmlTableBuilderRow> rows = new LinkedList<HtmlTableBuilderRow>();
        
        public void AddRow(List<IControlInfo> pControls)
        {
            if (pControls == null)
            {
                throw new ArgumentNullException("pControls");
            }
            ResetControlOrder(pControls);
            HtmlTableBuilderRow newRow = new HtmlTableBuilderRow(pControls);
            rows.AddLast(newRow);            
        }
                                                                        
        /// <summary>
        /// Numbering starts at the current total: with earlier rows of 3 and 2 controls, a new row
        /// of 2 gets Order 5 and 6. The caller's control objects are changed in place.
        /// </summary>
        private void ResetControlOrder(List<IControlInfo> pControls)
        {
            if (pControls == null)
            {
                throw new ArgumentNullException("pControls");
            }

            int startingPos = this.ControlAmount;

            for (int i = startingPos; i < pControls.Count + startingPos; i++)
            {
                IControlInfo ctl = pControls[i - startingPos];
                ctl.Order = i;
            }
        }

        private int ControlAmount
        {
            get
            {
                int value = 0;
                foreach (HtmlTableBuilderRow row in rows)
                {
                    value += row.ControlCount;
                }
                return value;
            }
        }

        /// <summary>
        /// Picks markup by row count. No rows does nothing, one row gets ApplyAllRowHtml, and two
        /// rows get first and last. With more rows, every middle row also gets ApplyRowHtml; middle
        /// rows are found by comparing references with the first and last nodes.
        /// </summary>
        public void ApplyHtml()
        {
            if (rows.Count >= 2)
            {
                rows.First.Value.ApplyFirstRowHtml();                
                if (rows.Count > 2)
                {
                    foreach (HtmlTableBuilderRow row in rows)
                    {
                        if ((rows.First.Value != row) && (rows.Last.Value != row))
                        {
                            row.ApplyRowHtml();
                        }
                    }                
                }

                rows.Last.Value.ApplyLastRowHtml();
            }
            else
            {
                if ( rows.Count == 1 )
                {
                    rows.First.Value.ApplyAllRowHtml();                
                }
            }
        }

    }
}
