using System;
using System.Collections.Generic;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Web;
using System.Windows.Forms;
using System.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Security.Principal;

using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Database;
using EldaLio.Framework.Database.Schema;
using EldaLio.Framework.CodeDom;
using EldaLio.Framework.Prj;
using static EldaLio.Framework.Utils;
using EldaLio.Framework.Config;
using EldaLio.Templates.Common;
using EldaLio.Templates.Utils;
using EldaLio.Templates.Web.Controls;
using EldaLio.Web.Controls;

using EldaLio.Templates.AspNet;
using GM.Controls;
using System.DirectoryServices;

namespace EldaLio.Templates.AspNet
{
    public class HtmlTableBuilderRow
    {
        private readonly LinkedList<IControlInfo> _controls;
        public HtmlTableBuilderRow(List<IControlInfo> pControls)
        {
            if (pControls == null)
                throw new ArgumentNullException("pControls");

            /*
             * Validate the Controls to avoid any problems
             * */
            foreach (IControlInfo cInfo in pControls)
            {
                if (cInfo == null)
                    throw new Exception("Null controls are not allowed");
                if (cInfo.Excluded)
                    throw new Exception("The control [" + cInfo.Name + "] is excluded and that's not allowed");
            }

            _controls = new LinkedList<IControlInfo>(pControls);
        }

        public int ControlCount
        {
            get { return _controls.Count; }
        }

        public void ApplyFirstRowHtml()
        {
            /* 
			 * one    two
			 * three four
			 * five   six
			 * 
			 * Example in Html
			 * 
			 * <table border=1 >
			 * <tr>
			 * <td colspan=2 > one 
			 * </td>
			 * </tr>
			 * <tr>
			 * <td> two
			 * </td>
			 * <td>three 
			 * </td>
			 * </tr>
			 * <tr>
			 * <td>four 
			 * </td>
			 * <td>five 
			 * </td>
			 * </tr>
			 * <tr>
			 * <td colspan=2 >six 
			 * </td>
			 * </tr>
			 * </table>
			 * */
            IControlInfo ciFirst = _controls.First.Value;
            IControlInfo ciLast = _controls.Last.Value;
            UIItem ui = (UIItem)ciFirst.OwnerTemplate.Item;

            if (_controls.Count == 1)
            {
                ui.SetHtmlBeforeOpen(ciFirst, "<table border=1 >\n<tr>\n<td colspan=2 >\n");
                ui.SetHtmlAfterClose(ciFirst, "</td>\n</tr>\n");
            }
            else if (_controls.Count >= 2)
            {
                ui.SetHtmlBeforeOpen(ciFirst, "<table border=1 >\n<tr>\n<td>\n");
                ui.SetHtmlAfterClose(ciFirst, "</td>\n<td>\n");
                ui.SetHtmlAfterClose(ciLast, "</td>\n</tr>\n");
            }
            else
                throw new NotSupportedException();

        }

        public void ApplyRowHtml()
        {
            if (_controls.Count == 0)
                return;

            /* 
			 * one    two
			 * three four
			 * five   six
			 * 
			 * Example in Html
			 * 
			 * <table border=1 >
			 * <tr>
			 * <td colspan=2 > one 
			 * </td>
			 * </tr>
			 * <tr>
			 * <td> two
			 * </td>
			 * <td>three 
			 * </td>
			 * </tr>
			 * <tr>
			 * <td>four 
			 * </td>
			 * <td>five 
			 * </td>
			 * </tr>
			 * <tr>
			 * <td colspan=2 >six 
			 * </td>
			 * </tr>
			 * </table>
			 * */
            IControlInfo ciFirst = _controls.First.Value;
            IControlInfo ciLast = _controls.Last.Value;
            UIItem ui = (UIItem)ciFirst.OwnerTemplate.Item;

            if (_controls.Count == 1)
            {
                ui.SetHtmlBeforeOpen(ciFirst, "<tr>\n<td colspan=2 >\n");
                ui.SetHtmlAfterClose(ciFirst, "</td>\n</tr>\n");
            }
            else if (_controls.Count >= 2)
            {
                ui.SetHtmlBeforeOpen(ciFirst, "<tr>\n<td>\n");
                ui.SetHtmlAfterClose(ciFirst, "</td>\n<td>\n");
                ui.SetHtmlAfterClose(ciLast, "</td>\n</tr>\n");
            }
        }

        public void ApplyLastRowHtml()
        {
            /* 
			 * one    two
			 * three four
			 * five   six
			 * 
			 * Example in Html
			 * 
			 * <table border=1 >
			 * <tr>
			 * <td colspan=2 > one 
			 * </td>
			 * </tr>
			 * <tr>
			 * <td> two
			 * </td>
			 * <td>three 
			 * </td>
			 * </tr>
			 * <tr>
			 * <td>four 
			 * </td>
			 * <td>five 
			 * </td>
			 * </tr>
			 * <tr>
			 * <td colspan=2 >six 
			 * </td>
			 * </tr>
			 * </table>
			 * */
            IControlInfo ciFirst = _controls.First.Value;
            IControlInfo ciLast = _controls.Last.Value;
            UIItem ui = (UIItem)ciFirst.OwnerTemplate.Item;

            if (_controls.Count == 1 || !(ciFirst is System.Web.UI.WebControls.Label))
            {
                ui.SetHtmlBeforeOpen(ciFirst, "<tr>\n<td colspan=2 >\n");
                ui.SetHtmlAfterClose(ciLast, "</td>\n</tr>\n</table>\n");
            }
            else if (_controls.Count >= 2)
            {
                ui.SetHtmlBeforeOpen(ciFirst, "<tr>\n<td>\n");
                ui.SetHtmlAfterClose(ciFirst, "</td>\n<td>\n");
                ui.SetHtmlAfterClose(ciLast, "</td>\n</tr>\n</table>\n"); ;
            }
            else
                throw new NotSupportedException();
        }

        public void ApplyAllRowHtml()
        {
            /* 
			 * one    two
			 * 
			 * Example in Html
			 * 
			 * <table border=1 >
			 * <tr>
			 * <td colspan=2 > one 
			 * </td>
			 * </tr>
			 * </table>
			 * */
            IControlInfo ciFirst = _controls.First.Value;
            IControlInfo ciLast = _controls.Last.Value;
            UIItem ui = (UIItem)ciFirst.OwnerTemplate.Item;
            if (_controls.Count == 1)
            {
                ui.SetHtmlBeforeOpen(ciFirst, "<table border=1 >\n<tr>\n<td colspan=2 >\n");
                ui.SetHtmlAfterClose(ciFirst, "</td>\n</tr>\n</table>\n");
            }
            else if (_controls.Count >= 2)
            {
                ui.SetHtmlBeforeOpen(ciFirst, "<table border=1 >\n<tr>\n<td>\n");
                ui.SetHtmlAfterClose(ciFirst, "</td>\n<td>\n");
                ui.SetHtmlAfterClose(ciLast, "</td>\n</tr>\n</table>\n"); ;
            }
            else
                throw new NotSupportedException();
        }
    }
}
