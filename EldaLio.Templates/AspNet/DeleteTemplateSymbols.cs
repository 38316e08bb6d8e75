/*
 * Exposes one delete action's template options as typed properties, each backed by a string value
 * in the shared symbol collection `_symbols`, looked up by name. Getters turn a null stored value
 * into a default. Setters write a new string and raise OnPropertyChanged only when the value
 * differs. When SetGlobalSymbol receives the global object, the five symbols marked IsGlobal begin
 * inheriting from the same-named symbols of GlobalDeleteTemplateSymbols. FormItem and
 * DeleteConfirmationMessage depend on a parent boolean: reading them returns null while the parent
 * is false, and setting them throws.
 */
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
	[EldaLio.Framework.Templates.Group("Action", ID = "2818b78e-2bd7-477b-96ab-c6dc7702d28b")]
	[SymbolDataObject]
	public class DeleteTemplateSymbols : BaseActionPropertyTemplateSymbols
	{
		/// <summary>
		/// Assigned by SetGlobalSymbol or the GlobalSymbols setter, and read by SetGlobalSymbol to
		/// reach the global symbols that local symbols inherit from.
		/// </summary>
		GlobalDeleteTemplateSymbols _globalSymbols;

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

			// FormItem gets the project's item list, the same list FormItemDataSource returns.
			// Every other property goes to the base class, whose result, null included, is passed
			// back unchanged.
			if (pProperty.Name == "FormItem")
				return Template.Project.Items;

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
		public GlobalDeleteTemplateSymbols GlobalSymbols
		{
			get { return _globalSymbols; }
			set	{ _globalSymbols = value; }
		}

		public override bool HasGlobalInstance
		{
			// Always true, which makes the constructor demand that the template declare a
			// SymbolObjectType.
			get{return true;}
		}

		/// <summary>
		/// Type of Global Instance for TemplateExtension
		/// </summary>
		public override Type GlobalInstanceType
		{
			get { return typeof(GlobalDeleteTemplateSymbols); }
		}

		/// <summary>
		/// Keeps the global symbol object and starts the inheritance of the global symbols from it.
		/// </summary>
		public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
			// The base call runs before the cast and before the inheritance links are set up.
			base.SetGlobalSymbol(pGlobalSymbolObject);

			// The cast throws InvalidCastException for any other ISymbolObject type. The five
			// symbols linked below are exactly those marked IsGlobal on this class; HeaderText and
			// FormItem stay local.
			_globalSymbols = (GlobalDeleteTemplateSymbols)pGlobalSymbolObject;

			//Start Inherit of Symbols that can be configured in the TemplateOptions, and NOT Duplicated.
			GetSymbol("ActionText").InheritanceStart(_globalSymbols.GetSymbol("ActionText"));
			GetSymbol("ToolTip").InheritanceStart(_globalSymbols.GetSymbol("ToolTip"));
			GetSymbol("UseFormToDelete").InheritanceStart(_globalSymbols.GetSymbol("UseFormToDelete"));
			GetSymbol("ShowDeleteConfirmationMsg").InheritanceStart(_globalSymbols.GetSymbol("ShowDeleteConfirmationMsg"));
			GetSymbol("DeleteConfirmationMessage").InheritanceStart(_globalSymbols.GetSymbol("DeleteConfirmationMessage"));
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

			// The getter replaces only null with "Delete", so this error is reported only when
			// ActionText holds an empty string.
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
			// Runs from the constructor. It flags ActionText, UseFormToDelete and
			// ShowDeleteConfirmationMsg as requiring a value, and the other four symbols as
			// optional.
			base.SetValueRequired();

			GetSymbol("ActionText").ValueRequired = true;

			//HeaderText
			GetSymbol("HeaderText").ValueRequired = false;

			GetSymbol("ToolTip").ValueRequired = false;
			GetSymbol("UseFormToDelete").ValueRequired = true;
			GetSymbol("FormItem").ValueRequired = false;

			//ShowDeleteConfirmationMsg
			GetSymbol("ShowDeleteConfirmationMsg").ValueRequired = true;
			GetSymbol("DeleteConfirmationMessage").ValueRequired = false;
		}
		#endregion


		/// <summary>
		/// Empty constructor, needed for TemplateSupport
		/// </summary>
		public DeleteTemplateSymbols()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="pCollection">Symbols colelction</param>
		/// <param name="pTemplate">Template Instance</param>
		public DeleteTemplateSymbols(SymbolCollection pCollection, DeleteTemplate pTemplate) : base(pCollection, pTemplate)
		{
			// Both arguments are checked again here even though they were already passed to the
			// base constructor.
			if (pCollection == null)
				throw new ArgumentNullException("pCollection");

			if (pTemplate == null)
				throw new ArgumentNullException("pTemplate");

			_symbols = pCollection;
			_template = pTemplate;
			// Registers this object as the template's symbol object before the required flags are
			// set.
			pTemplate.SymbolsObject = this;

			SetValueRequired();

			// HasGlobalInstance is always true, so this throws whenever the template's TplInfo has
			// no SymbolObjectType, after the wiring above has already happened.
			if (HasGlobalInstance && (pTemplate.TplInfo.SymbolObjectType == null))
				throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
		}


		public DeleteTemplate Template
		{
			// Casts the base `_template` field, so it throws InvalidCastException if something
			// other than a DeleteTemplate was stored there.
			get { return (DeleteTemplate)_template; }
		}
		
		[StringSymbol("ActionText", "2818b78e-2bd7-477b-96ab-c6dc7702d28b", 
			Label = "Text for Action", 
			IsRequired = true,
			IsGlobal = true,
			Help = "Defines the Action Text",
			HasDefaultValue = true)]
		public string ActionText
		{
			get
			{
				// Only null maps to "Delete"; an empty string is returned as is.
				if (_symbols["ActionText"].Value == null)
					 return "Delete";

				return _symbols["ActionText"].Value;
			}
			set
			{
				if ((value != null) && (value.Length > Int32.MaxValue))
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString());

				// String != compares contents, so assigning the same text again raises no
				// PropertyChanged event.
				if (_symbols["ActionText"].Value != value)
				{
					_symbols["ActionText"].Value = value;
					OnPropertyChanged("ActionText");
				}
			}
		}

		[StringSymbol("HeaderText", "2818b78e-2bd7-477b-96ab-c6dc7702d28b", 
			Label = "Text for Header Action",
			Help = "Defines the Header Action Text")]
		public string HeaderText
		{
			get
			{
				// HeaderText defaults to an empty string and is not linked to the global object.
				if (_symbols["HeaderText"].Value == null)
					 return string.Empty;

				return _symbols["HeaderText"].Value;
			}
			set
			{
				if ((value != null) && (value.Length > Int32.MaxValue))
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString());

				if (_symbols["HeaderText"].Value != value)
				{
					_symbols["HeaderText"].Value = value;
					OnPropertyChanged("HeaderText");
				}
			}
		}

		[StringSymbol("ToolTip", "2818b78e-2bd7-477b-96ab-c6dc7702d28b", 
			Label = "Tooltip for Delete Action",
			IsGlobal = true,
			Help = "Defines a small help tooltip for the Delete Action.",
			HasDefaultValue = true)]
		public string ToolTip
		{
			get
			{
				// The same default text as in GlobalDeleteTemplateSymbols.
				if (_symbols["ToolTip"].Value == null)
					 return "Delete the current/selected record";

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

		[BooleanSymbol("UseFormToDelete", "2818b78e-2bd7-477b-96ab-c6dc7702d28b",
			Label = "Uses Form for Delete", 
			IsRequired = true,
			IsGlobal = true)]
		public Boolean UseFormToDelete
		{
			get
			{
				// Null or empty reads as false. Any other text goes to Convert.ToBoolean, which
				// accepts "True" or "False" in any letter case and throws FormatException on
				// anything else.
				if (string.IsNullOrEmpty(_symbols["UseFormToDelete"].Value))
					 return false;

				return Convert.ToBoolean(_symbols["UseFormToDelete"].Value);
			}
			set
			{
				// Booleans are stored as bool.ToString(), that is "True" or "False". A stored
				// "true" differs from "True", so assigning true over it rewrites the value and
				// raises the event.
				if (_symbols["UseFormToDelete"].Value != value.ToString())
				{
					_symbols["UseFormToDelete"].Value = value.ToString();
					OnPropertyChanged("UseFormToDelete");
				}
			}
		}

		[EntitySymbol("FormItem", "", 
			Label = "Form Item",
			Help="This Option allows you to select/configure which Project Item is going to be used for editing each row.",
			ParentSymbol = "UseFormToDelete")]
		public BaseItem FormItem
		{
			get
			{
				// While UseFormToDelete is false, this returns null whatever ID is stored.
				if (!UseFormToDelete)
					return null;

				if (string.IsNullOrEmpty(_symbols["FormItem"].Value))
					 return null;

				// The stored value is the item's ID as Guid text. new Guid throws FormatException
				// if that text is not a valid Guid.
				return Template.Project.Items[new Guid(_symbols["FormItem"].Value)];
			}
			set
			{
				// Every assignment, null included, is rejected while UseFormToDelete is false, so
				// a caller must enable the parent first.
				if (!UseFormToDelete)
					throw new Exception("parentSymbol UseFormToDelete not enabled, no setting allowed");

				// Null clears the stored ID; any other item is stored as value.ID.ToString().
				if (_symbols["FormItem"].Value != (value == null ? null : value.ID.ToString()))
				{
					_symbols["FormItem"].Value = (value == null ? null : value.ID.ToString());
					OnPropertyChanged("FormItem");
				}
			}
		}

		public IList<BaseItem> FormItemDataSource
		{
			get {
				return Template.Project.Items;
			}
		}

		[BooleanSymbol("ShowDeleteConfirmationMsg", "2818b78e-2bd7-477b-96ab-c6dc7702d28b",
			Label = "Shows Delete Confirmation Message", 
			IsRequired = true,
			IsGlobal = true)]
		public Boolean ShowDeleteConfirmationMsg
		{
			get
			{
				// Unlike UseFormToDelete, a null or empty value defaults to true here, so the
				// confirmation is shown unless it is explicitly turned off.
				if (string.IsNullOrEmpty(_symbols["ShowDeleteConfirmationMsg"].Value))
					 return true;

				return Convert.ToBoolean(_symbols["ShowDeleteConfirmationMsg"].Value);
			}
			set
			{
				if (_symbols["ShowDeleteConfirmationMsg"].Value != value.ToString())
				{
					_symbols["ShowDeleteConfirmationMsg"].Value = value.ToString();
					OnPropertyChanged("ShowDeleteConfirmationMsg");
				}
			}
		}

		[StringSymbol("DeleteConfirmationMessage", "", 
			Label = "Delete Confirmation Msg Text:",
			IsGlobal = true,
			Help = "Configures what message does the user see when he executes the Delete Action.",
			ParentSymbol = "ShowDeleteConfirmationMsg",
			HasDefaultValue = true)]
		public string DeleteConfirmationMessage
		{
			get
			{
				// Returns null while confirmation is off, even if message text is stored.
				if (!ShowDeleteConfirmationMsg)
					return null;

				if (_symbols["DeleteConfirmationMessage"].Value == null)
					 return "Are you sure you want to delete this record?";

				return _symbols["DeleteConfirmationMessage"].Value;
			}
			set
			{
				// Throws while ShowDeleteConfirmationMsg is false, so that symbol must be set to
				// true before the message can be set.
				if (!ShowDeleteConfirmationMsg)
					throw new Exception("parentSymbol ShowDeleteConfirmationMsg not enabled, no setting allowed");

				if ((value != null) && (value.Length > Int32.MaxValue))
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString());

				if (_symbols["DeleteConfirmationMessage"].Value != value)
				{
					_symbols["DeleteConfirmationMessage"].Value = value;
					OnPropertyChanged("DeleteConfirmationMessage");
				}
			}
		}

	}


}
