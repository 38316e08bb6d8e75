/*
 * Provides the ASP.NET project quick start, where each GetDesigner call returns a newly created
 * QuickStartUI user control.
 */
using System.Windows.Forms;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
    [Template("QuickStart", "Quickstart for ASP.NET Project", "QuickStart")]
    public class QuickStart : IQuickStart
    {
        #region IQuickStart Members

        public UserControl GetDesigner()
        {
            UserControl uc = new QuickStartUI();
            return uc;
        }
        #endregion
    }
}
