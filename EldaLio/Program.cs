using System;
using System.Windows.Forms;
using EldaLio.Framework.Config;
using EldaLio.Framework.Services;

namespace EldaLio
{
	/// <summary>
	/// The start of the EldaLio workbench: registers the framework's services and opens the main window.
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			MainForm vMainForm = new MainForm();
			ServiceManager.Services.AddService<IMsgService>(new MessageBoxMsgService());
			ServiceManager.Services.AddService<IProgressBarService>(vMainForm);
			ServiceManager.Services.AddService<IProcessService>(new WaitCursorProcessService());
			ServiceManager.Services.AddService<IActionService>(new ActionService());
			ServiceManager.Services.AddService<IActionItemService>(new ActionItemService());
			SettingsManager.Current = new SettingsManager(SettingsManager.DefaultFileName);
			Application.Run(vMainForm);
		}
	}
}
