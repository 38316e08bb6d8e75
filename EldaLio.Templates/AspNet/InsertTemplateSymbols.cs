/*
 * Stores the options of an insert action template as named entries in a SymbolCollection. They are
 * split between a per-template class and a global class that use the same entry names. Getters
 * return the stored string, or a fixed default text when the entry is null. Setters write, and
 * call OnPropertyChanged, only when the text actually changes. SetGlobalSymbol ties the
 * per-template ActionText, ToolTip and MsgParentSaveIsRequired entries to the global entries of
 * the same name through InheritanceStart. FormItem stays local and resolves a Guid against the
 * template's project items.
 */
using System;
using System.Collections.Generic;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections;
using System.Reflection;

using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Database;
using EldaLio.Framework.Database.Schema;
using EldaLio.Framework.Prj;
using EldaLio.Templates.Utils;
using System.Drawing.Printing;

namespace EldaLio.Templates.AspNet
{
	/// <summary>
	/// Options fall into two groups, matched by the group IDs in their symbol attributes.
	/// MsgParentSaveIsRequired belongs to Messages, and ActionText, ToolTip and FormItem belong to
	/// Action.
	/// </summary>
	[SymbolDataObject(), Group("Messages", ID="f80fdd86-2bc9-43f9-b73a-e98cf2ed3e3e")]
	[Group("Action", ID="ad0c88d7-72ee-4352-bca8-845848207184")]
	public class InsertTemplateSymbols : BaseActionPropertyTemplateSymbols
	{
		/// <summary>
		/// Filled by SetGlobalSymbol or the GlobalSymbols setter, and null until either one runs.
		/// </summary>
		private GlobalInsertTemplateSymbols _globalSymbols;

		public override IList GetDataSource(PropertyInfo pProperty)
		{
			if (pProperty == null)
				throw new ArgumentNullException("pProperty");

			// FormItem is answered with the project's items. Other names go to the base class,
			// whose result, null included, is returned as is.
			if (pProperty.Name == "FormItem")
			{
				return this.Template.Project.Items;
			}

			IList lretValue = base.GetDataSource(pProperty);
			if (lretValue != null)
				return lretValue;

			return null;

		}

		public GlobalInsertTemplateSymbols GlobalSymbols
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

		#region ISymbolObject Overriden Implementation

		/// <summary>
		/// Always true, so the constructor requires the template's TplInfo to name a
		/// SymbolObjectType.
		/// </summary>
		public override bool HasGlobalInstance
		{
			get
			{
				return true;
			}
		}

		public override Type GlobalInstanceType
		{
			get
			{
				return typeof(GlobalInsertTemplateSymbols);
			}
		}

		public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
			base.SetGlobalSymbol(pGlobalSymbolObject);

			// The explicit cast throws InvalidCastException for any other symbol object type. A
			// null argument leaves the field null, so the GetSymbol calls that follow throw.
			_globalSymbols = (GlobalInsertTemplateSymbols)pGlobalSymbolObject;
			this.GetSymbol("ActionText").InheritanceStart(_globalSymbols.GetSymbol("ActionText"));
			this.GetSymbol("ToolTip").InheritanceStart(_globalSymbols.GetSymbol("ToolTip"));
            // Three entries are linked to their global counterparts. FormItem is not linked and
            // keeps only its per-template value.
            this.GetSymbol("MsgParentSaveIsRequired").InheritanceStart(_globalSymbols.GetSymbol("MsgParentSaveIsRequired"));

		}

		public override ValidationResult Validate()
		{
			ValidationResult lretValue = base.Validate();
			// ActionText substitutes "Insert" for a null entry, so an unset option passes. Only a
			// stored empty string, which the getter returns as "", adds this error.
			if (string.IsNullOrEmpty(this.ActionText))
			{
				lretValue.AddError(this.Template, "Template Option:[ActionText] - 'Text for Action' is required.");
			}

			return lretValue;
		}

		public override void SetValueRequired()
		{
			base.SetValueRequired();

			// After the base flags are set, ActionText alone is marked as needing a value. The
			// tooltip, the form item and the parent-save message are marked optional.
			this.GetSymbol("ActionText").ValueRequired = true;

			this.GetSymbol("ToolTip").ValueRequired = false;
			this.GetSymbol("FormItem").ValueRequired = false;
            this.GetSymbol("MsgParentSaveIsRequired").ValueRequired = false;
		}
		#endregion
		#region Constructors

