using System;
using System.ComponentModel;
using System.Reflection;
using System.Collections;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.Schema;
//From Framework - Generator
using EldaLio.Framework.Generator;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
    /// <summary>
    /// Implements ISymbolObject directly rather than through a base symbols class, so it carries
    /// its own symbol lookup, change event and validation.
    /// </summary>
    [SymbolDataObject()]
    [EldaLio.Framework.Templates.GroupAttribute("Basic Options", ID="ae92b193-2099-416f-8895-d2a4ece36061")]
    public class ValidationTemplateSymbols : ISymbolObject, INotifyPropertyChanged, IValidatable
    {
        protected SymbolCollection _symbols = null;
        protected PropertyChangedEventHandler _propertyChanged;
        protected ValidationTemplate _template;

        #region Properties
        /// <summary>
        /// IsGlobal=true, so SetGlobalSymbol links this symbol to the global symbol of the same
        /// name.
        /// </summary>
        [BooleanSymbol( "GenValidationSummary", "ae92b193-2099-416f-8895-d2a4ece36061", Label="Use Validation Summary", IsRequired=true, IsGlobal=true, Help="TODO : WRITE HELP")]		
		public bool GenValidationSummary
		{
			get 
			{
                // An empty or null stored value reads as true.
                if (String.IsNullOrEmpty(_symbols["GenValidationSummary"].Value))
                {
                    return true;
                }
                // Throws FormatException on text other than "True" or "False" in any case.
                return bool.Parse(_symbols["GenValidationSummary"].Value); 
			}
			set
			{
				// Compared as text. A stored "true" differs from "True", so it is rewritten and
				// the event is raised.
				if (_symbols["GenValidationSummary"].Value != value.ToString())
				{
					_symbols["GenValidationSummary"].Value = value.ToString();
					OnPropertyChanged("GenValidationSummary");
				}
			}
		}
		#endregion

        #region ISymbolObject members
        /// <summary>
        /// Returns the Global Symbol Object to the Edit Symbol Dialog,
        /// at the moment that the Edit Symbol Dialog is saving the symbol values.
        /// By the symbol values the Symbol Usage class evaluates if 
        /// the Action can be Loaded
        /// </summary>
        private GlobalValidationTemplateSymbols _globalSymbols;

        public GlobalValidationTemplateSymbols GlobalSymbols
        {
            get { return _globalSymbols; }
            set { _globalSymbols = value; }
        }

        /// <summary>
        /// Always true here. The constructor therefore requires the template to declare a
        /// SymbolObjectType unless a subclass overrides this.
        /// </summary>
        public virtual bool HasGlobalInstance
        {
            get { return true; }
        }
        public virtual Type GlobalInstanceType
        {
            get { return typeof(GlobalValidationTemplateSymbols); }
        }

        /// <summary>
        /// Uses the Symbol.Enabled property on the symbol to evaluate whether or not it is Enabled 
        /// Used by the template that's showing the symbol to decide whether or not to show a given symbol
        /// </summary>
        /// <param name="pSymbolName"></param>
        /// <returns></returns>
        public bool IsEnabled(string pSymbolName)
        {
            return GetSymbol(pSymbolName).Enabled;
        }

        /// <summary>
        /// Exposes a Symbol from the Symbols collection
        /// </summary>
        /// <param name="pSymbolName"></param>
        /// <returns></returns>
        public Symbol GetSymbol(string pSymbolName)
        {
            return _symbols[pSymbolName];
        }

        /// <summary>
        /// Used to set the GlobalSymbolPointer
        /// When designer will show the Symbol Usage, it will use this
        /// GlobalSymbolObject to populate the value of the symbols that are pointing and Global Symbols.
        /// </summary>
        /// <param name="pGlobalSymbolObject"></param>
        public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
            // There is no base to call. The argument must be a GlobalValidationTemplateSymbols, or
            // the cast throws InvalidCastException, and null fails on the next line.
            this._globalSymbols = (GlobalValidationTemplateSymbols)pGlobalSymbolObject;
            this.GetSymbol("GenValidationSummary").InheritanceStart(_globalSymbols.GetSymbol("GenValidationSummary"));

        }

        #endregion

        #region Interface: IValidatable
        /// <summary>
        /// To Validate a property name and its value based on this symbols objects
        /// attribute based validation
        /// </summary>
        /// <param name="pProperty"></param>
        /// <param name="pValue"></param>
        /// <returns></returns>
        public Errors Validate(PropertyInfo pProperty, object pValue)
        {
            if (pProperty == null) { throw new ArgumentNullException("pProperty"); }

            // pProperty must carry a SymbolAttribute. Without one the array is empty and indexing
            // it throws IndexOutOfRangeException. With several, only the first is used.
            Attribute[] attributes = (Attribute[])pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
            SymbolAttribute symbolAttribute = (SymbolAttribute)attributes[0];
            Errors _errors = symbolAttribute.Validate(pValue);

            return _errors;

        }

        /// <summary>
        /// Evaluates Attribute based validation on all the symbols
        /// </summary>
        /// <returns></returns>
        public virtual ValidationResult Validate()
        {
            // Returns a new ValidationResult with nothing added. Subclasses that call
            // base.Validate() start from this empty result.
            ValidationResult _validationResult = new ValidationResult();
          
           return _validationResult;   
        }

        /// <summary>
        /// Returns the List of possible values that could be shown against this Symbol by 
        /// the Symbol Usage, in the UI with Symbols 
        /// </summary>
        /// <param name="pProperty"></param>
        /// <returns></returns>
        public virtual IList GetDataSource(PropertyInfo pProperty)
        {
            if (pProperty == null) { throw new ArgumentNullException("pProperty"); }

            // Null means this symbol object offers no list of possible values.
            return null;
       }
        #endregion

        #region INotifyPropertyChange Members
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The field stays null until a handler subscribes, and raising is skipped while it is
            // null.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, e);
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The accessors write to the protected field, which lets derived classes raise the event
        /// through OnPropertyChanged.
        /// </summary>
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

        /// <summary>
        /// Sets a few Symbols as Required for the Template to work correctly.
        /// These are set to true at the Constructor
        /// </summary>
        public virtual void SetValueRequired()
        {
			// Matches IsRequired=true on the GenValidationSummary attribute.
			GetSymbol("GenValidationSummary").ValueRequired = true;

        }


        #region Constructor
        /// <summary>
        /// Set the Symbols collection for this Symbol Value Object
        /// </summary>
        /// <param name="pCollection"></param>
        public ValidationTemplateSymbols()
        {

        }
        public ValidationTemplateSymbols(SymbolCollection pCollection, ValidationTemplate pTemplate)
        {
            if (pCollection == null) { throw new ArgumentNullException("pCollection"); }
            if (pTemplate == null) { throw new ArgumentNullException("pTemplate"); }
            // Both fields are set before the virtual SetValueRequired call, so overrides in
            // derived classes see them.
            _symbols = pCollection;
            _template = pTemplate;
            // Back-link so the template reaches this object through SymbolsObject.
            pTemplate.SymbolsObject = this;

            SetValueRequired();

            // Throws when the template declares no SymbolObjectType, because this class always
            // reports a global instance unless a subclass overrides it.
            if (HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)
            {
                throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
            }
        }

        /// <summary>
        /// Points back to the Template, where the ISymbol object is saving the symbols
        /// </summary>
        public ValidationTemplate Template
        {
            get { return _template; }
        }
        #endregion
    }
}
