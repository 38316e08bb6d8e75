/*
 * Holds project-wide delete-action settings, the symbols that DeleteTemplateSymbols links its
 * IsGlobal symbols to when its SetGlobalSymbol runs. The properties follow the same pattern as the
 * per-template class: a default replaces null on read, and a write stores the string and raises
 * OnPropertyChanged only on change. There is no template reference, no HeaderText and no FormItem
 * property, and none of the symbols here is marked IsGlobal. GetDataSource never returns a list.
 * Construction only stores the collection; the template registration and required-flag setup done
 * by DeleteTemplateSymbols are not repeated here.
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
	//------------------------------------------------------------
	// Global Symbols (Configuration)
	//------------------------------------------------------------
	[EldaLio.Framework.Templates.Group("Action", ID = "2818b78e-2bd7-477b-96ab-c6dc7702d28b")]
	[SymbolDataObject]
	public class GlobalDeleteTemplateSymbols : GlobalBaseActionPropertyTemplateSymbols
	{
		#region Datasource
		/// <summary>
		/// Datasource for Symbols that support it.
		/// </summary>
		/// <param name="pProperty">Calling symbol</param>
		/// <returns>Collection that contains the values</returns>
		public override System.Collections.IList GetDataSource(System.Reflection.PropertyInfo pProperty)
		{
			// Null is checked first so that it produces ArgumentNullException rather than
			// NotSupportedException.
			if (pProperty == null)
				throw new ArgumentNullException("pProperty");

			// Every non-null property ends here, so no symbol on this class can offer a list of
			// choices.
			throw new NotSupportedException();
		}
		#endregion

		#region Global Symbols
		/// <summary>
		/// Applies the global symbol object.
		/// </summary>
		public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
			// Only forwards to the base class; unlike DeleteTemplateSymbols, no inheritance links
			// are started here.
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
			// Adds no checks beyond the base class, so an empty ActionText is not reported at this
			// level.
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
			// Uses the same seven symbol names and required flags as
			// DeleteTemplateSymbols.SetValueRequired.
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
		public GlobalDeleteTemplateSymbols()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="pCollection">Symbols colelction</param>
		public GlobalDeleteTemplateSymbols(SymbolCollection pCollection) : base(pCollection)
		{
			// Unlike the per-template constructor, this one takes no template and calls neither
			// SetValueRequired nor any registration.
			if (pCollection == null)
				throw new ArgumentNullException("pCollection");

			_symbols = pCollection;
		}


		[StringSymbol("ActionText", "2818b78e-2bd7-477b-96ab-c6dc7702d28b", 
			Label = "Text for Action", 
			IsRequired = true,
			Help = "Defines the Action Text",
			HasDefaultValue = true)]
		public string ActionText
		{
			get
			{
				// Null maps to "Delete", the same default the per-template ActionText uses.
				if (_symbols["ActionText"].Value == null)
					 return "Delete";

				return _symbols["ActionText"].Value;
			}
			set
			{
				if ((value != null) && (value.Length > Int32.MaxValue))
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString());

				// String != compares contents, so an unchanged value raises no event.
				if (_symbols["ActionText"].Value != value)
				{
					_symbols["ActionText"].Value = value;
					OnPropertyChanged("ActionText");
				}
			}
		}

		[StringSymbol("ToolTip", "2818b78e-2bd7-477b-96ab-c6dc7702d28b", 
			Label = "Tooltip for Delete Action",
			Help = "Defines a small help tooltip for the Delete Action.",
			HasDefaultValue = true)]
		public string ToolTip
		{
			get
			{
				// Null maps to the same tooltip text the per-template class uses.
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
			IsRequired = true)]
		public Boolean UseFormToDelete
		{
			get
			{
				// Null or empty reads as false. Other text is parsed by Convert.ToBoolean, which
				// throws FormatException unless the text is "True" or "False" in any letter case.
				if (string.IsNullOrEmpty(_symbols["UseFormToDelete"].Value))
					 return false;

				return Convert.ToBoolean(_symbols["UseFormToDelete"].Value);
			}
			set
			{
				// The value is stored as "True" or "False", so a stored "true" counts as different
				// and is rewritten.
				if (_symbols["UseFormToDelete"].Value != value.ToString())
				{
					_symbols["UseFormToDelete"].Value = value.ToString();
					OnPropertyChanged("UseFormToDelete");
				}
			}
		}

		[BooleanSymbol("ShowDeleteConfirmationMsg", "2818b78e-2bd7-477b-96ab-c6dc7702d28b",
			Label = "Shows Delete Confirmation Message", 
			IsRequired = true)]
		public Boolean ShowDeleteConfirmationMsg
		{
			get
			{
				// Null or empty defaults to true, so the confirmation is on until it is explicitly
				// set to false.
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
			Help = "Configures what message does the user see when he executes the Delete Action.",
			ParentSymbol = "ShowDeleteConfirmationMsg",
			HasDefaultValue = true)]
		public string DeleteConfirmationMessage
		{
			get
			{
				// Returns null while ShowDeleteConfirmationMsg is false, even if text is stored.
				if (!ShowDeleteConfirmationMsg)
					return null;

				if (_symbols["DeleteConfirmationMessage"].Value == null)
					 return "Are you sure you want to delete this record?";

				return _symbols["DeleteConfirmationMessage"].Value;
			}
			set
			{
				// Throws while the parent is false, so ShowDeleteConfirmationMsg must be true
				// before the message can be assigned.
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
