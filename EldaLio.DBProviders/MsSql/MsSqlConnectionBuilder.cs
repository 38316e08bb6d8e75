/*
 * Supplies a WinForms panel for editing, testing and saving the connection settings of an MsSql
 * data store, plus a lazily built resource accessor for the same assembly. The constructor fills
 * the fields from the data store's extended options, falling back to global settings and then to
 * fixed defaults. Opening the server or database drop-down starts a thread that queues the lookup
 * back onto the UI thread. The Connect button validates the fields, builds or keeps the connection
 * string and opens a test connection. On success it saves the settings and queues a schema import
 * when the store has no tables; leaving the panel also saves the settings.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.Data.SqlClient;
using System.Diagnostics;
using SQLDMO;
using EldaLio.Framework.Config;
using EldaLio.Framework.Services;
using static EldaLio.Framework.Utils;
using EldaLio.DBProviders;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Database;

namespace EldaLio.Database.MsSql
{
	/// <summary>
	///	Wizard used to configure and create a new connection to a MsSql data. 
	/// </summary>
	/// 
	public class MsSqlConnectionBuilder : System.Windows.Forms.UserControl
	{
		#region private members

		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbPassword;
		private System.Windows.Forms.TextBox tbUsername;
		private System.Windows.Forms.ComboBox cbDatabase;
		private System.Windows.Forms.ComboBox cbServer;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button btnTest;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbConString;
		/// <summary>
		/// Provider whose ConnectionString is rewritten by GenerateConnectionString; cleared in
		/// Dispose.
		/// </summary>
		private MsSqlProvider _currentProvider;
		private ComboBox cbDBVersion;
		private Label label6;
		private Label lblConnectionOK;
		private CheckBox cbNoOverwrite;
		private Label label7;
		private TextBox tbtimeout;
		private Label label8;
		/// <summary>
		/// Data store whose extended options, database and tables this panel reads and updates.
		/// </summary>
		private DataStore _currentDatastore;

		private CheckBox CbTrusted;
		private Label label9;
		private TextBox txtSchema;
		#endregion private members
		#region public constructor and destructor
		/// <summary>
		/// Class constructor
		/// </summary>
		public MsSqlConnectionBuilder(DataStore _pDataStore, MsSqlProvider _pProvider)
		{
			// The designer fills cbDBVersion with fixed items, but the DataSource assignment below
			// replaces them with the database's own version list.
			InitializeComponent();
			btnTest.NotifyDefault(true);
			lblConnectionOK.Visible = false;
			cbDBVersion.Enabled = false; 
			_currentDatastore = _pDataStore;
			_currentProvider = _pProvider;
			// The reads below need DBExtendedOptions, so an empty one is created for a new store.
			if (_currentDatastore.DBExtendedOptions == null)
			{
				_currentDatastore.DBExtendedOptions = new DBExtendedOptions(); 
			}
			// Each field takes the store's own value first, then the global setting, then the
			// literal default; for a new store with no saved Username setting, "sa" is shown.
			tbUsername.Text = (string)_currentDatastore.DBExtendedOptions.GetExtendedValue("Username", SettingsManager.Current.GetValue("Database.MsSql.Username", "sa"));
			tbPassword.Text = (string)_currentDatastore.DBExtendedOptions.GetExtendedValue("Password", "");
			cbServer.Text = (string)_currentDatastore.DBExtendedOptions.GetExtendedValue("Server", SettingsManager.Current.GetValue("Database.MsSql.Server", "(local)"));
			cbDatabase.Text = (string)_currentDatastore.DBExtendedOptions.GetExtendedValue("Database", SettingsManager.Current.GetValue("Database.MsSql.Database", "Northwind"));
			txtSchema.Text = (string)_currentDatastore.DBExtendedOptions.GetExtendedValue("Schema", SettingsManager.Current.GetValue("Database.MsSql.Schema", "dbo"));
			// The casts assume the stored values keep these types; TrustedConnection is written
			// back as a bool by UpdateConnectionSettings.
			this.CbTrusted.Checked = (bool)_currentDatastore.DBExtendedOptions.GetExtendedValue("TrustedConnection", false);
			tbtimeout.Text = (string)_currentDatastore.DBExtendedOptions.GetExtendedValue("ConnectionTimeout", SettingsManager.Current.GetValue("Database.MsSql.ConnectionTimeout", "10"));
			cbNoOverwrite.Checked = (bool)_currentDatastore.DBExtendedOptions.GetExtendedValue("NoOverwrite", false);
			tbConString.Text = _currentProvider.ConnectionString;
			cbDBVersion.DataSource = _currentDatastore.Database.GetVersions();
		}

		#endregion //public constructor and destructor


		#region Private Methods and Functions 
		/// <summary>
		/// Fills the server list only while it is empty, so the network search runs once per panel
		/// and later drop-downs reuse the items.
		/// </summary>
		private void GetSqlServers()
		{
			// Called on a worker thread; BeginInvoke queues the body onto the control's UI thread,
			// so the lookup itself runs there and the worker ends at once.
			this.BeginInvoke( new System.Windows.Forms.MethodInvoker(
				delegate()
				{
				if(cbServer.Items.Count ==0)
				{
					this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
					cbServer.Text="Searching for servers..";
					cbServer.Items.Clear(); 
					

					try{
						SQLDMO.ApplicationClass sqlApp= new SQLDMO.ApplicationClass();
						SQLDMO.NameList sqlServers = sqlApp.ListAvailableSQLServers();
						foreach(string s in sqlServers)
						{
							cbServer.Items.Add(s);
						}
					} 
					catch(Exception e)
					{
						MsgService.ShowError(e,"It was impossible to get a list of SQL servers in your network!. <13,10> Possible Cause: SQL Client Tools or SQL Server SP3 (Service Pack 3) have not been installed. ", "Sql Server list Error");
					}
					// The placeholder is cleared after the search whether or not it succeeded, so
					// any server name typed earlier is also blanked.
					cbServer.Text=string.Empty;
					this.Cursor = System.Windows.Forms.Cursors.Default;
				}
				}
					)
				);
		}

		/// <summary>
		/// Repopulates the database list on every drop-down, because the server or credentials may
		/// have changed since the last lookup.
		/// </summary>
		private void GetSqlServerDBs()
		{
			this.BeginInvoke( new System.Windows.Forms.MethodInvoker(
				delegate()
					{	
					this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

					cbDatabase.Items.Clear();
					cbDatabase.Text="Retrieving databases..";
					try
					{
						// Adds the database names to cbDatabase and selects the matching version;
						// it returns without error when server or username is empty.
						SQLServerDMOConnect();
					} 
					catch(Exception e)
					{
						MsgService.ShowError(e, "Could not connect to specified Sql Server with the given name and password. Error: ", "Connection error");
					}
					cbDatabase.Text=string.Empty;
					this.Cursor = System.Windows.Forms.Cursors.Default;
					}
					)
				);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// References are dropped before the designer components and base control are disposed.
			_currentDatastore = null;
			_currentProvider = null; 
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.tbPassword = new System.Windows.Forms.TextBox();
			this.tbUsername = new System.Windows.Forms.TextBox();
			this.cbDatabase = new System.Windows.Forms.ComboBox();
			this.cbServer = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnTest = new System.Windows.Forms.Button();
			this.label5 = new System.Windows.Forms.Label();
			this.tbConString = new System.Windows.Forms.TextBox();
			this.cbDBVersion = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.lblConnectionOK = new System.Windows.Forms.Label();
			this.cbNoOverwrite = new System.Windows.Forms.CheckBox();
			this.label7 = new System.Windows.Forms.Label();
			this.tbtimeout = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.CbTrusted = new System.Windows.Forms.CheckBox();
			this.label9 = new System.Windows.Forms.Label();
			this.txtSchema = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(2, 81);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(56, 16);
			this.label4.TabIndex = 19;
			this.label4.Text = "Database";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(2, 55);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(56, 16);
			this.label3.TabIndex = 18;
			this.label3.Text = "Password";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(2, 30);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 16);
			this.label2.TabIndex = 17;
			this.label2.Text = "Username";
			// 
			// tbPassword
			// 
			this.tbPassword.Location = new System.Drawing.Point(66, 52);
			this.tbPassword.Name = "tbPassword";
			this.tbPassword.PasswordChar = '*';
			this.tbPassword.Size = new System.Drawing.Size(285, 21);
			this.tbPassword.TabIndex = 30;
			// 
			// tbUsername
			// 
			this.tbUsername.Location = new System.Drawing.Point(66, 28);
			this.tbUsername.Name = "tbUsername";
			this.tbUsername.Size = new System.Drawing.Size(285, 21);
			this.tbUsername.TabIndex = 20;
			// 
			// cbDatabase
			// 
			this.cbDatabase.FormattingEnabled = true;
			this.cbDatabase.Location = new System.Drawing.Point(66, 79);
			this.cbDatabase.Name = "cbDatabase";
			this.cbDatabase.Size = new System.Drawing.Size(285, 21);
			this.cbDatabase.TabIndex = 40;
			this.cbDatabase.DropDown += new System.EventHandler(this.cbDatabase_DropDown);
			// 
			// cbServer
			// 
			this.cbServer.FormattingEnabled = true;
			this.cbServer.Location = new System.Drawing.Point(66, 2);
			this.cbServer.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.cbServer.Name = "cbServer";
			this.cbServer.Size = new System.Drawing.Size(285, 21);
			this.cbServer.TabIndex = 10;
			this.cbServer.DropDown += new System.EventHandler(this.cbServer_DropDown);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(2, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 16);
			this.label1.TabIndex = 12;
			this.label1.Text = "Server";
			// 
			// btnTest
			// 
			this.btnTest.Location = new System.Drawing.Point(4, 308);
			this.btnTest.Name = "btnTest";
			this.btnTest.Size = new System.Drawing.Size(75, 24);
			this.btnTest.TabIndex = 90;
			this.btnTest.Text = "Connect";
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.BackColor = System.Drawing.Color.Transparent;
			this.label5.Location = new System.Drawing.Point(2, 204);
			this.label5.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(92, 13);
			this.label5.TabIndex = 5;
			this.label5.Text = "Connection String";
			// 
			// tbConString
			// 
			this.tbConString.Location = new System.Drawing.Point(4, 221);
			this.tbConString.Margin = new System.Windows.Forms.Padding(3, 1, 3, 3);
			this.tbConString.Multiline = true;
			this.tbConString.Name = "tbConString";
			this.tbConString.Size = new System.Drawing.Size(347, 80);
			this.tbConString.TabIndex = 80;
			// 
			// cbDBVersion
			// 
			this.cbDBVersion.FormattingEnabled = true;
			this.cbDBVersion.Items.AddRange(new object[] {
            "7.0",
            "2000",
            "Yukon"});
			this.cbDBVersion.Location = new System.Drawing.Point(66, 108);
			this.cbDBVersion.Margin = new System.Windows.Forms.Padding(0, 1, 3, 2);
			this.cbDBVersion.Name = "cbDBVersion";
			this.cbDBVersion.Size = new System.Drawing.Size(81, 21);
			this.cbDBVersion.TabIndex = 50;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(2, 111);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(56, 16);
			this.label6.TabIndex = 21;
			this.label6.Text = "Version";
			// 
			// lblConnectionOK
			// 
			this.lblConnectionOK.Location = new System.Drawing.Point(86, 307);
			this.lblConnectionOK.Name = "lblConnectionOK";
			this.lblConnectionOK.Size = new System.Drawing.Size(276, 25);
			this.lblConnectionOK.TabIndex = 22;
			this.lblConnectionOK.Text = "Connection string validated and connection succeeded. ";
			// 
			// cbNoOverwrite
			// 
			this.cbNoOverwrite.AutoSize = true;
			this.cbNoOverwrite.Location = new System.Drawing.Point(66, 155);
			this.cbNoOverwrite.Name = "cbNoOverwrite";
			this.cbNoOverwrite.Size = new System.Drawing.Size(209, 17);
			this.cbNoOverwrite.TabIndex = 60;
			this.cbNoOverwrite.Text = "Do not overwrite my connection string";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(2, 178);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(45, 13);
			this.label7.TabIndex = 24;
			this.label7.Text = "Timeout";
			// 
			// tbtimeout
			// 
			this.tbtimeout.Location = new System.Drawing.Point(66, 178);
			this.tbtimeout.Name = "tbtimeout";
			this.tbtimeout.Size = new System.Drawing.Size(51, 21);
			this.tbtimeout.TabIndex = 70;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(123, 181);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(65, 13);
			this.label8.TabIndex = 26;
			this.label8.Text = "(in seconds)";
			// 
			// CbTrusted
			// 
			this.CbTrusted.AutoSize = true;
			this.CbTrusted.Location = new System.Drawing.Point(66, 134);
			this.CbTrusted.Name = "CbTrusted";
			this.CbTrusted.Size = new System.Drawing.Size(139, 17);
			this.CbTrusted.TabIndex = 91;
			this.CbTrusted.Text = "Use Trusted connection";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(198, 113);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(44, 13);
			this.label9.TabIndex = 92;
			this.label9.Text = "Schema";
			// 
			// txtSchema
			// 
			this.txtSchema.Location = new System.Drawing.Point(248, 108);
			this.txtSchema.Name = "txtSchema";
			this.txtSchema.Size = new System.Drawing.Size(51, 21);
			this.txtSchema.TabIndex = 52;
			this.txtSchema.Text = "dbo";
			// 
			// MsSqlConnectionBuilder
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(227)))), ((int)(((byte)(234)))));
			this.Controls.Add(this.txtSchema);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.CbTrusted);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.tbtimeout);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.cbNoOverwrite);
			this.Controls.Add(this.lblConnectionOK);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.cbDBVersion);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.tbPassword);
			this.Controls.Add(this.tbUsername);
			this.Controls.Add(this.cbDatabase);
			this.Controls.Add(this.cbServer);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnTest);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.tbConString);
			this.Name = "MsSqlConnectionBuilder";
			this.Size = new System.Drawing.Size(380, 368);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.MsSqlConnectionBuilder_HelpRequested);
			this.Leave += new System.EventHandler(this.SqlServerUI_Leave);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		
		/// <summary>
		/// Runs the lookup through a new thread; GetSqlServers then marshals its work back onto the
		/// UI thread.
		/// </summary>
		private void cbServer_DropDown( object sender,System.EventArgs e)
		{
			System.Threading.Thread newThread = new Thread(new ThreadStart(GetSqlServers));
			newThread.Start() ;
		}

		private void cbDatabase_DropDown( object sender,System.EventArgs e)
		{
			System.Threading.Thread newThread = new Thread(new ThreadStart(GetSqlServerDBs));
			newThread.Start() ;
		}



		/// <summary>
		/// With "Do not overwrite" checked, the hand-edited text box is the connection string;
		/// otherwise a string built from the fields replaces both the text box and the provider's
		/// value.
		/// </summary>
		private void GenerateConnectionString()
		{
			if (cbNoOverwrite.Checked)
			{
				_currentProvider.ConnectionString = tbConString.Text;
				return;
			}
			string cs = MsSqlDatabase.GenerateConnectionString(cbServer.Text, cbDatabase.Text, tbUsername.Text, tbPassword.Text, CbTrusted.Checked, tbtimeout.Text);
			_currentProvider.ConnectionString=tbConString.Text=cs;
		}

		private void btnTest_Click(object sender, System.EventArgs e)
		{ 
			// Server and database are only required when the connection string is built from the
			// fields; a kept custom string may omit them.
			if(cbServer.Text == "" || cbDatabase.Text == "")
			{
				if(! cbNoOverwrite.Checked)
				{
						MsgService.ShowError("The server and database fields are required", "Required field error" );
						return;
				}
			}
			// A username is needed unless the trusted connection box is checked.
			if (String.IsNullOrEmpty(tbUsername.Text) && (CbTrusted.Checked == false))
			{
					MsgService.ShowError("The User Name is required", "UserName Required" );
					return;
			}
			GenerateConnectionString() ;
			SqlConnection conn = null;
			// Can be empty when "Do not overwrite" is checked and the text box was left blank.
			if (string.IsNullOrEmpty(tbConString.Text))
			{
				MsgService.ShowError("Before Testing you need to Configure correctly the information in order to have a correct Connectionstring. Currently it's empty", "Connection Error");
				return;
			}
			try
			{
				conn = new SqlConnection(tbConString.Text);
				conn.Open();
				// The state check is kept in addition to Open throwing on failure; returning here
				// still runs the finally block but skips the state-change event.
				if(conn.State != System.Data.ConnectionState.Open)
				{
					MsgService.ShowError("Could not open a connection", "Connection Error");
					return;
				}
				lblConnectionOK.Visible=true;
				
				// Settings are only saved after a successful open, so a failed test does not store
				// them here.
				UpdateConnectionSettings();
				//If the datastore do not have tables, we obtain them right now!. 
				if (_currentDatastore.Tables.Count == 0)
				{
					IActionService action = ServiceManager.Services.GetService<IActionService>();
					IActionItemService items = ServiceManager.Services.GetService<IActionItemService>();
					action.AddActionItem(items.ImportDBSchema(_currentDatastore));
				}
			}
			catch(Exception de)
			{
				// Any failure in opening, saving or queuing the import hides the success label and
				// reports the exception.
				lblConnectionOK.Visible=false;
				MsgService.ShowError(de, "Connection to DataBase failed. The DataStore will now change to disconnected Mode. Exception:", "Connection error");
			}
			finally
			{
				if (conn != null)
				{
					// The test connection is closed once the test has finished; it is not kept
					// open.
					conn.Close();
				}
			}
			 // Raised after both success and a caught failure, but not after the early returns
			 // above.
			 _currentDatastore.InvokeConnectionStateChangeEvent();
		}

		/// <summary>
		/// Requires the store's Database to be an MsSqlDatabase, since the cast result is used
		/// without a check.
		/// </summary>
		private void UpdateConnectionSettings()
		{
			MsSqlDatabase db = _currentDatastore.Database as MsSqlDatabase;
			db.SaveConnectionSettings(cbServer.Text, cbDatabase.Text, tbUsername.Text, tbPassword.Text, cbNoOverwrite.Checked, txtSchema.Text);
			// TrustedConnection is written straight into the extended-properties table because
			// SaveConnectionSettings takes no such argument.
			Hashtable ht = (Hashtable)_currentDatastore.DBExtendedOptions.ExtendedProperties.Table;
            ht["TrustedConnection"] = CbTrusted.Checked;
			// These global settings become the defaults the constructor shows for the next new
			// data store.
			SettingsManager.Current["Database.MsSql.Username"] = tbUsername.Text;
			SettingsManager.Current["Database.MsSql.Database"] = cbDatabase.Text;
			SettingsManager.Current["Database.MsSql.Schema"] = txtSchema.Text;
			SettingsManager.Current["Database.MsSql.Server"] = cbServer.Text;
			SettingsManager.Current["Database.MsSql.ConnectionTimeout"] = tbtimeout.Text ;
			
		}

		/// <summary>
		/// Saving on Leave keeps the fields stored even when the Connect button was never pressed.
		/// </summary>
		private void SqlServerUI_Leave(object sender, System.EventArgs e)
		{
			UpdateConnectionSettings();
		}




		//If Korean characters are used in SQL server, than a DMO 
		//needs to be used to list the databases. 
		private void SQLServerDMOConnect()
		{
			// Both server and username are needed for the login used below; the password may be
			// empty.
			if(string.IsNullOrEmpty(cbServer.Text) || string.IsNullOrEmpty(tbUsername.Text)) 
			{
				Trace.Write("SQLServerDMOConnect() : Can not connect because the UID or server is not yet defined");
				return;
			}

			try
			{
				SQLServer objSq= new SQLServerClass();
				objSq.Connect(cbServer.Text, tbUsername.Text, tbPassword.Text);
				string strVersion = objSq.VersionMajor.ToString();
				string strDBVersion = TransformMajorVersionToEldaLio(strVersion);

				foreach(SQLDMO.Database objDB in objSq.Databases)
				{
					cbDatabase.Items.Add(objDB.Name);
				}
				// If the mapped version is not in the list, IndexOf returns -1 and the selection
				// is cleared.
				cbDBVersion.SelectedIndex = cbDBVersion.Items.IndexOf(strDBVersion);
			}
			catch(Exception e)
			{
				MsgService.ShowError(e, "Could not connect using current credentials. Please review current UID and PWD and try again. ", "Connection Error");
				return;
			}
		}

		/// <summary>
		/// Maps the server's major version to a version label: "8" gives "2000", and any other
		/// value, such as "9", falls back to "7.00".
		/// </summary>
		private static string TransformMajorVersionToEldaLio(string pSQLServerMajorVersion)
		{
			string strDBVersion;
			switch (pSQLServerMajorVersion)
			{
				case "8" :	
				{strDBVersion = "2000";break;}
				default :
				{strDBVersion = "7.00"; break;}
			}
			return strDBVersion;
		}

		private void MsSqlConnectionBuilder_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			Help.ShowHelp( this, "http://docs.vendor.example/Developers/Documentation/DatabaseRepository/DatabaseProviders/SQLServer/tabid/140/Default.aspx");
		}
		#endregion Private Methods and Functions

	}
		#region Class Resources
		/// <summary>
		/// Resource class for MsSql Database specific strings
		/// </summary>
		/// <ul> Resource constants are populated from <b><i>Properties/Resources.Resx</i></b> file</ul>
		/// <p></p>
		/// <ul> Resource file name should be same as class name. i.e. Resources.Resx</ul>
		/// <p></p>
		/// <code> Default namespace is the EldaLio.Database.MsSql. <BR></code>
		/// <p></p>
		/// <code> Namespace should always be <b><i>EldaLio.Database.MsSql.Properties</i></b> and class name should be <b><i>Resources</i></b></code>
		namespace Properties
		{
		using System.Resources;
		/// <summary>
		/// Gives static access to the assembly's resources under a fixed base name.
		/// </summary>
		internal class Resources
		{
			/// <summary>
			/// Created on first use by ResourceManager and reused afterwards.
			/// </summary>
			static ResourceManager _resMgr;
			/// <summary>
			/// Culture used for lookups; null leaves the choice to the ResourceManager.
			/// </summary>
			static System.Globalization.CultureInfo _resCulture;

			internal Resources() {}

			[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
			public static System.Resources.ResourceManager ResourceManager {
				get {
					// Built only when first requested, so no resource work happens unless the
					// resources are used.
					if ((_resMgr == null)) {
						System.Resources.ResourceManager temp =
								new System.Resources.ResourceManager("EldaLio.Database.MsSql.Properties.Resources", typeof(Resources).Assembly);
						_resMgr = temp;
					}
					return _resMgr;
				}
			}
			
			/// <summary>
			/// Current Culture
			/// </summary>
			[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
			public static global::System.Globalization.CultureInfo Culture {
				get {
					return _resCulture;
				}
				set {
					_resCulture = value;
				}
			}
		}
	}
		#endregion
}
