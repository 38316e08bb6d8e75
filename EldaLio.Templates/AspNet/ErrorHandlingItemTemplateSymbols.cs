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
    [EldaLio.Framework.Templates.GroupAttribute("General", ID = "efc81ac2-a35e-474d-b7a8-b76855082d7f")]
    [SymbolDataObjectAttribute()]
    public class ErrorHandlingItemTemplateSymbols : ISymbolObject, INotifyPropertyChanged, IValidatable
    {
        protected SymbolCollection _symbols = null;
        protected PropertyChangedEventHandler _propertyChanged;
        protected ErrorHandlingItemTemplate _template;

        #region Properties
        [BooleanSymbol( "ErrorHandlingIsActive", "efc81ac2-a35e-474d-b7a8-b76855082d7f"
			, Label="Activate Error Handling"
			, Help="This option allows you to enable/disable the Errorhandling Web config Setting"
					)]		
		public bool? ErrorHandlingIsActive
		{
			get 
			{
                if (String.IsNullOrEmpty(_symbols["ErrorHandlingIsActive"].Value))
                {
                    return true;
                }
                return bool.Parse(_symbols["ErrorHandlingIsActive"].Value); 
			}
			set
			{
				if (_symbols["ErrorHandlingIsActive"].Value != (value.HasValue ? value.Value.ToString() : string.Empty))
				{
					_symbols["ErrorHandlingIsActive"].Value = value.HasValue ? value.Value.ToString() : string.Empty;
					OnPropertyChanged("ErrorHandlingIsActive");
				}
			}
		}
		#endregion

        #region ISymbolObject members
        public virtual bool HasGlobalInstance
        {
            get { return false; }
        }

        public virtual Type GlobalInstanceType
        {
            get { return null; }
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
            return;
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

            return null;
       }
        #endregion

        #region INotifyPropertyChange Members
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
        #endregion

        /// <summary>
        /// Sets whether Symbols are Required for the Template to work correctly.
        /// These are set at the Constructor
        /// </summary>
        public virtual void SetValueRequired()
        {
			GetSymbol("ErrorHandlingIsActive").ValueRequired = false;

        }


        #region Constructor
        /// <summary>
        /// Set the Symbols collection for this Symbol Value Object
        /// </summary>
        /// <param name="pCollection"></param>
        public ErrorHandlingItemTemplateSymbols()
        {

        }
        public ErrorHandlingItemTemplateSymbols(SymbolCollection pCollection, ErrorHandlingItemTemplate pTemplate)
        {
            if (pCollection == null) { throw new ArgumentNullException("pCollection"); }
            if (pTemplate == null) { throw new ArgumentNullException("pTemplate"); }
            _symbols = pCollection;
            _template = pTemplate;
            pTemplate.SymbolsObject = this;

            SetValueRequired();

            if (HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)
            {
                throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
            }
        }

        /// <summary>
        /// Points back to the Template, where the ISymbol object is saving the symbols
        /// </summary>
        public ErrorHandlingItemTemplate Template
        {
            get { return _template; }
        }

        #endregion
    }
}
