using System;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;

using System.Reflection;
using System.Resources;
using System.Windows.Forms;

using System.Drawing;
using System.Globalization;
using System.ComponentModel;


namespace Infragistics.UltraChart.Core
{
	/// <summary>
	/// Manages resources that are embedded in the assembly.
	/// </summary>
    public sealed class SR
    {
        /// <summary>
        /// This single instance is created lazily on first use and shared by all callers.
        /// </summary>
        private static SR loader = null;
        private ResourceManager resources = null;

        private SR() 
        {
            // This base name must match the embedded resource name, or every lookup fails.
            String resourceScope = "Infragistics.UltraChart.Core.Strings";

            this.resources = new ResourceManager(resourceScope,this.GetType().Assembly);
        }

        /// <summary>
        /// This is double-checked locking on typeof(SR). The second test inside the lock stops two
        /// threads that both saw null from each building a loader.
        /// </summary>
        private static SR GetLoader()
        {
            if (SR.loader == null)
            {
                Type srType = typeof(SR);
                lock(srType)
                {
                    //can be use by multiple threads, so anther test needs to be done within the lock
                    if (SR.loader == null)
                        SR.loader = new SR();
                }
            }
            return SR.loader;
        }

        /// <summary>
        /// Gets a resource string in the current UI culture.
        /// </summary>
        /// <param name="name">The name of the resource.</param>
        /// <returns>The resource string or null if it can't be found.</returns>
        public static String GetString(String name)
        {
            // A null culture makes the ResourceManager use the current UI culture.
            return SR.GetString((CultureInfo)null, name);
        }

        /// <summary>
        /// Gets a resource string in the current UI culture.
        /// </summary>
        /// <param name="name">The name of the resource.</param>
        /// <param name="args">The format arguments</param>
        /// <returns>The resource string or null if it can't be found.</returns>
        public static String GetString(String name, params object[] args)
        {
            return SR.GetString((CultureInfo)null, name, args);
        }

        /// <summary>
        /// Gets a resource string in the specified culture.
        /// </summary>
        /// <param name="name">The name of the resource.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The resource string or null if it can't be found.</returns>
        public static String GetString(CultureInfo culture, String name)
        {
            return SR.GetString(culture, name, (object[])null);
        }

        /// <summary>
        /// Gets a resource string in the specified UI culture.
        /// </summary>
        /// <param name="name">The name of the resource.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="args">The format arguments</param>
        /// <returns>The resource string or null if it can't be found.</returns>
        public static String GetString(CultureInfo culture, String name, params object[] args)
        {
            String resString = null;

            SR sys = SR.GetLoader();
            //return nothin' if nothin' could be loaded
            if (sys == null)
                return null;

            // This returns null for an unknown name.
            resString = sys.resources.GetString(name,culture);

            // With no arguments the text is returned unformatted, so braces stay literal. With
            // arguments, a missing resource makes String.Format throw ArgumentNullException.
            if (args != null && args.Length > 0)
                resString = String.Format(resString, args);

            return resString;
        }

        public static Bitmap GetBitmap(String name)
        {
            SR sys = SR.GetLoader();
            //return nothin' if nothin' could be loaded
            if (sys == null)
                return null;

            // This uses the current UI culture. A missing name gives null, and a resource that is
            // not a Bitmap throws InvalidCastException.
            Bitmap bmp = (Bitmap)sys.resources.GetObject(name);

            return bmp;
        }
                
    }


    /// <summary>
    /// Implementation of CategoryAttribute that supports localization. Gets the localized string
    /// from the SR resource manager.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.All)]
    internal sealed class LocalizedCategoryAttribute : CategoryAttribute
    {
        public LocalizedCategoryAttribute(string category)
            : base(category)
        { }

        /// <summary>
        /// The key passed in is the resource name. A null result leaves the key itself as the
        /// category.
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            return SR.GetString(value);
        }
    }

    /// <summary>
    /// Implementation of DescriptionAttribute that supports localization. Gets the localized string
    /// from the SR resource manager.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.All)]
    internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        bool loaded;

        public LocalizedDescriptionAttribute(string description)
            : base(description)
        {
            loaded = false;
        }

        /// <summary>
        /// The lookup runs once, on first read. The flag is set before the lookup, so it is never
        /// retried. An unknown key leaves the description null from then on.
        /// </summary>
        public override string Description
        {

            get
            {
                if (!loaded)
                {
                    loaded = true;
                    base.DescriptionValue = SR.GetString(base.Description);
                }
                return base.Description;
            }

        }

    }
}
