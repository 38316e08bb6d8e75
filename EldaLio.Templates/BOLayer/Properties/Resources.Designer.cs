namespace EldaLio.Templates.BOLayer.Properties {
    using System;
    
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EldaLio.Templates.BOLayer.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string CriteriaToHql {
            get {
                return ResourceManager.GetString("CriteriaToHql", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon Debug {
            get {
                object obj = ResourceManager.GetObject("Debug", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string ErrorClass {
            get {
                return ResourceManager.GetString("ErrorClass", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon EldaLio {
            get {
                object obj = ResourceManager.GetObject("EldaLio", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string EldaLioAttribute {
            get {
                return ResourceManager.GetString("EldaLioAttribute", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon hibernate {
            get {
                object obj = ResourceManager.GetObject("hibernate", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string IBindingList {
            get {
                return ResourceManager.GetString("IBindingList", resourceCulture);
            }
        }
        
        internal static string IBindingList_Sorting {
            get {
                return ResourceManager.GetString("IBindingList_Sorting", resourceCulture);
            }
        }
        
        internal static string ITypedList {
            get {
                return ResourceManager.GetString("ITypedList", resourceCulture);
            }
        }
        
        internal static string NHibernateNullable {
            get {
                return ResourceManager.GetString("NHibernateNullable", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap open {
            get {
                object obj = ResourceManager.GetObject("open", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string PropertyComparer {
            get {
                return ResourceManager.GetString("PropertyComparer", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon Std_Save {
            get {
                object obj = ResourceManager.GetObject("Std_Save", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Tagging_16 {
            get {
                object obj = ResourceManager.GetObject("Tagging_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string TimeSpan {
            get {
                return ResourceManager.GetString("TimeSpan", resourceCulture);
            }
        }
    }
}
