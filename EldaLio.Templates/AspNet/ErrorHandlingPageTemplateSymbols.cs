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
    /// Symbol object for the error handling page template. The group ID matches the one on
    /// GlobalErrorHandlingPageTemplateSymbols and on the ChangeNewLinesIntoBreaks symbol, so the
    /// local and global symbols sit in the same group.
    /// </summary>
    [EldaLio.Framework.Templates.GroupAttribute("UI", ID = "3dde9722-f775-4306-82ef-6412fa40ceec")]
    [SymbolDataObject()]
    public class ErrorHandlingPageTemplateSymbols : BasePageTemplateSymbols
    {
        /// <summary>
        /// Whatever list the base class returns is passed through, null included. This class adds
        /// no value list of its own.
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
        private GlobalErrorHandlingPageTemplateSymbols _globalSymbols;

        public GlobalErrorHandlingPageTemplateSymbols GlobalSymbols
        {
            get { return _globalSymbols; }
            set { _globalSymbols = value; }
        }

        /// <summary>
        /// Return true when this class has Global Symbols 
        /// e.g. Bool ErrorHandlingPageTemplateSymbols.HasGlobalInstance will return true
        /// when there's a GlobalErrorHandlingPageTemplateSymbols 
        /// </summary>
        public override bool HasGlobalInstance
        {
            get { return true; }
        }

        /// <summary>
        /// Needed only if class has Global Symbols. 
        /// e.g. this class ErrorHandlingPageTemplateSymbols overrides this and returns
        /// the value ErrorHandlingPageTemplateSymbols.GlobalInstanceType will return GlobalErrorHandlingPageTemplateSymbols
        /// </summary>
        public override Type GlobalInstanceType
        {
            get { return typeof(GlobalErrorHandlingPageTemplateSymbols); }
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
            // The argument must be a GlobalErrorHandlingPageTemplateSymbols. Any other type fails
            // this cast with InvalidCastException. Null gets past the cast but fails on the next
            // line.
            this._globalSymbols = (GlobalErrorHandlingPageTemplateSymbols)pGlobalSymbolObject;

            // Links the local symbol to the global symbol of the same name so it can inherit the
            // global value. Only symbols marked IsGlobal are linked here, and the base call above
            // links the base class's own symbols first.
            this.GetSymbol("ChangeNewLinesIntoBreaks").InheritanceStart(_globalSymbols.GetSymbol("ChangeNewLinesIntoBreaks"));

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
            // Keeps the required flag in line with IsRequired=true on the ChangeNewLinesIntoBreaks
            // attribute.
            this.GetSymbol("ChangeNewLinesIntoBreaks").ValueRequired = true;
       }
        #endregion

        #region Constructor
        /// <summary>
        /// Set the Symbols collection for this Symbol Value Object
        /// </summary>
        /// <param name="pCollection"></param>
        public ErrorHandlingPageTemplateSymbols()
        {

        }
        
        /// <summary>
        /// The base constructor runs before this body, so it receives the arguments before the null
        /// checks below run.
        /// </summary>
        public ErrorHandlingPageTemplateSymbols(SymbolCollection pCollection, ErrorHandlingPageTemplate pTemplate) : base(pCollection, (BasePageTemplate)pTemplate)
        {
            if (pCollection == null) { throw new ArgumentNullException("pCollection"); }
            if (pTemplate == null) { throw new ArgumentNullException("pTemplate"); }
            this._symbols = pCollection;
            this._template = pTemplate;
            // Back-link from the template to this object, so the template reaches its symbols
            // through SymbolsObject.
            pTemplate.SymbolsObject = this;

            // This virtual call looks up symbols by name, so it has to come after _symbols is set.
            SetValueRequired();

            // HasGlobalInstance is always true here, so the template's attribute must name a
            // SymbolObjectType.
            if (HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)
            {
                throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
            }
        }

        /// <summary>
        /// Points back to the Template, where the ISymbol object is saving the symbols
        /// </summary>
        public ErrorHandlingPageTemplate Template
        {
            get { return (ErrorHandlingPageTemplate)_template; }
        }
        #endregion

        #region Properties
        [BooleanSymbol( "ChangeNewLinesIntoBreaks", "3dde9722-f775-4306-82ef-6412fa40ceec"
			, Label="Replace NewLine with HTML Breaks?"
			, IsRequired=true
           , IsGlobal=true
			, Help="The Error message gets read from a Log file. This log file contains Line Breaks (new lines) which don't look very nice in HTML."
					)]		
		public bool ChangeNewLinesIntoBreaks
		{
			get 
			{
                // An empty or null stored value reads as true, so an unset symbol means newlines
                // are replaced.
                if (String.IsNullOrEmpty(_symbols["ChangeNewLinesIntoBreaks"].Value))
                {
                    return true;
                }
                // bool.Parse accepts "True" or "False" in any case and throws FormatException on
                // any other text.
                return bool.Parse(_symbols["ChangeNewLinesIntoBreaks"].Value); 
			}
			set
			{
				// The comparison is on text. A stored "true" differs from "True", so it is
				// rewritten as "True" and the change event is raised.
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
