/*
 * Stores the settings of a Navigation template: whether it is active, whether a site map is
 * generated, and the last order number used. The values live as strings in a SymbolCollection
 * shared with the template. The constructor links this object to the template and marks the
 * required symbols. IsActive acts as a parent switch: while it is false, the two dependent getters
 * return fixed values and their setters throw. Change notification goes through PropertyChanged,
 * backed by a delegate field.
 */
using System;
using System.ComponentModel;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using static EldaLio.Framework.Utils;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Text.RegularExpressions;


namespace EldaLio.Templates.AspNet
{
    [Group("General",ID = "4424224e-a98f-4b34-a751-7c1c300d39af")]
    [SymbolDataObject()]
    public class NavigationSymbols : ISymbolObject
    {
        /// <summary>
        /// The symbol storage shared with the template. All getters and setters index into it by
        /// symbol name.
        /// </summary>
        protected SymbolCollection _symbols;
        /// <summary>
        /// Backing delegate for the PropertyChanged event. It is null while no handler is attached.
        /// </summary>
        protected PropertyChangedEventHandler _propertyChanged;
        protected Navigation _template;

        #region  ISymbolSource Members

        public virtual bool HasGlobalInstance
        {
            get { return false; }
        }

        public virtual System.Type GlobalInstanceType
        {
            get { return null; }
        }

        public bool IsEnabled(string pSymbolName)
        {
            return GetSymbol(pSymbolName).Enabled;
        }

        public Symbol GetSymbol(string pSymbolName)
        {
            // Looks up the symbol by name in the shared collection.
            return _symbols[pSymbolName];
        }


        public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
        }

        #endregion


        #region Validation
        public Errors Validate(PropertyInfo pProperty, object pValue)
        {
            if (pProperty == null)
                throw new ArgumentNullException("pProperty");

            // Only the first SymbolAttribute found, including inherited ones, is used to check the
            // value. A property without one makes attributes[0] throw IndexOutOfRangeException.
            object[] attributes = pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
            SymbolAttribute symbolAttribute = (SymbolAttribute)attributes[0];
            Errors result = symbolAttribute.Validate(pValue);
            return result;
        }

        public virtual ValidationResult Validate()
        {
            // There are no checks across symbols, so the result is always empty.
            ValidationResult results = new ValidationResult();
            return results;
        }
        public virtual IList GetDataSource(PropertyInfo pProperty)
        {
            if (pProperty == null)
                throw new ArgumentNullException("pProperty");

            // No symbol here offers a list of values, so every non-null property gets null.
            return null;
        }

        #endregion

        #region  INotifyPropertyChanged Members

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The event is raised only when at least one handler is attached.
            if (this._propertyChanged != null)
                this._propertyChanged(this, e);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this._propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }

        #endregion

        public virtual void SetValueRequired()
        {
            // IsActive and GenSiteMap must have a value. LastOrderNo is optional, and an empty
            // value reads as 0.
            GetSymbol("IsActive").ValueRequired = true;
            GetSymbol("GenSiteMap").ValueRequired = true;
            GetSymbol("LastOrderNo").ValueRequired = false;
        }

        #region Constructors
        public NavigationSymbols()
            : base()
        {
        }

        public NavigationSymbols(SymbolCollection pCollection, Navigation pTemplate) : base()
        {
            if (pCollection == null) throw new ArgumentNullException("pCollection");
            if (pTemplate == null) throw new ArgumentNullException("pTemplate");
            // Both fields are assigned before SetValueRequired runs, because that call reads
            // symbols from _symbols. The template is also pointed back at this object.
            _symbols = pCollection;
            _template = pTemplate;
            pTemplate.SymbolsObject = this;
            SetValueRequired();

            // HasGlobalInstance is false in this class, so the check can only fail in a subclass
            // that overrides it.
            if (HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)
                    throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
        }
        #endregion



        #region Custom Template Symbols

        public Navigation Template
        {
            get { return _template; }
        }

        [BooleanSymbol("IsActive", "4424224e-a98f-4b34-a751-7c1c300d39af",
                    Label = "Activate Navigation Template", IsRequired = true)]
        public bool IsActive
        {
            get
            {
                // An empty value reads as true, so navigation is active unless it has been turned
                // off explicitly.
                if (String.IsNullOrEmpty(_symbols["IsActive"].Value))
                    return true;

                return bool.Parse(_symbols["IsActive"].Value);
            }
            set
            {
                if (_symbols["IsActive"].Value != value.ToString())
                {
                    _symbols["IsActive"].Value = value.ToString();
                    OnPropertyChanged("IsActive");
                }
            }
        }

        [BooleanSymbol("GenSiteMap", "",
            Label = "Generate Site Map",
            Help = "Generate a site map for the navigation. If you turn this off you will have to implement the menu structure yourself.",
            IsRequired = true, ParentSymbol ="IsActive")]
        public bool GenSiteMap
        {
            get
            {
                // While the template is inactive, this reads false whatever is stored. The setter
                // throws in that state, so IsActive must be true before it can be changed.
                if (!IsActive)
                    return false;

                if (String.IsNullOrEmpty(_symbols["GenSiteMap"].Value))
                    return true;

                return bool.Parse(_symbols["GenSiteMap"].Value);
            }
            set
            {
                if (!IsActive)
                    throw new Exception("parentSymbol IsActive not enabled, no setting allowed");
                else
                {
                    if (_symbols["GenSiteMap"].Value != value.ToString())
                    {
                        _symbols["GenSiteMap"].Value = value.ToString();
                        OnPropertyChanged("GenSiteMap");
                    }
                }
            }
        }


        [NumericSymbol("LastOrderNo", "", Help = "Last ordernumber, new items will use this to determine the next ordernumber. New items are always incremented with 10.",
                    Label = "Last Orderno", ParentSymbol = "IsActive")]
        public int? LastOrderNo
        {
            get
            {
                // An inactive template gives null. Otherwise empty text gives 0 and other text
                // goes to int.Parse, which throws on non-numeric text.
                if (!IsActive)
                    return null;

                if (String.IsNullOrEmpty(_symbols["LastOrderNo"].Value))
                    return 0;

                return int.Parse(_symbols["LastOrderNo"].Value);
            }
            set
            {
                if (!IsActive)
                    throw new Exception("parentSymbol IsActive not enabled, no setting allowed");
                else
                {
                    // A null int? turns into an empty string through ToString(). Setting null
                    // therefore stores "", which the getter later reads as 0.
                    if (_symbols["LastOrderNo"].Value != value.ToString())
                    {
                        _symbols["LastOrderNo"].Value = value.ToString();
                        OnPropertyChanged("LastOrderNo");
                    }
                }
            }
        }


        #endregion
    }

}
