using System;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;

using EldaLio.Framework.Templates;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Generic;

namespace EldaLio.Templates.AspNet
{
	/// <summary>
	/// TemplateSymbols
	/// </summary>
	[SymbolDataObject]
	[EldaLio.Framework.Templates.Group("Action", ID = "53ab9b49-db48-455c-9aa7-9b9628bb13f3")]
	public class SaveTemplateSymbols : BaseActionPropertyTemplateSymbols
	{
		GlobalSaveTemplateSymbols _globalSymbols;

		#region Datasource
		/// <summary>
		/// Datasource for Symbols that support it.
		/// </summary>
		/// <param name="pProperty">Calling symbol</param>
		/// <returns>Collection that contains the values</returns>
		public override System.Collections.IList GetDataSource(System.Reflection.PropertyInfo pProperty)
		{
			if (pProperty == null)
				throw new ArgumentNullException("pProperty");

			//Generic
			IList vList = base.GetDataSource(pProperty);
			if (vList != null)
				return vList;

			//Nothing found returned null!
			return null;
		}
		#endregion

		#region Global Symbols
		/// <summary>
		/// Current implementation of GlobalSymbols
		/// </summary>
		public GlobalSaveTemplateSymbols GlobalSymbols
		{
			get { return _globalSymbols; }
			set	{ _globalSymbols = value; }
		}

		public override bool HasGlobalInstance
		{
			// Always true, so the constructor check on SymbolObjectType applies to every template
			// passed in.
			get{return true;}
		}

		/// <summary>
		/// Type of Global Instance for TemplateExtension
		/// </summary>
		public override Type GlobalInstanceType
		{
			get { return typeof(GlobalSaveTemplateSymbols); }
		}

		/// <summary>
		/// Keeps the global symbol object and starts the inheritance of the global symbols from it.
		/// </summary>
		public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
			base.SetGlobalSymbol(pGlobalSymbolObject);

			// Throws InvalidCastException unless the object is a GlobalSaveTemplateSymbols, the
			// type GlobalInstanceType reports. A null passes the cast, and the next line then
			// throws NullReferenceException.
			_globalSymbols = (GlobalSaveTemplateSymbols)pGlobalSymbolObject;

			//Start Inherit of Symbols that can be configured in the TemplateOptions, and NOT Duplicated.
			GetSymbol("ActionText").InheritanceStart(_globalSymbols.GetSymbol("ActionText"));
			// Only these two symbols start inheritance from the global object. A new IsGlobal
			// symbol is not linked unless it gets its own line here.
			GetSymbol("ToolTip").InheritanceStart(_globalSymbols.GetSymbol("ToolTip"));
		}
		#endregion

		#region Validate
		/// <summary>
		/// Validate symbols, to see if all the required field are filled out. 
		/// Validate:linkSymbols, etc. and provides information to be shown in the screen.
		/// </summary>
		/// <returns>true or false indicating if the validation was successful</returns>
		public override ValidationResult Validate()
		{
			ValidationResult vRes = base.Validate();

			// ActionText falls back to "OK" for null, so this error appears only for a stored
			// empty string.
			if (string.IsNullOrEmpty(ActionText))
				vRes.AddError(Template, "Template Option:[ActionText] - 'Text for Action' is required.");

			return vRes;
		}
		#endregion

		#region ValueRequired and HasDefault
		/// <summary>
		/// Initialize symbols with values that are required
		/// </summary>
		public override void SetValueRequired()
		{
			base.SetValueRequired();

			GetSymbol("ActionText").ValueRequired = true;
			GetSymbol("ToolTip").ValueRequired = false;
		}
		#endregion


		/// <summary>
		/// Empty constructor, needed for TemplateSupport
		/// </summary>
		public SaveTemplateSymbols()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="pCollection">Symbols colelction</param>
		/// <param name="pTemplate">Template Instance</param>
		public SaveTemplateSymbols(SymbolCollection pCollection, SaveTemplate pTemplate) : base(pCollection, pTemplate)
		{
			if (pCollection == null)
				throw new ArgumentNullException("pCollection");

			if (pTemplate == null)
				throw new ArgumentNullException("pTemplate");

			_symbols = pCollection;
			_template = pTemplate;
			pTemplate.SymbolsObject = this;

			SetValueRequired();

			// HasGlobalInstance is always true in this class, so a template without a
			// SymbolObjectType always makes construction fail.
			if (HasGlobalInstance && (pTemplate.TplInfo.SymbolObjectType == null))
				throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
		}


		public SaveTemplate Template
		{
			// Cast back to SaveTemplate, the type the second constructor requires for pTemplate.
			get { return (SaveTemplate)_template; }
		}
		
		[StringSymbol("ActionText", "53ab9b49-db48-455c-9aa7-9b9628bb13f3", 
			Label = "Text for Action", 
			IsRequired = true,
			IsGlobal = true,
			Help = "Defines the Action Text",
			HasDefaultValue = true)]
		public string ActionText
		{
			get
			{
				// Only null falls back to "OK". An empty string is returned and then reported by
				// Validate.
				if (_symbols["ActionText"].Value == null)
					 return "OK";

				return _symbols["ActionText"].Value;
			}
			set
			{
				if ((value != null) && (value.Length > Int32.MaxValue))
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString());

				if (_symbols["ActionText"].Value != value)
				{
					_symbols["ActionText"].Value = value;
					OnPropertyChanged("ActionText");
				}
			}
		}

		[StringSymbol("ToolTip", "53ab9b49-db48-455c-9aa7-9b9628bb13f3", 
			Label = "Tooltip for Save Action",
			IsGlobal = true,
			Help = "Defines a small help tooltip for the Save Action.",
			HasDefaultValue = true)]
		public string ToolTip
		{
			get
			{
				// Same default text as GlobalSaveTemplateSymbols.ToolTip; change both together.
				if (_symbols["ToolTip"].Value == null)
					 return "Accepts the current action.";

				return _symbols["ToolTip"].Value;
			}
			set
			{
				if ((value != null) && (value.Length > Int32.MaxValue))
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString());

				if (_symbols["ToolTip"].Value != value)
				{
					_symbols["ToolTip"].Value = value;
					OnPropertyChanged("ToolTip");
				}
			}
		}
	}



}
