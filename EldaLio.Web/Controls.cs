using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EldaLio.Web.Controls
{
	/// <summary>
	/// A calendar bound to a nullable date: no selection is null.
	/// </summary>
	[ToolboxData("<{0}:Calendar runat=\"server\" />")]
	public class Calendar : System.Web.UI.WebControls.Calendar
	{
		[Bindable(true), Browsable(false)]
		public DateTime? NullableSelectedDate
		{
			get { return SelectedDate == DateTime.MinValue ? (DateTime?)null : SelectedDate; }
			set
			{
				SelectedDate = value ?? DateTime.MinValue;
				if (value.HasValue)
				{
					VisibleDate = value.Value;
				}
			}
		}
	}

	/// <summary>
	/// A validation summary that also shows the errors the page's code reports (AddErrorMessage), besides those
	/// of the validators.
	/// </summary>
	[ToolboxData("<{0}:ValidationSummary runat=\"server\" />")]
	public class ValidationSummary : System.Web.UI.WebControls.ValidationSummary
	{
		/// <summary>
		/// Takes the errors added before away (a new validation starts).
		/// </summary>
		public void Initialize()
		{
			if (Page == null)
			{
				return;
			}
			for (int i = Page.Validators.Count - 1; i >= 0; i--)
			{
				if (Page.Validators[i] is ErrorValidator)
				{
					Page.Validators.Remove(Page.Validators[i]);
				}
			}
		}

		/// <summary>
		/// Shows the message among the errors of the page (the page is then not valid).
		/// </summary>
		public void AddErrorMessage(string pErrorText)
		{
			if (Page == null)
			{
				throw new InvalidOperationException("The summary is not on a page");
			}
			Page.Validators.Add(new ErrorValidator(pErrorText, ValidationGroup));
		}

		/// <summary>
		/// An error the page's code found.
		/// </summary>
		private class ErrorValidator : IValidator
		{
			public ErrorValidator(string pErrorMessage, string pValidationGroup)
			{
				ErrorMessage = pErrorMessage;
				ValidationGroup = pValidationGroup;
			}

			public string ErrorMessage { get; set; }
			public string ValidationGroup { get; private set; }
			public bool IsValid { get { return false; } set { } }

			public void Validate()
			{
			}
		}
	}
}
