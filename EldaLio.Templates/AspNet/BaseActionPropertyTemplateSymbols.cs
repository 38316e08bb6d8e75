namespace EldaLio.Templates.AspNet
{
	using System;
	using System.Collections;
	using System.Collections.ObjectModel;
	using System.Collections.Generic;
	using System.Reflection;
	using System.CodeDom;
	using Microsoft.CSharp;
	using EldaLio.Framework;
	using EldaLio.Framework.Generic;
	using EldaLio.Framework.Templates;
	using EldaLio.Framework.Prj;

	#region enum hack, stand in class for concrete enums
	/// <summary>
	/// This group ID is repeated as the second argument of every symbol attribute below, which ties
	/// each symbol to this group.
	/// </summary>
	[GroupAttribute("UI", ID="d726c99f-689a-4122-89e4-84856e90c8d1")]
	[SymbolDataObjectAttribute()]
	public class BaseActionPropertyTemplateSymbols : PropertyTemplateSymbols
	{
		#region enum hack, stand in class for concrete enums

		private GlobalBaseActionPropertyTemplateSymbols _globalSymbols;
			#region ISymbolObject Members

		public override System.Collections.IList GetDataSource(PropertyInfo pProperty)
		{
			if (pProperty == null)
				throw new ArgumentNullException("pProperty");

			System.Collections.IList list = base.GetDataSource(pProperty);
			if (list != null)
				return list;
			return null;
		}

			#endregion


		public GlobalBaseActionPropertyTemplateSymbols GlobalSymbols
		{
			get
			{
				return _globalSymbols;
			}
			set
			{
				_globalSymbols = value;
			}
		}

		/// <summary>
		/// This property defines whether or not the Symbol object is a Global Object,
		/// meaning that it functions like a static object only and all child items of it
		/// should not support inheritance.  This is only true for Global Property Templates
		/// </summary>
		public override bool HasGlobalInstance
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// This property returns the type of the SymbolObject if it is a Global Object
		/// this allows it to be instantiated any time a new global object is required.
		/// </summary>
		public override System.Type GlobalInstanceType
		{
			get
			{
				// Must stay the type that SetGlobalSymbol casts to, or that cast fails.
				return typeof(GlobalBaseActionPropertyTemplateSymbols);
			}
		}

		/// <summary>
		/// This code is used by symbol objects that host a global instance of a Symbol
		/// Collection that has the info on a given type of object (Database Specific, or
		/// Language specific)
		/// </summary>
		/// <param name="pGlobalSymbolObject"></param>
		public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
			// The base is set up first, so its own global state exists before the four symbols
			// start inheriting.
			base.SetGlobalSymbol(pGlobalSymbolObject);
			// The cast relies on the global instance being created from GlobalInstanceType.
			this._globalSymbols = (GlobalBaseActionPropertyTemplateSymbols) pGlobalSymbolObject;
			// These four names must match the symbol attribute names below; a null global object
			// fails here with a NullReferenceException, and any other ISymbolObject type fails the
			// cast above.
			GetSymbol("UseActionTextAsTitleForBrowse").InheritanceStart(_globalSymbols.GetSymbol("UseActionTextAsTitleForBrowse"));
			GetSymbol("ActionColumnType").InheritanceStart(_globalSymbols.GetSymbol("ActionColumnType"));
			GetSymbol("LocationUI_Browse").InheritanceStart(_globalSymbols.GetSymbol("LocationUI_Browse"));
			GetSymbol("MsgNotSelected").InheritanceStart(_globalSymbols.GetSymbol("MsgNotSelected"));
		}

		/// <summary>
		/// This method is used to validate the user input after they have setup their 
		/// symbol values, the idea is that you should lock things down after a certain
		/// point, or check constraints between properties of the ISymbolObject.
		/// </summary>
		/// <returns></returns>
		public override EldaLio.Framework.Generic.ValidationResult Validate()
		{
			EldaLio.Framework.Generic.ValidationResult result = base.Validate();
			return result;
		}

		/// <summary>
		/// Mirrors the IsRequired settings on the symbol attributes; MsgNotSelected stays optional
		/// because its getter supplies a default text.
		/// </summary>
		public override void SetValueRequired()
		{
			base.SetValueRequired();
			//--> UseActionTextAsTitleForBrowse
			GetSymbol("UseActionTextAsTitleForBrowse").ValueRequired = true;
			//--> ActionColumnType
			GetSymbol("ActionColumnType").ValueRequired = true;
			//--> LocationUI_Browse
			GetSymbol("LocationUI_Browse").ValueRequired = true;
			//--> MsgNotSelected
			GetSymbol("MsgNotSelected").ValueRequired = false;
		}

		#endregion

		#region ctor
		
		/// <summary>
		/// Creates an empty symbol object that is not yet attached to a symbol collection.
		/// </summary>
		public BaseActionPropertyTemplateSymbols()
		{
		}

		/// <summary>
		/// Collection is called by the Magic Templates system to create instances of the 
		/// companion symbol classes, hence the name symbol classes like this one must expose
		/// a constructor that matches this signature, to allow the initialization/creation
		/// of the symbol collection.
		/// </summary>
		/// <param name="pCollection">A SymbolCollection object, this is provided by the generation engine.</param>
		/// <param name="pTemplate">A BaseActionPropertyTemplate object that this BaseActionPropertyTemplateSymbols is going</param>
		/// to be attached to, in the SymbolsObject property of the TemplateItem.
		public BaseActionPropertyTemplateSymbols(SymbolCollection pCollection, BaseActionPropertyTemplate pTemplate) : base(pCollection, pTemplate)
		{
			if (pCollection == null)
				throw new ArgumentNullException("pCollection");
			if (pTemplate == null)
				throw new ArgumentNullException("pTemplate");

			_symbols = pCollection;
			_template = pTemplate;
			// The template is linked to this object before the required flags are set and before
			// the check below, so it keeps this reference even if the check throws.
			pTemplate.SymbolsObject = this;
			SetValueRequired();
			// HasGlobalInstance always returns true here, so a template without a SymbolObjectType
			// is always rejected.
			if (HasGlobalInstance)
			{
				if (pTemplate.TplInfo.SymbolObjectType == null)
					throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
			}
		}

		#endregion

		#region Override Methods

		#endregion

		#region Properties

		/// <summary>
		/// Template is the action property template this symbol object is attached to.
		/// </summary>
		public BaseActionPropertyTemplate Template
		{
			get
			{
				return (BaseActionPropertyTemplate) _template;
			}
		}

		[BooleanSymbolAttribute("UseActionTextAsTitleForBrowse", "d726c99f-689a-4122-89e4-84856e90c8d1", Label="Should the Action Text be used in the Browse Header?", IsRequired=true, IsGlobal=true, Help="The text of the action will be put in the browser header of the action column when you enable this option.")]
		public bool UseActionTextAsTitleForBrowse
		{
			get
			{
				// A missing or empty value reads as false.
				if (string.IsNullOrEmpty(_symbols["UseActionTextAsTitleForBrowse"].Value)) return false;
				// bool.ToString() writes "True" or "False", which bool.Parse reads back; any other
				// stored text throws FormatException.
				return bool.Parse(_symbols["UseActionTextAsTitleForBrowse"].Value);
			}
			set
			{
				if (_symbols["UseActionTextAsTitleForBrowse"].Value != value.ToString())
				{
					_symbols["UseActionTextAsTitleForBrowse"].Value = value.ToString();
					OnPropertyChanged("UseActionTextAsTitleForBrowse");
				}

			}
		}
		public enum ActionColumnTypeEnum
		{
			Hyperlink,
			Image,
			Button
		}
		[EnumSymbolAttribute("ActionColumnType", "d726c99f-689a-4122-89e4-84856e90c8d1", Label="UI Control Type", IsRequired=true, IsGlobal=true, Help="This option allows you to configure the type of link for actions (insert,update,delete,view and select). It gives 3 options (a) Hyperlink (b) Image (c) Button . ")]
		public ActionColumnTypeEnum ActionColumnType
		{
			get
			{
				// A missing or empty value reads as Image.
				if (string.IsNullOrEmpty(_symbols["ActionColumnType"].Value))
					return ActionColumnTypeEnum.Image;
				// Enum.Parse is case-sensitive here and throws ArgumentException for an unknown
				// name.
				return (ActionColumnTypeEnum) Enum.Parse(typeof(ActionColumnTypeEnum), _symbols["ActionColumnType"].Value);
			}
			set
			{
				// Change notification is raised only when the stored text actually changes.
				if (_symbols["ActionColumnType"].Value != Enum.GetName(typeof(ActionColumnTypeEnum), value))
				{
					// Enum.GetName returns null for an undefined value such as
					// (ActionColumnTypeEnum)5, so that value is stored as null and reads back as
					// Image.
					_symbols["ActionColumnType"].Value = Enum.GetName(typeof(ActionColumnTypeEnum), value);
					OnPropertyChanged("ActionColumnType");
				}

			}
		}
		public enum LocationUI_BrowseEnum
		{
			InLine,
			Above,
			Below
		}
		[EnumSymbolAttribute("LocationUI_Browse", "d726c99f-689a-4122-89e4-84856e90c8d1", Label="UI Location", IsRequired=true, IsGlobal=true, Help="What should be the default location when this Template is located inside a Browse Template?")]
		public LocationUI_BrowseEnum LocationUI_Browse
		{
			get
			{
				// A missing or empty value reads as InLine.
				if (string.IsNullOrEmpty(_symbols["LocationUI_Browse"].Value))
					return LocationUI_BrowseEnum.InLine;
				return (LocationUI_BrowseEnum) Enum.Parse(typeof(LocationUI_BrowseEnum), _symbols["LocationUI_Browse"].Value);
			}
			set
			{
				if (_symbols["LocationUI_Browse"].Value != Enum.GetName(typeof(LocationUI_BrowseEnum), value))
				{
					// An undefined value such as (LocationUI_BrowseEnum)7 is stored as null and
					// reads back as InLine.
					_symbols["LocationUI_Browse"].Value = Enum.GetName(typeof(LocationUI_BrowseEnum), value);
					OnPropertyChanged("LocationUI_Browse");
				}

			}
		}
		[StringSymbolAttribute("MsgNotSelected", "d726c99f-689a-4122-89e4-84856e90c8d1", Label="Error Msg [Not Selected]", IsGlobal=true, Help="Configure the message to display if the required row was not selected when trying to execute an action. Example: pressing CHANGE when no row was selected.", HasDefaultValue=true)]
		public string MsgNotSelected 
		{
			get
			{
				// Only null gives the default message; an empty string is returned as it is.
				if (_symbols["MsgNotSelected"].Value == null) return "Please select the object/row before executing this action.";
				return _symbols["MsgNotSelected"].Value;
			}
			set
			{
				if ((value != null) && (value.Length > Int32.MaxValue))
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString());
				if (_symbols["MsgNotSelected"].Value != value)
				{
					_symbols["MsgNotSelected"].Value = value;
					OnPropertyChanged("MsgNotSelected");
				}

			}
		}

		#endregion
	}

	#endregion

}
