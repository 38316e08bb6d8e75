using System;
using System.Windows.Forms;
using EldaLio.Framework.Services;

namespace EldaLio
{
	/// <summary>
	/// The workbench's main window. Its status bar shows the progress of the framework's long processes.
	/// </summary>
	internal partial class MainForm : Form, IProgressBarService
	{
		private readonly StatusStrip _statusStrip = new StatusStrip();
		private readonly ToolStripStatusLabel _lblProcess = new ToolStripStatusLabel();
		private readonly ToolStripProgressBar _progressBar = new ToolStripProgressBar();
		private string _processName;

		public MainForm()
		{
			Text = "EldaLio";
			Width = 900;
			Height = 600;
			_progressBar.Visible = false;
			_statusStrip.Items.Add(_lblProcess);
			_statusStrip.Items.Add(_progressBar);
			Controls.Add(_statusStrip);
		}

		#region IProgressBarService

		public void StartProcess(string pName, int pSteps)
		{
			_processName = pName;
			_progressBar.Maximum = Math.Max(pSteps, 1);
			_progressBar.Value = 0;
			_progressBar.Visible = true;
			ShowText(pName);
		}

		public void Step()
		{
			Increment(1, null);
		}

		public void Step(string pText)
		{
			Increment(1, pText);
		}

		public void Increment(int pSteps, string pText)
		{
			_progressBar.Value = Math.Min(_progressBar.Value + pSteps, _progressBar.Maximum);
			if (pText != null)
				ShowText(_processName + " " + pText);
		}

		public void StopProcess()
		{
			_progressBar.Visible = false;
			ShowText("");
		}

		private void ShowText(string pText)
		{
			_lblProcess.Text = pText;
			_statusStrip.Refresh();
		}

		#endregion
	}
}
