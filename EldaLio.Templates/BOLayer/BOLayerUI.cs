/*
 * A WinForms user control that edits the settings of a BOLayerTpl template: the database
 * repository and datastore, namespace, generation subdirectories, XML validation, NHibernate
 * version, the unit-testing extension and the model-check warning flags. The constructor captures
 * the template, its DbProject and that project's repository. On Load the control finds its
 * enclosing DocumentWindow, subscribes to its Activated event and runs InitUI once; InitUI
 * subscribes to the project's PropertyChanged event and calls DataBind to fill and bind the
 * controls. Control events write into _template.Options or into the project's global
 * table-template symbols. Dispose removes both event subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Services;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Prj;
using EldaLio.Framework.DBRepository;
using static EldaLio.Framework.Utils;
using ActiproSoftware.UIStudio.Dock;
using System.Diagnostics;
namespace EldaLio.Templates.BOLayer
{



	/// <summary>
	/// NHibernate Template implementation
	/// </summary>
	[ComVisible(false)]
	public class BOLayerUI : EldaLio.Framework.Templates.BaseTemplateUC
	{
		public BOLayerUI()
		{
			// Builds the controls only; _template, _project and _dbRepository stay null, so every
			// handler that reads them needs the template-taking constructor.
			this.InitializeComponent();
		}
		public BOLayerUI(BOLayerTpl pTemplate):base(pTemplate)
		{
			if (pTemplate == null) 
			{
				throw new ArgumentNullException("pTemplate");
			}
			_template = pTemplate;
			// The project must be a DbProject; otherwise _project is null and reading DbRepository
			// two lines below throws.
			_project = _template.Project as DbProject;
			InitializeComponent();
			_dbRepository = _project.DbRepository;

		}
		/// <summary>
		/// Detaches from the document window and the project before dropping the references, so
		/// those objects stop calling back into this control; Project_PropertyChanged throws if it
		/// is reached after disposal.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (_parentDocumentWindow!=null) 
			{
				_parentDocumentWindow.Activated-=_parentDocumentWindow_Activated;
				_parentDocumentWindow = null;
			}
			if (_project!=null) 
			{
				_project.PropertyChanged-=Project_PropertyChanged;
				_project = null;
			}
			_dbRepository = null;
			_template = null;
			// The designer container, which owns errorProvider1 and toolTip1, is released only on
			// an explicit dispose.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Designer
		private System.Windows.Forms.Button BtnTablesSelect;
		private System.Windows.Forms.Label label2;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cbSelectedDbRepository;
		private System.Windows.Forms.Button BtnOpenDbRep;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// The template whose Options and Symbols the controls edit; set only by the
		/// template-taking constructor.
		/// </summary>
		private BOLayerTpl _template;
		/// <summary>
		/// The repository chosen in this control; starts as the project's repository, is replaced
		/// by ChangeDbRepository and BtnOpenDbRep_Click, and is read by BindDataStore and DataBind.
		/// </summary>
		private EldaLio.Framework.DBRepository.DbRepository _dbRepository;
		private EldaLio.Framework.Templates.SymbolTextBox txtNameSpace;
		private System.Windows.Forms.ComboBox cbSelectedDataStore;
		private System.Windows.Forms.GroupBox gSubDirs;
		private System.Windows.Forms.CheckBox chkUseSubDirs;
		private System.Windows.Forms.TextBox txtCollections;
		private System.Windows.Forms.TextBox txtFactories;
		private System.Windows.Forms.TextBox txtXML;
		private System.Windows.Forms.TextBox txtBO;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.GroupBox gDataBase;
		private System.Windows.Forms.GroupBox gOptions;
		private System.Windows.Forms.CheckBox chkValidateXML;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private ErrorProvider errorProvider1;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label label1;
		private SymbolTextBox txtAuditColumn;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.CheckBox chkUnitTesting;
		private System.Windows.Forms.Label label11;
		/// <summary>
		/// Its single item is "1.2", so index 0 always corresponds to
		/// NHibernateVersionEnum.OneDotTwo in InitUI and in
		/// cbNHibernateVersions_SelectedIndexChanged.
		/// </summary>
		private System.Windows.Forms.ComboBox cbNHibernateVersions;
		private EldaLio.Framework.Prj.DbProject _project;
		/// <summary>
		/// Set on Load; its Activated event can trigger InitUI, and Dispose unsubscribes from it.
		/// </summary>
		private ActiproSoftware.UIStudio.Dock.DocumentWindow _parentDocumentWindow;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnResolve;
		private System.Windows.Forms.LinkLabel linkBoModelCheck;
		private System.Windows.Forms.CheckBox cbValidateCascadability;
		private System.Windows.Forms.LinkLabel lnkWarningFKNonPK;
		private System.Windows.Forms.CheckBox chkShowWarningFKNotPK;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BOLayerUI));
			this.BtnTablesSelect = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.cbSelectedDbRepository = new System.Windows.Forms.ComboBox();
			this.BtnOpenDbRep = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.txtNameSpace = new EldaLio.Framework.Templates.SymbolTextBox();
			this.cbSelectedDataStore = new System.Windows.Forms.ComboBox();
			this.gSubDirs = new System.Windows.Forms.GroupBox();
			this.label10 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.txtCollections = new System.Windows.Forms.TextBox();
			this.txtFactories = new System.Windows.Forms.TextBox();
			this.txtXML = new System.Windows.Forms.TextBox();
			this.txtBO = new System.Windows.Forms.TextBox();
			this.chkUseSubDirs = new System.Windows.Forms.CheckBox();
			this.gDataBase = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.gOptions = new System.Windows.Forms.GroupBox();
			this.chkUnitTesting = new System.Windows.Forms.CheckBox();
			this.chkValidateXML = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtAuditColumn = new SymbolTextBox();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.btnResolve = new System.Windows.Forms.Button();
			this.cbNHibernateVersions = new System.Windows.Forms.ComboBox();
			this.label11 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lnkWarningFKNonPK = new System.Windows.Forms.LinkLabel();
			this.chkShowWarningFKNotPK = new System.Windows.Forms.CheckBox();
			this.cbValidateCascadability = new System.Windows.Forms.CheckBox();
			this.linkBoModelCheck = new System.Windows.Forms.LinkLabel();
			this.gSubDirs.SuspendLayout();
			this.gDataBase.SuspendLayout();
			this.gOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// BtnTablesSelect
			// 
			this.BtnTablesSelect.Image = global::EldaLio.Templates.BOLayer.Properties.Resources.Tagging_16;
			this.BtnTablesSelect.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.BtnTablesSelect.Location = new System.Drawing.Point(531, 20);
			this.BtnTablesSelect.Name = "BtnTablesSelect";
			this.BtnTablesSelect.Size = new System.Drawing.Size(134, 22);
			this.BtnTablesSelect.TabIndex = 5;
			this.BtnTablesSelect.Text = "Select Tables";
			this.toolTip1.SetToolTip(this.BtnTablesSelect, resources.GetString("BtnTablesSelect.ToolTip"));
			this.BtnTablesSelect.Click += new System.EventHandler(this.BtnTablesSelect_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 26);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(73, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Namespace";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 24);
			this.label3.Margin = new System.Windows.Forms.Padding(3, 1, 3, 3);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(47, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Select:";
			// 
			// cbSelectedDbRepository
			// 
			this.cbSelectedDbRepository.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSelectedDbRepository.FormattingEnabled = true;
			this.cbSelectedDbRepository.Location = new System.Drawing.Point(110, 21);
			this.cbSelectedDbRepository.Margin = new System.Windows.Forms.Padding(3, 1, 3, 2);
			this.cbSelectedDbRepository.Name = "cbSelectedDbRepository";
			this.cbSelectedDbRepository.Size = new System.Drawing.Size(314, 21);
			this.cbSelectedDbRepository.TabIndex = 1;
			this.cbSelectedDbRepository.SelectedIndexChanged += new System.EventHandler(this.cbSelectedDbRepository_SelectedIndexChanged);
			// 
			// BtnOpenDbRep
			// 
			this.BtnOpenDbRep.Image = global::EldaLio.Templates.BOLayer.Properties.Resources.open;
			this.BtnOpenDbRep.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.BtnOpenDbRep.Location = new System.Drawing.Point(435, 20);
			this.BtnOpenDbRep.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.BtnOpenDbRep.Name = "BtnOpenDbRep";
			this.BtnOpenDbRep.Size = new System.Drawing.Size(86, 22);
			this.BtnOpenDbRep.TabIndex = 4;
			this.BtnOpenDbRep.Text = "Open";
			this.toolTip1.SetToolTip(this.BtnOpenDbRep, "If you did not open the DbRepository yet,  \r\nyou can use this button to open an" +
        " \"existing\"\r\n DbRepository file.");
			this.BtnOpenDbRep.Click += new System.EventHandler(this.BtnOpenDbRep_Click);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label4.Location = new System.Drawing.Point(11, 25);
			this.label4.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(255, 18);
			this.label4.TabIndex = 0;
			this.label4.Text = "NHibernate Template Settings";
			// 
			// txtNameSpace
			// 
			this.txtNameSpace.Location = new System.Drawing.Point(110, 23);
			this.txtNameSpace.Name = "txtNameSpace";
			this.txtNameSpace.Size = new System.Drawing.Size(314, 21);
			this.txtNameSpace.TabIndex = 1;
			this.toolTip1.SetToolTip(this.txtNameSpace, "Define the NameSpace that all generated classes should use? \r\nBy default it inher" +
        "its it\'s value from the Project Name. \r\n\r\nNote: A NameSpace does not allow spa" +
        "ces.");
			// 
			// cbSelectedDataStore
			// 
			this.cbSelectedDataStore.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSelectedDataStore.FormattingEnabled = true;
			this.cbSelectedDataStore.Location = new System.Drawing.Point(110, 45);
			this.cbSelectedDataStore.Name = "cbSelectedDataStore";
			this.cbSelectedDataStore.Size = new System.Drawing.Size(314, 21);
			this.cbSelectedDataStore.TabIndex = 3;
			this.cbSelectedDataStore.SelectedIndexChanged += new System.EventHandler(this.cbSelectedDataStore_SelectedIndexChanged);
			// 
			// gSubDirs
			// 
			this.gSubDirs.Controls.Add(this.label10);
			this.gSubDirs.Controls.Add(this.label9);
			this.gSubDirs.Controls.Add(this.label8);
			this.gSubDirs.Controls.Add(this.label7);
			this.gSubDirs.Controls.Add(this.txtCollections);
			this.gSubDirs.Controls.Add(this.txtFactories);
			this.gSubDirs.Controls.Add(this.txtXML);
			this.gSubDirs.Controls.Add(this.txtBO);
			this.gSubDirs.Location = new System.Drawing.Point(9, 112);
			this.gSubDirs.Name = "gSubDirs";
			this.gSubDirs.Size = new System.Drawing.Size(670, 79);
			this.gSubDirs.TabIndex = 8;
			this.gSubDirs.TabStop = false;
			this.gSubDirs.Text = "Generation Sub Directories";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(500, 20);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(69, 13);
			this.label10.TabIndex = 6;
			this.label10.Text = "Collections";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(344, 20);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(58, 13);
			this.label9.TabIndex = 4;
			this.label9.Text = "Factories";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(182, 20);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(87, 13);
			this.label8.TabIndex = 2;
			this.label8.Text = "XML Mappings";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(18, 20);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(59, 13);
			this.label7.TabIndex = 0;
			this.label7.Text = "BO Class";
			// 
			// txtCollections
			// 
			this.txtCollections.Location = new System.Drawing.Point(497, 41);
			this.txtCollections.Name = "txtCollections";
			this.txtCollections.Size = new System.Drawing.Size(155, 21);
			this.txtCollections.TabIndex = 7;
			// 
			// txtFactories
			// 
			this.txtFactories.Location = new System.Drawing.Point(339, 41);
			this.txtFactories.Name = "txtFactories";
			this.txtFactories.Size = new System.Drawing.Size(155, 21);
			this.txtFactories.TabIndex = 5;
			// 
			// txtXML
			// 
			this.txtXML.Location = new System.Drawing.Point(178, 41);
			this.txtXML.Name = "txtXML";
			this.txtXML.Size = new System.Drawing.Size(155, 21);
			this.txtXML.TabIndex = 3;
			// 
			// txtBO
			// 
			this.txtBO.Location = new System.Drawing.Point(16, 41);
			this.txtBO.Name = "txtBO";
			this.txtBO.Size = new System.Drawing.Size(156, 21);
			this.txtBO.TabIndex = 1;
			// 
			// chkUseSubDirs
			// 
			this.chkUseSubDirs.AutoSize = true;
			this.chkUseSubDirs.Location = new System.Drawing.Point(110, 80);
			this.chkUseSubDirs.Name = "chkUseSubDirs";
			this.chkUseSubDirs.Size = new System.Drawing.Size(521, 17);
			this.chkUseSubDirs.TabIndex = 7;
			this.chkUseSubDirs.Text = "Use different subdirectories for the different types (BO, XML, Factories and coll" +
    "ections)";
			this.toolTip1.SetToolTip(this.chkUseSubDirs, resources.GetString("chkUseSubDirs.ToolTip"));
			this.chkUseSubDirs.CheckedChanged += new System.EventHandler(this.chkUseSubDirs_CheckedChanged);
			// 
			// gDataBase
			// 
			this.gDataBase.Controls.Add(this.BtnTablesSelect);
			this.gDataBase.Controls.Add(this.label3);
			this.gDataBase.Controls.Add(this.BtnOpenDbRep);
			this.gDataBase.Controls.Add(this.cbSelectedDbRepository);
			this.gDataBase.Controls.Add(this.label5);
			this.gDataBase.Controls.Add(this.cbSelectedDataStore);
			this.gDataBase.Location = new System.Drawing.Point(13, 60);
			this.gDataBase.Name = "gDataBase";
			this.gDataBase.Size = new System.Drawing.Size(686, 77);
			this.gDataBase.TabIndex = 1;
			this.gDataBase.TabStop = false;
			this.gDataBase.Text = "Database Repository";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 48);
			this.label5.Margin = new System.Windows.Forms.Padding(3, 1, 3, 3);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(68, 13);
			this.label5.TabIndex = 2;
			this.label5.Text = "Datastore:";
			// 
			// gOptions
			// 
			this.gOptions.Controls.Add(this.chkUnitTesting);
			this.gOptions.Controls.Add(this.chkValidateXML);
			this.gOptions.Controls.Add(this.label2);
			this.gOptions.Controls.Add(this.txtNameSpace);
			this.gOptions.Controls.Add(this.gSubDirs);
			this.gOptions.Controls.Add(this.chkUseSubDirs);
			this.gOptions.Location = new System.Drawing.Point(13, 149);
			this.gOptions.Name = "gOptions";
			this.gOptions.Size = new System.Drawing.Size(686, 200);
			this.gOptions.TabIndex = 2;
			this.gOptions.TabStop = false;
			this.gOptions.Text = "Template Options";
			// 
			// chkUnitTesting
			// 
			this.chkUnitTesting.AutoSize = true;
			this.chkUnitTesting.Location = new System.Drawing.Point(435, 23);
			this.chkUnitTesting.Name = "chkUnitTesting";
			this.chkUnitTesting.Size = new System.Drawing.Size(139, 17);
			this.chkUnitTesting.TabIndex = 15;
			this.chkUnitTesting.Text = "Include Unit Testing";
			this.chkUnitTesting.UseVisualStyleBackColor = true;
			this.chkUnitTesting.CheckedChanged += new System.EventHandler(this.chkUnitTesting_CheckedChanged);
			// 
			// chkValidateXML
			// 
			this.chkValidateXML.AutoSize = true;
			this.chkValidateXML.Location = new System.Drawing.Point(110, 57);
			this.chkValidateXML.Name = "chkValidateXML";
			this.chkValidateXML.Size = new System.Drawing.Size(265, 17);
			this.chkValidateXML.TabIndex = 5;
			this.chkValidateXML.Text = "Validate Generated XML Files (using XSD)";
			this.toolTip1.SetToolTip(this.chkValidateXML, resources.GetString("chkValidateXML.ToolTip"));
			this.chkValidateXML.CheckedChanged += new System.EventHandler(this.chkValidateXML_CheckedChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 50);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(84, 13);
			this.label1.TabIndex = 12;
			this.label1.Text = "Audit Column";
			// 
			// txtAuditColumn
			// 
			this.txtAuditColumn.Location = new System.Drawing.Point(107, 47);
			this.txtAuditColumn.Name = "txtAuditColumn";
			this.txtAuditColumn.Size = new System.Drawing.Size(235, 21);
			this.txtAuditColumn.TabIndex = 11;
			this.toolTip1.SetToolTip(this.txtAuditColumn, "Define the name of your \"audit\" column.");
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.FileName = "openFileDialog1";
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// toolTip1
			// 
			this.toolTip1.IsBalloon = true;
			// 
			// btnResolve
			// 
			this.btnResolve.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnResolve.Location = new System.Drawing.Point(348, 46);
			this.btnResolve.Name = "btnResolve";
			this.btnResolve.Size = new System.Drawing.Size(147, 21);
			this.btnResolve.TabIndex = 15;
			this.btnResolve.Text = "Resolve";
			this.toolTip1.SetToolTip(this.btnResolve, resources.GetString("btnResolve.ToolTip"));
			this.btnResolve.Click += new System.EventHandler(this.button1_Click);
			// 
			// cbNHibernateVersions
			// 
			this.cbNHibernateVersions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbNHibernateVersions.FormattingEnabled = true;
			this.cbNHibernateVersions.Items.AddRange(new object[] {
            "1.2"});
			this.cbNHibernateVersions.Location = new System.Drawing.Point(622, 33);
			this.cbNHibernateVersions.Name = "cbNHibernateVersions";
			this.cbNHibernateVersions.Size = new System.Drawing.Size(64, 21);
			this.cbNHibernateVersions.TabIndex = 16;
			this.cbNHibernateVersions.SelectedIndexChanged += new System.EventHandler(this.cbNHibernateVersions_SelectedIndexChanged);
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(497, 36);
			this.label11.Margin = new System.Windows.Forms.Padding(3, 1, 3, 3);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(122, 13);
			this.label11.TabIndex = 6;
			this.label11.Text = "NHibernate Version:";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.lnkWarningFKNonPK);
			this.groupBox1.Controls.Add(this.chkShowWarningFKNotPK);
			this.groupBox1.Controls.Add(this.cbValidateCascadability);
			this.groupBox1.Controls.Add(this.linkBoModelCheck);
			this.groupBox1.Controls.Add(this.btnResolve);
			this.groupBox1.Controls.Add(this.txtAuditColumn);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(13, 370);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(686, 114);
			this.groupBox1.TabIndex = 17;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "BO Model Check";
			// 
			// lnkWarningFKNonPK
			// 
			this.lnkWarningFKNonPK.AutoSize = true;
			this.lnkWarningFKNonPK.Location = new System.Drawing.Point(365, 92);
			this.lnkWarningFKNonPK.Name = "lnkWarningFKNonPK";
			this.lnkWarningFKNonPK.Size = new System.Drawing.Size(99, 13);
			this.lnkWarningFKNonPK.TabIndex = 19;
			this.lnkWarningFKNonPK.TabStop = true;
			this.lnkWarningFKNonPK.Text = "Read Topic Help";
			this.lnkWarningFKNonPK.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkWarningFKNonPK_LinkClicked);
			// 
			// chkShowWarningFKNotPK
			// 
			this.chkShowWarningFKNotPK.AutoSize = true;
			this.chkShowWarningFKNotPK.Location = new System.Drawing.Point(9, 91);
			this.chkShowWarningFKNotPK.Name = "chkShowWarningFKNotPK";
			this.chkShowWarningFKNotPK.Size = new System.Drawing.Size(349, 17);
			this.chkShowWarningFKNotPK.TabIndex = 18;
			this.chkShowWarningFKNotPK.Text = "Show Warning for Collections using NON-PK Foreign Key";
			this.chkShowWarningFKNotPK.UseVisualStyleBackColor = true;
			this.chkShowWarningFKNotPK.CheckedChanged += new System.EventHandler(this.chkShowWarningFKNotPK_CheckedChanged);
			// 
			// cbValidateCascadability
			// 
			this.cbValidateCascadability.AutoSize = true;
			this.cbValidateCascadability.Location = new System.Drawing.Point(9, 30);
			this.cbValidateCascadability.Name = "cbValidateCascadability";
			this.cbValidateCascadability.Size = new System.Drawing.Size(152, 17);
			this.cbValidateCascadability.TabIndex = 17;
			this.cbValidateCascadability.Text = "Validate Cascadability";
			this.cbValidateCascadability.UseVisualStyleBackColor = true;
			this.cbValidateCascadability.CheckedChanged += new System.EventHandler(this.cbValidateCascadability_CheckedChanged);
			// 
			// linkBoModelCheck
			// 
			this.linkBoModelCheck.AutoSize = true;
			this.linkBoModelCheck.Location = new System.Drawing.Point(507, 50);
			this.linkBoModelCheck.Name = "linkBoModelCheck";
			this.linkBoModelCheck.Size = new System.Drawing.Size(99, 13);
			this.linkBoModelCheck.TabIndex = 16;
			this.linkBoModelCheck.TabStop = true;
			this.linkBoModelCheck.Text = "Read Topic Help";
			this.linkBoModelCheck.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkBoModelCheck_LinkClicked);
			// 
			// BOLayerUI
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.cbNHibernateVersions);
			this.Controls.Add(this.gOptions);
			this.Controls.Add(this.gDataBase);
			this.Controls.Add(this.label4);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "BOLayerUI";
			this.Size = new System.Drawing.Size(801, 504);
			this.Load += new System.EventHandler(this.BOTemplate_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.BOLayerUI_HelpRequested);
			this.gSubDirs.ResumeLayout(false);
			this.gSubDirs.PerformLayout();
			this.gDataBase.ResumeLayout(false);
			this.gDataBase.PerformLayout();
			this.gOptions.ResumeLayout(false);
			this.gOptions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		
		private void BtnTablesSelect_Click(object sender, System.EventArgs e)
		{
			SelectTables();
		}
		/// <summary>
		/// Passes each table to _template.AddTable and skips tables for which it returns null; a
		/// null collection throws and an empty one returns before any work. SelectTables wraps this
		/// call in SuspendEvents and ResumeEvents on the project items.
		/// </summary>
		public void AddTables(Collection<BaseTable> pTables) 
		{
			if (pTables==null) 
			{
				throw new ArgumentNullException("pTables");
			}
			if (pTables.Count==0) 
			{
				return;
			}
			List<BaseTemplate> templateList = new List<BaseTemplate>();
			BaseTemplate newItemTemplate;
			foreach (BaseTable table in pTables)
			{
				newItemTemplate = _template.AddTable(table);
				if (newItemTemplate!=null) 
				{
					templateList.Add(newItemTemplate);
				}
			}
		}
		/// <summary>
		/// Collects the Table of every project item whose ItemTemplate is a TableTemplateTpl,
		/// skipping null tables; SelectTables passes the result to the selection dialog as the
		/// tables already added.
		/// </summary>
		public Collection<BaseTable> GetAddedTables() 
		{
			Collection<BaseTable> retval = new Collection<BaseTable>();
			BaseTable currentTable;
			foreach (DbItem item in _template.Project.Items)
			{
				if (item.ItemTemplate is TableTemplateTpl) 
				{
					currentTable = (item.ItemTemplate as TableTemplateTpl).Table;
					if (currentTable!=null) 
					{
						retval.Add(currentTable);
					}
				}
			}
			return retval;
		}

		private void BOTemplate_Load(object sender, System.EventArgs e)
		{
			// At design time there is no DocumentWindow ancestor, so FindParentDocWindow would
			// throw.
			if(base.DesignMode)
				return;
			_parentDocumentWindow = FindParentDocWindow();
			_parentDocumentWindow.Activated+=new TabbedMdiWindowEventHandler(_parentDocumentWindow_Activated);
			InitUI();
		}

		/// <summary>
		/// tracking flag so we do not initialize ourselves more than once
		/// </summary>
		private bool isActivatedBefore;
		/// <summary>
		/// InitUI sets isActivatedBefore, so this handler calls InitUI only when Load did not
		/// already run it.
		/// </summary>
		private void _parentDocumentWindow_Activated(object sender, TabbedMdiWindowEventArgs e)
		{
			if (!isActivatedBefore)
			{
				InitUI();
			}
		}

		/// <summary>
		/// Walks up the Parent chain until it reaches a DocumentWindow. The counter rises once per
		/// step, so the 101st step upward throws, and running out of parents throws as well.
		/// </summary>
		private DocumentWindow FindParentDocWindow() 
		{	
			Control tmpControl = this.Parent;
			int counter = 0;
			while (tmpControl!=null && !(tmpControl is DocumentWindow)) 
			{
				tmpControl = tmpControl.Parent;
				counter++;
				if (counter>100) 
				{
					throw new Exception("infinite loop detected when looking for parent documentwindow");
				}
			}
			if (tmpControl==null) 
			{
				throw new Exception("not parent document window found");
			}
			return tmpControl as DocumentWindow;
		}
		
		private void InitUI() 
		{
			// Set before any other work. Each run of InitUI adds another PropertyChanged
			// subscription, so a second run would make every rename call DataBind twice.
			isActivatedBefore = true;
			_project.PropertyChanged+=new PropertyChangedEventHandler(Project_PropertyChanged);
			DataBind();
			// do automatic selection of dbrepository and datastore
			// when no dbrepo is set yet - select the first one
			if (_project.DbRepository==null && cbSelectedDbRepository.Items.Count>0)
			{
				// Setting the index from code does not reach ChangeDbRepository through the
				// SelectedIndexChanged handler, because that handler acts only while the combo has
				// focus, so the call is made explicitly.
				cbSelectedDbRepository.SelectedIndex = 0;
				ChangeDbRepository();
			}
			else
			{
				BindDataStore();

				if (_project.DbRepository != null)
				{
					// Text selection picks the list item whose display member (Name) matches. The
					// next line expects a datastore to be set in Options whenever the project has
					// a repository.
					cbSelectedDbRepository.Text = _project.DbRepository.Name;
					cbSelectedDataStore.Text = _template.Options.DataStore.Name;
				}
			}

            // OneDotTwo is the only supported version; any other stored value stops initialization
            // with an exception.
            BOLayerTplSymbols.NHibernateVersionEnum version = _template.Options.NHibernateVersion;
            if (version == BOLayerTplSymbols.NHibernateVersionEnum.OneDotTwo)
            {
                cbNHibernateVersions.SelectedIndex = 0;
            }
            else
            {
                throw new Exception("Unsupported NHibernate Version: " + _template.Options.NHibernateVersion);
            }

            // The box starts unchecked, so assigning false raises no event. Assigning true runs
            // chkUnitTesting_CheckedChanged, which finds the unit-test template already present
            // and adds nothing.
            chkUnitTesting.Checked = HasUnitTesting;
            GlobalTableTemplateTplSymbols globalTableTemplateSymbol = GetGlobalTemplateSymbol();
            // Without global table-template symbols, both model-check boxes keep their designer
            // defaults.
            if (globalTableTemplateSymbol == null) { return; }
            // A change to true raises the CheckedChanged handlers, which write the same value back
            // and force project revalidation.
            cbValidateCascadability.Checked = globalTableTemplateSymbol.ShowWarningForCascade;
            chkShowWarningFKNotPK.Checked = globalTableTemplateSymbol.ShowWarningForFkNotUsingPK;        
		}
		
		
		/// <summary>
		/// Builds the data related lists and bindings; called on initialization,
		/// when a repository is opened and when the project is renamed
		/// </summary>
		private void DataBind()
		{
			if (_template.Project==null) 
			{
				return;
			}
			// Clearing first lets DataBind run again after a rename or a newly opened repository.
			// WinForms rejects a second binding to the same control property with an
			// ArgumentException.
			DataBindingClear();
			this.txtNameSpace.Init(_template.Symbols["NameSpace"]);
			this.txtAuditColumn.Init(_template.Symbols["AuditColumnName"]);
			// The repositories are copied into a new List, which becomes the combo's DataSource,
			// and Name is shown.
			List<DbRepository> repositories = new List<DbRepository>(ServiceManager.Services.GetService<IProjectService>().DbRepositories);
			this.cbSelectedDbRepository.DataSource = repositories;
			this.cbSelectedDbRepository.DisplayMember="Name";
			if (_template.Project is DbProject) 
			{
				this.cbSelectedDbRepository.SelectedItem = _dbRepository;
			}
			else 
			{
				this.cbSelectedDbRepository.SelectedIndex = -1;
			}

			// Two-way bindings to Options properties; the CheckedChanged handlers also write some
			// of these values directly.
			chkUseSubDirs.DataBindings.Add("Checked",_template.Options, "GenUsingSubDirs");
			txtBO.DataBindings.Add("Text",_template.Options, "ClassSubDir");
			txtXML.DataBindings.Add("Text",_template.Options, "XMLSubDir");
			txtFactories.DataBindings.Add("Text",_template.Options, "FactorySubDir");
			txtCollections.DataBindings.Add("Text",_template.Options, "CollectionSubDir");
			chkValidateXML.DataBindings.Add("Checked",_template.Options, "ValidateXML");
			RefreshControls();
		}
		private void RefreshControls() 
		{	
			// The subdirectory text boxes can be edited only while GenUsingSubDirs is on;
			// chkUseSubDirs_CheckedChanged calls this method again after each toggle.
			if (_template.Options.GenUsingSubDirs.Value)
			{
				gSubDirs.Enabled = true;
			}
			else 
			{
				gSubDirs.Enabled = false;
			}
		}

		private void DataBindingClear() 
		{
			this.cbSelectedDbRepository.DataBindings.Clear();
			chkUseSubDirs.DataBindings.Clear();
			txtBO.DataBindings.Clear();
			txtXML.DataBindings.Clear();
			txtFactories.DataBindings.Clear();
			txtCollections.DataBindings.Clear();
			chkValidateXML.DataBindings.Clear();
		}
		/// <summary>
		/// Initialize the combobox of datastores with the selected dbrepository
		/// </summary>
		private void BindDataStore()
		{
			// With no repository the datastore combo is disabled and keeps whatever data source it
			// had.
			if (_dbRepository == null)
			{
				cbSelectedDataStore.Enabled = false;
				return;
			}

			// Captured before DataSource is assigned, because assigning a non-empty list selects
			// its first item. That raises cbSelectedDataStore_SelectedIndexChanged, which
			// overwrites Options.DataStore; the saved value is restored below.
			DataStore selectedDataStore = _template.Options.DataStore;
			cbSelectedDataStore.DataSource = _dbRepository.DataStores;
			cbSelectedDataStore.DisplayMember = "Name";
			if (selectedDataStore != null)
			{
				cbSelectedDataStore.SelectedItem = selectedDataStore;
			}
		}

		private void cbSelectedDbRepository_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Reacts only when the user picks a repository; selection changes made from code in
			// DataBind, InitUI or ChangeDbRepository occur without focus and are ignored here.
			if (cbSelectedDbRepository.Focused)
			{
				ChangeDbRepository();
			}
		}

		private void ChangeDbRepository() 
		{ 
			// A repository with a null or empty FileLocation counts as unsaved. If it is unsaved
			// and the user agrees, it is saved and adopted only if it now has a location. If the
			// selection is null or the user declines, the selection and _dbRepository are cleared.
			// A saved repository is adopted, and the select-tables action is queued when the
			// template has no mapped items.
			DbRepository currentDbRepo = cbSelectedDbRepository.SelectedItem as DbRepository;
			if (currentDbRepo==null || currentDbRepo.FileLocation==null || currentDbRepo.FileLocation==string.Empty) 
			{
				if (currentDbRepo!=null && MsgService.AskQuestion("Selected Database Repository is not yet saved. The BO Layer Template requires that the Database Repository has been saved. Do you want to save it now?","Save Database Repository?"))
				{
					ServiceManager.Services.GetService<IWorkBenchService>().SaveDbRepository(currentDbRepo);
					if (currentDbRepo.FileLocation!=null && currentDbRepo.FileLocation!=string.Empty) 
					{
						_dbRepository = cbSelectedDbRepository.SelectedItem as DbRepository;
						_project.SetDbRepositoryInformation(_dbRepository);
						cbSelectedDbRepository.SelectedItem = currentDbRepo;
					}
				}
				else 
				{
					// Clearing the selection keeps an unsaved or missing repository out of the
					// project.
					cbSelectedDbRepository.SelectedIndex = -1;
					_dbRepository = null;
				}
			}
			else 
			{
				_dbRepository = cbSelectedDbRepository.SelectedItem as DbRepository;
				_project.SetDbRepositoryInformation(_dbRepository);
				BindDataStore();
				if (!_template.HasMappedItems) 
				{
					IActionService actionService = ServiceManager.Services.GetService<IActionService>();
					// add optional (not "needed") action to select tables
					// to action service.
					actionService.AddActionItem(this.SelectTablesAction());
				}
			}
			// The final rebind disables the datastore combo when _dbRepository has just become
			// null.
			BindDataStore();
		}

		private void BtnOpenDbRep_Click(object sender, System.EventArgs e)
		{
			IWorkBenchService workBenchSetvie = ServiceManager.Services.GetService<IWorkBenchService>();
			// A null result, which nothing here reports, leaves the current selection unchanged.
			DbRepository dbRepo = workBenchSetvie.OpenDbRepository();
			if (dbRepo!=null) 
			{
				_dbRepository = dbRepo;
				// DataBind runs first so the opened repository is in the list and selected,
				// because ChangeDbRepository reads it from SelectedItem.
				DataBind();
				ChangeDbRepository();
			}
			
			
		}

		private void cbSelectedDataStore_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A null selection, such as during rebinding, leaves Options.DataStore unchanged.
			if (cbSelectedDataStore.SelectedItem != null)
			{
				_template.Options.DataStore = (DataStore) cbSelectedDataStore.SelectedItem;
			}
		}

		private void chkUseSubDirs_CheckedChanged(object sender, System.EventArgs e)
		{
			_template.Options.GenUsingSubDirs = chkUseSubDirs.Checked;
			RefreshControls();
		}

		private void chkValidateXML_CheckedChanged(object sender, System.EventArgs e)
		{
			_template.Options.ValidateXML = chkValidateXML.Checked;
		}

		private void Project_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Dispose removes this handler, so a call after disposal throws instead of rebinding
			// disposed controls.
			if (base.IsDisposed)
			{
				throw new Exception("UI is disposed but still receiving events");
			}
			// Only a change to the project's Name rebuilds the bindings; other property changes
			// are ignored.
			if (e.PropertyName == "Name")
			{
				// rebind
				DataBind();
			}
		}
		private void BOLayerUI_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			Help.ShowHelp(this,"http://www.tooldocs.example/Developers/Documentation/NHibernateTemplate/NHibernateTemplateSettings/tabid/136/Default.aspx");
		}

		/// <summary>
		/// Requires the project's repository and then the template's datastore, showing an error
		/// and returning if either is missing. The dialog result is added while item events are
		/// suspended; _project came from _template.Project, so suspend and resume act on the same
		/// item collection.
		/// </summary>
		public void SelectTables() 
		{
			ITplIntegrationService tplIntegrationService = ServiceManager.Services.GetService<ITplIntegrationService>();

			DbRepository currentDbRepository = _project.DbRepository;
			if (currentDbRepository == null)
			{
				MsgService.ShowError("You must first select a Database Repository.", "Repository Error");
				return;
			}
			DataStore currentDataStore = _template.Options.DataStore;
			if (currentDataStore == null)
			{
				MsgService.ShowError("The Template does not have a selected DataStore.", "No DataStore");
				return;
			}
			Collection<BaseTable> selectedTables =  tplIntegrationService.ShowSelectTableDialog(currentDataStore, GetAddedTables());
			ServiceManager.Services.GetService<IProcessService>().ShowWaitCursor();
			_project.Items.SuspendEvents();
			this.AddTables(selectedTables);
			_template.Project.Items.ResumeEvents();
			ServiceManager.Services.GetService<IProcessService>().HideWaitCursor();
		}

		/// <summary>
		/// Wraps SelectTables in an ActionItem keyed "selecttables" and tied to the project, so the
		/// action service can offer table selection later.
		/// </summary>
		public ActionItem SelectTablesAction() 
		{
			string actionDescription = "Would you like to select the Entities (tables,views) that will be part of your BO-Layer Project? (recommended)";
			ExecuteActionHandler executeHandler;
			executeHandler = delegate()
				{
					SelectTables();
				};
			ActionItem retval = new ActionItem("selecttables",
				actionDescription,
				_project.Name, 
				executeHandler, 
				_project);
			return retval;
		}

		/// <summary>
		/// Checking the box creates the NHibernateUnitTest extension template only if the project
		/// does not already have one. Unchecking removes nothing and only shows a warning, so the
		/// template stays in the project.
		/// </summary>
		private void chkUnitTesting_CheckedChanged(object sender, EventArgs e)
		{
			if(chkUnitTesting.Checked)
			{
				//Add unit testing Template
				if(!HasUnitTesting)
				{	
					TplInfo tplInfo = TemplateFactory.Current.FindInfo(typeof(NHibernateUnitTest));
					Template.Project.CreateExtensionTemplate(tplInfo);
				}
			}
			else
			{
				MsgService.ShowWarning("For deleting the Unit Testing Template please use the Project Explorer", "Remove not supported");	
			}
		}

		public bool HasUnitTesting
		{
			get
			{
				// Presence is tested by the full type name of NHibernateUnitTest among the
				// project's templates.
				return Template.Project.Templates.FindByTplType(typeof(NHibernateUnitTest).FullName) != null;
			}
		}


        private void cbNHibernateVersions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // "1.2" is the only listed item; any other selection throws.
            if ((string)cbNHibernateVersions.SelectedItem == "1.2")
            {
                _template.Options.NHibernateVersion = BOLayerTplSymbols.NHibernateVersionEnum.OneDotTwo;
            }
            else 
            {
                throw new Exception("Unknown version:" + cbNHibernateVersions.SelectedItem);
            }
        }

        /// <summary>
        /// do resolve all command, validates/fix cascadability settings
        /// of all tables so that the user does not have to manually manage this
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            // Clears any previous error and throws if the global symbols are missing. It stops
            // with an error icon when cascade validation is off or no audit column name is set.
            // Otherwise it calls RequestCreatingColumn on each table template that is not
            // cascadable.
            errorProvider1.Clear();
            GlobalTableTemplateTplSymbols globalTableEmplateSymbol = GetGlobalTemplateSymbol();
            if (globalTableEmplateSymbol == null) 
            {
                throw new Exception("Global Template could not be found");
            }
            if (!globalTableEmplateSymbol.ShowWarningForCascade)
            {
                errorProvider1.SetError(btnResolve, "There is nothing to resolve since the Validate Cascadability is OFF");
                return;
            }
            if (string.IsNullOrEmpty(_template.Options.AuditColumnName))
            {
                errorProvider1.SetError(btnResolve, "You must first define a standard Audit Column Name.");
                return;
            }
            foreach (TableTemplateTpl tableTemplate in _template.GetTableTemplates())
            {
               if (!tableTemplate.IsCascadable) 
               {
                   tableTemplate.RequestCreatingColumn();
               }
            }
        }

        private GlobalTableTemplateTplSymbols GetGlobalTemplateSymbol()
        {
            // Returns null when the project has no global instance for TableTemplateTpl, and
            // throws when an instance exists but its SymbolObject is not
            // GlobalTableTemplateTplSymbols.
            GlobalTemplateInstance globalTableTemplateInstance = _project.GlobalTemplateSymbols.Find(typeof(TableTemplateTpl));
            if (globalTableTemplateInstance == null) { return null; }
            GlobalTableTemplateTplSymbols retval = globalTableTemplateInstance.SymbolObject as GlobalTableTemplateTplSymbols;
            if (retval == null)
            {
                throw new Exception("GlobalTemplateInstance.SymbolObject not valid (null or wrong type)");
            }
            return retval;
        }

        private void linkBoModelCheck_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
           
                string helpUrl;
                // The template maps the topic key to a help address, and Process.Start opens it
                // through the shell.
                helpUrl = _template.GetHelpForTopic("bo_layer_model"); Process.Start(helpUrl);
        }

        private void lnkWarningFKNonPK_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
          
            string helpUrl;
            // The same help lookup as linkBoModelCheck, with a different topic key.
            helpUrl = _template.GetHelpForTopic("nhibernate_restriction_child"); Process.Start(helpUrl);
        }

        private void chkShowWarningFKNotPK_CheckedChanged(object sender, EventArgs e)
        {
            GlobalTableTemplateTplSymbols table = GetGlobalTemplateSymbol();
            if (table == null)
            {
                return;
            }
            table.ShowWarningForFkNotUsingPK = chkShowWarningFKNotPK.Checked;
            // After the flag changes, validation is forced and a DataChanged event is raised so
            // that existing warnings reflect the new setting.
            _project.EntityValidator.ForceValidation(true, true);
            _project.InvokeEntityEvent(EntityEventType.DataChanged);
        }

        private void cbValidateCascadability_CheckedChanged(object sender, EventArgs e)
        {
            GlobalTableTemplateTplSymbols table = GetGlobalTemplateSymbol();
            if (table == null)
            {
                return;
            }
            // Same sequence as chkShowWarningFKNotPK_CheckedChanged, for the cascade warning that
            // button1_Click also checks.
            table.ShowWarningForCascade = cbValidateCascadability.Checked;
            _project.EntityValidator.ForceValidation(true, true);
            _project.InvokeEntityEvent(EntityEventType.DataChanged);
        }
                
	}
}
