#region Using directives

using System;
using System.ComponentModel;
using System.Resources;
using System.Globalization;

#endregion

namespace Infragistics.UltraChart.Render
{
    internal sealed class SR {
        private SR() {
            string baseName = "Infragistics.UltraChart.Render.Strings";
            // The base name must match the embedded resource name in this class's own assembly.
            resources = new ResourceManager(baseName, GetType().Assembly);
        }

        private static SR GetLoader() {
            if (loader == null) {
                lock (typeof(SR)) {
                    // The second check inside the lock keeps two threads that both saw null from
                    // creating two loaders.
                    if (loader == null) {
                        loader = new SR();
						System.Diagnostics.Debug.Assert(loader != null);
                    }
                }
            }

            return loader;
        }
    
        // Calls GetString with null.
        //
        public static string GetString(string name) {
            // A null culture lets ResourceManager use the current UI culture.
            return SR.GetString((CultureInfo)null, name);
        }
    
        // Calls GetString with null.
        //
        public static string GetString(string name, params object[] args) {
			return SR.GetString((CultureInfo)null, name, args);
        }

        // Calls GetString with null.
        //
        public static string GetString(CultureInfo culture, string name) {
            return SR.GetString(culture, name, (object[])null);
        }
    
        // Gets a resource looking in all installed satallites for the right matching around the current thread
        // culture using case specific lookups.  Thus, if you look for en-US-KIDS, and it is not
        // found, en-US is searched.  Then, en-US-NEUTRAL, and en are searched before going to the
        // invariant (non-country-specific) lookup culture.  This is case specific, so neutral 
        // cultures must match exactly, including the case of the culture in the name.
        //
        public static string GetString(CultureInfo culture, string name, params object[] args) {
            SR sys = SR.GetLoader();
            if (sys == null)
                return null;
            string res = sys.resources.GetString(name, culture);
            // Formatting happens only when arguments are given, so braces in strings fetched
            // without arguments stay as they are.
            if (args != null && args.Length > 0)
                res = String.Format(res, args);
            return res;
        }
    
        private static SR loader = null;
		
        private ResourceManager resources = null;
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    internal sealed class LocalizedCategoryAttribute : CategoryAttribute {
        public LocalizedCategoryAttribute(string category) : base(category) {
        }

        /// <summary>
        /// The constructor's category string is used as the resource key.
        /// </summary>
        protected override string GetLocalizedString(string value) {
            return SR.GetString(value);
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute {
        private bool loaded = false;

        public LocalizedDescriptionAttribute(string description) : base(description) {
        }

        /// <summary>
        /// The first read swaps the constructor string, used as a resource key, for its localized
        /// text; later reads return that stored value.
        /// </summary>
        public override string Description {
            get {
                if (!loaded) {
                    loaded = true;
                    DescriptionValue = SR.GetString(base.Description);
                }
                return base.Description;
            }
        }
    }
}
