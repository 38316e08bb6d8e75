using System;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using EldaLio.Database.Postgres;
using EldaLio.Framework.Config;
using EldaLio.Framework.DBProvider;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Generic.Events;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Services;
using EldaLio.Templates.AspNet;
using FirebirdSql.Data.FirebirdClient;
using Npgsql;
using Xunit;

namespace EldaLio.Templates.Tests
{
	/// <summary>
	/// QuickStart as the user runs it: a name, a folder and Go!; the data store it shows is connected in its designer
	/// (DataStoreUI: the provider, the connection string kept in the settings, the schema, Connect), and the import goes
	/// on to the BO-layer project (built and saved) and the web project (wizard over all data objects, built and saved),
	/// for each database family: the same two tables in PostgreSQL, Firebird and MariaDB (quickstart.settings.xml), and
	/// in a PostgreSQL schema that the SQL Anywhere, Sybase ASE and DB2 stand-ins serve. Needs the database drivers in
	/// the GAC, where the BO layer's App.config looks for them (.ci/setup). The site then runs as Project > Run starts it
	/// (the Cassini stand-in) and shows the database's rows; the stand-ins' sites would need the vendors' servers.
	/// </summary>
	public class QuickStartTests : IDisposable
	{
		private const string Tables = "CREATE TABLE tutor (id {0} PRIMARY KEY, name varchar(40) NOT NULL UNIQUE, photo {1});" +
			"CREATE TABLE lesson (lesson_id {0} PRIMARY KEY, tutor_id int NOT NULL REFERENCES tutor(id), held date);" +
			"INSERT INTO tutor (name) VALUES ('Ada Lovelace')";
		private readonly BOLayerGenerationTests _bo = new BOLayerGenerationTests();
		private readonly string _directory = Path.Combine(Path.GetTempPath(), "eldalio-qs-" + Guid.NewGuid().ToString("N"));
		private WebApplication _web;

		[Theory]
		[InlineData("PostgresProvider", "gw_bolayer")]
		[InlineData("FireBirdProvider", "")]
		[InlineData("MySqlProvider", "eldalio_templates")]
		[InlineData("ASAProvider", "gw_quickstart")]
		[InlineData("SybaseProvider", "gw_quickstart")]
		[InlineData("DB2Provider", "gw_quickstart")]
		public void GoImportsTheSchemaAndWritesTheBOLayerAndTheWebProjectWhichRuns(string pProvider, string pSchema)
		{
			ServiceManager.Services.AddService<IActionService>(new ActionService());
			ServiceManager.Services.AddService<IActionItemService>(new ActionItemService());
			ServiceManager.Services.AddService<IEventService>(new EventFilterService());
			ServiceManager.Services.AddService<ICodeService>(new CodeService());
			WebApplicationConfig.Current.ThemeDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Distrib", "Themes");
			ThirdPartyConfig.Current.NUnitAspPath = AppDomain.CurrentDomain.BaseDirectory;
			Directory.CreateDirectory(_directory);
			string settings = Path.Combine(_directory, "settings.xml");
			System.IO.File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "quickstart.settings.xml"), settings);
			SettingsManager.Current = new SettingsManager(settings);
			string name = ((DBProvider)Activator.CreateInstance(typeof(PostgresProvider).Assembly.GetTypes().Single(t => t.Name == pProvider))).Name;
			bool runs = CreateTables(pProvider, SettingsManager.Current.GetValue("Database." + name + ".ConnectionString", null));
			((WorkBenchService)_bo.WorkBench).DesignerRequested += delegate(object sender, EventArgs e)
			{
				DataStoreUI designer = new DataStoreUI((DataStore)sender);
				ComboBox providers = Field<ComboBox>(designer, "_providers");
				providers.SelectedItem = providers.Items.Cast<Type>().Single(t => t.Name == pProvider);
				Field<TextBox>(designer, "_schema").Text = pSchema;
				designer.Connect();
			};
			QuickStartUI quickStart = new QuickStartUI();
			quickStart.ProjectBaseFolder = _directory;
			Field<TextBox>(quickStart, "tbProjectName").Text = "School";

