using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using EldaLio.Database.Postgres;
using EldaLio.Framework.Config;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Generic.Events;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Services;
using EldaLio.Templates.AspNet;
using Npgsql;
using Xunit;

namespace EldaLio.Templates.Tests
{
	/// <summary>
	/// QuickStart as the user runs it: a name, a folder and Go!; the data store it shows is connected to the
	/// PostgreSQL schema of BOLayerGenerationTests as the data store designer does, and the import goes on to the
	/// BO-layer project (built and saved) and the web project (wizard over all data objects, built and saved).
	/// Needs the database driver (Npgsql) in the GAC, where the BO layer's App.config looks for it (.ci/setup).
	/// The site then runs as Project > Run starts it (the Cassini stand-in) and shows the database's rows.
	/// </summary>
	public class QuickStartTests : IDisposable
	{
		private readonly BOLayerGenerationTests _bo = new BOLayerGenerationTests();
		private readonly string _directory = Path.Combine(Path.GetTempPath(), "eldalio-qs-" + Guid.NewGuid().ToString("N"));
		private WebApplication _web;

		[Fact]
		public void GoImportsTheSchemaAndWritesTheBOLayerAndTheWebProjectWhichRuns()
		{
			ServiceManager.Services.AddService<IActionService>(new ActionService());
			ServiceManager.Services.AddService<IEventService>(new EventFilterService());
			ServiceManager.Services.AddService<ICodeService>(new CodeService());
			WebApplicationConfig.Current.ThemeDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Distrib", "Themes");
			// the tables are in the schema imported, where the site's connection looks for them
			string connection = new SettingsManager(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "postgres.settings.xml")).GetValue("Database.Postgres.ConnectionString", null) + ";Search Path=gw_bolayer";
			ThirdPartyConfig.Current.NUnitAspPath = AppDomain.CurrentDomain.BaseDirectory;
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

			using (NpgsqlConnection db = new NpgsqlConnection(connection))
			{
				db.Open();
				new NpgsqlCommand("INSERT INTO tutor (name) VALUES ('Ada Lovelace')", db).ExecuteNonQuery();
			}
			_web = (WebApplication)_bo.WorkBench.ProjectService.Projects.OfType<UIProject>().Single().ProjectTemplate;
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			_web.Options.TestServerPort = ((IPEndPoint)free.LocalEndpoint).Port.ToString();
			free.Stop();
			WebApplicationConfig.Current.CassiniPath = AppDomain.CurrentDomain.BaseDirectory;
			Assert.True(_web.StartWebserver());
			string html = null;
			foreach (string page in new[] { "Default", "TutorForm", "LessonForm", "LessonBrowse", "TutorBrowse" })
			{
				// an error page would throw (500)
				html = new WebClient().DownloadString("http://localhost:" + _web.Options.TestServerPort + "/" + page + ".aspx");
				Assert.Contains("</html>", html);
			}
			Assert.Contains("Ada Lovelace", html);
		}

		public void Dispose()
		{
			if (_web != null)
			{
				_web.StopWebServer();
			}
			_bo.Dispose();
			if (Directory.Exists(_directory))
			{
				Directory.Delete(_directory, true);
			}
		}
	}
}
