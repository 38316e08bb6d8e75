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
    /// Holds the shared value that FormActionsPropertyTemplateSymbols links to by symbol name. It
    /// uses the same group ID as the local class.
    /// </summary>
    [SymbolDataObject()]
    [EldaLio.Framework.Templates.GroupAttribute("Form Actions", ID="22c6f760-e9cd-41d3-b707-224b7ab51a6e")]
    public class GlobalFormActionsPropertyTemplateSymbols : GlobalPropertyTemplateSymbols
    {
        #region ISymbolObject members

        /// <summary>
        /// Global symbols offer no list of possible values
        /// </summary>
        /// <param name="pProperty"></param>
        /// <returns></returns>
        public override IList GetDataSource(PropertyInfo pProperty)
        {
            // Null gives ArgumentNullException. Every other call gives NotSupportedException.
            if (pProperty == null) { throw new ArgumentNullException("pProperty"); }
            
            throw new NotSupportedException();
        }

        /// <summary>
        /// Used to set the GlobalSymbolPointer
        /// When designer will show the Symbol Usage, it will use this
        /// GlobalSymbolObject to populate the value of the symbols that are pointing and Global Symbols.
        /// </summary>
        /// <param name="pGlobalSymbolObject"></param>
        public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
            // Only the base runs. This object is the link target and creates no links itself.
            base.SetGlobalSymbol(pGlobalSymbolObject);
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
        public GlobalFormActionsPropertyTemplateSymbols()
        {

        }
        
        /// <summary>
        /// No template argument, so there is no back-link or SymbolObjectType check here.
        /// </summary>
        public GlobalFormActionsPropertyTemplateSymbols(SymbolCollection pCollection) : base(pCollection)
        {
            if (pCollection == null) { throw new ArgumentNullException("pCollection"); }
            this._symbols = pCollection;
        }
        #endregion

        #region Properties
        /// <summary>
        /// No IsGlobal on this attribute: this object is the source the local symbol inherits from.
        /// </summary>
        [EnumSymbol( "FormActionsLocationUI", "22c6f760-e9cd-41d3-b707-224b7ab51a6e"
            , Label = "UI Location for Actions"
           , IsRequired = true
           , Help = "What should be the default location for the Form Actions"
		   , EnumType=typeof(FormActionsLocationUIEnum))]		
		public GlobalFormActionsPropertyTemplateSymbols.FormActionsLocationUIEnum FormActionsLocationUI
		{
			get 
			{
                // Same default as the local getter: empty or null reads as Below.
                if (string.IsNullOrEmpty(_symbols["FormActionsLocationUI"].Value))
                {
                    return GlobalFormActionsPropertyTemplateSymbols.FormActionsLocationUIEnum.Below; 
                }
                // Case-sensitive name match. Numeric text such as "1" also parses, and an unknown
                // name throws ArgumentException.
                return (GlobalFormActionsPropertyTemplateSymbols.FormActionsLocationUIEnum) Enum.Parse(typeof(GlobalFormActionsPropertyTemplateSymbols.FormActionsLocationUIEnum),_symbols["FormActionsLocationUI"].Value); 
			}
			set
			{
				// Stores the member name. An undefined value gives null, which clears the stored
				// text so the getter returns Below.
				if (_symbols["FormActionsLocationUI"].Value != Enum.GetName(typeof(GlobalFormActionsPropertyTemplateSymbols.FormActionsLocationUIEnum), value))
				{
					_symbols["FormActionsLocationUI"].Value = Enum.GetName(typeof(GlobalFormActionsPropertyTemplateSymbols.FormActionsLocationUIEnum), value);
					OnPropertyChanged("FormActionsLocationUI");
				}
			}
		}
		#endregion

        #region Enumerations

        /// <summary>
        /// A separate type from the local enum of the same name. Saved values match across the two
        /// only because member names are identical.
        /// </summary>
        public enum FormActionsLocationUIEnum
        {
			Above,
			Below
        }
        #endregion
    }
}
