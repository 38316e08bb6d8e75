/*
 * Holds the project-wide copies of form options under the same symbol names as
 * FormTemplateSymbols. A FormTemplateSymbols instance receives this object through SetGlobalSymbol
 * and links its IsGlobal symbols to it. Only DesignWithTables and AllowQueryStringPriming are
 * mapped as typed properties here; they use the same empty-means-true defaults as the per-form
 * copies. Unlike the per-form class, it offers no choice lists and is not tied to a template.
 */
using System;
using System.Collections;
using System.Reflection;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Prj;

namespace EldaLio.Templates.AspNet
{
	[GroupAttribute("Form Configuration", ID = "8bd26bbd-5ce8-4f18-955f-a42e755f118e")]
	[GroupAttribute("Actions", ID = "63b46518-aece-46a6-912d-61ab60e4e23d")]
	[SymbolDataObjectAttribute()]
    public class GlobalFormTemplateSymbols : GlobalDataSourceTemplateSymbols
    {

		#region Public Methods
		/// <summary>
		/// A null argument gets ArgumentNullException; any other property gets
		/// NotSupportedException, so this class offers no choice lists.
		/// </summary>
		public override IList GetDataSource(PropertyInfo pProperty)
		{
			
			if (pProperty == null)
			{
				throw new ArgumentNullException("pProperty");
			}
			
			throw new NotSupportedException();
		}
		#endregion
		
		#region Overrides and Overloads
	    /// <summary>
	    /// Only delegates to the base; it stores no typed reference, unlike the per-form override.
	    /// </summary>
	    public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
		     base.SetGlobalSymbol (pGlobalSymbolObject);
		}
		public override EldaLio.Framework.Generic.ValidationResult Validate()
		{
			EldaLio.Framework.Generic.ValidationResult lResult = base.Validate();
		
			return lResult;
		}
        /// <summary>
        /// Mirrors FormTemplateSymbols.SetValueRequired name for name; keep both lists in step.
        /// </summary>
        public override void SetValueRequired()
		{
			base.SetValueRequired();
			GetSymbol("FormType").ValueRequired = false;
			GetSymbol("FormBinding").ValueRequired = true;
			GetSymbol("IsBindRelatedBO").ValueRequired = true;
			GetSymbol("RelatedBO").ValueRequired = true;
			GetSymbol("RelatedBODefaultChange").ValueRequired = true;
			GetSymbol("FormTitle").ValueRequired = false;
			GetSymbol("DesignWithTables").ValueRequired = true;
			GetSymbol("AllowQueryStringPriming").ValueRequired = true;
			GetSymbol("AfterInsert").ValueRequired = true;
		}
		#endregion
		
		#region Constructors
		
		public GlobalFormTemplateSymbols()
		{
		}
		
		/// <summary>
		/// Takes only the symbol collection, with no template. The null check runs after the base
		/// constructor has already received the argument.
		/// </summary>
		public GlobalFormTemplateSymbols(SymbolCollection pCollection)
			: base(pCollection)
		{
			if (pCollection == null)
			{
				throw new ArgumentNullException("pCollection");
			}
			_symbols = pCollection;
		}
		
		#endregion
		
		#region Mapped Symbols
		/// <summary>
		/// The attribute omits IsGlobal, unlike the per-form DesignWithTables. An empty value reads
		/// as true.
		/// </summary>
		[BooleanSymbolAttribute("DesignWithTables", "8bd26bbd-5ce8-4f18-955f-a42e755f118e",
				Label = "Wraps the controls with a Table Design",
				IsRequired = true)]
		public bool DesignWithTables
		{
		    get
		    {
				if (String.IsNullOrEmpty(_symbols["DesignWithTables"].Value))
				{
					return true;
				}
				return bool.Parse(_symbols["DesignWithTables"].Value);
		    }
		    set
		    {
				if (_symbols["DesignWithTables"].Value != value.ToString())
				{
					_symbols["DesignWithTables"].Value = value.ToString();
					OnPropertyChanged("DesignWithTables");
				}
		    }
		}

		/// <summary>
		/// Same pattern as DesignWithTables: empty reads as true, and the setter stores
		/// bool.ToString() text.
		/// </summary>
		[BooleanSymbolAttribute("AllowQueryStringPriming", "8bd26bbd-5ce8-4f18-955f-a42e755f118e",
				Label = "Allows QueryString Priming",
				IsRequired = true,
				Help = "This option allows to take default values from the Query String. This is needed for master/details scenarios for example.")]
		public bool AllowQueryStringPriming
		{
		    get
		    {
				if (String.IsNullOrEmpty(_symbols["AllowQueryStringPriming"].Value))
				{
					return true;
				}
				return bool.Parse(_symbols["AllowQueryStringPriming"].Value);
		    }
		    set
		    {
				if (_symbols["AllowQueryStringPriming"].Value != value.ToString())
				{
					_symbols["AllowQueryStringPriming"].Value = value.ToString();
					OnPropertyChanged("AllowQueryStringPriming");
				}
		    }
		}

	#endregion
	}
}
