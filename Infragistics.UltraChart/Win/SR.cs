/*
 * Loads localized strings and bitmaps from the "Infragistics.Win.UltraWinChart.Strings" resources
 * in this assembly through one lazily created SR instance. Every GetString overload funnels into
 * the culture-and-arguments version, which formats only when arguments are given.
 * LocalizedCategoryAttribute looks up its category text through the same path.
 */
using System;
using System.Reflection;
using System.Resources;
using System.ComponentModel;
using System.Globalization;
using System.Drawing;


namespace Infragistics.Win.UltraWinChart {

    /// <summary>
    /// Helper class for getting resource strings and other localized data.
    /// </summary>
    public sealed class SR {

        ResourceManager resources = null;

        private SR() {
            const string name = "Infragistics.Win.UltraWinChart.Strings";
            resources = new ResourceManager(name, this.GetType().Assembly);
        }

        /// <summary>
        /// The null check is repeated inside the lock on typeof(SR) so that two threads passing the
        /// first check together still construct only one SR.
        /// </summary>
        private static SR GetLoader() {
            if (loader == null) {
                Type type = typeof(SR);
                System.Threading.Monitor.Enter(type);
                try {
                    if (loader == null) {
                        loader = new SR();
                    }
                }
                finally {
                    System.Threading.Monitor.Exit(type);
                }
            }
            return loader;
        }

        public static string GetString(string name) {
            return GetString(null, name);
        }

        public static string GetString(string name, params object[] args) {
            return GetString(null, name, args);
        }

        public static string GetString(CultureInfo culture, string name) {
            // The cast picks the params overload with null arguments, so the raw string comes back
            // unformatted.
            return GetString(culture, name, (object[])null);
        }

        public static string GetString(CultureInfo culture, string name, params object[] args) {
            SR sys = GetLoader();
            if (sys == null) return null;
            string res = sys.resources.GetString(name, culture);
            if (args != null && args.Length > 0) {
                // For example, a resource "{0} items" with args {3} returns "3 items".
                return String.Format(res, args);
            } else {
                return res;
            }
        }

        public static Bitmap GetBitmap(string name) {
            SR sys = GetLoader();
            if (sys == null) return null;
            // A resource that is not a Bitmap makes this cast throw, while a missing one yields
            // null.
            Bitmap res = (Bitmap)sys.resources.GetObject(name);
            return res;
        }

        private static SR loader = null;



    }

    [AttributeUsage(AttributeTargets.All)]
    sealed class LocalizedCategoryAttribute : CategoryAttribute {

          public LocalizedCategoryAttribute(string category) : base(category) { }

        /// <summary>
        /// The category value passed to the constructor is used as the resource key.
        /// </summary>
        protected override string GetLocalizedString(string value) {
            return SR.GetString(value);
        }
    }
}
