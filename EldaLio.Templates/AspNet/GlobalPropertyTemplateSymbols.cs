/*
 * Exposes template symbols of a global property as typed, bindable properties over a
 * SymbolCollection, whose entries hold string values keyed by symbol name. Each typed property
 * converts the text on read, writes the string form, and raises PropertyChanged only when the
 * stored text changes. Validation of a single value is delegated to the SymbolAttribute on the
 * property. Whole-object validation, data sources and global symbols are left as overridable
 * defaults.
 */
using System;
using System.Collections.Generic;
using EldaLio.Framework.Generic;
using System.Reflection;
using EldaLio.Framework.Templates;
using System.ComponentModel;

namespace EldaLio.Templates.AspNet
{
    /// <summary>
    /// GenItemStyle refers to the Basic Properties group by its ID; no property in this class uses
    /// the Sorting Options ID.
    /// </summary>
    [Group("Basic Properties", ID = "e8f202cc-3767-4d4b-bb1a-323b69ee7697")]
    [Group("Sorting Options", ID = "e878260d-5a98-4ea3-a730-1f6e707672f2")]
    [SymbolDataObject]
    public class GlobalPropertyTemplateSymbols : ISymbolObject, INotifyPropertyChanged, IValidatable
    {
        /// <summary>
        /// Backing store for every symbol. Only the collection constructor sets it, so after the
        /// parameterless constructor any member that reads a symbol throws NullReferenceException.
        /// </summary>
        protected SymbolCollection _symbols;
        protected PropertyChangedEventHandler _propertyChanged;


        [BooleanSymbol("GenItemStyle", "e8f202cc-3767-4d4b-bb1a-323b69ee7697",
            Label = "Generate Item Style", IsRequired = true,
            Help = "Should an ItemStyle be generated? By default is on and it allows to control the allignment, etc.")]
        public bool GenItemStyle
        {
            // Empty or missing text means true. Other text goes through bool.Parse, which accepts
            // True or False in any case and throws FormatException otherwise.
            get
            {
                if (string.IsNullOrEmpty(_symbols["GenItemStyle"].Value))
                {
                    return true;
                }
                return bool.Parse(_symbols["GenItemStyle"].Value);
            }
            set
            {
                // Compares the stored text with value.ToString() (True or False), so assigning the
                // current value again raises no event.
                if (_symbols["GenItemStyle"].Value != value.ToString())
                {
                    _symbols["GenItemStyle"].Value = value.ToString();
                    OnPropertyChanged("GenItemStyle");
                }
            }
        }

        public virtual bool HasGlobalInstance
        {
            get { return false; }
        }

        public virtual Type GlobalInstanceType
        {
            get { return null; }
        }

        public bool IsEnabled(string pSymbolName)
        {                        
            return GetSymbol(pSymbolName).Enabled;
        }

        public EldaLio.Framework.Templates.Symbol GetSymbol(string pSymbolName)
        {            
            return _symbols[pSymbolName];
        }

        public virtual void SetGlobalSymbol(EldaLio.Framework.Templates.ISymbolObject pGlobalSymbolObject)
        {
            //Do nothing in this case
            return;
        }

        /// <summary>
        /// Uses the first SymbolAttribute on the property, inherited ones included; a property with
        /// none makes attributes[0] throw IndexOutOfRangeException.
        /// </summary>
        public Errors Validate(PropertyInfo pProperty, object pValue)
        {            
            if (pProperty == null)
            {
                throw new ArgumentNullException("pProperty");
            }

            SymbolAttribute[] attributes = (SymbolAttribute[])pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
            SymbolAttribute item = attributes[0];            
            Errors retValue = item.Validate(pValue);
            return retValue;
        }

        public virtual EldaLio.Framework.Generic.ValidationResult Validate()
        {
            ValidationResult result = new ValidationResult();            
            return result;
        }

        /// <summary>
        /// A null property throws ArgumentNullException; every other call throws
        /// NotSupportedException, so no list is ever returned.
        /// </summary>
        public virtual System.Collections.IList GetDataSource(PropertyInfo pProperty)
        {
            if (pProperty == null)
            {
                throw new ArgumentNullException("pProperty");
            }
            throw new NotSupportedException();            
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, e);
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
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

        /// <summary>
        /// Marks which symbols need a value; of these names only GenItemStyle has a property in
        /// this class.
        /// </summary>
        public virtual void SetValueRequired()
        {
            GetSymbol("IsIncludedInGeneration").ValueRequired = true;
            GetSymbol("Title").ValueRequired = false;
            GetSymbol("IsEditable").ValueRequired = true;
            GetSymbol("GenItemStyle").ValueRequired = true;
            GetSymbol("StyleHorizontalAllign").ValueRequired = true;
            GetSymbol("StyleVerticalAllign").ValueRequired = true;
            GetSymbol("Wrap").ValueRequired = true;
            GetSymbol("IsCollectionDataSource").ValueRequired = true;
            GetSymbol("IsSortable").ValueRequired = true;
            GetSymbol("SortingExpression").ValueRequired = false;
            GetSymbol("SortDirection").ValueRequired = true;
            GetSymbol("UseDescendingForDateTimes").ValueRequired = true;
        }

        public GlobalPropertyTemplateSymbols()
        { }


        public GlobalPropertyTemplateSymbols(SymbolCollection pCollection)
        {
            if (pCollection == null)
            {
                throw new ArgumentNullException("pCollection");
            }
            _symbols = pCollection;
        }        
    }
}
