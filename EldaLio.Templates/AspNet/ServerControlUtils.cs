/*
 * Sets a named string property on an ASP.NET web control through reflection, rejecting a null
 * control, an empty name, or a name the control's runtime type does not have.
 */
using System;
using System.Reflection;
using System.Web.UI.WebControls;

namespace EldaLio.Templates.AspNet
{
    internal class ServerControlUtils
    {
        public static void SetServerControlProperty(WebControl pWebControl, string pProperty, string pValue)
        {
            if (pWebControl == null)
                throw new ArgumentNullException("pWebControl");
            if (string.IsNullOrEmpty(pProperty))
                throw new ArgumentNullException("pProperty");

            PropertyInfo cssClass = pWebControl.GetType().GetProperty(pProperty);
            if (cssClass == null)
                throw new ArgumentException("The WebControl does not support the property " + pProperty) ;
            
            // The value is passed as a string, so SetValue throws when the property's type cannot
            // take a string.
            cssClass.SetValue(pWebControl, pValue, null);
        }
    }
}