		public InsertTemplateSymbols() { }
		public InsertTemplateSymbols(SymbolCollection pCollection, InsertTemplate pTemplate)
			: base(pCollection, pTemplate)
		{
			if (pCollection == null)
				throw new ArgumentNullException("pCollection");

			if (pTemplate == null)
				throw new ArgumentNullException("pTemplate");

			// Stores the arguments in the fields that the symbol lookups and the Template property
			// read.
			this._symbols = pCollection;
			this._template = pTemplate;
			// The template is pointed at this object before SetValueRequired and the
			// SymbolObjectType check run, so that link stays in place even if the check throws.
			pTemplate.SymbolsObject = this;

			this.SetValueRequired();

			if (this.HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)
			{
				throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
			}
		}
		#endregion
		#region Public Properties

		//This property is used to avoid using Casting whenever it is required.
		public InsertTemplate Template
		{
			get
			{
				// A null _template casts to null. Any template that is not an InsertTemplate
				// throws InvalidCastException.
				return (InsertTemplate)_template;
			}
		}

		/// <summary>
		/// The per-template ActionText, ToolTip and MsgParentSaveIsRequired are declared with
		/// IsGlobal = true. The same entries in GlobalInsertTemplateSymbols are declared without
		/// it.
		/// </summary>
		[StringSymbol("ActionText", "ad0c88d7-72ee-4352-bca8-845848207184", Label = "Text for Action"
			 , Help = "Defines the Action Text"
			 , IsRequired = true
			 , IsGlobal = true
			 , HasDefaultValue = true
			 )]
		public string ActionText
		{
			get
			{
				return (_symbols["ActionText"].Value) == null ? "Insert" : _symbols["ActionText"].Value;
			}
			set
			{
				if (value != null && value.Length > Int32.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);

				// Ordinary string comparison by content: writing the current text again neither
				// updates the entry nor raises OnPropertyChanged.
				if (this._symbols["ActionText"].Value != value)
				{
					this._symbols["ActionText"].Value = value;
					this.OnPropertyChanged("ActionText");
				}
			}
		}

		[
		StringSymbol("ToolTip", "ad0c88d7-72ee-4352-bca8-845848207184", Label = "Tooltip for Insert Action"
			 , Help = "Defines a small help tooltip for the Insert Action."
			, IsGlobal = true
			 , HasDefaultValue = true 
			 )]
		public string ToolTip
		{
			get
			{
				return (_symbols["ToolTip"].Value) == null ? "Add a new record" : _symbols["ToolTip"].Value;
			}
			set
			{
				if (value != null && value.Length > Int32.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);

				if (this._symbols["ToolTip"].Value != value)
				{
					this._symbols["ToolTip"].Value = value;
					this.OnPropertyChanged("ToolTip");
				}
			}
		}

		[EntitySymbol("FormItem", "ad0c88d7-72ee-4352-bca8-845848207184", Label = "Form Item"
			 , Help = "This Option allows you to select/configure which Project Item is going to be used for editing each row."
			 )]
		public BaseItem FormItem
		{
			get
			{
				// The entry holds the item's Guid as text, and null or empty returns null. Text
				// that is not a Guid makes the Guid constructor throw FormatException before the
				// lookup in Project.Items.
				if (String.IsNullOrEmpty(_symbols["FormItem"].Value))
					return null;
				else
					return this.Template.Project.Items[new Guid(_symbols["FormItem"].Value)];
			}
			set
			{
				// Both sides are compared as text. A non-null item contributes
				// value.ID.ToString(), null clears the entry, and a change is reported only when
				// the text differs.
				if (_symbols["FormItem"].Value != (value == null ? null : value.ID.ToString()))
				{
					this._symbols["FormItem"].Value = (value == null ? null : value.ID.ToString());
					this.OnPropertyChanged("FormItem");
				}
			}
		}

		/// <summary>
		/// The same list that GetDataSource returns for FormItem.
		/// </summary>
		public IList<BaseItem> FormItemDataSource
		{
			get
			{
				return this.Template.Project.Items;
			}
		}

