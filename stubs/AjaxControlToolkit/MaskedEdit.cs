// Stand-in for the AJAX Control Toolkit's masked edit: an extender that keeps the mask of a text box (handed to the
// page's script as a behavior's properties) and a validator that checks the text against the mask on the server.
// Written from the callers (MaskedEditTemplate); not the toolkit's code.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;

[assembly: TagPrefix("AjaxControlToolkit", "ajaxToolkit")]

namespace AjaxControlToolkit
{
	public enum MaskedEditType
	{
		None,
		Date,
		Number,
		Time,
		DateTime
	}

	/// <summary>
	/// Keeps the mask of the text box named by TargetControlID.
	/// </summary>
	[TargetControlType(typeof(TextBox))]
	public class MaskedEditExtender : ExtenderControl
	{
		[DefaultValue("")]
		public string Mask
		{
			get { return (string)ViewState["Mask"] ?? string.Empty; }
			set { ViewState["Mask"] = value; }
		}

		[DefaultValue(MaskedEditType.None)]
		public MaskedEditType MaskType
		{
			get { return (MaskedEditType)(ViewState["MaskType"] ?? MaskedEditType.None); }
			set { ViewState["MaskType"] = value; }
		}

		[DefaultValue(true)]
		public bool ClearMaskOnLostFocus
		{
			get { return (bool)(ViewState["ClearMaskOnLostFocus"] ?? true); }
			set { ViewState["ClearMaskOnLostFocus"] = value; }
		}

		protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control pTargetControl)
		{
			ScriptBehaviorDescriptor descriptor = new ScriptBehaviorDescriptor("AjaxControlToolkit.MaskedEditBehavior", pTargetControl.ClientID);
			descriptor.AddProperty("Mask", Mask);
			descriptor.AddProperty("MaskType", MaskType.ToString());
			descriptor.AddProperty("ClearMaskOnLostFocus", ClearMaskOnLostFocus);
			return new ScriptDescriptor[] { descriptor };
		}

		protected override IEnumerable<ScriptReference> GetScriptReferences()
		{
			return new ScriptReference[0];
		}

		/// <summary>
		/// The regular expression a text must match to fill the mask: 9 a digit, L a letter, $ a letter or a space,
		/// A a letter or a digit, N a digit, ? and C any character; a character after \ and every other one stand for
		/// themselves.
		/// </summary>
		public static string GetPattern(string pMask)
		{
			StringBuilder pattern = new StringBuilder("^");
			for (int i = 0; i < pMask.Length; i++)
			{
				char c = pMask[i];
				switch (c)
				{
					case '9': case 'N': pattern.Append(@"\d"); break;
					case 'L': pattern.Append("[A-Za-z]"); break;
					case '$': pattern.Append("[A-Za-z ]"); break;
					case 'A': pattern.Append("[A-Za-z0-9]"); break;
					case '?': case 'C': pattern.Append("."); break;
					case '\\':
						if (i + 1 < pMask.Length)
						{
							pattern.Append(Regex.Escape(pMask[++i].ToString()));
						}
						break;
					default: pattern.Append(Regex.Escape(c.ToString())); break;
				}
			}
			return pattern.Append("$").ToString();
		}
	}

	/// <summary>
	/// Checks the text of the control to validate against the mask (and, for dates and times, that it is one) of the
	/// extender named by ControlExtender.
	/// </summary>
	public class MaskedEditValidator : BaseValidator
	{
		[DefaultValue("")]
		public string ControlExtender
		{
			get { return (string)ViewState["ControlExtender"] ?? string.Empty; }
			set { ViewState["ControlExtender"] = value; }
		}

		protected override bool EvaluateIsValid()
		{
			string text = GetControlValidationValue(ControlToValidate);
			if (string.IsNullOrEmpty(text))
			{
				return true;
			}
			MaskedEditExtender extender = NamingContainer.FindControl(ControlExtender) as MaskedEditExtender;
			if (extender == null)
			{
				throw new InvalidOperationException("The MaskedEditExtender '" + ControlExtender + "' of " + ID + " was not found.");
			}
			DateTime value;
			switch (extender.MaskType)
			{
				case MaskedEditType.Date:
				case MaskedEditType.Time:
				case MaskedEditType.DateTime:
					return DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out value);
				case MaskedEditType.Number:
					decimal number;
					return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out number);
				default:
					return Regex.IsMatch(text, MaskedEditExtender.GetPattern(extender.Mask));
			}
		}
	}
}
