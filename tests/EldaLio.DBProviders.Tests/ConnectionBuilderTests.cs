using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EldaLio.Database.MsSql;
using EldaLio.Database.Oracle;
using EldaLio.Database.Sybase;
using EldaLio.Framework.Config;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Services;
using Npgsql;
using Xunit;

namespace EldaLio.DBProviders.Tests
{
	/// <summary>
	/// The connection builders as the workbench opens them: the connection string they build, the connect error they
	/// report (no SQL Server or Oracle client here) or the import they queue (Sybase, through its stand-in client on the
	/// local PostgreSQL), and the settings they keep in the store and the user's settings.
	/// </summary>
	public class ConnectionBuilderTests : IDisposable
	{
		private readonly List<string> _errors = new List<string>();
		private readonly string _settingsFile = Path.Combine(Path.GetTempPath(), "gw-conn-" + Guid.NewGuid() + ".xml");

		public ConnectionBuilderTests()
		{
			SettingsManager.Current = new SettingsManager(_settingsFile);
			ServiceManager.Services.AddService<IMsgService>(new ErrorsMsgService(_errors));
		}

		public void Dispose()
		{
			SettingsManager.Current = null;
			File.Delete(_settingsFile);
		}

		private static T Field<T>(object pOwner, string pName)
		{
			return (T)pOwner.GetType().GetField(pName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pOwner);
		}

		private static void Click(UserControl pBuilder, string pButton)
		{
			Field<Button>(pBuilder, pButton).PerformClick();
		}

		/// <summary>What the builder does when the focus leaves it.</summary>
		private static void Leave(UserControl pBuilder)
		{
			typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pBuilder, new object[] { EventArgs.Empty });
		}

		/// <summary>The builder in a shown window, as the workbench opens it.</summary>
		private static T Open<T>(T pBuilder) where T : UserControl
		{
			Form vForm = new Form();
			vForm.Controls.Add(pBuilder);
			vForm.Show();
			Application.DoEvents();
			return pBuilder;
		}

		private static MsSqlConnectionBuilder OpenMsSql(out DataStore pStore)
		{
			pStore = new DataStore();
			MsSqlProvider vProvider = new MsSqlProvider();
			pStore.Database = new MsSqlDatabase(pStore, vProvider);
			return Open(new MsSqlConnectionBuilder(pStore, vProvider));
		}

		private static OracleConnectionBuilder OpenOracle(out DataStore pStore)
		{
			pStore = new DataStore();
			OracleProvider vProvider = new OracleProvider();
			pStore.Database = new OracleDatabase(vProvider);
			return Open(new OracleConnectionBuilder(pStore, vProvider));
		}

		[Fact]
		public void MsSqlConnectBuildsTheConnectionStringAndReportsTheFailure()
		{
			DataStore vStore;
			MsSqlConnectionBuilder vBuilder = OpenMsSql(out vStore);
			Field<ComboBox>(vBuilder, "cbServer").Text = "localhost,1";
			Field<ComboBox>(vBuilder, "cbDatabase").Text = "shop";
			Field<TextBox>(vBuilder, "tbUsername").Text = "gw";
			Field<TextBox>(vBuilder, "tbPassword").Text = "pw";
			Field<TextBox>(vBuilder, "tbtimeout").Text = "1";

			Click(vBuilder, "btnTest");
			Assert.Equal("Data Source=localhost,1;Initial Catalog=shop;User ID=gw;Password=pw;Connect Timeout=1;", vStore.Database.Provider.ConnectionString);
			Assert.StartsWith("Connection to DataBase failed", Assert.Single(_errors));
			Assert.Empty(vStore.Tables);

			Field<CheckBox>(vBuilder, "CbTrusted").Checked = true;
			Click(vBuilder, "btnTest");
			Assert.Equal("Data Source=localhost,1;Initial Catalog=shop;Integrated Security=SSPI;Connect Timeout=1;", vStore.Database.Provider.ConnectionString);
			Assert.Equal(2, _errors.Count);
		}

