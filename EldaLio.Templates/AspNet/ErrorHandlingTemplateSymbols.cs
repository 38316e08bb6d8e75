/*
 * Exposes the error-handling template's options as typed properties over a SymbolCollection. Each
 * property reads and writes a symbol's string Value by name, and raises PropertyChanged only when
 * a written value differs. The two-argument constructor stores the collection and template,
 * registers this object as the template's SymbolsObject, then marks the activation symbol as not
 * required. Validation of a single value is delegated to the property's SymbolAttribute.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using EldaLio.Framework;
using EldaLio.Framework.Xml;
using static EldaLio.Framework.Utils;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet {
	/// <summary>
	/// The same GUID appears as the second argument of the symbol attribute on
	/// ErrorHandlingIsActive below.
	/// </summary>
	[GroupAttribute("General", ID = "6f83b3c7-e3c0-4290-9930-d1f311a67da6")]
	[SymbolDataObject]
	public class ErrorHandlingTemplateSymbols : ISymbolObject{
        #region --------------- FIELDS ----------------
        /// <summary>
        /// Only the two-argument constructor assigns this; every lookup by symbol name goes through
        /// it.
        /// </summary>
        protected SymbolCollection _symbols;
		protected PropertyChangedEventHandler _propertyChanged;
		protected ErrorHandlingTemplate _template;
		#endregion

		#region --------------- GLOBAL INSTANCE ----------------
		/// <summary>
		/// HasGlobalInstance is false here, so the global-instance check in the constructor only
		/// applies to subclasses that override it.
		/// </summary>
		public virtual bool		HasGlobalInstance{ get { return false; }}
		public virtual Type		GlobalInstanceType{ get { return null; }}
		#endregion

		#region --------------- SYMBOL INFORMATION REQUIRED BY ISymbolObject -----------
		public bool IsEnabled(string pSymbolName){return GetSymbol(pSymbolName).Enabled;}
		public Symbol GetSymbol(string pSymbolName){ return _symbols[pSymbolName];}
		public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject){}		
		#endregion
		
		#region --------------- VALIDATION METHODS -------------
		//Validate just a symbol.
		public Errors Validate(PropertyInfo pProperty, object pValue) {
			if(pProperty == null) throw new ArgumentNullException("pProperty");
			// The rules come from the first SymbolAttribute on the property, inherited ones
			// included; that attribute, not this object, produces the errors.
			SymbolAttribute[] lAttributes = (SymbolAttribute[])pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
			SymbolAttribute lAttribute = lAttributes[0];
			Errors lErrors = lAttribute.Validate(pValue);								
			return lErrors;
		}
		//Validates all symbols
		public virtual ValidationResult Validate(){return new ValidationResult();}
		#endregion

		#region ------------------- DATASOURCE METHODS ---------------
		public virtual IList GetDataSource(PropertyInfo pProperty) {
			if(pProperty == null) throw new ArgumentNullException("pProperty");
			return null;
		}
		#endregion

		#region ------------------- ON-PROPERTY CHANGE ------
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) { 
			// The event is raised only when at least one handler is attached.
			if (_propertyChanged != null) { 
				_propertyChanged(this, e); 
			}
		} 
		protected virtual void OnPropertyChanged(string propertyName) { 
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName)); 
		}
		public event PropertyChangedEventHandler PropertyChanged { 
			add { _propertyChanged+=value;} remove { _propertyChanged-=value;}
		}

		#endregion
		#region ----------------------------------
		public virtual void SetValueRequired(){ 
			// Runs from the constructor after _symbols is assigned, which GetSymbol needs.
			this.GetSymbol("ErrorHandlingIsActive").ValueRequired = false;
		}


		#endregion

        #region ------------ CONSTRUCTORS -----------
        public ErrorHandlingTemplateSymbols() { }
        public ErrorHandlingTemplateSymbols(SymbolCollection pCollection, ErrorHandlingTemplate pTemplate) {
            if (pCollection == null) throw new ArgumentNullException("pCollection");
            if (pTemplate == null) throw new ArgumentNullException("pTemplate");
            this._symbols = pCollection;
            this._template = pTemplate;
            // Registration with the template happens before SetValueRequired and the global check,
            // so the template already holds this object even if the constructor then throws.
            pTemplate.SymbolsObject = this;
            SetValueRequired();
            if (HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)
                throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
        }
        #endregion


        public ErrorHandlingTemplate Template {get {return this._template;}}
        #region ------------------ VARIABLE symbol Properties ------------------
        /// <summary>
        /// Activate Error Handling
        /// </summary>
		[BooleanSymbolAttribute("ErrorHandlingIsActive", "6f83b3c7-e3c0-4290-9930-d1f311a67da6", Label = "Activate Error Handling", 
			Help = "This option allows you to enable/disable the Errorhandling Template.")]
        public bool? ErrorHandlingIsActive {
            get {
				// A null or empty stored value reads as true, so error handling defaults to
				// active; otherwise the string is parsed, e.g. "False" gives false.
				if(string.IsNullOrEmpty(this._symbols["ErrorHandlingIsActive"].Value)) return new Nullable<bool>(true);
                return new Nullable<bool>(Boolean.Parse(this._symbols["ErrorHandlingIsActive"].Value));
            }
            set {
                // Compares the string forms, so assigning the current value raises no event; e.g.
                // true is stored as "True". A null value throws InvalidOperationException at
                // value.Value.
                if (this._symbols["ErrorHandlingIsActive"].Value != value.Value.ToString()) {
                    this._symbols["ErrorHandlingIsActive"].Value = value.Value.ToString();
                    OnPropertyChanged("ErrorHandlingIsActive");
                }
            }
        }
        #endregion
	}
}