			typeof(QuickStartUI).GetMethod("BtnGo_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(quickStart, new object[] { null, EventArgs.Empty });

			string folder = Path.Combine(_directory, "School");
			// Firebird keeps the names in capitals
			string tutor = pProvider == "FireBirdProvider" ? "TUTOR" : "Tutor";
			string lesson = pProvider == "FireBirdProvider" ? "LESSON" : "Lesson";
			foreach (string file in new[] { "School.gwdb", "SchoolBoLayer.gwapp", "SchoolWeb.gwapp", "Output/BoLayer/BO/" + tutor + ".cs",
				"Output/BoLayer/XML/" + lesson + ".hbm.xml", "Output/BoLayer/bin/Debug/BOLayer.dll", "Output/Web/Web.config",
				"Output/Web/" + tutor + "Browse.aspx", "Output/Web/" + lesson + "Form.aspx.cs", "Output/Web/bin/BOLayer.dll" })
			{
				Assert.True(System.IO.File.Exists(Path.Combine(folder, file)), file);
			}
			// the repository saved keeps the primary keys (MySql's are marked primary after they are made)
			Assert.NotNull(DbRepository.Load(Path.Combine(folder, "School.gwdb")).DataStores[0].Tables.Single(t => t.DbName == tutor.ToLower() || t.DbName == tutor).PrimaryKey);
			// the foreign key was imported: the tutor's lessons
			Assert.Contains("<one-to-many class=\"" + lesson + "\" />", System.IO.File.ReadAllText(Path.Combine(folder, "Output/BoLayer/XML/" + tutor + ".hbm.xml")));
			if (!runs)
			{
				return;
			}
			_web = (WebApplication)_bo.WorkBench.ProjectService.Projects.OfType<UIProject>().Single().ProjectTemplate;
			_web.Options.TestServerPort = RunSiteTests.FreePort();
			WebApplicationConfig.Current.CassiniPath = AppDomain.CurrentDomain.BaseDirectory;
			Assert.True(_web.StartWebserver());
			string html = null;
			foreach (string page in new[] { "Default", tutor + "Form", lesson + "Form", lesson + "Browse", tutor + "Browse" })
			{
				// an error page would throw (500)
				html = new WebClient().DownloadString("http://localhost:" + _web.Options.TestServerPort + "/" + page + ".aspx");
				Assert.Contains("</html>", html);
			}
			Assert.Contains("Ada Lovelace", html);
		}

		/// <summary>
		/// Makes the two tables and a tutor in the database of the provider; true where the site can run on it.
		/// </summary>
		private static bool CreateTables(string pProvider, string pConnection)
		{
			switch (pProvider)
			{
				case "PostgresProvider":
					Execute(new NpgsqlConnection(pConnection), "INSERT INTO tutor (name) VALUES ('Ada Lovelace')");
					return true;
				case "FireBirdProvider":
					FbConnection.CreateDatabase(pConnection, overwrite: true);
					Execute(new FbConnection(pConnection), string.Format(Tables, "int GENERATED BY DEFAULT AS IDENTITY", "blob").Split(';'));
					return true;
				case "MySqlProvider":
					Execute(new OdbcConnection(pConnection), ("DROP TABLE IF EXISTS lesson, tutor;" + string.Format(Tables, "int AUTO_INCREMENT", "blob")).Split(';'));
					return true;
				default:
					Execute(new NpgsqlConnection(SettingsManager.Current.GetValue("Database.StandIns.ConnectionString", null)),
						"DROP SCHEMA IF EXISTS gw_quickstart CASCADE; CREATE SCHEMA gw_quickstart; SET search_path TO gw_quickstart; " + string.Format(Tables, "serial", "bytea"));
					return false;
			}
		}

		private static void Execute(IDbConnection pConnection, params string[] pStatements)
		{
			using (pConnection)
			{
				pConnection.Open();
				foreach (string statement in pStatements)
				{
					IDbCommand command = pConnection.CreateCommand();
					command.CommandText = statement;
					command.ExecuteNonQuery();
				}
			}
		}

		private static T Field<T>(object pObject, string pName)
		{
			return (T)pObject.GetType().GetField(pName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pObject);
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
