using System;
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
    /// Symbol object for the form actions property template. The group ID matches
    /// GlobalFormActionsPropertyTemplateSymbols and the FormActionsLocationUI symbol.
    /// </summary>
    [SymbolDataObject()]
    [EldaLio.Framework.Templates.GroupAttribute("Form Actions", ID="22c6f760-e9cd-41d3-b707-224b7ab51a6e")]
    public class FormActionsPropertyTemplateSymbols : PropertyTemplateSymbols
    {
        /// <summary>
        /// The base result is passed through unchanged, including null.
        /// </summary>
        public override IList GetDataSource(PropertyInfo pProperty)
        {
            if (pProperty == null) { throw new ArgumentNullException("pProperty"); }

            IList _list = base.GetDataSource(pProperty);
            if (_list != null)
            {
                return _list;
            }
            return null;
        }

        #region ISymbolObject members

        /// <summary>
        /// Returns the Global Symbol Object to the Edit Symbol Dialog,
        /// at the moment that the Edit Symbol Dialog is saving the symbol values.
        /// By the symbol values the Symbol Usage class evaluates if 
        /// the Action can be Loaded
        /// </summary>
        private GlobalFormActionsPropertyTemplateSymbols _globalSymbols;

        public GlobalFormActionsPropertyTemplateSymbols GlobalSymbols
        {
            get { return _globalSymbols; }
            set { _globalSymbols = value; }
        }

        /// <summary>
        /// Return true when this class has Global Symbols 
        /// e.g. Bool FormActionsPropertyTemplateSymbols.HasGlobalInstance will return true
        /// when there's a GlobalFormActionsPropertyTemplateSymbols 
        /// </summary>
        public override bool HasGlobalInstance
        {
            get { return true; }
        }

        /// <summary>
        /// Needed only if class has Global Symbols. 
        /// e.g. this class FormActionsPropertyTemplateSymbols overrides this and returns
        /// the value FormActionsPropertyTemplateSymbols.GlobalInstanceType will return GlobalFormActionsPropertyTemplateSymbols
        /// </summary>
        public override Type GlobalInstanceType
        {
            get { return typeof(GlobalFormActionsPropertyTemplateSymbols); }
        }

        /// <summary>
        /// Used to set the GlobalSymbolPointer
        /// When designer will show the Symbol Usage, it will use this
        /// GlobalSymbolObject to populate the value of the symbols that are pointing and Global Symbols.
        /// </summary>
        /// <param name="pGlobalSymbolObject"></param>
        public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
            base.SetGlobalSymbol(pGlobalSymbolObject);
            // The argument must be a GlobalFormActionsPropertyTemplateSymbols, or the cast throws
            // InvalidCastException. A null argument passes the cast but fails on the next line.
            this._globalSymbols = (GlobalFormActionsPropertyTemplateSymbols)pGlobalSymbolObject;

            // Links the IsGlobal symbol to its global counterpart by name so it can take the
            // global value. This runs after the base has linked its own symbols.
            this.GetSymbol("FormActionsLocationUI").InheritanceStart(_globalSymbols.GetSymbol("FormActionsLocationUI"));

        }

        /// <summary>
        /// Evaluates Attribute based validation on all the symbols
        /// </summary>
        /// <returns></returns>
        public override ValidationResult Validate()
        {
            ValidationResult _validationResult = base.Validate();

            return _validationResult;
        }

        /// <summary>
        /// Sets a few Symbols as Required for the Template to work correctly.
        /// These are set to true at the Constructor
        /// </summary>
        public override void SetValueRequired()
        {
            base.SetValueRequired();
            // Matches IsRequired=true on the FormActionsLocationUI attribute.
            this.GetSymbol("FormActionsLocationUI").ValueRequired = true;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Set the Symbols collection for this Symbol Value Object
        /// </summary>
        /// <param name="pCollection"></param>
        public FormActionsPropertyTemplateSymbols()
        {

        }

        /// <summary>
        /// The base constructor gets the arguments before the null checks in this body run.
        /// </summary>
        public FormActionsPropertyTemplateSymbols(SymbolCollection pCollection, FormActionsPropertyTemplate pTemplate)
            : base(pCollection, pTemplate)
        {
            if (pCollection == null) { throw new ArgumentNullException("pCollection"); }
            if (pTemplate == null) { throw new ArgumentNullException("pTemplate"); }
            this._symbols = pCollection;
            this._template = pTemplate;
            // Back-link so the template reaches this object through SymbolsObject.
            pTemplate.SymbolsObject = this;

            // This lookup by symbol name needs _symbols, which is assigned just above.
            SetValueRequired();

            // HasGlobalInstance is always true, so the template must declare a SymbolObjectType.
            if (HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)
            {
                throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
            }
        }

        /// <summary>
        /// Points back to the Template, where the ISymbol object is saving the symbols
        /// </summary>
        public FormActionsPropertyTemplate Template
        {
            get { return (FormActionsPropertyTemplate)_template; }
        }
        #endregion

        #region Properties
        [EnumSymbol( "FormActionsLocationUI", "22c6f760-e9cd-41d3-b707-224b7ab51a6e"
            , Label = "UI Location for Actions"
           , IsRequired = true
           , IsGlobal = true
           , Help = "What should be the default location for the Form Actions"
		   , EnumType=typeof(FormActionsLocationUIEnum))]		
		public FormActionsPropertyTemplateSymbols.FormActionsLocationUIEnum FormActionsLocationUI
		{
			get 
			{
                // An empty or null stored value reads as Below.
                if (string.IsNullOrEmpty(_symbols["FormActionsLocationUI"].Value))
                {
                    return FormActionsPropertyTemplateSymbols.FormActionsLocationUIEnum.Below; 
                }
                // Enum.Parse is case-sensitive here and also accepts numeric text: "0" gives Above
                // and "1" gives Below. An unknown name throws ArgumentException.
                return (FormActionsPropertyTemplateSymbols.FormActionsLocationUIEnum) Enum.Parse(typeof(FormActionsPropertyTemplateSymbols.FormActionsLocationUIEnum),_symbols["FormActionsLocationUI"].Value); 
			}
			set
			{
				// Values are stored as the member name, "Above" or "Below". For an undefined value
				// such as (FormActionsLocationUIEnum)5, GetName returns null. That clears the
				// stored text, and the getter then falls back to Below.
				if (_symbols["FormActionsLocationUI"].Value != Enum.GetName(typeof(FormActionsPropertyTemplateSymbols.FormActionsLocationUIEnum), value))
				{
					_symbols["FormActionsLocationUI"].Value = Enum.GetName(typeof(FormActionsPropertyTemplateSymbols.FormActionsLocationUIEnum), value);
					OnPropertyChanged("FormActionsLocationUI");
				}
			}
		}
		#endregion

        #region Enumerations

        /// <summary>
        /// This enum is a separate type from the one in GlobalFormActionsPropertyTemplateSymbols.
        /// The two are tied only by the stored names, so member names must stay identical in both,
        /// and renaming a member breaks parsing of saved values.
        /// </summary>
        public enum FormActionsLocationUIEnum
        {
			Above,
			Below
        }
        #endregion
    }
}
