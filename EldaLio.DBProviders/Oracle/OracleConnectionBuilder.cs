/*
 * Edits the Oracle connection settings of a DataStore and its OracleProvider inside a WinForms
 * user control. The constructor fills the fields from the datastore's extended options and falls
 * back to global SettingsManager values. Choosing a version reloads the Oracle home list from the
 * Windows registry. Opening the server drop-down then reads server aliases from the tnsnames.ora
 * file under the chosen home. Connect builds the connection string, runs a test open, and saves
 * the settings into both the extended options and SettingsManager; leaving the control saves them
 * as well.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.OracleClient;
using System.Linq;
using System.Windows.Forms;
using EldaLio.DBProviders;
using EldaLio.Framework.Config;
using EldaLio.Framework.Database;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Services;
using static EldaLio.Framework.Utils;
using Microsoft.Win32;
using System.IO;
using EldaLio.Framework;

namespace EldaLio.Database.Oracle
{
    public partial class OracleConnectionBuilder : UserControl
    {
        /// <summary>
        /// InitializeComponent must run before any control is touched. DBExtendedOptions is created
        /// when missing so that the GetExtendedValue lookups that follow have an object to read.
        /// Each saved per-datastore value wins over the global SettingsManager default; the
        /// password has no global fallback.
        /// </summary>
        public OracleConnectionBuilder(DataStore pDatastore,
                                       OracleProvider pProvider)
        {
            if(pDatastore == null) throw new ArgumentNullException("pDatastore");

            if(pProvider == null) throw new ArgumentNullException("pProvider");

            InitializeComponent();
            _currentProvider = pProvider;
            _datastore = pDatastore;
            if(_datastore.DBExtendedOptions == null) _datastore.DBExtendedOptions = new DBExtendedOptions();
            tbUsername.Text = _datastore.DBExtendedOptions.GetExtendedValue("Username",
                                                                            SettingsManager.Current[
                                                                                "Database.Oracle.Username"]);
            tbPassword.Text = _datastore.DBExtendedOptions.GetExtendedValue("Password", "");
            cbServer.Text = _datastore.DBExtendedOptions.GetExtendedValue("Server", SettingsManager.Current[
                "Database.Oracle.Server"]);
            cbNoOverwrite.Checked = _datastore.DBExtendedOptions.GetExtendedValue("NoOverwrite", false);
            tbConString.Text = _currentProvider.ConnectionString;
            // Assigning the versions as DataSource and then a saved SelectedItem can raise
            // cbVersions_SelectedValueChanged. That handler fills cbOraHomes, which must happen
            // before the saved home can be selected further down.
            cbVersions.DataSource = _datastore.Database.GetVersions();
            cbVersions.SelectedItem = _datastore.DBExtendedOptions.GetExtendedValue("DbVersion", SettingsManager.Current[
                "Database.Oracle.DbVersion"]);
            // Syncs DbVersion even when the selection did not change, so the database and the
            // combo agree from the start.
            if(cbVersions.SelectedItem != null) _datastore.Database.DbVersion = cbVersions.SelectedItem.ToString();
            // Setting SelectedItem to a value that is not in the loaded home list leaves the
            // current selection in place.
            cbOraHomes.SelectedItem = _datastore.DBExtendedOptions.GetExtendedValue("OraHome", SettingsManager.Current[
                "Database.Oracle.OraHome"]);
        }

        private void cbServer_DropDown(object sender, EventArgs e)
        {
            GetOracleServers();
        }

        /// <summary>
        /// The test only succeeds if a connection reaches the Open state. Settings are saved only
        /// after that. Any exception from the build, open, save or action steps is shown to the
        /// user instead of propagating.
        /// </summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            // With NoOverwrite checked, this adopts the typed string as is; otherwise it replaces
            // the text box from the server, user and password fields.
            GenerateConnectionString();
            if(string.IsNullOrEmpty(tbConString.Text))
            {
                MsgService.ShowError(
                    "Before Testing you need to Configure correctly the information in order to have a correct Connectionstring. Currently it's empty",
                    "Connection string Error");
                return;
            }
            try
            {
                OracleConnection oracon = new OracleConnection(tbConString.Text);
                oracon.Open();
                if(oracon.State != System.Data.ConnectionState.Open)
                    throw new Exception("Could not get an opened connection");
                oracon.Close();
                lblConnectionOK.Visible = true;
                // Persisting here, after a good open, means a failed test never overwrites the
                // stored settings.
                SaveConnectionSettings();
                // A datastore with no tables yet gets a schema import queued as an action item, so
                // the first good connection pulls in the schema.
                if (_datastore.Tables.Count == 0) 
                {
                    IActionService actionService = ServiceManager.Services.GetService<IActionService>();
                    IActionItemService actionItemService = ServiceManager.Services.GetService<IActionItemService>();
                    actionService.AddActionItem(actionItemService.ImportDBSchema(_datastore));
                }

                Boolean connected = _datastore.IsConnected;
                // Lets subscribers react to the connection state after a successful test.
                _datastore.InvokeConnectionStateChangeEvent();
            }
            catch(Exception ex)
            {
                MsgService.ShowError(ex, "Test connection failed, exception", "Connection error");
            }
        }

        /// <summary>
        /// For server ORCL, user app and password pw the result is "persist security info=True;data
        /// source=ORCL; user id=app; password=pw;". The string is assigned to both the provider and
        /// the text box in one statement.
        /// </summary>
        private void GenerateConnectionString()
        {
            if(cbNoOverwrite.Checked)
            {
                _currentProvider.ConnectionString = tbConString.Text;
                return;
            }
            String constr = "persist security info=True;";
            constr += ConnectionStringPair("data source", cbServer.Text) + ";";
            constr += " " + ConnectionStringPair("user id", tbUsername.Text) + ";";
            constr += " " + ConnectionStringPair("password", tbPassword.Text) + ";";
            _currentProvider.ConnectionString = tbConString.Text = constr;
        }

        /// <summary>
        /// AppendKeyValuePair quotes or escapes values that contain separators or quotes. For
        /// example, a password a;b becomes password="a;b" rather than splitting into two pairs.
        /// </summary>
        private static string ConnectionStringPair(string pKey, string pValue)
        {
            System.Text.StringBuilder vResult = new System.Text.StringBuilder();
            System.Data.Common.DbConnectionStringBuilder.AppendKeyValuePair(vResult, pKey, pValue);
            return vResult.ToString();
        }

        /// <summary>
        /// An already filled list is reused unless a version or home change has set
        /// _refreshServers. There is no catch, so exceptions from GetServers propagate out of the
        /// DropDown handler; the finally block still restores the cursor.
        /// </summary>
        private void GetOracleServers()
        {
            if(cbServer.Items.Count > 0 && !_refreshServers) return;
            try
            {
                Cursor = Cursors.WaitCursor;
                cbServer.Text = "Searching for servers..";
                var servers = GetServers();
                // Old entries are dropped before the new ones are added. The typed server text is
                // then replaced either by the placeholder or by an empty string.
                cbServer.Items.Clear();
                if(servers != null)
                {
                    foreach(var server in servers)
                    {
                        cbServer.Items.Add(server);
                    }
                }
                if(cbServer.Items.Count == 0)
                {
                    cbServer.Text = "No servers found";
                }
                else cbServer.Text = string.Empty;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// A line counts as an alias entry when it contains '=' and its first non-blank character
        /// is neither '(' nor ')'. The name is the trimmed text before whichever comes first, '='
        /// or '('. For example, "ORCL = (DESCRIPTION =" gives pos 5 and pos2 7, so the name is
        /// "ORCL"; "  (ADDRESS = ..." is skipped.
        /// </summary>
        private List<string> GetTnsOraServers(string pFileName)
        {
            if(string.IsNullOrEmpty(pFileName)) throw new ArgumentNullException("pFileName");
            var Servers = new List<string>();
            // A missing file is reported to the user, and an empty list is returned rather than an
            // exception thrown.
            if(!File.Exists(pFileName))
            {
                Cursor = Cursors.Default;
                cbServer.Text = "No servers found";
                MsgService.ShowError("Required File " + pFileName +
                                     " not found. This is necessary to obtain the Oracle Server list (and it's part of Oracle Client connectivity).",
                                     "Oracle Configuration Error");
                return Servers;
            }
            StreamReader tnsfile = null;
            try
            {
                tnsfile = new StreamReader(pFileName);
                string strline = tnsfile.ReadLine();
                while(strline != null)
                {
                    int pos = strline.IndexOf("=");
                    if(pos > -1 && strline.TrimStart(new char[0]).Substring(0, 1) != "(" &&
                       strline.TrimStart(new char[0]).Substring(0, 1) != ")")
                    {
                        int pos2 = strline.IndexOf("(");
                        string servername;
                        if(pos2 > -1)
                        {
                            servername = strline.Substring(0, Math.Min(pos, pos2)).Trim();
                        }
                        else
                        {
                            servername = strline.Substring(0, pos).Trim();
                        }
                        Servers.Add(servername);
                    }
                    strline = tnsfile.ReadLine();
                }
            }
            finally
            {
                if(tnsfile != null) tnsfile.Close();
            }
            return Servers;
        }

        /// <summary>
        /// Returns null when no matching home key is found. Oracle 10 homes store their directory
        /// in ORACLE_HOME, and the other versions read PATH. A missing or absent directory value
        /// throws, naming the key.
        /// </summary>
        private List<string> GetServers()
        {
            var oracleKey = GetOracleHomeKey();
            if(oracleKey == null) return null;
            var oracleSetting = IsOracle10 ? "ORACLE_HOME" : "PATH";
            string oracleHomeDir = oracleKey.GetValue(oracleSetting) as string;
            if(!Directory.Exists(oracleHomeDir))
                throw new Exception(string.Format("Directory/path [{0}] specified in the Key [{1}] does not exist",
                                                  oracleHomeDir,
                                                  oracleKey.Name));
            string fileName = oracleHomeDir + "\\Network\\Admin\\tnsnames.ora";
            return GetTnsOraServers(fileName);
        }

        /// <summary>
        /// Matches the displayed version text exactly. Any other version, apart from "Oracle XE",
        /// is handled through the Oracle 8/9 ALL_HOMES registry layout.
        /// </summary>
        protected bool IsOracle10
        {
            get
            {
                if(cbVersions.SelectedItem == null) return false;
                return cbVersions.SelectedItem.ToString() == "Oracle 10";
            }
        }

        protected bool IsOracleXE
        {
            get
            {
                if(cbVersions.SelectedItem == null) return false;
                return cbVersions.SelectedItem.ToString() == "Oracle XE";
            }
        }

        /// <summary>
        /// For XE, the KEY_XE key itself is returned when its home name matches. Otherwise each
        /// subkey is opened and compared by home name against the selected home; the first match
        /// wins, and null means none matched.
        /// </summary>
        private RegistryKey GetOracleHomeKey()
        {
            if(cbOraHomes.SelectedItem == null)
            {
                lblConnectionOK.Text = "Oracle Homes must be selected";
                return null;
            }
            var oracleKey = GetOracleRegistryKey();
            if(oracleKey == null) return null;
            if(IsOracleXE && GetOracleHomeName(oracleKey) == cbOraHomes.SelectedItem.ToString()) return oracleKey;
            foreach(string subKeyName in oracleKey.GetSubKeyNames())
            {
                var curKey = oracleKey.OpenSubKey(subKeyName);
                if (GetOracleHomeName(curKey) == cbOraHomes.SelectedItem.ToString())
                {
                    return curKey;
                }
            }
            return null;
        }

        /// <summary>
        /// The returned key depends on the version. Oracle 10 gets SOFTWARE\Oracle itself, whose
        /// KEY_ subkeys are homes. XE gets its KEY_XE subkey. Every other version gets ALL_HOMES,
        /// whose ID subkeys are homes.
        /// </summary>
        private RegistryKey GetOracleRegistryKey()
        {
            var oracleKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Oracle");
            if(oracleKey == null)
            {
                cbServer.Text = "No servers found";
                MsgService.ShowError(
                    "OracleConnectionbuilder.GetOracle10Servers(). Oracle Windows Registry entry not found :(SOFTWARE\\Oracle). Do you have an Oracle client installed ?",
                    "Oracle Error");
                return null;
            }
            if(!IsOracle10)
            {
                if(IsOracleXE)
                {
                    oracleKey = oracleKey.OpenSubKey("KEY_XE");
                }
                else
                {
                    oracleKey = oracleKey.OpenSubKey("ALL_HOMES");
                    if(oracleKey == null)
                    {
                        Cursor = Cursors.Default;
                        cbServer.Text = "No servers found";
                        MsgService.ShowError(
                            "Oracle Windows Registry (ALL_HOMES) entry not found :(SOFTWARE\\Oracle\\ALL_HOMES)." +
                            Environment.NewLine + "You do not seem to have an Oracle 8/9 client installed." +
                            Environment.NewLine + Environment.NewLine +
                            "Please select another Oracle version to continue.",
                            "Oracle8/9 Client not found");
                        return null;
                    }
                }
            }
            return oracleKey;
        }

        /// <summary>
        /// Collects subkey names that start with KEY_. When none exist, an error is shown but the
        /// empty list is still returned.
        /// </summary>
        private List<string> GetOracle10Registry(RegistryKey pOracleKey)
        {
            if(pOracleKey == null) throw new ArgumentNullException("pOracleKey");
            var Homekeys = new List<string>();
            foreach(var key in pOracleKey.GetSubKeyNames())
            {
                if(key.StartsWith("KEY_"))
                {
                    Homekeys.Add(key);
                }
            }
            if(Homekeys.Count <= 0)
            {
                cbServer.Text = "No servers found";
                MsgService.ShowError(
                    "OracleConnectionbuilder.GetOracle10Registry(). Oracle Windows Registry entries for Oracle Homes not found (KEY_OraClient10g_ or ). Are you sure you have Oracle 10g client installed ?",
                    "Oracle Error");
            }
            return Homekeys;
        }

        /// <summary>
        /// Saving on Leave keeps edits made without pressing Connect.
        /// </summary>
        private void OracleConnectionBuilder_Leave(object sender, EventArgs e)
        {
            SaveConnectionSettings();
        }

        private void F1HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            GwHelp.ShowHelp(this, "Oracle_Provider");
        }

        /// <summary>
        /// Writes straight into the extended options' underlying table. Username and server also go
        /// to SettingsManager as defaults for new datastores; the password is kept only per
        /// datastore.
        /// </summary>
        private void SaveConnectionSettings()
        {
            IDictionary extendedOptions = _datastore.DBExtendedOptions.ExtendedProperties.Table;
            extendedOptions["Username"] = tbUsername.Text;
            extendedOptions["Password"] = tbPassword.Text;
            extendedOptions["Server"] = cbServer.Text;
            extendedOptions["NoOverwrite"] = cbNoOverwrite.Checked;
            if (cbVersions.SelectedItem != null) 
                _datastore.Database.DbVersion = cbVersions.SelectedItem.ToString();

            SettingsManager.Current["Database.Oracle.Username"] = tbUsername.Text;
            SettingsManager.Current["Database.Oracle.Server"] = cbServer.Text;
            // The stored version comes from DbVersion, so with nothing selected the previous
            // DbVersion is written again.
            extendedOptions["DbVersion"] = SettingsManager.Current["Database.Oracle.DbVersion"]
                = _datastore.Database.DbVersion;
            // Without a selected home, the previously stored home values stay unchanged.
            if (cbOraHomes.SelectedItem != null)
                extendedOptions["OraHome"] = SettingsManager.Current["Database.Oracle.OraHome"] =
                                             cbOraHomes.SelectedItem.ToString();
        }

        /// <summary>
        /// Reloading homes changes which tnsnames.ora applies, so the server list is marked for
        /// refresh.
        /// </summary>
        private void cbVersions_SelectedValueChanged(object sender, EventArgs e)
        {
            if(cbVersions.SelectedItem != null)
            {
                _datastore.Database.DbVersion = cbVersions.SelectedItem.ToString();
                LoadOracleHomes();
                _refreshServers = true;
            }
        }

        /// <summary>
        /// The server text is cleared because servers depend on the home. A null home list leaves
        /// cbOraHomes empty.
        /// </summary>
        private void LoadOracleHomes()
        {
            cbServer.Text = string.Empty;
            cbOraHomes.DataSource = GetOracleHomes();
        }

        private List<string> GetOracleHomes()
        {
            if(IsOracle10) return GetOracle10Homes();
            if(IsOracleXE) return GetOracleXEHomes();
            return GetOracle9Homes();
        }

        private List<string> GetOracle10Homes()
        {
            var oHomes = GetOracleRegistryKey();
            if(oHomes == null) return null;
            var Keys = new List<string>();
            foreach(var key in GetOracle10Registry(oHomes))
            {
                var registry = oHomes.OpenSubKey(key);
                var homeKey = GetOracleHomeName(registry);
                Keys.Add(homeKey);
            }
            return Keys;
        }

        /// <summary>
        /// XE has a single home, named by the ORACLE_HOME_NAME value of KEY_XE.
        /// </summary>
        private List<string> GetOracleXEHomes()
        {
            var oHomes = GetOracleRegistryKey();
            if(oHomes == null) return null;
            var Keys = new List<string>();
            var homeKey = oHomes.GetValue("ORACLE_HOME_NAME").ToString();
            Keys.Add(homeKey);
            return Keys;
        }

        /// <summary>
        /// Oracle 10 and XE keys keep the name in ORACLE_HOME_NAME, while 8/9 keys use NAME. The
        /// result is null when the value is absent or not a string.
        /// </summary>
        private string GetOracleHomeName(RegistryKey pKey)
        {
            if(pKey == null) throw new ArgumentNullException("pKey");
            String homeKey;
            if (IsOracle10)
            {
                homeKey = pKey.GetValue("ORACLE_HOME_NAME") as string;
            }
            else if(IsOracleXE)
            {
                homeKey = pKey.GetValue("ORACLE_HOME_NAME") as string;
            }
            else homeKey = pKey.GetValue("NAME") as string;
            return homeKey;
        }

        /// <summary>
        /// Only ALL_HOMES subkeys starting with ID, such as ID0 or ID1, are opened and named.
        /// Finding none reports an error and returns an empty list.
        /// </summary>
        private List<string> GetOracle9Homes()
        {
            var oHomes = GetOracleRegistryKey();
            if(oHomes == null) return null;
            var Keys = new List<string>();
            foreach(
                var key in
                    oHomes.GetSubKeyNames().Where(
                        key => key.StartsWith("ID")).Select(key => oHomes.OpenSubKey(key)).Select(GetOracleHomeName))
            {
                Keys.Add(key);
            }
            if(Keys.Count <= 0)
            {
                cbServer.Text = "No Oracle9 Homes found";
                MsgService.ShowError(
                    "OracleConnectionbuilder.GetOracle9Homes(). Oracle Windows Registry entries for Oracle 9 Homes not found (IDx inside ALL_HOMES). Are you sure you have Oracle 9 client installed ?",
                    "Oracle Configuration Error");
            }
            return Keys;
        }

        /// <summary>
        /// Set by version and home changes, this flag makes the next server drop-down re-read
        /// tnsnames.ora even when cbServer already has items.
        /// </summary>
        private bool _refreshServers;

        private void cbOraHomes_SelectedIndexChanged(object sender, EventArgs e)
        {
            _refreshServers = true;
        }

        private void lblConnectionOK_Click(object sender, EventArgs e)
        {
        }

        private void cbVersions_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        #region Private Fields

        /// <summary>
        /// The provider whose ConnectionString is set by GenerateConnectionString; it is cleared to
        /// null in Dispose along with the datastore.
        /// </summary>
        private OracleProvider _currentProvider;
        private DataStore _datastore;

        #endregion
    }
}
