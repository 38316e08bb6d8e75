/*
 * Holds the options of the Log4Net item template as bindable properties over a SymbolCollection of
 * string values; here that is one switch turning the template on or off. The constructor links
 * this object and its template both ways and marks which symbols need values. Reads convert the
 * stored text, and writes store text and raise PropertyChanged on change. Validation of one value
 * goes through the property's SymbolAttribute, and global-instance support stays off unless a
 * subclass overrides it.
 */
using System;
using System.Collections.Generic;
using EldaLio.Framework;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Xml;
using System.Xml.Serialization;
using System.Collections;
using EldaLio.Framework.Generic;
using System.Reflection;
using EldaLio.Framework.SecurityProviders;
using System.ComponentModel;

namespace EldaLio.Templates.AspNet
{
    [Group("Options", ID = "3cc15e76-cfdd-4bdf-abe0-99961a298048")]
    [SymbolDataObject]
    public class Log4NetItemTemplateSymbols : ISymbolObject,INotifyPropertyChanged,IValidatable
    {
        /// <summary>
        /// Set only by the two-argument constructor; the parameterless one leaves this field and
        /// _template null.
        /// </summary>
        protected SymbolCollection _symbols;
        protected PropertyChangedEventHandler _propertyChanged;
        protected Log4NetItemTemplate _template;
                
        [BooleanSymbol("Log4NetIsActive", "3cc15e76-cfdd-4bdf-abe0-99961a298048", 
            Label = "Activate Log4Net Logging",             
            Help = "This option allows you to enable/disable the Log4Net Template.")]
        public bool? Log4NetIsActive
        {
            // Never returns null: empty text reads as true, and other text goes through
            // bool.Parse, which throws FormatException on anything but true or false.
            get 
            {
                if (string.IsNullOrEmpty(_symbols["Log4NetIsActive"].Value))
                {
                    return true;
                }
                return bool.Parse(_symbols["Log4NetIsActive"].Value);               
            }
            // Null is stored as empty text, so assigning null reads back as true; the event fires
            // only when the stored text changes.
            set
            {
                if (_symbols["Log4NetIsActive"].Value != (value.HasValue ? value.Value.ToString() : string.Empty) )
                {
                    _symbols["Log4NetIsActive"].Value = value.HasValue ? value.Value.ToString() : string.Empty;
                    OnPropertyChanged("Log4NetIsActive");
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
        /// Returns null after the argument check, so callers get no list for any property.
        /// </summary>
        public virtual System.Collections.IList GetDataSource(PropertyInfo pProperty)
        {
            if (pProperty == null)
            {
                throw new ArgumentNullException("pProperty");
            }
            return null;
        }

        protected virtual void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, e);
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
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
        /// Log4NetIsActive may stay empty, which the getter reads as true.
        /// </summary>
        public virtual void SetValueRequired()
        {
            GetSymbol("Log4NetIsActive").ValueRequired = false;
        }

        public Log4NetItemTemplateSymbols()
        { }

        /// <summary>
        /// Order matters here. _symbols is set before SetValueRequired reads it, and the template
        /// receives this object as its SymbolsObject before any check runs. SetValueRequired and
        /// HasGlobalInstance are virtual, so a subclass override runs here before the subclass
        /// constructor body.
        /// </summary>
        public Log4NetItemTemplateSymbols( SymbolCollection pCollection, Log4NetItemTemplate pTemplate)
        {
            if ( pCollection == null )
            {
                throw new ArgumentNullException("pCollection");
            }

            if (pTemplate == null)
            {
                throw new ArgumentNullException("pTemplate");
            }

            _symbols = pCollection;
            _template = pTemplate;
            pTemplate.SymbolsObject = this;
            this.SetValueRequired();

            // False in this class, so the check runs only when a subclass reports a global
            // instance; it then requires the template info to name a symbol object type.
            if (this.HasGlobalInstance)
            {
                if (pTemplate.TplInfo.SymbolObjectType == null)
                {
                    throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
                }
            }            
        }

        public Log4NetItemTemplate Template
        {
            get { return _template; }
        }
    }
}
