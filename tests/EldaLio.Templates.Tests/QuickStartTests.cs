using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EldaLio.Database.Postgres;
using EldaLio.Framework.Config;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Generic.Events;
using EldaLio.Framework.Services;
using EldaLio.Templates.AspNet;
using Xunit;

namespace EldaLio.Templates.Tests
{
	/// <summary>
	/// QuickStart as the user runs it: a name, a folder and Go!; the data store it shows is connected to the
	/// PostgreSQL schema of BOLayerGenerationTests as the data store designer does, and the import goes on to the
	/// BO-layer project (built and saved) and the web project (wizard over all data objects, built and saved).
	/// Needs the database driver (Npgsql) in the GAC, where the BO layer's App.config looks for it (.ci/setup).
	/// </summary>
	public class QuickStartTests : IDisposable
	{
		private readonly BOLayerGenerationTests _bo = new BOLayerGenerationTests();
		private readonly string _directory = Path.Combine(Path.GetTempPath(), "eldalio-qs-" + Guid.NewGuid().ToString("N"));

		[Fact]
		public void GoImportsTheSchemaAndWritesTheBOLayerAndTheWebProject()
		{
			ServiceManager.Services.AddService<IActionService>(new ActionService());
			ServiceManager.Services.AddService<IEventService>(new EventFilterService());
			ServiceManager.Services.AddService<ICodeService>(new CodeService());
			WebApplicationConfig.Current.ThemeDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Distrib", "Themes");
			string connection = new SettingsManager(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "postgres.settings.xml")).GetValue("Database.Postgres.ConnectionString", null);
			((WorkBenchService)_bo.WorkBench).DesignerRequested += delegate(object sender, EventArgs e)
			{
				DataStore store = (DataStore)sender;
				store.Database = new EldaLio.Framework.Database.Database(new PostgresProvider { ConnectionString = connection });
				store.DBExtendedOptions.ExtendedProperties.Table["Schema"] = "gw_bolayer";
				store.InvokeConnectionStateChangeEvent();
				ServiceManager.Services.GetService<IActionService>().AddActionItem(new ActionItemService().ImportDBSchema(store));
			};
			Directory.CreateDirectory(_directory);
			QuickStartUI quickStart = new QuickStartUI();
			quickStart.ProjectBaseFolder = _directory;
			((TextBox)typeof(QuickStartUI).GetField("tbProjectName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(quickStart)).Text = "School";

			typeof(QuickStartUI).GetMethod("BtnGo_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(quickStart, new object[] { null, EventArgs.Empty });

			string folder = Path.Combine(_directory, "School");
			foreach (string file in new[] { "School.gwdb", "SchoolBoLayer.gwapp", "SchoolWeb.gwapp", "Output/BoLayer/BO/Tutor.cs",
				"Output/BoLayer/XML/Lesson.hbm.xml", "Output/BoLayer/bin/Debug/BOLayer.dll", "Output/Web/Web.config",
				"Output/Web/TutorBrowse.aspx", "Output/Web/LessonForm.aspx.cs", "Output/Web/bin/BOLayer.dll" })
			{
				Assert.True(System.IO.File.Exists(Path.Combine(folder, file)), file);
			}
			Assert.Contains("gw_bolayer", System.IO.File.ReadAllText(Path.Combine(folder, "School.gwdb")));
		}

		public void Dispose()
		{
			_bo.Dispose();
			if (Directory.Exists(_directory))
			{
				Directory.Delete(_directory, true);
			}
		}
	}
}
