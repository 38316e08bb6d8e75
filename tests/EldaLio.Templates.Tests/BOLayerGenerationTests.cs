using System;
using System.IO;
using EldaLio.Database.Postgres;
using EldaLio.Framework.Config;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Services;
using EldaLio.Framework.Templates;
using EldaLio.Templates.BOLayer;
using EldaLio.Templates.Utils;
using Npgsql;
using Xunit;

namespace EldaLio.Templates.Tests
{
	/// <summary>
	/// Generates the BO layer of a PostgreSQL schema (see .ci/setup) with the work bench, as QuickStart does.
	/// </summary>
	public class BOLayerGenerationTests : IDisposable
	{
		private readonly string _directory = Path.Combine(Path.GetTempPath(), "eldalio-bo-" + Guid.NewGuid().ToString("N"));
		private readonly IWorkBenchService _workBench = new WorkBenchService(new ProjectService());
		private readonly DbProject _project;

		public BOLayerGenerationTests()
		{
			FailingMsgService messages = new FailingMsgService();
			ServiceManager.Services.AddService<IMsgService>(messages);
			ServiceManager.Services.AddService<IWorkBenchService>(_workBench);
			ServiceManager.Services.AddService<IProgressBarService>(new SilentProgressBarService());
			string nhibernate = Path.Combine(_directory, "NHibernate");
			Directory.CreateDirectory(Path.Combine(nhibernate, "bin"));
			Directory.CreateDirectory(Path.Combine(nhibernate, "src", "NHibernate"));
			System.IO.File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "nhibernate-mapping.xsd"), Path.Combine(nhibernate, "src", "NHibernate", "nhibernate-mapping-2.2.xsd"));
			foreach (string assembly in new[] { "NHibernate.dll", "log4net.dll" })
			{
				System.IO.File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, assembly), Path.Combine(nhibernate, "bin", assembly));
			}
			ThirdPartyConfig.Current.NHibernatePath = nhibernate;
			// nunit.framework.dll is beside the tests; the generator keeps the first NUnit path it reads (ThirdPartyUtils)
			ThirdPartyConfig.Current.NUnitPath = AppDomain.CurrentDomain.BaseDirectory;
			messages.Failing = true;

			DataStore store = ImportSchema("CREATE TABLE tutor (id serial PRIMARY KEY, name varchar(40) NOT NULL UNIQUE, photo bytea);" +
				"CREATE TABLE venue (id serial PRIMARY KEY, name varchar(40) NOT NULL UNIQUE);" +
				"CREATE TABLE lesson (lesson_id serial PRIMARY KEY, tutor_id int NOT NULL REFERENCES tutor(id), held date, venue_id int REFERENCES venue(id));");
			DbRepository repository = _workBench.ProjectService.CreateNewDbRepository();
			repository.DataStores.Add(store);

			TplInfo info = TemplateFactory.Current.FindInfo(typeof(BOLayerTpl).FullName);
			_project = (DbProject)_workBench.ProjectService.CreateNewProject(info.ChainInfo);
			_project.Name = "Shop";
			_project.DbRepository = repository;
			_project.GenerationDirectory = Path.Combine(_directory, "BO") + Path.DirectorySeparatorChar;
			IBOLayer bo = (IBOLayer)_project.ProjectTemplate;
			bo.DataStore = store;
			foreach (Table table in store.Tables)
			{
				bo.AddTable(table);
			}
			((BOLayerTpl)bo).Options.ValidateXML = true;
			// Npgsql is not in the GAC here: its name is given as the user would in the options
			NHibernateAppConfigSymbols appConfig = ((NHibernateAppConfig)_project.GetItems(typeof(NHibernateAppConfig))[0].ItemTemplate).Options;
			appConfig.ClientDriverPartialName = "Npgsql";
			appConfig.ClientDriverFullName = typeof(NpgsqlConnection).Assembly.FullName;
		}

		internal DbProject Project { get { return _project; } }
		internal IWorkBenchService WorkBench { get { return _workBench; } }

		private static DataStore ImportSchema(string pDdl)
		{
			string connection = new SettingsManager(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "postgres.settings.xml")).GetValue("Database.Postgres.ConnectionString", null);
			using (NpgsqlConnection db = new NpgsqlConnection(connection))
			{
				db.Open();
				new NpgsqlCommand("DROP SCHEMA IF EXISTS gw_bolayer CASCADE; CREATE SCHEMA gw_bolayer; SET search_path TO gw_bolayer; " + pDdl, db).ExecuteNonQuery();
			}
			PostgresProvider provider = new PostgresProvider { ConnectionString = connection };
			DataStore original = new DataStore();
			original.DBExtendedOptions.ExtendedProperties.Table["Schema"] = "gw_bolayer";
			DataStore store = provider.ImportDataStore(new EldaLio.Framework.Database.Database(provider), original);
			store.Name = "Shop";
			return store;
		}

		private string Read(string pRelativePath)
		{
			return System.IO.File.ReadAllText(Path.Combine(_project.GenerationDirectory, pRelativePath));
		}

		[Fact]
		public void BuildWritesClassesMappingsAndProjectFiles()
		{
			_project.CreateExtensionTemplate(TemplateFactory.Current.FindInfo(typeof(NHibernateUnitTest)));
			((TableTemplateTpl)_project.Items["tutor"].ItemTemplate).Options.GenDataSet = true;

			BuildReport report = _workBench.Build(_project, true);

			Assert.True(report.Validation.IsValid, report.Validation.ToString());

			string lesson = Read("BO/Lesson.cs");
			Assert.Contains("public virtual System.DateTime? Held", lesson);
			Assert.Contains("public virtual Tutor Tutor", lesson);
			Assert.Contains("public virtual IList<Lesson> Lesson", Read("BO/Tutor.cs"));
			string mapping = Read("XML/Lesson.hbm.xml");
			Assert.Contains("<id name=\"Lesson_id\"", mapping);
			Assert.Contains("<many-to-one" + Environment.NewLine + " name=\"Tutor\"" + Environment.NewLine + " class=\"Tutor\"", mapping);
			Assert.Contains("<column name=\"`tutor_id`\" />", mapping);
			Assert.Contains("class LessonCollection : BindingList<Lesson>", Read("Collections/LessonCollection.cs"));
			Assert.Contains("public virtual Tutor Fetch(System.Int32 pId)", Read("Factories/TutorFactory.cs"));
			Assert.Contains("public void FillFrom(TutorCollection pCollection)", Read("Factories/TutorDataSet.cs"));
			Assert.Contains("public void GetAllTest()", Read("Tests/LessonTest.cs"));
			Assert.Contains("NHibernate.Dialect.PostgreSQLDialect", Read("hibernate.config"));
			Assert.Contains("class SessionFactory", Read("SessionFactory.cs"));
			// each request's thread has its own session and transaction
			Assert.Matches(@"\[ThreadStatic\]\s+private static ISession _session;\s+(///.*\s+)*\[ThreadStatic\]\s+private static ITransaction _transaction;", Read("SessionFactory.cs"));
			Assert.Contains("class EldaLioAttribute", Read("NHibernateUtils.cs"));
			Assert.Contains("partialName=\"Npgsql\"", Read("App.config"));
			Assert.Contains("XML/Lesson.hbm.xml", Read("Shop.csproj").Replace('\\', '/'));
		}

		[Fact]
		public void UserCodeEditedInAGeneratedFileSurvivesRegeneration()
		{
			_workBench.Build(_project, true);
			string path = Path.Combine(_project.GenerationDirectory, "BO", "Tutor.cs");
			string[] lines = System.IO.File.ReadAllLines(path);
			int region = Array.FindIndex(lines, l => l.Contains("#UserCode Begin [Tutor/ClassBody]"));
			Assert.True(region > 0);
			lines[region] += Environment.NewLine + "\t\tpublic int MyOwnMember;";
			System.IO.File.WriteAllLines(path, lines);

			_workBench.Build(_project, true);

			Assert.Contains("public int MyOwnMember;", System.IO.File.ReadAllText(path));
		}

		[Fact]
		public void SavedProjectLoadsBackWithItsRepositoryAndOptions()
		{
			((TableTemplateTpl)_project.Items["lesson"].ItemTemplate).Options.GenDataSet = true;
			string file = Path.Combine(_directory, "Shop.gwapp");
			_workBench.ProjectService.SaveProject(_project, file);

			DbProject loaded = (DbProject)new ProjectService().LoadProject(file);

			Assert.Equal(_project.Items.Count, loaded.Items.Count);
			TableTemplateTpl lesson = (TableTemplateTpl)loaded.Items["lesson"].ItemTemplate;
			Assert.True(lesson.Options.GenDataSet.Value);
			Assert.Equal("tutor", lesson.Table.ParentRelations[0].RelatedTable.DbName);
			Assert.Equal("Shop", ((BOLayerTpl)loaded.ProjectTemplate).Options.NameSpace);
		}

		public void Dispose()
		{
			Directory.Delete(_directory, true);
		}

		/// <summary>
		/// A message shown during generation is an error of the test (an invalid mapping shows one); the warning
		/// of the first start (no NHibernate installed where Windows puts it) is not.
		/// </summary>
		private class FailingMsgService : IMsgService
		{
			public bool Failing;
			public bool AskQuestion(string pMessage, string pCaption) { throw new Exception(pMessage); }
			public bool? AskCancelableQuestion(string pMessage, string pCaption) { throw new Exception(pMessage); }
			public void ShowError(string pMessage, string pCaption) { throw new Exception(pMessage); }
			public void ShowError(Exception pException, string pMessage, string pCaption) { throw new Exception(pMessage, pException); }
			public void ShowException(Exception pException, string pMessage, string pCaption) { throw new Exception(pMessage, pException); }
			public void ShowWarning(string pMessage, string pCaption) { if (Failing) throw new Exception(pMessage); }
		}

		private class SilentProgressBarService : IProgressBarService
		{
			public void StartProcess(string pName, int pSteps) { }
			public void Step() { }
			public void Step(string pText) { }
			public void Increment(int pSteps, string pText) { }
			public void StopProcess() { }
		}
	}
}
