using System;
using System.Windows.Forms;
using EldaLio.Framework.Config;
using EldaLio.Framework.DBProvider;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Services;

namespace EldaLio
{
	/// <summary>
	/// The designer of a data store (WorkBenchService.ShowDesigner of a DataStore): the provider of its database,
	/// the connection string and the schema. Connect opens the connection, keeps the connection string in the user's
	/// settings, tells the store's listeners and, when the store has no tables, queues the import of the schema.
	/// </summary>
	internal class DataStoreUI : UserControl
	{
		private readonly DataStore _dataStore;
		private readonly ComboBox _providers = new ComboBox();
		private readonly TextBox _connectionString = new TextBox();
		private readonly TextBox _schema = new TextBox();
		private DBProvider _provider;

		public DataStoreUI(DataStore pDataStore)
		{
			if (pDataStore == null)
			{
				throw new ArgumentNullException("pDataStore");
			}
			_dataStore = pDataStore;
			_providers.DropDownStyle = ComboBoxStyle.DropDownList;
			_providers.DisplayMember = "Name";
			foreach (Type type in typeof(EldaLio.Database.Postgres.PostgresProvider).Assembly.GetTypes())
			{
				if (typeof(DBProvider).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
				{
					_providers.Items.Add(type);
				}
			}
			_providers.SelectedIndexChanged += delegate
			{
				_provider = (DBProvider)Activator.CreateInstance((Type)_providers.SelectedItem);
				_connectionString.Text = SettingsManager.Current.GetValue(SettingsKey, string.Empty);
			};
			_schema.Text = _dataStore.DBExtendedOptions.GetExtendedValue("Schema", "public");
			Button connect = new Button();
			connect.Text = "Connect";
			connect.Click += delegate { Connect(); };

			TableLayoutPanel layout = new TableLayoutPanel();
			layout.Dock = DockStyle.Top;
			layout.AutoSize = true;
			layout.ColumnCount = 2;
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			AddRow(layout, "Data store", new Label { Text = _dataStore.Name, AutoSize = true });
			AddRow(layout, "Provider", _providers);
			AddRow(layout, "Connection string", _connectionString);
			AddRow(layout, "Schema", _schema);
			AddRow(layout, string.Empty, connect);
			Controls.Add(layout);
			_providers.SelectedIndex = Math.Max(_providers.FindStringExact("PostgresProvider"), 0);
		}

		private string SettingsKey
		{
			get { return "Database." + _provider.Name + ".ConnectionString"; }
		}

		private static void AddRow(TableLayoutPanel pLayout, string pLabel, Control pControl)
		{
			pLayout.Controls.Add(new Label { Text = pLabel, AutoSize = true, Anchor = AnchorStyles.Left });
			pControl.Dock = pControl is Button || pControl is Label ? DockStyle.None : DockStyle.Fill;
			pLayout.Controls.Add(pControl);
		}

		/// <summary>
		/// Connects the store's database through the provider chosen.
		/// </summary>
		public void Connect()
		{
			// a provider keeps the connection it made first: a new one takes the string as it is now
			_provider = (DBProvider)Activator.CreateInstance(_provider.GetType());
			_provider.ConnectionString = _connectionString.Text;
			string catalog = null;
			string version = null;
			try
			{
				_provider.Connection.Open();
				if (_provider is EldaLio.Database.MySql.MySqlProvider)
				{
					// the MySql provider reads the catalog too, and 4.x (GetSchema) or 5.x (INFORMATION_SCHEMA) by the server's version
					catalog = _provider.Connection.Database;
					version = ((System.Data.Common.DbConnection)_provider.Connection).ServerVersion.StartsWith("4.") ? "4.x" : "5.x";
				}
				_provider.CloseConnection();
			}
			catch (Exception ex)
			{
				EldaLio.Framework.Utils.MsgService.ShowError(ex, "The connection to the database could not be opened.", "Connection Error");
				return;
			}
			SettingsManager.Current[SettingsKey] = _connectionString.Text;
			_dataStore.Database = new EldaLio.Framework.Database.Database(_provider);
			_dataStore.DBExtendedOptions.ExtendedProperties.Table["Schema"] = _schema.Text;
			if (catalog != null)
			{
				_dataStore.DBExtendedOptions.ExtendedProperties.Table["Database"] = catalog;
				_dataStore.Database.DbVersion = version;
			}
			_dataStore.InvokeConnectionStateChangeEvent();
			if (_dataStore.Tables.Count == 0)
			{
				// the import tells the store's watchers (QuickStart goes on from there)
				try
				{
					ServiceManager.Services.GetService<IActionService>().AddActionItem(ServiceManager.Services.GetService<IActionItemService>().ImportDBSchema(_dataStore));
				}
				catch (Exception ex)
				{
					EldaLio.Framework.Utils.MsgService.ShowException(ex, "The import of the schema, or what followed it, failed.", "Import");
				}
			}
		}
	}
}
