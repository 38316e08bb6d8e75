using System;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;

using EldaLio.Framework.Templates;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Generic;

namespace EldaLio.Templates.AspNet
{
	//------------------------------------------------------------
	// Global Symbols (Configuration)
	//------------------------------------------------------------
	[SymbolDataObject]
	[EldaLio.Framework.Templates.Group("Action", ID = "53ab9b49-db48-455c-9aa7-9b9628bb13f3")]
	public class GlobalSaveTemplateSymbols : GlobalBaseActionPropertyTemplateSymbols
	{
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

			// Every non-null property ends here. This class offers no value lists for its symbols.
			throw new NotSupportedException();
		}
		#endregion

		#region Global Symbols
		/// <summary>
		/// Applies the global symbol object.
		/// </summary>
		public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
			base.SetGlobalSymbol(pGlobalSymbolObject);
		}
		#endregion

		#region Validate
		/// <summary>
		/// Validate symbols, to see if all the required field are filled out. 
		/// Validate symbols, 
		/// CustomValidate:linkSymbols, etc. and provides information to be shown in the screen.
		/// </summary>
		/// <returns>true or false indicating if the validation was successful</returns>
		public override ValidationResult Validate()
		{
			ValidationResult vRes = base.Validate();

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

			// ToolTip stays optional because its getter always supplies a default text.
			GetSymbol("ActionText").ValueRequired = true;
			GetSymbol("ToolTip").ValueRequired = false;
		}
		#endregion


		/// <summary>
		/// Empty constructor, needed for TemplateSupport
		/// </summary>
		public GlobalSaveTemplateSymbols()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="pCollection">Symbols colelction</param>
		public GlobalSaveTemplateSymbols(SymbolCollection pCollection) : base(pCollection)
		{
			if (pCollection == null)
				throw new ArgumentNullException("pCollection");

			_symbols = pCollection;
		}


		/// <summary>
		/// The default "OK" is repeated in SaveTemplateSymbols.ActionText. Changing only one makes
		/// an unset global text and an unset template text read differently.
		/// </summary>
		[StringSymbol("ActionText", "53ab9b49-db48-455c-9aa7-9b9628bb13f3", 
			Label = "Text for Action", 
			IsRequired = true,
			Help = "Defines the Action Text",
			HasDefaultValue = true)]
		public string ActionText
		{
			get
			{
				// Only null falls back to "OK". An empty string is kept, and Validate here adds no
				// check of its own.
				if (_symbols["ActionText"].Value == null)
					 return "OK";

				return _symbols["ActionText"].Value;
			}
			set
			{
				if ((value != null) && (value.Length > Int32.MaxValue))
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString());

				// String != compares contents, so PropertyChanged fires only when the text
				// actually changes.
				if (_symbols["ActionText"].Value != value)
				{
					_symbols["ActionText"].Value = value;
					OnPropertyChanged("ActionText");
				}
			}
		}

		[StringSymbol("ToolTip", "53ab9b49-db48-455c-9aa7-9b9628bb13f3", 
			Label = "Tooltip for Save Action",
			Help = "Defines a small help tooltip for the Save Action.",
			HasDefaultValue = true)]
		public string ToolTip
		{
			get
			{
				// Same default as SaveTemplateSymbols.ToolTip; change both together.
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
