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
    /// Holds the shared value that ErrorHandlingPageTemplateSymbols links to through
    /// InheritanceStart. It uses the same group ID as the local class.
    /// </summary>
    [SymbolDataObject()]
    [EldaLio.Framework.Templates.GroupAttribute("UI", ID = "3dde9722-f775-4306-82ef-6412fa40ceec")]
    public class GlobalErrorHandlingPageTemplateSymbols : GlobalBasePageTemplateSymbols
    {
        #region ISymbolObject members

        /// <summary>
        /// Global symbols offer no list of possible values
        /// </summary>
        /// <param name="pProperty"></param>
        /// <returns></returns>
        public override IList GetDataSource(PropertyInfo pProperty)
        {
            // A null argument gives ArgumentNullException. Any other argument gives
            // NotSupportedException, so callers must not ask this object for a value list.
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
            // Creates no links of its own, because this object is the source that local symbols
            // point to.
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
            // Same required flag as the local class, matching IsRequired=true on the attribute.
            this.GetSymbol("ChangeNewLinesIntoBreaks").ValueRequired = true;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Set the Symbols collection for this Symbol Value Object
        /// </summary>
        /// <param name="pCollection"></param>
        public GlobalErrorHandlingPageTemplateSymbols()
        {

        }

        /// <summary>
        /// No template is taken, so there is no SymbolsObject back-link and no SymbolObjectType
        /// check as in the local class.
        /// </summary>
        public GlobalErrorHandlingPageTemplateSymbols(SymbolCollection pCollection) : base(pCollection)
        {
            if (pCollection == null) { throw new ArgumentNullException("pCollection"); }
            this._symbols = pCollection;
        }
        #endregion

        #region Properties
        /// <summary>
        /// No IsGlobal on this attribute: this is the global source that the local
        /// ChangeNewLinesIntoBreaks is linked to.
        /// </summary>
        [BooleanSymbol( "ChangeNewLinesIntoBreaks", "3dde9722-f775-4306-82ef-6412fa40ceec"
			, Label="Replace NewLine with HTML Breaks?"
			, IsRequired=true
			, Help="The Error message gets read from a Log file. This log file contains Line Breaks (new lines) which don't look very nice in HTML."
					)]
		public bool ChangeNewLinesIntoBreaks
		{
			get
			{
                // Same default of true as the local getter, so an unset value reads the same on
                // either side.
                if (String.IsNullOrEmpty(_symbols["ChangeNewLinesIntoBreaks"].Value))
                {
                    return true;
                }
                // Throws FormatException on text other than "True" or "False" in any case.
                return bool.Parse(_symbols["ChangeNewLinesIntoBreaks"].Value);
			}
			set
			{
				if (_symbols["ChangeNewLinesIntoBreaks"].Value != value.ToString())
				{
					_symbols["ChangeNewLinesIntoBreaks"].Value = value.ToString();
					OnPropertyChanged("ChangeNewLinesIntoBreaks");
				}
			}
		}
		#endregion

    }
}
