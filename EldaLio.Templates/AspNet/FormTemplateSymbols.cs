/*
 * Maps a form template's options onto named entries of a shared symbol collection. Each typed
 * property reads and writes the string stored under its symbol name, and raises a change
 * notification only when that string actually differs. The constructor ties the object to its
 * FormTemplate, sets which symbols need a value and turns on title auto-calculation.
 * SetGlobalSymbol then links the IsGlobal symbols to a GlobalFormTemplateSymbols instance so they
 * can inherit project-wide values. The RelatedBO options only work when FormBinding is
 * RelatedTemplate, and GetDataSource feeds the RelatedBO picker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Prj;

namespace EldaLio.Templates.AspNet
{
	[GroupAttribute("Form Configuration", ID = "8bd26bbd-5ce8-4f18-955f-a42e755f118e")]
	[GroupAttribute("Actions", ID = "63b46518-aece-46a6-912d-61ab60e4e23d")]
	[SymbolDataObjectAttribute()]
    public class FormTemplateSymbols : DataSourceTemplateSymbols
    {
		#region Public Methods
		/// <summary>
		/// Supplies the choice list for a property editor. RelatedBO is answered here with the
		/// template's other data-source templates; every other property falls back to the base
		/// lookup, and a null from the base is returned as null.
		/// </summary>
		public override IList GetDataSource(PropertyInfo pProperty)
		{
			if (pProperty == null)
			{
				throw new ArgumentNullException("pProperty");
			}

			// Matched by property name, so this string must equal the name of the RelatedBO
			// property below.
			if (pProperty.Name == "RelatedBO")
			{
				return Template.OtherDataSourcesTemplates;
			}
			
			IList lDataSource = base.GetDataSource(pProperty);
			
			if (lDataSource != null)
			{
				return lDataSource;
			}
			
			return null;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Set by SetGlobalSymbol and null until then; it is the same object passed to the base,
		/// cast to its concrete type.
		/// </summary>
		private GlobalFormTemplateSymbols _globalSymbols;
		public GlobalFormTemplateSymbols GlobalSymbols
		{
			get {return _globalSymbols;}
			set {_globalSymbols = value;}
		}
		
		/// <summary>
		/// Because this is true, the constructor requires the template's TplInfo to declare a
		/// SymbolObjectType.
		/// </summary>
		public override bool HasGlobalInstance 
		{
			get
			{
				return true;	
			}
		}
		
		/// <summary>
		/// Names GlobalFormTemplateSymbols as the type of the global instance this class pairs
		/// with.
		/// </summary>
		public override Type GlobalInstanceType
		{
			get
			{
				return typeof(GlobalFormTemplateSymbols);
			}

		}

	    /// <summary>
	    /// Calls the base first, then casts; passing an ISymbolObject of another type throws
	    /// InvalidCastException before any inheritance is linked.
	    /// </summary>
	    public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
		     base.SetGlobalSymbol (pGlobalSymbolObject);
			_globalSymbols = (GlobalFormTemplateSymbols)pGlobalSymbolObject;
		   	 // One line per symbol whose attribute sets IsGlobal = true; a new global option needs
		   	 // its own line here.
		   	 GetSymbol("RelatedBODefaultChange").InheritanceStart (_globalSymbols.GetSymbol("RelatedBODefaultChange"));
		   	 GetSymbol("DesignWithTables").InheritanceStart (_globalSymbols.GetSymbol("DesignWithTables"));
		   	 GetSymbol("AllowQueryStringPriming").InheritanceStart (_globalSymbols.GetSymbol("AllowQueryStringPriming"));
		}
		#endregion
		
		#region Overrides and Overloads
		/// <summary>
		/// Adds no checks of its own and returns the base result unchanged.
		/// </summary>
		public override EldaLio.Framework.Generic.ValidationResult Validate()
		{
			EldaLio.Framework.Generic.ValidationResult lResult = base.Validate();

			return lResult;
		}
        /// <summary>
        /// Runs after the base so these flags win for the same names: only FormType and FormTitle
        /// may stay empty. The same list appears in GlobalFormTemplateSymbols.SetValueRequired, so
        /// the two must change together.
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

		/// <summary>
		/// Does no setup of its own; the symbol collection and template are only assigned by the
		/// other constructor.
		/// </summary>
		public FormTemplateSymbols()
		{
		}
		
        /// <summary>
        /// The null checks run after the base constructor has already received the arguments. The
        /// order matters: fields are stored and this object is registered as the template's
        /// SymbolsObject before SetValueRequired uses GetSymbol. The SymbolObjectType check throws
        /// only after that registration has happened.
        /// </summary>
        public FormTemplateSymbols(SymbolCollection pCollection, FormTemplate pTemplate)
			: base(pCollection, pTemplate)
		{
			if (pCollection == null)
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
			SetValueRequired();
			
			if (this.HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)
			{
				throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
			}

			// Matches IsAutoCalculated = true on the FormTitle attribute.
			_symbols["FormTitle"].EnableAutoCalculation();

		}
		
		#endregion
		
		#region Public Class Properties
		
		/// <summary>
		/// Downcasts the stored template; the public constructor only accepts a FormTemplate.
		/// </summary>
		public FormTemplate Template
		{
			get 
			{
				return (FormTemplate)_template;
			}
		}

		#endregion

		#region Mapped Symbols
		/// <summary>
		/// An empty stored value reads as DetailsView. Any other value is parsed by enum name, and
		/// Enum.Parse throws on a name that is not a FormTypeEnum member. The setter reads
		/// value.Value, so assigning null throws InvalidOperationException.
		/// </summary>
		[EnumSymbolAttribute("FormType", "8bd26bbd-5ce8-4f18-955f-a42e755f118e",
				Label = "Form Type",
				Help = "Select what type of Form you would like to use. The main difference between DetailsView and FormView is that DetailsView has a built-in tabular rendering, whereas FormView requires a user-defined template for its rendering. The FormView and DetailsView object model are very similar otherwise.")]
		public FormTypeEnum? FormType
		{
			get
			{
				if (String.IsNullOrEmpty(_symbols["FormType"].Value))
					{
					return FormTypeEnum.DetailsView;
				}
				FormTypeEnum lFormTypeValue = (FormTypeEnum)Enum.Parse(typeof(FormTypeEnum), _symbols["FormType"].Value);
				return lFormTypeValue;
			}
			set
			{
				if (_symbols["FormType"].Value != Enum.GetName(typeof(FormTypeEnum),value.Value))
				{
					_symbols["FormType"].Value = Enum.GetName(typeof(FormTypeEnum),value.Value);
					OnPropertyChanged("FormType");
				}
			}
		}
		
		/// <summary>
		/// Member names are what is stored. ViewTemplate also appends "Mode" to them in generated
		/// code, for example DetailsViewMode.ReadOnly, so renaming a member breaks both stored
		/// values and that output.
		/// </summary>
		public enum FormTypeEnum
		{
			DetailsView,
			FormView,
		}

		/// <summary>
		/// An empty stored value reads as QueryString; other values are parsed by enum name.
		/// </summary>
		[EnumSymbolAttribute("FormBinding", "8bd26bbd-5ce8-4f18-955f-a42e755f118e",
				Label = "Binding Technique",
				IsRequired = true,
				Help = "Select which binding Technique would you like to use. Related Template can be used when there is (in the same page) another Template that 'exposes' an object of the same type (example: Browse or dropdown). Please take notice that Custom means that you are reponsible (in code) to provide the object to be edited.")]
		public FormBindingEnum FormBinding
		{
			get
			{
				if (String.IsNullOrEmpty(_symbols["FormBinding"].Value))
					{
					return FormBindingEnum.QueryString;
				}
				FormBindingEnum lFormBindingValue = (FormBindingEnum)Enum.Parse(typeof(FormBindingEnum), _symbols["FormBinding"].Value);
				return lFormBindingValue;
			}
			set
			{
				if (_symbols["FormBinding"].Value != Enum.GetName(typeof(FormBindingEnum),value))
				{
					_symbols["FormBinding"].Value = Enum.GetName(typeof(FormBindingEnum),value);
					OnPropertyChanged("FormBinding");
				}
			}
		}
		
		public enum FormBindingEnum
		{
			QueryString,
			RelatedTemplate,
			Custom
		}
		
		/// <summary>
		/// Computed from FormBinding and has no setter. It is true for RelatedTemplate and null
		/// otherwise, never false, so the dependent symbols test HasValue rather than the bool.
		/// </summary>
		[LogicalSymbolAttribute("IsBindRelatedBO", "8bd26bbd-5ce8-4f18-955f-a42e755f118e",
						Label = "Is the Form Binded to another Template's exposed BO?",
						IsRequired = true)]
		public bool? IsBindRelatedBO
		{
		    get
		    {
				if (FormBinding == FormBindingEnum.RelatedTemplate)
				{
					return true;
				}
				return null;
		    }
		}
	
		/// <summary>
		/// Returns null unless binding is RelatedTemplate and an ID is stored. The stored text is a
		/// Guid, and new Guid throws FormatException if that text is not one. The setter throws
		/// when binding is not RelatedTemplate and stores value.ID as text.
		/// </summary>
		[EntitySymbolAttribute("RelatedBO", "",
					Label = "Related Template",
					IsRequired = true,
					Help = "Select a Template that is exposing a BO from the same type of your Form's DataSource",
					ParentSymbol = "IsBindRelatedBO")]
		public DataSourceTemplate RelatedBO
		{
		    get
		    {
				if (!this.IsBindRelatedBO.HasValue)
				{
					return null;
				}
				if (String.IsNullOrEmpty(_symbols["RelatedBO"].Value))
				{
					return null;
				}
				// Looks the template up by Guid in the same list that GetDataSource offers for
				// this property.
				DataSourceTemplate lValue = this.Template.OtherDataSourcesTemplates[new Guid(_symbols["RelatedBO"].Value)];
				return lValue;
		    }
		    set
		    {
				if (!this.IsBindRelatedBO.HasValue)
				{
					throw new Exception("parentSymbol IsBindRelatedBO not enabled, no setting allowed");
				}
				if (_symbols["RelatedBO"].Value != value.ID.ToString())
				{
					_symbols["RelatedBO"].Value = value.ID.ToString();
					OnPropertyChanged("RelatedBO");
				}
		    }
		}
		
		/// <summary>
		/// Same list as GetDataSource returns for RelatedBO.
		/// </summary>
		public IList<DataSourceTemplate> RelatedBODataSource
		{
			get
			{
				return this.Template.OtherDataSourcesTemplates;
			}
		}

		/// <summary>
		/// Reads false whenever the form is not bound to a related template. Otherwise an empty
		/// value means true and stored text is bool.Parse'd; the setter writes bool.ToString(),
		/// "True" or "False". Through SetGlobalSymbol this symbol is linked to the global copy.
		/// </summary>
		[BooleanSymbolAttribute("RelatedBODefaultChange", "",
				Label = "Use Change as Default Action?",
				IsRequired = true, IsGlobal = true,
			Help = "This only applies in the case that the related template is exposing a non-null BO. For example, if there is not selected row in a browse there is not BO thus it can't be in change mode.",
				ParentSymbol = "IsBindRelatedBO")]
		public bool RelatedBODefaultChange
		{
		    get
		    {
				if (!this.IsBindRelatedBO.HasValue)
				{
					return false;
				}
				if (String.IsNullOrEmpty(_symbols["RelatedBODefaultChange"].Value))
				{
					return true;
				}
				return bool.Parse(_symbols["RelatedBODefaultChange"].Value);
		    }
		    set
		    {
				if (!this.IsBindRelatedBO.HasValue)
				{
					throw new Exception("parentSymbol IsBindRelatedBO not enabled, no setting allowed");
				}
				if (_symbols["RelatedBODefaultChange"].Value != value.ToString())
				{
					_symbols["RelatedBODefaultChange"].Value = value.ToString();
					OnPropertyChanged("RelatedBODefaultChange");
				}
		    }
		}

		/// <summary>
		/// A null stored value reads as an empty string. The setter accepts null and stores it as
		/// null.
		/// </summary>
		[StringSymbolAttribute("FormTitle", "8bd26bbd-5ce8-4f18-955f-a42e755f118e",
				Label = "Title for the Form",
				IsAutoCalculated = true)]
		public string FormTitle
		{
			get
			{
				if (_symbols["FormTitle"].Value == null)
				{
					return string.Empty;
				}
				return _symbols["FormTitle"].Value;
			}
			set
			{
				if (value != null)
				{
					if (value.Length > Int32.MaxValue)
					{
						throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString());
					}
				}

				if (_symbols["FormTitle"].Value != value)
				{
					_symbols["FormTitle"].Value = value;
					OnPropertyChanged("FormTitle");
				}
			}
		}		
		
		/// <summary>
		/// Exposes the symbol's auto-calculation flag directly; changing it raises no change
		/// notification.
		/// </summary>
		public bool FormTitleIsAutoCalculated
		{
		    get
		    {
				return _symbols["FormTitle"].IsAutoCalculated;
		    }
		    set
		    {
				_symbols["FormTitle"].IsAutoCalculated = value;
		    }
		}

		/// <summary>
		/// An empty value reads as true, so a new form wraps controls in a table. Its symbol is
		/// linked to the global copy in SetGlobalSymbol.
		/// </summary>
		[BooleanSymbolAttribute("DesignWithTables", "8bd26bbd-5ce8-4f18-955f-a42e755f118e",
				Label = "Wraps the controls with a Table Design",
				IsRequired = true, IsGlobal = true)]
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
		/// Same empty-means-true default and global link as DesignWithTables.
		/// </summary>
		[BooleanSymbolAttribute("AllowQueryStringPriming", "8bd26bbd-5ce8-4f18-955f-a42e755f118e",
				Label = "Allows QueryString Priming",
				IsRequired = true, IsGlobal = true,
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

		/// <summary>
		/// Belongs to the Actions group. An empty value reads as ReturntoCaller; other values are
		/// parsed by enum name.
		/// </summary>
		[EnumSymbolAttribute("AfterInsert", "63b46518-aece-46a6-912d-61ab60e4e23d",
						Label = "After successful insert",
						IsRequired = true,
						Help = "Set the action that should occur after a successful insert.")]
		public AfterInsertEnum AfterInsert
		{
			get
			{
				if (String.IsNullOrEmpty(_symbols["AfterInsert"].Value))
					{
					return AfterInsertEnum.ReturntoCaller;
				}
				AfterInsertEnum lAfterInsertValue = (AfterInsertEnum)Enum.Parse(typeof(AfterInsertEnum), _symbols["AfterInsert"].Value);
				return lAfterInsertValue;
			}
			set
			{
				if (_symbols["AfterInsert"].Value != Enum.GetName(typeof(AfterInsertEnum),value))
				{
					_symbols["AfterInsert"].Value = Enum.GetName(typeof(AfterInsertEnum),value);
					OnPropertyChanged("AfterInsert");
				}
			}
		}
		
		public enum AfterInsertEnum
		{
			ReturntoCaller,
			Insertthenextone,
			Gotochangemode
		}
		
	#endregion
	}
}
