using System;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
	/// <summary>
	/// The options of the edit-in-place action of a browse: its link and the OK and Cancel links of the row in edit.
	/// </summary>
	[SymbolDataObject]
	[Group("Action", ID = "0e5a4c53-6c1d-4b7a-8c11-5b0f6a7c2e01")]
	public class EditTemplateSymbols : BaseActionPropertyTemplateSymbols
	{
		private const string ActionGroup = "0e5a4c53-6c1d-4b7a-8c11-5b0f6a7c2e01";

		public EditTemplateSymbols()
		{
		}

		public EditTemplateSymbols(SymbolCollection pCollection, EditTemplate pTemplate) : base(pCollection, pTemplate)
		{
		}

		[StringSymbol("ActionText", ActionGroup, Label = "Text for Action", IsRequired = true, HasDefaultValue = true)]
		public string ActionText
		{
			get { return _symbols["ActionText"].Value ?? "Edit"; }
			set { _symbols["ActionText"].Value = value; OnPropertyChanged("ActionText"); }
		}

		[StringSymbol("ToolTip", ActionGroup, Label = "Tooltip for Edit Action", HasDefaultValue = true)]
		public string ToolTip
		{
			get { return _symbols["ToolTip"].Value ?? "Edit the row in place"; }
			set { _symbols["ToolTip"].Value = value; OnPropertyChanged("ToolTip"); }
		}

		[StringSymbol("OkText", ActionGroup, Label = "Text for OK", HasDefaultValue = true)]
		public string OkText
		{
			get { return _symbols["OkText"].Value ?? "OK"; }
			set { _symbols["OkText"].Value = value; OnPropertyChanged("OkText"); }
		}

		[StringSymbol("OkTooltip", ActionGroup, Label = "Tooltip for OK", HasDefaultValue = true)]
		public string OkTooltip
		{
			get { return _symbols["OkTooltip"].Value ?? "Save the changes of the row"; }
			set { _symbols["OkTooltip"].Value = value; OnPropertyChanged("OkTooltip"); }
		}

		[StringSymbol("CancelText", ActionGroup, Label = "Text for Cancel", HasDefaultValue = true)]
		public string CancelText
		{
			get { return _symbols["CancelText"].Value ?? "Cancel"; }
			set { _symbols["CancelText"].Value = value; OnPropertyChanged("CancelText"); }
		}

		[StringSymbol("CancelTooltip", ActionGroup, Label = "Tooltip for Cancel", HasDefaultValue = true)]
		public string CancelTooltip
		{
			get { return _symbols["CancelTooltip"].Value ?? "Drop the changes of the row"; }
			set { _symbols["CancelTooltip"].Value = value; OnPropertyChanged("CancelTooltip"); }
		}
	}

	/// <summary>
	/// The options of the select action (a row of a browse chosen as the current object).
	/// </summary>
	[SymbolDataObject]
	[Group("Action", ID = "0e5a4c53-6c1d-4b7a-8c11-5b0f6a7c2e02")]
	public class SelectTemplateSymbols : BaseActionPropertyTemplateSymbols
	{
		private const string ActionGroup = "0e5a4c53-6c1d-4b7a-8c11-5b0f6a7c2e02";

		public SelectTemplateSymbols()
		{
		}

		public SelectTemplateSymbols(SymbolCollection pCollection, SelectTemplate pTemplate) : base(pCollection, pTemplate)
		{
		}

		[StringSymbol("ActionText", ActionGroup, Label = "Text for Action", IsRequired = true, HasDefaultValue = true)]
		public string ActionText
		{
			get { return _symbols["ActionText"].Value ?? "Select"; }
			set { _symbols["ActionText"].Value = value; OnPropertyChanged("ActionText"); }
		}

		[StringSymbol("ToolTip", ActionGroup, Label = "Tooltip for Select Action", HasDefaultValue = true)]
		public string ToolTip
		{
			get { return _symbols["ToolTip"].Value ?? "Select the row"; }
			set { _symbols["ToolTip"].Value = value; OnPropertyChanged("ToolTip"); }
		}
	}
}
