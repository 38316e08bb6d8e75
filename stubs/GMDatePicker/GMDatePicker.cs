// Stand-in for GrayMatterSoft's GMDatePicker: a date text box (DateString, in the culture's short date, as the
// business objects' _Date properties give it) that starts blank or with today's date; no pop-up calendar. A text box,
// so a masked edit can target it. Written from the callers (DateTimePropertyTemplate); not GrayMatterSoft's code.
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace GrayMatterSoft
{
	public enum InitialValueMode
	{
		Blank,
		CurrentDate
	}

	[ToolboxData("<{0}:GMDatePicker runat=\"server\" />")]
	public class GMDatePicker : TextBox
	{
		[DefaultValue(InitialValueMode.Blank)]
		public InitialValueMode InitialValueMode
		{
			get { return (InitialValueMode)(ViewState["InitialValueMode"] ?? InitialValueMode.Blank); }
			set { ViewState["InitialValueMode"] = value; }
		}

		[DefaultValue("")]
		public string InitialText
		{
			get { return (string)ViewState["InitialText"] ?? string.Empty; }
			set { ViewState["InitialText"] = value; }
		}

		/// <summary>
		/// The date as text, empty for none.
		/// </summary>
		[Bindable(true), DefaultValue("")]
		public string DateString
		{
			get { return Text; }
			set { Text = value ?? string.Empty; }
		}

		public DateTime Date
		{
			get
			{
				DateTime date;
				return DateTime.TryParse(Text, out date) ? date : DateTime.MinValue;
			}
			set { Text = value == DateTime.MinValue ? string.Empty : value.ToShortDateString(); }
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (Text.Length == 0)
			{
				Text = InitialValueMode == InitialValueMode.CurrentDate ? DateTime.Today.ToShortDateString() : InitialText;
			}
		}
	}
}
