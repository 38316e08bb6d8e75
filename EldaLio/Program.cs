using System;
using System.Windows.Forms;
using EldaLio.Framework.Config;
using EldaLio.Framework.Services;
using EldaLio.Framework.Templates;

// QuickStartTests connect the store through the data store designer
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("EldaLio.Templates.Tests")]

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
			ServiceManager.Services.AddService<EldaLio.Framework.Generic.Events.IEventService>(new EldaLio.Framework.Generic.Events.EventFilterService());
			SettingsManager.Current = new SettingsManager(SettingsManager.DefaultFileName);
			IWorkBenchService vWorkBench = new WorkBenchService(new ProjectService());
			ServiceManager.Services.AddService<IWorkBenchService>(vWorkBench);
			ServiceManager.Services.AddService<IProjectService>(vWorkBench.ProjectService);
			TplIntegrationService vIntegration = new TplIntegrationService();
			ServiceManager.Services.AddService<ITplIntegrationService>(vIntegration);
			ServiceManager.Services.AddService<ICodeService>(new CodeService());
			TemplateFactory.Current.RegisterAssembly(typeof(EldaLio.Templates.BOLayer.BOLayerTpl).Assembly);
			vIntegration.WorkBench = new WorkBench(vMainForm, vWorkBench);
			vIntegration.WorkBench.NewProject("EldaLio.Templates.BOLayer.BOLayerTpl");
			Application.Run(vMainForm);
		}
	}
}