		[Fact]
		public void MsSqlLeaveSavesTheSettingsThatTheNextBuilderShows()
		{
			DataStore vStore;
			MsSqlConnectionBuilder vBuilder = OpenMsSql(out vStore);
			Field<ComboBox>(vBuilder, "cbServer").Text = "db1";
			Field<ComboBox>(vBuilder, "cbDatabase").Text = "shop";
			Field<TextBox>(vBuilder, "tbUsername").Text = "gw";
			Field<TextBox>(vBuilder, "tbPassword").Text = "pw";
			Field<TextBox>(vBuilder, "txtSchema").Text = "sales";
			Field<TextBox>(vBuilder, "tbtimeout").Text = "30";
			Field<CheckBox>(vBuilder, "CbTrusted").Checked = true;
			Field<CheckBox>(vBuilder, "cbNoOverwrite").Checked = true;

			Leave(vBuilder);
			System.Collections.Hashtable vOptions = vStore.DBExtendedOptions.ExtendedProperties.Table;
			Assert.Equal(new object[] { "db1", "shop", "gw", "pw", "sales", true, true },
				new[] { vOptions["Server"], vOptions["Database"], vOptions["Username"], vOptions["Password"], vOptions["Schema"], vOptions["NoOverwrite"], vOptions["TrustedConnection"] });
			SettingsManager vSaved = new SettingsManager(_settingsFile);
			Assert.Equal("gw|shop|sales|db1|30", string.Join("|", vSaved["Database.MsSql.Username"], vSaved["Database.MsSql.Database"],
				vSaved["Database.MsSql.Schema"], vSaved["Database.MsSql.Server"], vSaved["Database.MsSql.ConnectionTimeout"]));

			MsSqlConnectionBuilder vNext = OpenMsSql(out vStore);
			Assert.Equal("db1|shop|gw|sales|30|", string.Join("|", Field<ComboBox>(vNext, "cbServer").Text, Field<ComboBox>(vNext, "cbDatabase").Text,
				Field<TextBox>(vNext, "tbUsername").Text, Field<TextBox>(vNext, "txtSchema").Text, Field<TextBox>(vNext, "tbtimeout").Text,
				Field<TextBox>(vNext, "tbPassword").Text));
		}

		[Fact]
		public void OracleBuilderReportsTheMissingRegistryAndTheConnectFailure()
		{
			DataStore vStore;
			OracleConnectionBuilder vBuilder = OpenOracle(out vStore);
			Assert.Contains(_errors, e => e.Contains("Oracle Windows Registry entry not found"));
			_errors.Clear();
			Field<ComboBox>(vBuilder, "cbServer").Text = "XE";
			Field<TextBox>(vBuilder, "tbUsername").Text = "scott";
			Field<TextBox>(vBuilder, "tbPassword").Text = "tiger";

			Click(vBuilder, "btnConnect");
			Assert.Equal("persist security info=True;data source=XE; user id=scott; password=tiger;", vStore.Database.Provider.ConnectionString);
			Assert.StartsWith("Test connection failed", Assert.Single(_errors));
			Assert.Empty(vStore.Tables);
		}

		[Fact]
		public void OracleLeaveSavesTheSettingsThatTheNextBuilderShows()
		{
			DataStore vStore;
			OracleConnectionBuilder vBuilder = OpenOracle(out vStore);
			Field<ComboBox>(vBuilder, "cbVersions").SelectedItem = "Oracle 10";
			Field<ComboBox>(vBuilder, "cbServer").Text = "XE";
			Field<TextBox>(vBuilder, "tbUsername").Text = "scott";
			Field<TextBox>(vBuilder, "tbPassword").Text = "tiger";

			Leave(vBuilder);
			System.Collections.Hashtable vOptions = vStore.DBExtendedOptions.ExtendedProperties.Table;
			Assert.Equal(new object[] { "scott", "tiger", "XE", false, "Oracle 10" },
				new[] { vOptions["Username"], vOptions["Password"], vOptions["Server"], vOptions["NoOverwrite"], vOptions["DbVersion"] });
			Assert.Equal("Oracle 10", vStore.Database.DbVersion);
			SettingsManager vSaved = new SettingsManager(_settingsFile);
			Assert.Equal("scott|XE|Oracle 10", string.Join("|", vSaved["Database.Oracle.Username"], vSaved["Database.Oracle.Server"], vSaved["Database.Oracle.DbVersion"]));

			OracleConnectionBuilder vNext = OpenOracle(out vStore);
			Assert.Equal("scott|Oracle 10", string.Join("|", Field<TextBox>(vNext, "tbUsername").Text, Field<ComboBox>(vNext, "cbVersions").SelectedItem));
		}