        [
        StringSymbol("MsgParentSaveIsRequired", "f80fdd86-2bc9-43f9-b73a-e98cf2ed3e3e", Label = "Msg Parent requires Save"
             , Help = "Message to be shown to the user if this Template is used inside a Master/Detail and the Master is not yet saved. "
            , IsGlobal = true
             , HasDefaultValue = true
             )]
        public string MsgParentSaveIsRequired
        {
            get
            {
                // An unset entry falls back to the built-in message. A stored empty string is
                // returned unchanged.
                return (_symbols["MsgParentSaveIsRequired"].Value) == null ? "You first need to save the Parent Form before have access to the Child Form." : _symbols["MsgParentSaveIsRequired"].Value;
            }
            set
            {
                if (value != null && value.Length > Int32.MaxValue)
                    throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);

                if (this._symbols["MsgParentSaveIsRequired"].Value != value)
                {
                    this._symbols["MsgParentSaveIsRequired"].Value = value;
                    this.OnPropertyChanged("MsgParentSaveIsRequired");
                }
            }
        }
        #endregion
    }

	#region Template Symbol Classes
	/// <summary>
	/// Holds the shared ActionText, ToolTip and MsgParentSaveIsRequired values that per-template
	/// objects link to, with the same default texts.
	/// </summary>
	[SymbolDataObject()]
	[Group("Messages", ID="f80fdd86-2bc9-43f9-b73a-e98cf2ed3e3e")]
	[Group("Action", ID="ad0c88d7-72ee-4352-bca8-845848207184")]
	public class GlobalInsertTemplateSymbols : GlobalBaseActionPropertyTemplateSymbols
	{
		public override IList GetDataSource(PropertyInfo pProperty)
		{
			if (pProperty == null)
				throw new ArgumentNullException("pProperty");
			// Any non-null property ends in NotSupportedException, so this class provides no
			// selection lists.
			throw new NotSupportedException();
		}

		#region ISymbolObject Overriden Implementation
		public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
			base.SetGlobalSymbol(pGlobalSymbolObject);
		}

		public override ValidationResult Validate()
		{
			ValidationResult lretValue = base.Validate();

			return lretValue;
		}

		public override void SetValueRequired()
		{
			base.SetValueRequired();

			// Uses the same required and optional flags as the per-template class, so both objects
			// treat the entries alike.
			this.GetSymbol("ActionText").ValueRequired = true;

			this.GetSymbol("ToolTip").ValueRequired = false;
			this.GetSymbol("FormItem").ValueRequired = false;
            this.GetSymbol("MsgParentSaveIsRequired").ValueRequired = false;
		}
		#endregion
		#region Constructors

		public GlobalInsertTemplateSymbols() { }
		public GlobalInsertTemplateSymbols(SymbolCollection pCollection)
			: base(pCollection)
		{
			if (pCollection == null)
				throw new ArgumentNullException("pCollection");

			// Only the collection is stored. Unlike the per-template constructor, no template is
			// set and nothing is registered on a template.
			this._symbols = pCollection;
		}
		#endregion
		#region Public Properties

		[StringSymbol("ActionText", "ad0c88d7-72ee-4352-bca8-845848207184", Label = "Text for Action"
			 , Help = "Defines the Action Text"
			 , IsRequired = true
			 , HasDefaultValue = true
			 )]
		public string ActionText
		{
			get
			{
				return (_symbols["ActionText"].Value) == null ? "Insert" : _symbols["ActionText"].Value;
			}
			set
			{
				if (value != null && value.Length > Int32.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);

				if (this._symbols["ActionText"].Value != value)
				{
					this._symbols["ActionText"].Value = value;
					this.OnPropertyChanged("ActionText");
				}
			}
		}

		[StringSymbol("ToolTip", "ad0c88d7-72ee-4352-bca8-845848207184", Label = "Tooltip for Insert Action"
			 , Help = "Defines a small help tooltip for the Insert Action."
			 , HasDefaultValue = true
			 )]
		public string ToolTip
		{
			get
			{
				return (_symbols["ToolTip"].Value) == null ? "Add a new record" : _symbols["ToolTip"].Value;
			}
			set
			{
				if (value != null && value.Length > Int32.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);

				if (this._symbols["ToolTip"].Value != value)
				{
					this._symbols["ToolTip"].Value = value;
					this.OnPropertyChanged("ToolTip");
				}
			}
		}

        [
        StringSymbol("MsgParentSaveIsRequired", "f80fdd86-2bc9-43f9-b73a-e98cf2ed3e3e", Label = "Msg Parent requires Save"
             , Help = "Message to be shown to the user if this Template is used inside a Master/Detail and the Master is not yet saved. "
             , HasDefaultValue = true
             )]
        public string MsgParentSaveIsRequired
        {
            get
            {
                return (_symbols["MsgParentSaveIsRequired"].Value) == null ? "You first need to save the Parent Form before have access to the Child Form." : _symbols["MsgParentSaveIsRequired"].Value;
            }
            set
            {
                if (value != null && value.Length > Int32.MaxValue)
                    throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);

                if (this._symbols["MsgParentSaveIsRequired"].Value != value)
                {
                    this._symbols["MsgParentSaveIsRequired"].Value = value;
                    this.OnPropertyChanged("MsgParentSaveIsRequired");
                }
            }
        }
        #endregion
    }
    #endregion
}
