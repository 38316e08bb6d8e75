/*
 * Wraps a SymbolCollection so that the navigation target of a NavigateToTemplate can be read and
 * set as typed properties, each stored as a string under a fixed symbol key. The constructor
 * registers this object on the template as its SymbolsObject and then marks which symbols need a
 * value. There are two branches: while IsExternalURL is true only ExternalURL is active, and
 * otherwise IsItemCall becomes true and ItemToGo and Parameters are active. ItemToGo is stored as
 * an item Guid and looked up in the RunnableItems of the project's WebApplication. Setters raise
 * PropertyChanged only when the stored string changes, and they throw when their branch is
 * inactive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

using EldaLio.Framework;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
    [SymbolDataObject()]
    [Group("Options",ID="5ee7f5da-1a51-4f35-90fc-c060f28dc7e2",IsVisible=true)]
    public class NavigateToTemplateSymbols : ISymbolObject, INotifyPropertyChanged, IValidatable
    {
        public NavigateToTemplateSymbols() { }
        /// <summary>
        /// Both arguments are required. The object registers itself on the template before
        /// SetValueRequired runs, because that call reads the collection through GetSymbol.
        /// </summary>
        public NavigateToTemplateSymbols(SymbolCollection pCollection, NavigateToTemplate pTemplate)
        {
            if (pCollection == null) { throw new ArgumentNullException("pCollection"); }
            if (pTemplate == null) { throw new ArgumentNullException("pTemplate"); }
            _symbols = pCollection;
            _template = pTemplate;
            pTemplate.SymbolsObject = this;

            //Default setting
            SetValueRequired();

            //Check parameters
            if (HasGlobalInstance && (pTemplate.TplInfo.SymbolObjectType == null))
                throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
          
         
        }

        //Make sure Set the value properly when you create new ones
        protected SymbolCollection _symbols;
        /// <summary>
        /// Backing delegate for the explicit PropertyChanged accessors below, and invoked by
        /// OnPropertyChanged.
        /// </summary>
        protected PropertyChangedEventHandler _propertyChanged;

        protected NavigateToTemplate _template;

        public NavigateToTemplate Template {get { return _template;}}
        /// <summary>
        /// Direct cast, so it throws InvalidCastException when the parent template is not a
        /// BasePageTemplate.
        /// </summary>
        public BasePageTemplate ParentTemplate { get{ return (BasePageTemplate) _template.ParentTemplate;}}

        #region Global Symbol Object

        public virtual bool HasGlobalInstance
        {
            get { return false; }
        }

        public virtual Type GlobalInstanceType
        {
            get { return null; }
        }

        /// <summary>
        /// Reads the Enabled flag of the symbol found through GetSymbol, that is, through the
        /// collection indexer.
        /// </summary>
        public bool IsEnabled(string pSymbolName)
        {
            return GetSymbol(pSymbolName).Enabled;
        }

        public Symbol GetSymbol(string pSymbolName)
        {
            return _symbols[pSymbolName];
        }
        #endregion

        #region Global Symbols
        /// <summary>
        /// Default is a no-op; subclasses that use a global instance override it.
        /// </summary>
        public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject) {}
     
        #endregion

        #region  Validation
        /// <summary>
        /// Takes the first SymbolAttribute on the property, inherited ones included, and lets it
        /// validate the value. The property must carry at least one, or sas[0] throws
        /// IndexOutOfRangeException.
        /// </summary>
        public Errors Validate(PropertyInfo pProperty, object pValue)
        {
            if (pProperty == null) throw new ArgumentNullException("pProperty");
            
            SymbolAttribute[] sas = (SymbolAttribute[])pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
            SymbolAttribute symbolAttribute = sas[0];

            //Calls the Validate method on the symbolAttribute class associated
            //with this property (with this SymnbolObject
            Errors errors = symbolAttribute.Validate(pValue);
            return errors;
        }

        /// <summary>
        /// Base version reports nothing and returns an empty ValidationResult.
        /// </summary>
        public virtual ValidationResult Validate()
        {
            ValidationResult result = new ValidationResult();

            return result;
        }
        #endregion

        #region INotifyPropertyChanged Members

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Null when nobody has subscribed, so raising is skipped.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, e);
            }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }


        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        #endregion

        #region Data Source

        /// <summary>
        /// Only "ItemToGo" gets a list: the runnable items of the project's WebApplication. Every
        /// other property name yields null.
        /// </summary>
        public virtual System.Collections.IList GetDataSource(PropertyInfo pProperty)
        {
            if (pProperty == null) { throw new ArgumentNullException("pProperty"); }
            if (pProperty.Name == "ItemToGo") return (Template.Project.ProjectTemplate as WebApplication).RunnableItems;
            return null;
        }

        #endregion

        #region Symbols

        [BooleanSymbol("IsExternalURL", "5ee7f5da-1a51-4f35-90fc-c060f28dc7e2", Label = "Calls an External Page (URL)", IsRequired = true)]
        public bool IsExternalURL
        {
            get
            {
                // A missing or empty stored value counts as false. Otherwise bool.Parse accepts
                // "True" or "False" in any case and throws FormatException on anything else.
                if (string.IsNullOrEmpty(_symbols["IsExternalURL"].Value)) { return false; }
                return bool.Parse(_symbols["IsExternalURL"].Value);
            }
            set
            {
                // value.ToString() gives "True" or "False", so assigning the current value leaves
                // the symbol alone and raises no event.
                if (_symbols["IsExternalURL"].Value != value.ToString())
                {
                    _symbols["IsExternalURL"].Value = value.ToString();
                    OnPropertyChanged("IsExternalURL");
                }
            }
        }

        [StringSymbol("ExternalURL", "", Label = "External URL", IsRequired = true, Help = "Enter the external URL.", ParentSymbol = "IsExternalURL")]
        public String ExternalURL
        {
            get
            {
                // Returns null while the external branch is off, and an empty string when it is on
                // but no URL has been stored.
                if (!IsExternalURL) return null;
                if (_symbols["ExternalURL"].Value == null) { return String.Empty; }
                return _symbols["ExternalURL"].Value;
            }
            set
            {
                // IsExternalURL must be set to true before ExternalURL can be assigned.
                if (!IsExternalURL) { throw new Exception("parentSymbol IsExternalURL not enabled, no setting allowed"); }
                if ((value != null) && (value.Length > Int32.MaxValue))
                    throw new ArgumentException(@"The value is greater than the maximum allowed size = 2147483647");
                // Plain string comparison, so assigning an equal value, or null over a stored
                // null, raises no event.
                if (_symbols["ExternalURL"].Value != value)
                {
                    _symbols["ExternalURL"].Value = value;
                    OnPropertyChanged("ExternalURL");
                }
            }
        }

        [LogicalSymbol("IsItemCall", "5ee7f5da-1a51-4f35-90fc-c060f28dc7e2", Label = "Is this a Project Item Navigation", IsRequired = true, Help = "TODO")]
        public bool? IsItemCall
        {
            get
            {
                // Derived only and has no setter: true when IsExternalURL is false, null
                // otherwise, never false. ItemToGo and Parameters test its HasValue as their
                // parent condition.
                if (!IsExternalURL) return true;
                return null;
            }
        }

        [EntitySymbol("ItemToGo", "", Label = "Go To Item", IsRequired = true, Help = "Select the Project Item to navigate to. Not all project items are shown since some of them are not navigatable (IRunnable).", ParentSymbol = "IsItemCall")]
        public BaseItem ItemToGo
        {
            get
            {
                if (!IsItemCall.HasValue) return null;
                // The stored value is a Guid string. new Guid throws FormatException if it is
                // malformed.
                if (string.IsNullOrEmpty(_symbols["ItemToGo"].Value)) { return null; }
                //Take into account that the value here is the item ID, and not the name
                return (Template.Project.ProjectTemplate as WebApplication).RunnableItems[new Guid(_symbols["ItemToGo"].Value)];
            }
            set
            {
                if (!IsItemCall.HasValue) { throw new Exception("parentSymbol IsItemCall not enabled, no setting allowed"); }
                // Stores value.ID as a string, so a null item throws NullReferenceException here.
                // Re-selecting the same item raises no event.
                if (_symbols["ItemToGo"].Value != value.ID.ToString())
                {
                    _symbols["ItemToGo"].Value = value.ID.ToString();
                    OnPropertyChanged("ItemToGo");
                }
            }
        }

        /// <summary>
        /// Same list that GetDataSource returns for "ItemToGo".
        /// </summary>
        public IList<BaseItem> ItemToGoDataSource
        {
            get
            {
                return (Template.Project.ProjectTemplate as WebApplication).RunnableItems;
            }
        }

        [StringSymbol("Parameters", "", Label = "Optional Parameters", Help = "You can use this option in case you want to pass specific parameters into the URL Query string.", ParentSymbol = "IsItemCall")]
        public string Parameters
        {

            get
            {
                // Same pattern as ExternalURL: null while the item branch is off, and an empty
                // string when nothing has been stored.
                if (!IsItemCall.HasValue) return null;
                if (_symbols["Parameters"].Value == null) { return String.Empty; }
                return _symbols["Parameters"].Value;
            }
            set
            {

                if (!IsItemCall.HasValue) { throw new Exception("parentSymbol IsItemCall not enabled, no setting allowed"); }
                if ((value != null) && (value.Length > Int32.MaxValue)) throw new ArgumentException(@"The value is greater than the maximum allowed size = 2147483647");
                if (_symbols["Parameters"].Value != value)
                {
                    _symbols["Parameters"].Value = value;
                    OnPropertyChanged("Parameters");
                }
            }
        }

        /// <summary>
        /// Parameters is the only symbol marked optional. Each of the five names must already exist
        /// in the collection. The method is virtual so subclasses can change these flags.
        /// </summary>
        public virtual void SetValueRequired()
        {
            this.GetSymbol("IsExternalURL").ValueRequired = true;
            this.GetSymbol("ExternalURL").ValueRequired = true;
            this.GetSymbol("IsItemCall").ValueRequired = true;
            this.GetSymbol("ItemToGo").ValueRequired = true;
            this.GetSymbol("Parameters").ValueRequired = false;
        }
        #endregion
    }


}
