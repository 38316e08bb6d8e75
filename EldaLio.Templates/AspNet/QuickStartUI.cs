/*
 * Runs a one-click pipeline that turns a database into a saved business-object project and a saved
 * ASP.NET project. Pressing Go creates a repository and data store, opens the designer, and waits
 * while the user connects and imports tables. A refresh event from the watched data store then
 * saves the repository, builds and saves the BO project, and builds and saves the web project
 * after running a wizard. Step labels turn maroon while working and green when done. RefreshStatus
 * rebuilds the three status icons and the progress bar from the readiness checks. QuickStartEnd
 * restores SDI mode and drops all session state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;

using EldaLio.Templates.AspNet.Properties;

using EldaLio.Framework.Prj;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Services;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Generic.Events;
using EldaLio.Framework.Templates;
using ControlEventArgs = System.Windows.Forms.ControlEventArgs;

namespace EldaLio.Templates.AspNet
{
    public class QuickStartUI : UserControl
    {
        /// <summary>
        /// Set to NoUserInterface in Initialize and back to SDI in QuickStartEnd, so the pipeline's
        /// framework actions run in that mode only while a session is open.
        /// </summary>
        protected IActionService actionService = ServiceManager.Services.GetService<IActionService>();
        protected IWorkBenchService workBenchService = EldaLio.Framework.Utils.WorkBenchService;

        /// <summary>
        /// Stays null until ProjectBaseFolder is first read, which fills it from
        /// GeneralConfig.Current.SaveDefaultPath.
        /// </summary>
        private string _projectBaseFolder;

        /// <summary>
        /// A non-null repository marks a running session, and CreateDbRepository refuses to start a
        /// second one. CleanReferences nulls this and the next four fields.
        /// </summary>
        private DbRepository _dbRepository;
        private DataStore _dataStore;
        private EntityEventWatcher _dataStoreWatcher;

        private DbProject _dbProject;
        private UIProject _uiProject;

        /// <summary>
        /// Holds the BO project's item count taken right after creation. IsBOLayerReady needs the
        /// count to grow past it, so if there were 2 items before and 2 after the build, the layer
        /// is not ready.
        /// </summary>
        private int _initialBOLayerCountItems;

        private IContainer components;
        private Label lbWelcome;
        private ProgressBar progressBar1;
        private Label lbCreateDbRep;
        private Label lbConnection;
        private Label lbImportTables;
        private Label lbDbRepSave;
        private Label lbCreateBO;
        private Label lbGenBO;
        private Label lbSaveBO;
        private Label lbSaveWeb;
        private Label lbGenWeb;
        private Label lbCreateWeb;
        private TextBox tbProjectName;
        private Button BtnGo;
        private Label label2;
        private ErrorProvider errorProvider1;
        private PictureBox p3Status;
        private PictureBox p2Status;
        private PictureBox p1Status;
        private Button btnChangeLocation;
        private ToolTip toolTip1;
        private Panel panel1;
        private FolderBrowserDialog folderBrowserDialog1;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private Label label1;
        private Button butselecttheme;
        private TextBox tbtheme;
        private Label label3;

        public QuickStartUI()
        {
            InitializeComponent();
            Initialize();
        }

        private void Initialize()
        {
            actionService.UIMode = ActionUIMode.NoUserInterface;

            RefreshStatus();
        }

        /// <summary>
        /// CleanReferences runs even when disposing is false, so the data store handler and the
        /// watcher are always detached before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing) {
            CleanReferences();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The handler is unsubscribed before the field is nulled, because afterwards the handler
        /// could no longer be reached to remove it. Each step checks for null first, so calling
        /// this twice does nothing more.
        /// </summary>
        private void CleanReferences() {
            if (_dataStore != null) {
                _dataStore.ConnectionStateEvent -= new DataStoreConnectionStateChangeEventHandler(_dataStore_ConnectionStateEvent);
            }
            _dataStore = null;
            _dbRepository = null;

            _dbProject = null;
            _uiProject = null;

            if (this._dataStoreWatcher != null) {
                EldaLio.Framework.Utils.EventService.RemoveWatcher(this._dataStoreWatcher);
                this._dataStoreWatcher = null;
            }
        }

        /// <summary>
        /// Removing any child control ends the session, restoring SDI mode and clearing references.
        /// </summary>
        protected override void OnControlRemoved(ControlEventArgs e) {
            QuickStartEnd();

            base.OnControlRemoved(e);
        }

        /// <summary>
        /// Status is re-read whenever focus returns, so the icons follow changes the user made in
        /// the designer meanwhile. Nothing happens once the control is disposed.
        /// </summary>
        protected override void OnEnter(EventArgs e) {
            if (IsDisposed) { return ; }

            base.OnEnter(e);

            RefreshStatus();
        }

        /// <summary>
        /// Only the first step runs here. The rest is driven by events: the connection state
        /// handler advances the labels, and the first refresh event from the watcher runs
        /// QuickStart_MainProcess.
        /// </summary>
        private void CreateDbRepository() {
            if (this._dbRepository != null) {
                EldaLio.Framework.Utils.MsgService.ShowWarning("The QuickStart is already running", "Warning");
                return;
            }

            SetWorkingOn(this.lbCreateDbRep);
            this._dbRepository = this.workBenchService.ProjectService.CreateNewDbRepository();

            if (this._dbRepository == null) {
                throw new Exception("DbRepository not created");
            }

            // The data store is created silently as a child of the new repository and must exist
            // before the watcher can track it.
            this._dataStore = (DataStore) this.workBenchService.EntityManager.CreateEntitySilent(typeof(DataStore), this._dbRepository);
            if (this._dataStore == null) {
                throw new Exception("DataStore not created");
            }

            _dataStore.ConnectionStateEvent += new DataStoreConnectionStateChangeEventHandler(_dataStore_ConnectionStateEvent);

            // Watches only this data store. The event service must hold the watcher for
            // EntityEvent to reach the handler, and CleanReferences removes it again.
            this._dataStoreWatcher = new EntityEventWatcher(false);
            this._dataStoreWatcher.AddEntity(this._dataStore);
            this._dataStoreWatcher.EntityEvent += new EventFilterService.EntityEventEventHandler(_dataStoreWatcher_EntityEvent);
            EldaLio.Framework.Utils.EventService.AddWatcher(this._dataStoreWatcher);

            this.workBenchService.ShowDesigner(this._dataStore);
            
            this.SetDone(this.lbCreateDbRep);
            // This label stays maroon until the data store reports a connection.
            SetWorkingOn(this.lbConnection);
        }

        /// <summary>
        /// Fires on every connection state change, but only a connected state advances the labels.
        /// A disconnect leaves them unchanged.
        /// </summary>
        private void _dataStore_ConnectionStateEvent(object sender, EventArgs e) {
            if (this._dataStore.IsConnected) {
                this.SetDone(this.lbConnection);
                SetWorkingOn(this.lbImportTables);
            }
        }

        /// <summary>
        /// Only refresh events start the main process; other entity events are ignored.
        /// </summary>
        private void _dataStoreWatcher_EntityEvent(EntityEvents.EntityEvent pEntityEvent) {
            if (pEntityEvent == null) {
                throw new ArgumentNullException("pEntityEvent");
            }
            
            if (pEntityEvent is EntityEvents.EntityRefreshEvent) {
                QuickStart_MainProcess();
            }
        }

        /// <summary>
        /// Whether the steps succeed or throw, the finally block ends the session. After a failure,
        /// references are cleared and the user must press Go again.
        /// </summary>
        private void QuickStart_MainProcess() {
            try {
                this.SetDone(this.lbImportTables);

                this.RefreshStatus();

                // The repository is saved before CreateBoLayer runs, because IsDataStoreReady
                // needs it saved and CreateBoLayer throws otherwise.
                if (! this._dbRepository.IsSaved) {
                    SaveDbRepository();

                    CreateBoLayer();
                }

                // If the BO step was skipped, _dbProject is null, IsBOLayerReady is false, and no
                // web project is made.
                if (this.IsBOLayerReady && !this.IsAspNetReady) {
                    CreateAspNetProject();
                }
            }
            finally {
                QuickStartEnd();
            }
        }

        private void QuickStartEnd() {
            actionService.UIMode = ActionUIMode.SDI;
            // cleanup references
            CleanReferences();
        }

        /// <summary>
        /// An empty name throws rather than returning, so every path built from it fails early
        /// instead of producing a folder with no name.
        /// </summary>
        public string ProjectName {
            get {
                if (string.IsNullOrEmpty(tbProjectName.Text)) {
                    throw new Exception("Project name not set!");
                }

                return tbProjectName.Text;
            }
        }

        /// <summary>
        /// The getter falls back to the configured default until a value is set. The setter rejects
        /// folders that don't exist.
        /// </summary>
        public string ProjectBaseFolder {
            get {
                if (this._projectBaseFolder == null) {
                    this._projectBaseFolder = GeneralConfig.Current.SaveDefaultPath;
                }

                return this._projectBaseFolder;
            }
            set {
                if (!Directory.Exists(value)) {
                    throw new Exception("You can Set an invalid directory");
                }

                this._projectBaseFolder = value;
            }
        }

        /// <summary>
        /// The path is recomputed on every read. For a base of C:\Out and a name of Shop,
        /// NormalizePath gets C:\Out\Shop\. The trailing separator lets callers append file names
        /// directly.
        /// </summary>
        public string ProjectFolder {
            get {
                string vPath = this.ProjectBaseFolder;
                if (!Directory.Exists(vPath)) {
                    throw new Exception("Wrong Configuration Setting. Base Directory does not exist");
                }
                if (!vPath.EndsWith(@"\")) {
                    vPath = vPath + @"\";
                }
                return EldaLio.Framework.Utils.NormalizePath(vPath + ProjectName + @"\");
            }
        }


        /// <summary>
        /// The project folder is created on demand. For the example above, the repository is
        /// written to C:\Out\Shop\Shop.gwdb.
        /// </summary>
        private void SaveDbRepository() {
            if (this._dbRepository.IsSaved) {
                throw new Exception("Project is already saved!");
            }

            if (!Directory.Exists(this.ProjectFolder)) {
                Directory.CreateDirectory(this.ProjectFolder);
            }

            string vFileName = this.ProjectFolder + this.tbProjectName.Text + @".gwdb";

            this.workBenchService.ProjectService.SaveDbRepository(this._dbRepository, vFileName);

            this.SetDone(this.lbDbRepSave);
        }

        /// <summary>
        /// Builds a project from the BO template, looked up by type name. It attaches the
        /// repository, the data store and every repository table, builds the project, and saves it
        /// as &lt;name&gt;BoLayer.gwapp. It throws if the data store is not ready, meaning no
        /// tables or an unsaved repository.
        /// </summary>
        private void CreateBoLayer() {
            if (this._dbProject != null) {
                throw new Exception("BOLayer already created");
            }
            
            if (!this.IsDataStoreReady) {
                throw new Exception("DataStore must be ready");
            }

            TplInfo templateInfo = TemplateFactory.Current.FindInfo("EldaLio.Templates.BOLayer.BOLayerTpl");
            if (templateInfo == null) {
                throw new Exception("Template info not found");
            }

            SetWorkingOn(this.lbCreateBO);
            // Create DbProject 
            this._dbProject = (DbProject) this.workBenchService.ProjectService.CreateNewProject(templateInfo.ChainInfo);
            this._dbProject.DbRepository = this._dbRepository;
            this._dbProject.GenerationDirectory = GetGenerationDirectory(WebApplicationConfig.Current.BOOutputFolderName);

            // Captured before tables are added and the project is built, so later growth in the
            // count reflects build output.
            this._initialBOLayerCountItems = this._dbProject.Items.Count;

            IBOLayer vBO = this._dbProject.ProjectTemplate as IBOLayer;

            vBO.DataStore = this._dataStore;
            foreach (BaseTable vTable in this._dbRepository.Tables) {
                vBO.AddTable(vTable);
            }

            this.SetDone(this.lbCreateBO);
            SetWorkingOn(this.lbGenBO);
            // Build project
            
            this.workBenchService.Build(this._dbProject, true);

            this.SetDone(this.lbGenBO);

            SetWorkingOn(this.lbSaveBO);
            { // save project
                string vTempFile = this.ProjectFolder + this.ProjectName + @"BoLayer.gwapp";
                this.workBenchService.ProjectService.SaveProject(this._dbProject, vTempFile);
            }

            this.SetDone(this.lbSaveBO);
        }

        /// <summary>
        /// Unlike SetWorkingOn, this also refreshes the icons and progress bar, which is why it is
        /// an instance method.
        /// </summary>
        private void SetDone(Label pLabel) {
            if (pLabel == null) {
                throw new ArgumentNullException("pLabel");
            }

            pLabel.ForeColor = Color.Green;
            this.RefreshStatus();
        }
        private static void SetWorkingOn(Label pLabel) {
            if (pLabel == null) {
                throw new ArgumentNullException("pLabel");
            }

            pLabel.ForeColor = Color.Maroon;
        }

        /// <summary>
        /// Needs a created and valid BO project. The web project is linked to it, given its output
        /// folder, filled by the wizard, built, and saved as &lt;name&gt;Web.gwapp.
        /// </summary>
        private void CreateAspNetProject() {
            if (this.IsAspNetReady) {
                throw new Exception("Already created");
            }

            TplInfo templateInfo = TemplateFactory.Current.FindInfo(typeof(WebApplication));
            if (templateInfo == null) {
                throw new Exception("Template info not found");
            }

            if (this._dbProject == null) {
                throw new Exception("BOLayer not created!");
            }

            if (! this._dbProject.IsValid) {
                throw new Exception("BOLayer is not valid!");
            }

            SetWorkingOn(this.lbCreateWeb);

            this._uiProject = (UIProject) this.workBenchService.ProjectService.CreateNewProject(templateInfo.ChainInfo);
            
            this._uiProject.DbProject = this._dbProject;
            this._uiProject.GenerationDirectory = GetGenerationDirectory(WebApplicationConfig.Current.WebOutputFolderName);

            RunAspNetWizard();
            
            this.SetDone(this.lbCreateWeb);
            SetWorkingOn(this.lbGenWeb);

            this.workBenchService.Build(this._uiProject, true);

            this.SetDone(this.lbGenWeb);
            SetWorkingOn(this.lbSaveWeb);
            { // save project
                string vTempFile = this.ProjectFolder + this.ProjectName + @"Web.gwapp";
                this.workBenchService.ProjectService.SaveProject(this._uiProject, vTempFile);
            }

            this.SetDone(this.lbSaveWeb);
        }

        /// <summary>
        /// An empty name throws too. Example: a project folder of C:\Out\Shop\, an output folder
        /// name of Output and a pFolderName of Web give C:\Out\Shop\Output\Web\.
        /// </summary>
        protected virtual string GetGenerationDirectory(string pFolderName) {
            if (string.IsNullOrEmpty(pFolderName)) {
                throw new ArgumentNullException("pFolderName");
            }

            return EldaLio.Framework.Utils.NormalizePath(string.Format(@"{0}{1}\{2}\", this.ProjectFolder, WebApplicationConfig.Current.OutputFolderName, pFolderName)); 
        }


        /// <summary>
        /// The wizard is configured from the BO project's data objects, with error reporting and
        /// security turned off. The theme comes from the text box, which defaults to EldaLioTheme
        /// or holds the folder name chosen in the theme dialog. GenProject runs before the build.
        /// </summary>
        private void RunAspNetWizard()
        {
            Wizard vWizard = new Wizard(this._uiProject);
            WizardConfig vWizardConfig = new WizardConfig(this._uiProject.DbProject.GetDataObjects());
            vWizardConfig.AddErrorReporting = false;
            vWizardConfig.AddSecurity = false;
            vWizardConfig.ThemeName = tbtheme.Text;
            vWizard.WizardConfig = vWizardConfig;

            vWizard.GenProject();
        }

        /// <summary>
        /// CleanReferences nulls the fields, so this check and the two below report false once a
        /// session ends. The next RefreshStatus then shows the cancel images.
        /// </summary>
        private bool IsDataStoreReady {
            get {
                if (this._dbRepository == null) {
                    return false;
                }

                if (this._dataStore == null) {
                    return false;
                }

                if (this._dataStore.Tables.Count == 0) {
                    return false;
                }

                if (! this._dbRepository.IsSaved) {
                    return false;
                }

                return true;
            }
        }

        private bool IsBOLayerReady {
            get {
                if (this._dbProject == null) {
                    return false;
                }

                if (this._dbProject.Items.Count <= this._initialBOLayerCountItems) {
                    return false;
                }

                if (! this._dbProject.IsSaved) {
                    return false;
                }

                if (!this._dbProject.IsValid) {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// The item count threshold is fixed at 3, unlike the BO check, which compares against a
        /// count captured earlier.
        /// </summary>
        private bool IsAspNetReady {
            get {
                if (this._uiProject == null) {
                    return false;
                }

                if (this._uiProject.Items.Count < 3) {
                    return false;
                }

                if (!this._uiProject.IsSaved) {
                    return false;
                }

                return true;
            }
        }

        private void RefreshStatus() {
            p1Status.Image = GetImage(this.IsDataStoreReady);
            p2Status.Image = GetImage(this.IsBOLayerReady);
            p3Status.Image = GetImage(this.IsAspNetReady);

            this.UpdateProgressBar();
        }

        /// <summary>
        /// The bar stops at the first unmet stage: 10 when a data store exists, 20 when connected,
        /// 30 when tables are imported, 40 when the repository is saved, 70 when the BO layer is
        /// ready and 100 when the web project is ready. For example, a connected store with 5
        /// tables but an unsaved repository shows 30.
        /// </summary>
        private void UpdateProgressBar() {
            this.progressBar1.Value = 0;

            if (this._dataStore == null) return ;
            this.progressBar1.Value = 10;

            if (! this._dataStore.IsConnected) return ;
            this.progressBar1.Value = 20;

            if (this._dataStore.Tables.Count == 0) return ;
            this.progressBar1.Value = 30;

            if (! this.IsDataStoreReady) return ;
            this.progressBar1.Value = 40;

            if (! this.IsBOLayerReady) return ;
            this.progressBar1.Value = 70;

            if (! this.IsAspNetReady) return ;
            this.progressBar1.Value = 100;
        }

        private static Image GetImage(bool pStatus) {
            if (pStatus) {
                return Resource.ok;
            }

            return Resource.cancel;
        }

        /// <summary>
        /// This checks the configured default path. A folder picked with the Path button is checked
        /// by the ProjectBaseFolder setter instead.
        /// </summary>
        private void BtnGo_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(tbProjectName.Text)) {
                EldaLio.Framework.Utils.MsgService.ShowError("Please, first enter a Project Name", "Invalid Data");
                return ;
            }

            if (!Directory.Exists(GeneralConfig.Current.SaveDefaultPath)) {
                EldaLio.Framework.Utils.MsgService.ShowError("Wrong Configuration Setting. Configuration Option [GeneralConfig.SaveDefaultPath] does not exist.", "Invalid Config");
                return ;
            }

            CreateDbRepository();
        }

        /// <summary>
        /// Setting an empty message clears the error icon.
        /// </summary>
        private void tbProjectName_TextChanged(object sender, EventArgs e)
        {
            if(string.IsNullOrEmpty(tbProjectName.Text))
            {
                errorProvider1.SetError(tbProjectName, "Project Name is required.");
            }
            else
            {
                errorProvider1.SetError(tbProjectName, "");
            }        
        }

        /// <summary>
        /// The dialog opens at the current base folder. Cancel or an empty selection leaves the
        /// folder unchanged.
        /// </summary>
        private void btnChangeLocation_Click(object sender, EventArgs e)
        {
            this.folderBrowserDialog1.ShowNewFolderButton = true;
            this.folderBrowserDialog1.SelectedPath = this.ProjectBaseFolder;
            DialogResult vResult = this.folderBrowserDialog1.ShowDialog();
            if (vResult == DialogResult.OK && !string.IsNullOrEmpty(this.folderBrowserDialog1.SelectedPath)) {
                this.ProjectBaseFolder = this.folderBrowserDialog1.SelectedPath;
            }         
        }

        /// <summary>
        /// Only the selected theme folder's name is kept, and the dialog is disposed once it
        /// closes.
        /// </summary>
        private void butselecttheme_Click(object sender, EventArgs e)
        {
            EldaLio.Templates.AspNet.Themes.EldaLioThemeUI vthemeui = new EldaLio.Templates.AspNet.Themes.EldaLioThemeUI(WebApplicationConfig.Current.ThemeDirectory);
            if (vthemeui.ShowDialog(this) == DialogResult.OK)
            {
                this.tbtheme.Text = vthemeui.SelectedThemeResult.ThemeFileDirectory.Name;
            }
            vthemeui.Dispose();
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QuickStartUI));
            this.lbWelcome = new Label();
            this.progressBar1 = new ProgressBar();
            this.lbCreateDbRep = new Label();
            this.lbConnection = new Label();
            this.lbImportTables = new Label();
            this.lbDbRepSave = new Label();
            this.lbCreateBO = new Label();
            this.lbGenBO = new Label();
            this.lbSaveBO = new Label();
            this.lbSaveWeb = new Label();
            this.lbGenWeb = new Label();
            this.lbCreateWeb = new Label();
            this.tbProjectName = new TextBox();
            this.BtnGo = new Button();
            this.label2 = new Label();
            this.errorProvider1 = new ErrorProvider(this.components);
            this.p1Status = new PictureBox();
            this.p2Status = new PictureBox();
            this.p3Status = new PictureBox();
            this.btnChangeLocation = new Button();
            this.toolTip1 = new ToolTip(this.components);
            this.pictureBox1 = new PictureBox();
            this.pictureBox2 = new PictureBox();
            this.panel1 = new Panel();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.label1 = new Label();
            this.label3 = new Label();
            this.tbtheme = new TextBox();
            this.butselecttheme = new Button();
            ((ISupportInitialize)(this.errorProvider1)).BeginInit();
            ((ISupportInitialize)(this.p1Status)).BeginInit();
            ((ISupportInitialize)(this.p2Status)).BeginInit();
            ((ISupportInitialize)(this.p3Status)).BeginInit();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbWelcome
            // 
            this.lbWelcome.AutoSize = true;
            this.lbWelcome.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lbWelcome.Location = new Point(7, 7);
            this.lbWelcome.Name = "lbWelcome";
            this.lbWelcome.Size = new Size(201, 19);
            this.lbWelcome.TabIndex = 2;
            this.lbWelcome.Text = "ASP.NET 2.0 QuickStart";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new Point(7, 381);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(217, 17);
            this.progressBar1.TabIndex = 3;
            // 
            // lbCreateDbRep
            // 
            this.lbCreateDbRep.AutoSize = true;
            this.lbCreateDbRep.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lbCreateDbRep.Location = new Point(42, 10);
            this.lbCreateDbRep.Name = "lbCreateDbRep";
            this.lbCreateDbRep.Size = new Size(179, 14);
            this.lbCreateDbRep.TabIndex = 14;
            this.lbCreateDbRep.Text = "Create Database Repository";
            // 
            // lbConnection
            // 
            this.lbConnection.AutoSize = true;
            this.lbConnection.Location = new Point(56, 31);
            this.lbConnection.Name = "lbConnection";
            this.lbConnection.Size = new Size(109, 13);
            this.lbConnection.TabIndex = 16;
            this.lbConnection.Text = "Configure Connection";
            this.toolTip1.SetToolTip(this.lbConnection, resources.GetString("lbConnection.ToolTip"));
            // 
            // lbImportTables
            // 
            this.lbImportTables.AutoSize = true;
            this.lbImportTables.Location = new Point(56, 52);
            this.lbImportTables.Name = "lbImportTables";
            this.lbImportTables.Size = new Size(71, 13);
            this.lbImportTables.TabIndex = 17;
            this.lbImportTables.Text = "Import Tables";
            this.toolTip1.SetToolTip(this.lbImportTables, resources.GetString("lbImportTables.ToolTip"));
            // 
            // lbDbRepSave
            // 
            this.lbDbRepSave.AutoSize = true;
            this.lbDbRepSave.Location = new Point(56, 71);
            this.lbDbRepSave.Name = "lbDbRepSave";
            this.lbDbRepSave.Size = new Size(99, 13);
            this.lbDbRepSave.TabIndex = 18;
            this.lbDbRepSave.Text = "Save DbRepository";
            // 
            // lbCreateBO
            // 
            this.lbCreateBO.AutoSize = true;
            this.lbCreateBO.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lbCreateBO.Location = new Point(42, 93);
            this.lbCreateBO.Name = "lbCreateBO";
            this.lbCreateBO.Size = new Size(154, 14);
            this.lbCreateBO.TabIndex = 19;
            this.lbCreateBO.Text = "Create BO-Layer Project";
            // 
            // lbGenBO
            // 
            this.lbGenBO.AutoSize = true;
            this.lbGenBO.Location = new Point(56, 111);
            this.lbGenBO.Name = "lbGenBO";
            this.lbGenBO.Size = new Size(87, 13);
            this.lbGenBO.TabIndex = 20;
            this.lbGenBO.Text = "Generate Project";
            // 
            // lbSaveBO
            // 
            this.lbSaveBO.AutoSize = true;
            this.lbSaveBO.Location = new Point(56, 128);
            this.lbSaveBO.Name = "lbSaveBO";
            this.lbSaveBO.Size = new Size(68, 13);
            this.lbSaveBO.TabIndex = 22;
            this.lbSaveBO.Text = "Save Project";
            // 
            // lbSaveWeb
            // 
            this.lbSaveWeb.AutoSize = true;
            this.lbSaveWeb.Location = new Point(56, 190);
            this.lbSaveWeb.Name = "lbSaveWeb";
            this.lbSaveWeb.Size = new Size(68, 13);
            this.lbSaveWeb.TabIndex = 26;
            this.lbSaveWeb.Text = "Save Project";
            // 
            // lbGenWeb
            // 
            this.lbGenWeb.AutoSize = true;
            this.lbGenWeb.Location = new Point(56, 173);
            this.lbGenWeb.Name = "lbGenWeb";
            this.lbGenWeb.Size = new Size(87, 13);
            this.lbGenWeb.TabIndex = 24;
            this.lbGenWeb.Text = "Generate Project";
            // 
            // lbCreateWeb
            // 
            this.lbCreateWeb.AutoSize = true;
            this.lbCreateWeb.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lbCreateWeb.Location = new Point(42, 152);
            this.lbCreateWeb.Name = "lbCreateWeb";
            this.lbCreateWeb.Size = new Size(150, 14);
            this.lbCreateWeb.TabIndex = 23;
            this.lbCreateWeb.Text = "Create ASP.NET Project";
            // 
            // tbProjectName
            // 
            this.errorProvider1.SetError(this.tbProjectName, "The Project Name is required.");
            this.tbProjectName.Location = new Point(49, 47);
            this.tbProjectName.Name = "tbProjectName";
            this.tbProjectName.Size = new Size(132, 20);
            this.tbProjectName.TabIndex = 27;
            this.tbProjectName.TextChanged += new EventHandler(this.tbProjectName_TextChanged);
            // 
            // BtnGo
            // 
            this.BtnGo.Image = ((Image)(resources.GetObject("BtnGo.Image")));
            this.BtnGo.ImageAlign = ContentAlignment.MiddleLeft;
            this.BtnGo.Location = new Point(49, 71);
            this.BtnGo.Name = "BtnGo";
            this.BtnGo.Size = new Size(60, 23);
            this.BtnGo.TabIndex = 28;
            this.BtnGo.Text = "Go!";
            this.BtnGo.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.BtnGo.UseVisualStyleBackColor = true;
            this.BtnGo.Click += new EventHandler(this.BtnGo_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Transparent;
            this.label2.Location = new Point(8, 50);
            this.label2.Name = "label2";
            this.label2.Size = new Size(35, 13);
            this.label2.TabIndex = 29;
            this.label2.Text = "Name";
            this.toolTip1.SetToolTip(this.label2, "Specify the Project Name");
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // p1Status
            // 
            this.p1Status.Image = ((Image)(resources.GetObject("p1Status.Image")));
            this.p1Status.InitialImage = null;
            this.p1Status.Location = new Point(17, 10);
            this.p1Status.Name = "p1Status";
            this.p1Status.Size = new Size(19, 16);
            this.p1Status.TabIndex = 32;
            this.p1Status.TabStop = false;
            // 
            // p2Status
            // 
            this.p2Status.Image = ((Image)(resources.GetObject("p2Status.Image")));
            this.p2Status.InitialImage = null;
            this.p2Status.Location = new Point(17, 90);
            this.p2Status.Name = "p2Status";
            this.p2Status.Size = new Size(19, 16);
            this.p2Status.TabIndex = 33;
            this.p2Status.TabStop = false;
            // 
            // p3Status
            // 
            this.p3Status.Image = ((Image)(resources.GetObject("p3Status.Image")));
            this.p3Status.InitialImage = null;
            this.p3Status.Location = new Point(17, 152);
            this.p3Status.Name = "p3Status";
            this.p3Status.Size = new Size(19, 16);
            this.p3Status.TabIndex = 34;
            this.p3Status.TabStop = false;
            // 
            // btnChangeLocation
            // 
            this.btnChangeLocation.Image = ((Image)(resources.GetObject("btnChangeLocation.Image")));
            this.btnChangeLocation.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnChangeLocation.Location = new Point(114, 71);
            this.btnChangeLocation.Name = "btnChangeLocation";
            this.btnChangeLocation.Size = new Size(67, 23);
            this.btnChangeLocation.TabIndex = 35;
            this.btnChangeLocation.Text = "Path";
            this.btnChangeLocation.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnChangeLocation, "Allows you to select a different Target Folder.");
            this.btnChangeLocation.UseVisualStyleBackColor = true;
            this.btnChangeLocation.Click += new EventHandler(this.btnChangeLocation_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Location = new Point(35, 31);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(19, 16);
            this.pictureBox1.TabIndex = 37;
            this.pictureBox1.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox1, "This Step requires User intervention.");
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.InitialImage = null;
            this.pictureBox2.Location = new Point(35, 51);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(19, 16);
            this.pictureBox2.TabIndex = 38;
            this.pictureBox2.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox2, "This Step requires User intervention.");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pictureBox2);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.p3Status);
            this.panel1.Controls.Add(this.lbCreateBO);
            this.panel1.Controls.Add(this.p2Status);
            this.panel1.Controls.Add(this.lbImportTables);
            this.panel1.Controls.Add(this.p1Status);
            this.panel1.Controls.Add(this.lbCreateDbRep);
            this.panel1.Controls.Add(this.lbConnection);
            this.panel1.Controls.Add(this.lbDbRepSave);
            this.panel1.Controls.Add(this.lbSaveWeb);
            this.panel1.Controls.Add(this.lbGenBO);
            this.panel1.Controls.Add(this.lbGenWeb);
            this.panel1.Controls.Add(this.lbSaveBO);
            this.panel1.Controls.Add(this.lbCreateWeb);
            this.panel1.Location = new Point(0, 160);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(223, 214);
            this.panel1.TabIndex = 36;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(9, 135);
            this.label1.Name = "label1";
            this.label1.Size = new Size(44, 14);
            this.label1.TabIndex = 37;
            this.label1.Text = "Tasks:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(8, 108);
            this.label3.Name = "label3";
            this.label3.Size = new Size(43, 13);
            this.label3.TabIndex = 38;
            this.label3.Text = "Theme:";
            // 
            // tbtheme
            // 
            this.tbtheme.Location = new Point(49, 105);
            this.tbtheme.Name = "tbtheme";
            this.tbtheme.Size = new Size(132, 20);
            this.tbtheme.TabIndex = 39;
            this.tbtheme.Text = "EldaLioTheme";
            // 
            // butselecttheme
            // 
            this.butselecttheme.Location = new Point(182, 106);
            this.butselecttheme.Name = "butselecttheme";
            this.butselecttheme.Size = new Size(33, 19);
            this.butselecttheme.TabIndex = 40;
            this.butselecttheme.Text = "...";
            this.butselecttheme.UseVisualStyleBackColor = true;
            this.butselecttheme.Click += new EventHandler(this.butselecttheme_Click);
            // 
            // QuickStartUI
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.butselecttheme);
            this.Controls.Add(this.tbtheme);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnChangeLocation);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.BtnGo);
            this.Controls.Add(this.tbProjectName);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.lbWelcome);
            this.Controls.Add(this.panel1);
            this.Name = "QuickStartUI";
            this.Size = new Size(236, 410);
            ((ISupportInitialize)(this.errorProvider1)).EndInit();
            ((ISupportInitialize)(this.p1Status)).EndInit();
            ((ISupportInitialize)(this.p2Status)).EndInit();
            ((ISupportInitialize)(this.p3Status)).EndInit();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
