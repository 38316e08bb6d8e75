using System;
using System.Windows.Forms;
using EldaLio.Framework.Services;

namespace EldaLio
{
	/// <summary>The messages and questions of the framework, as WinForms message boxes.</summary>
	internal class MessageBoxMsgService : IMsgService
	{
		public void ShowError(string pMessage, string pCaption)
		{
			MessageBox.Show(pMessage, pCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public void ShowError(Exception pException, string pMessage, string pCaption)
		{
			ShowError(pMessage + Environment.NewLine + pException.Message, pCaption);
		}

		public void ShowException(Exception pException, string pMessage, string pCaption)
		{
			ShowError(pMessage + Environment.NewLine + pException, pCaption);
		}

		public void ShowWarning(string pMessage, string pCaption)
		{
			MessageBox.Show(pMessage, pCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		public bool AskQuestion(string pMessage, string pCaption)
		{
			return MessageBox.Show(pMessage, pCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}

		public bool? AskCancelableQuestion(string pMessage, string pCaption)
		{
			switch (MessageBox.Show(pMessage, pCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
			{
				case DialogResult.Yes:
					return true;
				case DialogResult.No:
					return false;
				default:
					return null;
			}
		}
	}

	/// <summary>The wait cursor of the program.</summary>
	internal class WaitCursorProcessService : IProcessService
	{
		public void ShowWaitCursor()
		{
			Cursor.Current = Cursors.WaitCursor;
			Application.UseWaitCursor = true;
		}

		public void HideWaitCursor()
		{
			Application.UseWaitCursor = false;
			Cursor.Current = Cursors.Default;
		}
	}
}
