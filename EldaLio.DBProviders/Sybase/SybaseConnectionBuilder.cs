/*
 * A Windows Forms control that gathers connection details for an ASE database and writes the
 * connection string to the provider, then tests the connection. The constructor fills each field
 * from the data store's extended options, falling back to application settings and then to fixed
 * defaults. The Connect button checks the input, builds or takes the connection string, and opens
 * and closes an AseConnection. On success it saves the values and queues a schema import for a
 * store with no tables. It then saves the values again whenever the open attempt was reached, and
 * raises the store's connection-state event. The file button fills the database-file field and
 * clears the database name, so only one of the two is set.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using EldaLio.Framework.Config;
using EldaLio.Framework.DBProvider;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.GenericProperties;
using static EldaLio.Framework.Utils;
using Sybase.Data.AseClient;

namespace EldaLio.Database.Sybase
{
    /// <summary>
    /// This is an implementation of a data-shell. It's a graphical object you
    /// can use to get graphical connection information from the user. It will
    /// also display errors or similar on the data-shell, if you need this.
    /// It's very simple to use and all the code should be self-explanatory.
    /// </summary>

    public class SybaseConnectionBuilder : UserControl
    {
        /// <summary>
        /// Receives the final connection string in GenerateConnectionString; the control never
        /// opens a connection through it.
        /// </summary>
        private DBProviders.SybaseProvider _currentProvider;
        private Label label4;
        private Label label3;
        private Label label2;
        private TextBox tbPassword;
        private TextBox tbUsername;
        private Label label1;
        private Container components = null;
        private Button btnTest;
        private Label label5;
        private TextBox tbConString;
        private CheckBox ChkNoOverwrite;
        private TextBox tbDatabase;
        private OpenFileDialog openFileDialog1;
        private Label lblConnectionOK;

        /// <summary>
        /// Its DBExtendedOptions holds the saved field values; the constructor creates them when
        /// missing, so later code can read them without a null check.
        /// </summary>
        private DataStore _currentDatastore;
        private TextBox tbServerName;
        private TextBox tbPort;
        private Label label6;
        private Label label7;
        private TextBox tbDatabasefile;
        private Button btFiledialog;

        /// <summary>
        /// Public constructor.
        /// </summary>

        public SybaseConnectionBuilder(DataStore _pDataStore, DBProviders.SybaseProvider _pProvider)
        {
            // Required InitializeComponent() call

            InitializeComponent();

            // Declaring variables

            _currentDatastore = _pDataStore;
            _currentProvider = _pProvider;
            if (_currentDatastore.DBExtendedOptions == null)
            {
                _currentDatastore.DBExtendedOptions = new EldaLio.Framework.Database.DBExtendedOptions();
            }
            // Each field takes the stored extended value first, then the application setting, then
            // the literal default. For example, a fresh store with no saved settings shows port
            // "5000", username "sa" and database "pubs". Password and database file have no
            // settings fallback and start empty unless they were stored.
            tbServerName.Text = _currentDatastore.DBExtendedOptions.GetExtendedValue("Server", SettingsManager.Current.GetValue("Database.Sybase.Server", ""));
            tbUsername.Text = _currentDatastore.DBExtendedOptions.GetExtendedValue("Username", SettingsManager.Current.GetValue("Database.Sybase.Username", "sa"));
            tbPassword.Text = _currentDatastore.DBExtendedOptions.GetExtendedValue("Password", "");
            tbDatabase.Text = _currentDatastore.DBExtendedOptions.GetExtendedValue("Database", SettingsManager.Current.GetValue("Database.Sybase.Database", "pubs"));
            tbPort.Text = _currentDatastore.DBExtendedOptions.GetExtendedValue("Port", SettingsManager.Current.GetValue("Database.Sybase.Port", "5000"));
            tbDatabasefile.Text = _currentDatastore.DBExtendedOptions.GetExtendedValue("Databasefile", "");
            ChkNoOverwrite.Checked = _currentDatastore.DBExtendedOptions.GetExtendedValue("NoOverwrite", false);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>

        protected override void Dispose(bool disposing)
        {
            // Destroying data...
            _currentDatastore = null;
            // The references are dropped before the base disposal, so no handler can reach the
            // store or provider after disposal.
            _currentProvider = null;

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the two button Click handlers and the F1 HelpRequested
        /// handler. TabIndex values set the keyboard order from server down to the Connect button.
        /// </summary>
        private void InitializeComponent()
        {
            this.label4 = new Label();
            this.label3 = new Label();
            this.label2 = new Label();
            this.tbPassword = new TextBox();
            this.tbUsername = new TextBox();
            this.label1 = new Label();
            this.btnTest = new Button();
            this.label5 = new Label();
            this.tbConString = new TextBox();
            this.ChkNoOverwrite = new CheckBox();
            this.tbDatabase = new TextBox();
            this.openFileDialog1 = new OpenFileDialog();
            this.lblConnectionOK = new Label();
            this.tbServerName = new TextBox();
            this.tbPort = new TextBox();
            this.label6 = new Label();
            this.label7 = new Label();
            this.tbDatabasefile = new TextBox();
            this.btFiledialog = new Button();
            this.SuspendLayout();
            //
            // label4
            //
            this.label4.Location = new Point(2, 113);
            this.label4.Name = "label4";
            this.label4.Size = new Size(56, 16);
            this.label4.TabIndex = 19;
            this.label4.Text = "Database";
            //
            // label3
            //
            this.label3.Location = new Point(2, 61);
            this.label3.Name = "label3";
            this.label3.Size = new Size(56, 16);
            this.label3.TabIndex = 18;
            this.label3.Text = "Password";
            //
            // label2
            //
            this.label2.Location = new Point(2, 34);
            this.label2.Name = "label2";
            this.label2.Size = new Size(56, 16);
            this.label2.TabIndex = 17;
            this.label2.Text = "Username";
            //
            // tbPassword
            //
            this.tbPassword.Location = new Point(94, 58);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.PasswordChar = '*';
            this.tbPassword.Size = new Size(176, 20);
            this.tbPassword.TabIndex = 30;
            //
            // tbUsername
            //
            this.tbUsername.Location = new Point(94, 31);
            this.tbUsername.Name = "tbUsername";
            this.tbUsername.Size = new Size(176, 20);
            this.tbUsername.TabIndex = 20;
            //
            // label1
            //
            this.label1.Location = new Point(2, 6);
            this.label1.Name = "label1";
            this.label1.Size = new Size(77, 20);
            this.label1.TabIndex = 12;
            this.label1.Text = "Server/Engine";
            //
            // btnTest
            //
            this.btnTest.Location = new Point(4, 296);
            this.btnTest.Margin = new Padding(3, 2, 3, 3);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new Size(75, 24);
            this.btnTest.TabIndex = 100;
            this.btnTest.Text = "Connect";
            this.btnTest.Click += new EventHandler(this.btnTest_Click);
            //
            // label5
            //
            this.label5.AutoSize = true;
            this.label5.Location = new Point(3, 196);
            this.label5.Margin = new Padding(3, 3, 3, 1);
            this.label5.Name = "label5";
            this.label5.Size = new Size(91, 13);
            this.label5.TabIndex = 5;
            this.label5.Text = "Connection String";
            //
            // tbConString
            //
            this.tbConString.Location = new Point(4, 211);
            this.tbConString.Margin = new Padding(3, 1, 3, 3);
            this.tbConString.Multiline = true;
            this.tbConString.Name = "tbConString";
            this.tbConString.Size = new Size(486, 80);
            this.tbConString.TabIndex = 90;
            //
            // ChkNoOverwrite
            //
            this.ChkNoOverwrite.AutoSize = true;
            this.ChkNoOverwrite.Location = new Point(94, 166);
            this.ChkNoOverwrite.Name = "ChkNoOverwrite";
            this.ChkNoOverwrite.Size = new Size(171, 17);
            this.ChkNoOverwrite.TabIndex = 80;
            this.ChkNoOverwrite.Text = "Do not overwrite connection string";
            //
            // tbDatabase
            //
            this.tbDatabase.Location = new Point(94, 111);
            this.tbDatabase.Multiline = true;
            this.tbDatabase.Name = "tbDatabase";
            this.tbDatabase.Size = new Size(398, 18);
            this.tbDatabase.TabIndex = 75;
            //
            // lblConnectionOK
            //
            this.lblConnectionOK.Location = new Point(86, 296);
            this.lblConnectionOK.Margin = new Padding(3, 2, 3, 3);
            this.lblConnectionOK.Name = "lblConnectionOK";
            this.lblConnectionOK.Size = new Size(292, 18);
            this.lblConnectionOK.TabIndex = 54;
            this.lblConnectionOK.Text = "Connection string validated and connection succeeded. ";
            this.lblConnectionOK.Visible = false;
            //
            // tbServerName
            //
            this.tbServerName.Location = new Point(94, 6);
            this.tbServerName.Name = "tbServerName";
            this.tbServerName.Size = new Size(176, 20);
            this.tbServerName.TabIndex = 10;
            //
            // tbPort
            //
            this.tbPort.Location = new Point(94, 84);
            this.tbPort.Name = "tbPort";
            this.tbPort.Size = new Size(80, 20);
            this.tbPort.TabIndex = 71;
            //
            // label6
            //
            this.label6.Location = new Point(2, 88);
            this.label6.Name = "label6";
            this.label6.Size = new Size(56, 16);
            this.label6.TabIndex = 72;
            this.label6.Text = "Port";
            //
            // label7
            //
            this.label7.Location = new Point(3, 145);
            this.label7.Name = "label7";
            this.label7.Size = new Size(104, 14);
            this.label7.TabIndex = 73;
            this.label7.Text = "or Database file";
            //
            // tbDatabasefile
            //
            this.tbDatabasefile.Location = new Point(94, 142);
            this.tbDatabasefile.Multiline = true;
            this.tbDatabasefile.Name = "tbDatabasefile";
            this.tbDatabasefile.Size = new Size(398, 18);
            this.tbDatabasefile.TabIndex = 78;
            //
            // btFiledialog
            //
            this.btFiledialog.Location = new Point(498, 139);
            this.btFiledialog.Name = "btFiledialog";
            this.btFiledialog.Size = new Size(25, 21);
            this.btFiledialog.TabIndex = 79;
            this.btFiledialog.Text = "...";
            this.btFiledialog.UseVisualStyleBackColor = true;
            this.btFiledialog.Click += new EventHandler(this.btFiledialog_Click);
            //
            // SybaseConnectionBuilder
            //
            this.BackColor = Color.FromArgb(223, 227, 234);
            this.Controls.Add(this.btFiledialog);
            this.Controls.Add(this.tbDatabasefile);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbPort);
            this.Controls.Add(this.tbServerName);
            this.Controls.Add(this.lblConnectionOK);
            this.Controls.Add(this.tbDatabase);
            this.Controls.Add(this.ChkNoOverwrite);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(this.tbUsername);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbConString);
            this.Name = "SybaseConnectionBuilder";
            this.Size = new Size(540, 331);
            this.HelpRequested += new HelpEventHandler(this.SybaseConnectionBuilder_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// This method will generate a connection-string from the textfields, and set
        /// the connection-string on the current datastore.
        /// </summary>

        private void GenerateConnectionString()
        {
            // Should we generate a connection-string, or not?

            if (ChkNoOverwrite.Checked)
            {
                // Not generating!
                _currentProvider.ConnectionString = tbConString.Text;
            }
            else
            {
                // Generating the connection-string...!

                string conString = SybaseDatabase.GenerateConnectionString(
                    tbServerName.Text,
                    tbDatabase.Text,
                    tbDatabasefile.Text,
                    tbUsername.Text,
                    tbPassword.Text,
                    tbPort.Text);
                // The chained assignment gives the provider and the text box the same string, and
                // btnTest_Click later builds its AseConnection from that text box.
                _currentProvider.ConnectionString =
                    tbConString.Text = conString;
            }
        }
        /// <summary>
        /// Checks run in order, and the first failing one shows its message and returns before the
        /// wait cursor appears.
        /// </summary>
        private void btnTest_Click(object sender, EventArgs e)
        {
            // Exactly one of database name and database file must be filled. If both are empty,
            // the first check fails; if both are filled, the second check fails.
            if ((string.IsNullOrEmpty(tbDatabasefile.Text.ToString())) && (string.IsNullOrEmpty(tbDatabase.Text.ToString())))
            {
                MsgService.ShowError("You have to give a database name or a database file name", "Databasename error");
                return; ;
            }
            if ((!string.IsNullOrEmpty(tbDatabasefile.Text.ToString())) && (!string.IsNullOrEmpty(tbDatabase.Text.ToString())))
            {
                MsgService.ShowError("You have to give a database name or a database file name, they are both present", "Database Name Error");
                return; ;
            }

            if (string.IsNullOrEmpty(tbServerName.Text))
            {
                MsgService.ShowError("You have to give a servername, use localhost if you machine is installed on your local system", "Connection Error");
                return;
            }
            if (string.IsNullOrEmpty(tbUsername.Text))
            {
                MsgService.ShowError("You have to enter a username", "Connection Error");
                return;
            }

            // The wait cursor is shown before generating the string, and the finally block below
            // hides it.
            Framework.Services.ServiceManager.Services.GetService<Framework.Services.IProcessService>().ShowWaitCursor();
            GenerateConnectionString();
            // Declaring database-object...!
            AseConnection tmp;

            try
            {
                // Only an AseException raised while constructing the connection is caught here;
                // the return skips the save and the event at the end.
                tmp = new AseConnection(tbConString.Text);
            }
            catch (AseException ex)
            {
                MsgService.ShowException(ex, "Connection Error", "Connection error");
                return;
            }

            // With "Do not overwrite" checked, the typed string is used as is, so an empty box can
            // reach this point; it is rejected before any open attempt.
            if (string.IsNullOrEmpty(tbConString.Text))
            {
                MsgService.ShowWarning("Before Testing you need to Configure correctly the information in order to have a correct Connectionstring. Currently it's empty", "Connection Error");
                return;
            }
            try
            {
                // Opening database

                tmp.Open();

                // Testing result

                if (tmp.State != ConnectionState.Open)
                    throw new Exception("Could not get an opened connection");
                // A state other than Open is turned into an exception so that it goes to the same
                // catch as a failed Open.
                tmp.Close();

                // Saving values for later use......

                SaveconnectionSettings();

                // Generating a default

                if (_currentDatastore.Tables.Count == 0)
                {
                    // A store with no tables yet gets a schema-import action queued, so a first
                    // successful connection fills it. Stores that already have tables are left
                    // alone.
                    var _actions = Framework.Services.ServiceManager.Services.GetService<Framework.Services.IActionService>();
                    var _actItems = Framework.Services.ServiceManager.Services.GetService<Framework.Services.IActionItemService>();
                    _actions.AddActionItem(_actItems.ImportDBSchema(_currentDatastore));
                }

                // Has been OK...

                lblConnectionOK.Visible = true;
            }
            catch (Exception ex)
            {
                // Covers failures in Open, in saving and in queuing the import. The connection is
                // closed here too, because a failure can happen after Open.
                MsgService.ShowError(ex, "Connection to DataBase failed, Exception:", "Connection Error");
                // Making sure it's closed!
                tmp.Close();
            }
            finally
            {
                // Runs on success and on failure, so the cursor is restored either way.
                Framework.Services.ServiceManager.Services.GetService<Framework.Services.IProcessService>().HideWaitCursor();
            }

            // Making sure properties are properly saved to database again!

            SaveconnectionSettings();

            bool tmpIsConnected = _currentDatastore.IsConnected; // Just to commit changes...

            // The values are saved again outside the try, so entered settings persist even when
            // the connection failed. Listeners are then told that the connection state may have
            // changed.
            _currentDatastore.InvokeConnectionStateChangeEvent();
        }

        /// <summary>
        /// F1 on the control opens an external documentation page through the Windows Forms help
        /// viewer.
        /// </summary>
        private void SybaseConnectionBuilder_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelp(this, "http://docs.example/Developers/Documentation/DatabaseRepository/DatabaseProviders/Sybase/tabid/165/Default.aspx");
        }

        private void btFiledialog_Click(object sender, EventArgs e)
        {
            // FileName is read without checking the dialog's result.
            openFileDialog1.ShowDialog();
            tbDatabasefile.Text = openFileDialog1.FileName;
            if (!string.IsNullOrEmpty(tbDatabasefile.Text))
            {
                // Clearing the name keeps the exactly-one rule that btnTest_Click enforces.
                tbDatabase.Text = "";
            }
        }
        private void SaveconnectionSettings()
        {
            // Writes straight into the extended properties' hashtable under the same keys the
            // constructor reads back, so reopening this store restores these values.
            Hashtable databuffer = _currentDatastore.DBExtendedOptions.ExtendedProperties.Table;
            // Writing all the values into the hashtable...
            databuffer["Server"] = tbServerName.Text;
            databuffer["Username"] = tbUsername.Text;
            databuffer["Password"] = tbPassword.Text;
            databuffer["Database"] = tbDatabase.Text;
            // "Schema" is given the database name as well.
            databuffer["Schema"] = tbDatabase.Text;
            databuffer["Databasefile"] = tbDatabasefile.Text;
            databuffer["Port"] = tbPort.Text;
            databuffer["NoOverwrite"] = ChkNoOverwrite.Checked;

            // Remembering next time a new instance is started!
            Framework.Config.SettingsManager.Current["Database.Sybase.Username"] = tbUsername.Text;
            // Only these four values go to the application settings, matching the constructor's
            // fallbacks. A new builder on a store without saved options therefore starts with
            // them, and the password is never copied there.
            Framework.Config.SettingsManager.Current["Database.Sybase.Database"] = tbDatabase.Text;
            Framework.Config.SettingsManager.Current["Database.Sybase.Server"] = tbServerName.Text;
            Framework.Config.SettingsManager.Current["Database.Sybase.Port"] = tbPort.Text;
        }
    }
}
