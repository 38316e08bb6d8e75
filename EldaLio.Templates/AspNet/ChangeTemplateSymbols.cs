/*
 * Stores the options of a change action template as named entries in a SymbolCollection. They are
 * split between a per-template class and a global class that use the same entry names. Each getter
 * returns the stored string, or fixed default text when the entry is null. Each setter writes, and
 * calls OnPropertyChanged, only when the text actually differs. SetGlobalSymbol ties the
 * per-template ActionText and ToolTip entries to the global object's entries of the same name
 * through InheritanceStart.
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
	[SymbolDataObject()]
	[Group("Action", ID="b1dddd1a-30e4-4cff-838e-fc581db31aaa")]
	public class ChangeTemplateSymbols : BaseActionPropertyTemplateSymbols
	{
		/// <summary>
		/// Set either by SetGlobalSymbol or through the GlobalSymbols setter, and null until one of
		/// them runs.
		/// </summary>
		private GlobalChangeTemplateSymbols _globalSymbols;

		/// <summary>
		/// Only FormItem gets its own list, which is the project's items. Every other property name
		/// is passed to the base class, and its result, null included, is returned unchanged.
		/// </summary>
		public override IList GetDataSource(PropertyInfo pProperty)
		{
			if (pProperty == null)
				throw new ArgumentNullException("pProperty");

			if (pProperty.Name == "FormItem")
			{
				return this.Template.Project.Items;
			}

			IList lretValue = base.GetDataSource(pProperty);
			if (lretValue != null)
				return lretValue;

			return null;

		}

		public GlobalChangeTemplateSymbols GlobalSymbols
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
				return typeof(GlobalChangeTemplateSymbols);
			}
		}

		public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
			base.SetGlobalSymbol(pGlobalSymbolObject);

			// The explicit cast throws InvalidCastException for any other symbol object type. A
			// null argument leaves the field null, so the GetSymbol calls that follow throw.
			_globalSymbols = (GlobalChangeTemplateSymbols)pGlobalSymbolObject;
			// Each local entry is handed the global entry with the same name. FormItem is not
			// linked and keeps only its per-template value.
			this.GetSymbol("ActionText").InheritanceStart(_globalSymbols.GetSymbol("ActionText"));
			this.GetSymbol("ToolTip").InheritanceStart(_globalSymbols.GetSymbol("ToolTip"));
		}

		public override ValidationResult Validate()
		{
			ValidationResult lretValue = base.Validate();
			// The ActionText getter turns a null entry into "Change", so an unset option passes
			// this check. Only a stored empty string comes back as "" and adds this error.
			if (string.IsNullOrEmpty(this.ActionText))
			{
				lretValue.AddError(this.Template, "Template Option:[ActionText] - 'Text for Action' is required.");
			}

			return lretValue;
		}

		public override void SetValueRequired()
		{
			base.SetValueRequired();

			// After the base class sets its flags, ActionText is the one entry marked as needing a
			// value. ToolTip and FormItem are marked optional.
			this.GetSymbol("ActionText").ValueRequired = true;

			this.GetSymbol("ToolTip").ValueRequired = false;
			this.GetSymbol("FormItem").ValueRequired = false;
		}
		#endregion
		#region Constructors

		public ChangeTemplateSymbols() { }
		public ChangeTemplateSymbols(SymbolCollection pCollection, ChangeTemplate pTemplate)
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
			// SymbolObjectType check run. That link therefore stays in place even when the check
			// throws.
			pTemplate.SymbolsObject = this;

			this.SetValueRequired();

			// HasGlobalInstance always returns true, so construction fails whenever the template's
			// TplInfo has no SymbolObjectType.
			if (this.HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)
			{
				throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
			}
		}
		#endregion
		#region Public Properties

		//This property is used to avoid using Casting whenever it is required.
		public ChangeTemplate Template
		{
			get
			{
				// A null _template casts to null. A template that is not a ChangeTemplate throws
				// InvalidCastException.
				return (ChangeTemplate)_template;
			}
		}

		/// <summary>
		/// The per-template ActionText and ToolTip carry IsGlobal = true. The matching attributes
		/// in GlobalChangeTemplateSymbols do not.
		/// </summary>
		[StringSymbol("ActionText", "b1dddd1a-30e4-4cff-838e-fc581db31aaa", Label = "Text for Action"
			 , Help = "Defines the Action Text"
			 , HasDefaultValue = true
			 , IsRequired = true
			, IsGlobal= true
			 )]
		public string ActionText
		{
			get
			{
				return (_symbols["ActionText"].Value) == null ? "Change" : _symbols["ActionText"].Value;
			}
			set
			{
				if (value != null && value.Length > Int32.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);

				// String != compares contents, so assigning the current text again neither updates
				// the entry nor raises a notification.
				if (this._symbols["ActionText"].Value != value)
				{
					this._symbols["ActionText"].Value = value;
					this.OnPropertyChanged("ActionText");
				}
			}
		}

		[StringSymbol("ToolTip", "b1dddd1a-30e4-4cff-838e-fc581db31aaa", Label = "Tooltip for change Action"
			 , IsGlobal = true
			, Help = "Defines a small help tooltip for the Change Action."
			, HasDefaultValue = true
			 )]
		public string ToolTip
		{
			get
			{
				return (_symbols["ToolTip"].Value) == null ? "Change the selected record" : _symbols["ToolTip"].Value;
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

		[EntitySymbol("FormItem", "b1dddd1a-30e4-4cff-838e-fc581db31aaa", Label = "Form Item"
			 , Help = "This Option allows you to select/configure which Project Item is going to be used for editing each row."
			 )]
		public BaseItem FormItem
		{
			get
			{
				// The entry holds the item's Guid as text, and null or empty means no item. Text
				// that is not a valid Guid makes the Guid constructor throw FormatException before
				// the lookup in Project.Items runs.
				if (String.IsNullOrEmpty(_symbols["FormItem"].Value))
					return null;
				else
					return this.Template.Project.Items[new Guid(_symbols["FormItem"].Value)];
			}
			set
			{
				// Both sides are compared as text. A non-null item contributes
				// value.ID.ToString(), and null clears the entry.
				if (_symbols["FormItem"].Value != (value == null ? null : value.ID.ToString()))
				{
					this._symbols["FormItem"].Value = (value == null ? null : value.ID.ToString());
					this.OnPropertyChanged("FormItem");
				}
			}
		}

		public IList<BaseItem> FormItemDataSource
		{
			get
			{
				return this.Template.Project.Items;
			}
		}
	#endregion
    }

	#region Template Symbol Classes
	/// <summary>
	/// Holds the shared ActionText and ToolTip values that per-template objects link to. Its
	/// getters fall back to the same default texts.
	/// </summary>
	[SymbolDataObject()]
	[Group("Action", ID="b1dddd1a-30e4-4cff-838e-fc581db31aaa")]
    public class GlobalChangeTemplateSymbols : GlobalBaseActionPropertyTemplateSymbols
	{
		public override IList GetDataSource(PropertyInfo pProperty)
		{
			if (pProperty == null)
				throw new ArgumentNullException("pProperty");

			// Any non-null property ends in NotSupportedException, so this class offers no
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
		}
		#endregion
		#region Constructors

		public GlobalChangeTemplateSymbols() { }
		public GlobalChangeTemplateSymbols(SymbolCollection pCollection)
			: base(pCollection)
		{
			if (pCollection == null)
				throw new ArgumentNullException("pCollection");

			this._symbols = pCollection;
		}
		#endregion
		#region Public Properties

		[StringSymbol("ActionText", "b1dddd1a-30e4-4cff-838e-fc581db31aaa", Label = "Text for Action"
			 , Help = "Defines the Action Text"
			 , HasDefaultValue = true
			 , IsRequired = true
			 )]
		public string ActionText
		{
			get
			{
				return (_symbols["ActionText"].Value) == null ? "Change" : _symbols["ActionText"].Value;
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

		[StringSymbol("ToolTip", "b1dddd1a-30e4-4cff-838e-fc581db31aaa", Label = "Tooltip for change Action"
			 , Help = "Defines a small help tooltip for the Change Action."
			 , HasDefaultValue = true
			 )]
		public string ToolTip
		{
			get
			{
				return (_symbols["ToolTip"].Value) == null ? "Change the selected record" : _symbols["ToolTip"].Value;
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
        #endregion
    }
    #endregion
}