		[Fact]
		public void SybaseConnectsThroughTheStandInQueuesTheImportAndSavesTheSettings()
		{
			string vSettings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "postgres.settings.xml");
			using (NpgsqlConnection vConnection = new NpgsqlConnection(new SettingsManager(vSettings).GetValue("Database.Postgres.ConnectionString", null)))
			{
				vConnection.Open();
				new NpgsqlCommand("DROP SCHEMA IF EXISTS gw_conn_ase CASCADE; CREATE SCHEMA gw_conn_ase; SET search_path TO gw_conn_ase; " +
					"CREATE TABLE customer (id int PRIMARY KEY, name varchar(40)); " +
					"CREATE TABLE orders (id int PRIMARY KEY, customer_id int REFERENCES customer(id));", vConnection).ExecuteNonQuery();
			}
			DbConnectionStringBuilder vAse = new DbConnectionStringBuilder();
			vAse.ConnectionString = new SettingsManager(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "standin.settings.xml")).GetValue("Database.Sybase.ConnectionString", null);
			ServiceManager.Services.AddService<IProcessService>(new SilentServices());
			ServiceManager.Services.AddService<IProgressBarService>(new SilentServices());
			ServiceManager.Services.AddService<IActionService>(new ActionService());
			ServiceManager.Services.AddService<IActionItemService>(new ActionItemService());
			DataStore vStore = new DataStore();
			SybaseProvider vProvider = new SybaseProvider();
			vStore.Database = new EldaLio.Framework.Database.Database(vProvider);
			SybaseConnectionBuilder vBuilder = Open(new SybaseConnectionBuilder(vStore, vProvider));
			Field<TextBox>(vBuilder, "tbServerName").Text = (string)vAse["Data Source"];
			Field<TextBox>(vBuilder, "tbPort").Text = (string)vAse["Port"];
			Field<TextBox>(vBuilder, "tbUsername").Text = (string)vAse["UID"];
			Field<TextBox>(vBuilder, "tbPassword").Text = (string)vAse["PWD"];
			Field<TextBox>(vBuilder, "tbDatabase").Text = "gw_conn_ase";
			Field<TextBox>(vBuilder, "tbDatabasefile").Text = "shop.db";

			Click(vBuilder, "btnTest");
			Assert.Contains("they are both present", Assert.Single(_errors));
			Assert.Null(vProvider.ConnectionString);

			_errors.Clear();
			Field<TextBox>(vBuilder, "tbDatabasefile").Text = "";
			Click(vBuilder, "btnTest");
			Assert.Empty(_errors);
			Assert.Equal(string.Format("Data Source={0};Port={1};Database=gw_conn_ase;UID={2};PWD={3}", vAse["Data Source"], vAse["Port"], vAse["UID"], vAse["PWD"]),
				vProvider.ConnectionString);
			Assert.Equal(new[] { "customer", "orders" }, vStore.Tables.ConvertAll(t => t.DbName).ToArray());
			Assert.Single(vStore.Relations);
			System.Collections.Hashtable vOptions = vStore.DBExtendedOptions.ExtendedProperties.Table;
			Assert.Equal(new object[] { "gw_conn_ase", "gw_conn_ase", vAse["Port"], false }, new[] { vOptions["Database"], vOptions["Schema"], vOptions["Port"], vOptions["NoOverwrite"] });
			SettingsManager vSaved = new SettingsManager(_settingsFile);
			Assert.Equal(string.Join("|", vAse["UID"], "gw_conn_ase", vAse["Data Source"], vAse["Port"]), string.Join("|", vSaved["Database.Sybase.Username"],
				vSaved["Database.Sybase.Database"], vSaved["Database.Sybase.Server"], vSaved["Database.Sybase.Port"]));
		}

		[Fact]
		public void ProvidersMapTheirTypesAndOleDbReadsUserAndCatalog()
		{
			OleDbProvider vOleDb = new OleDbProvider();
			vOleDb.ConnectionString = "Provider=SQLOLEDB;Data Source=db1;Initial Catalog=Shop;User ID=gw;Password=pw";
			Assert.Equal("GW", vOleDb.GetSchemaName(vOleDb.ConnectionString));
			Assert.Equal("SHOP", vOleDb.GetCatalog(vOleDb.ConnectionString));
			Assert.Equal(GwType.String, vOleDb.GetGwType(vOleDb.GetDbTypeName((int)OleDbType.VarWChar)));
			Assert.Equal(GwType.Guid, new MsSqlProvider().GetGwType("uniqueidentifier"));
			Assert.Equal(GwType.Numeric, new OracleProvider().GetGwType("NUMBER"));
		}

		/// <summary>Keeps the errors shown; a question fails the test.</summary>
		private class ErrorsMsgService : IMsgService
		{
			private readonly List<string> _errors;

			public ErrorsMsgService(List<string> pErrors)
			{
				_errors = pErrors;
			}

			public void ShowError(string pMessage, string pCaption) { _errors.Add(pMessage); }
			public void ShowError(Exception pException, string pMessage, string pCaption) { _errors.Add(pMessage + " " + pException.Message); }
			public void ShowException(Exception pException, string pMessage, string pCaption) { _errors.Add(pMessage + " " + pException.Message); }
			public void ShowWarning(string pMessage, string pCaption) { _errors.Add(pMessage); }
			public bool AskQuestion(string pMessage, string pCaption) { throw new Exception(pMessage); }
			public bool? AskCancelableQuestion(string pMessage, string pCaption) { throw new Exception(pMessage); }
		}
	}
}
