/*
 * Runs a wizard that reads a layout file into a hidden preview UltraToolbarsManager, lists its
 * toolbars, popup menu tools and other tools in three checkbox list views, and copies the checked
 * ones into the manager passed to the constructor. Every step change goes through Navigate, which
 * sets CurrentStep; the setter shows the step's panel, refreshes the buttons and sets the header
 * text. Checking or unchecking a toolbar or popup menu queues its ItemCheck args and, through
 * BeginInvoke, later checks or unchecks the tools it holds. On Finish, PerformImport clones root
 * tools first, then fills popup menus, then toolbars, while two progress bars advance. Each list
 * view item's Tag holds the preview-manager object it stands for, and both the import and the
 * check cascade read it.
 */
#region Using directives

using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Infragistics.Shared;

#endregion // Using directives

namespace Infragistics.Win.UltraWinToolbars.Design
{
	/// <summary>
	/// Wizard-style dialog box that lists tools in a particular layout
	/// file and allows the user to save the tools to the current toolbars manager.
	/// </summary>
	internal class ImportToolsDialog : System.Windows.Forms.Form
	{
		#region Fields

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Hidden host panel that previewManager docks into, so the preview manager has a container
		/// without showing its toolbars on the dialog.
		/// </summary>
		private System.Windows.Forms.Panel pnlPreviewManager;

		/// <summary>
		/// The manager whose tools are being saved
		/// </summary>
		private UltraToolbarsManager managerBeingUpdated;
		private System.Windows.Forms.Button cmdGetFilename;
		private System.Windows.Forms.TextBox txtFilename;
		private System.Windows.Forms.Label lblFilename;
		private System.Windows.Forms.OpenFileDialog ofdLayoutFile;

		/// <summary>
		/// The manager that is used to parse the layout file
		/// </summary>
		private UltraToolbarsManager previewManager;
		private System.Windows.Forms.Panel pnlBottomNavigation;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Button buttonBack;
		private System.Windows.Forms.Panel pnlStepChooseLayoutFile;
		private System.Windows.Forms.Panel pnlStepToolsList;
		private System.Windows.Forms.Panel pnlStepToolbarsList;
		private System.Windows.Forms.Panel pnlStepPopupMenuList;

		private System.Windows.Forms.Panel pnlTopDescription;
		private System.Windows.Forms.Label lblChooseLayoutInstructions;
		private System.Windows.Forms.Panel pnlLeftSpacer;
		private System.Windows.Forms.Label lblHorzLine;
		private System.Windows.Forms.Label lblHorzLineTop;
		private System.Windows.Forms.Label lblHeaderTitle;
		private System.Windows.Forms.Label lblHeaderSubtitle;
		private System.Windows.Forms.ListView lvwToolbars;
		private System.Windows.Forms.ColumnHeader lvwToolbarsColumnKey;
		private System.Windows.Forms.ColumnHeader lvwToolbarsColumnCaption;
		private System.Windows.Forms.ColumnHeader lvwToolbarsColumnType;
		private System.Windows.Forms.Label lblToolbarsPageOverview;
		private System.Windows.Forms.ListView lvwPopupMenus;
		private System.Windows.Forms.ColumnHeader lvwPopupMenusColumnKey;
		private System.Windows.Forms.ColumnHeader lvwPopupMenusColumnShortcut;
		private System.Windows.Forms.ColumnHeader lvwPopupMenusColumnCaption;
		private System.Windows.Forms.ColumnHeader lvwPopupMenusColumnCategory;
		private System.Windows.Forms.Label lblToolsPageOverview;
		private System.Windows.Forms.ListView lvwTools;
		private System.Windows.Forms.ColumnHeader lvwToolsColumnKey;
		private System.Windows.Forms.ColumnHeader lvwToolsColumnCaption;
		private System.Windows.Forms.ColumnHeader lvwToolsColumnCategory;
		private System.Windows.Forms.ColumnHeader lvwToolsColumnShortcut;
		private System.Windows.Forms.Label lblPopupMenusPageOverview;

		/// <summary>
		/// List of tools that should be selected as a result of clicking ok.
		/// Used by EnsureToolsAreSelected
		/// </summary>
		private System.Collections.ArrayList tempSelectedToolsList;
		private System.Windows.Forms.ColumnHeader lvwToolsColumnToolType;
		/// <summary>
		/// Backing field for CurrentStep and written only by its setter; before Load it holds the
		/// enum default, ChooseLayout.
		/// </summary>
		private ImportToolsDialog.WizardStep currentStep;
		/// <summary>
		/// Image list shared by AddToolsToList calls for both lvwTools and lvwPopupMenus, so item
		/// ImageIndex values from both lists index into this one collection.
		/// </summary>
		private System.Windows.Forms.ImageList ilToolImages;
		private System.Windows.Forms.Panel pnlStepImporting;
		private System.Windows.Forms.ProgressBar prgImport;
		private System.Windows.Forms.Label lblOverallProgress;
		private System.Windows.Forms.Label lblTaskProgress;
		private System.Windows.Forms.ProgressBar prgTask;

		/// <summary>
		/// List of tools to be unchecked as a result of unchecking a tool
		/// </summary>
		private System.Collections.ArrayList tempUncheckToolList;

		/// <summary>
		/// Pending ItemCheckEventArgs for the toolbar and popup menu lists; a non-empty list means
		/// a ProcessPendingListViewChecks call is already queued for that list view.
		/// </summary>
		private ArrayList checkChangeToolbarList;
		private ArrayList checkChangeMenuList;

		#endregion // Fields

		#region Construction

		/// <summary>
		/// The order matters: InitializeComponent must create pnlPreviewManager before the preview
		/// manager docks into it, and before InitializeDialogStrings overwrites the designer texts.
		/// </summary>
		internal ImportToolsDialog(UltraToolbarsManager manager)
		{
			this.InitializeComponent();
			this.managerBeingUpdated = manager;

			// Create a preview manager used to read from the layout file
			this.previewManager = new UltraToolbarsManager();
			// Docking into the invisible panel gives the preview manager a container to load
			// layouts into.
			this.previewManager.DockWithinContainer = this.pnlPreviewManager;

			this.checkChangeMenuList = new ArrayList(5);
			this.checkChangeToolbarList = new ArrayList(5);

			// Replaces the hard-coded designer texts with resource strings, so it has to run after
			// InitializeComponent.
			this.InitializeDialogStrings();
		}

		#endregion // Construction

		#region NonPublic Methods

		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns ilToolImages, which InitializeComponent creates with it, so
			// disposing components releases the image list as well.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region InitializeComponent

		/// <summary>
		/// Designer layout code. The step panels are placed at scattered positions here;
		/// ShowControl later docks only the active one to Fill. Most texts set here are overwritten
		/// by InitializeDialogStrings.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pnlPreviewManager = new System.Windows.Forms.Panel();
			this.cmdGetFilename = new System.Windows.Forms.Button();
			this.txtFilename = new System.Windows.Forms.TextBox();
			this.lblFilename = new System.Windows.Forms.Label();
			this.ofdLayoutFile = new System.Windows.Forms.OpenFileDialog();
			this.pnlBottomNavigation = new System.Windows.Forms.Panel();
			this.lblHorzLine = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonBack = new System.Windows.Forms.Button();
			this.pnlStepChooseLayoutFile = new System.Windows.Forms.Panel();
			this.lblChooseLayoutInstructions = new System.Windows.Forms.Label();
			this.pnlStepToolsList = new System.Windows.Forms.Panel();
			this.lvwTools = new System.Windows.Forms.ListView();
			this.lvwToolsColumnKey = new System.Windows.Forms.ColumnHeader();
			this.lvwToolsColumnCaption = new System.Windows.Forms.ColumnHeader();
			this.lvwToolsColumnCategory = new System.Windows.Forms.ColumnHeader();
			this.lvwToolsColumnShortcut = new System.Windows.Forms.ColumnHeader();
			this.lvwToolsColumnToolType = new System.Windows.Forms.ColumnHeader();
			this.ilToolImages = new System.Windows.Forms.ImageList(this.components);
			this.lblToolsPageOverview = new System.Windows.Forms.Label();
			this.pnlStepToolbarsList = new System.Windows.Forms.Panel();
			this.lblToolbarsPageOverview = new System.Windows.Forms.Label();
			this.lvwToolbars = new System.Windows.Forms.ListView();
			this.lvwToolbarsColumnKey = new System.Windows.Forms.ColumnHeader();
			this.lvwToolbarsColumnCaption = new System.Windows.Forms.ColumnHeader();
			this.lvwToolbarsColumnType = new System.Windows.Forms.ColumnHeader();
			this.pnlStepPopupMenuList = new System.Windows.Forms.Panel();
			this.lblPopupMenusPageOverview = new System.Windows.Forms.Label();
			this.lvwPopupMenus = new System.Windows.Forms.ListView();
			this.lvwPopupMenusColumnKey = new System.Windows.Forms.ColumnHeader();
			this.lvwPopupMenusColumnCaption = new System.Windows.Forms.ColumnHeader();
			this.lvwPopupMenusColumnCategory = new System.Windows.Forms.ColumnHeader();
			this.lvwPopupMenusColumnShortcut = new System.Windows.Forms.ColumnHeader();
			this.pnlTopDescription = new System.Windows.Forms.Panel();
			this.lblHorzLineTop = new System.Windows.Forms.Label();
			this.lblHeaderSubtitle = new System.Windows.Forms.Label();
			this.lblHeaderTitle = new System.Windows.Forms.Label();
			this.pnlLeftSpacer = new System.Windows.Forms.Panel();
			this.pnlStepImporting = new System.Windows.Forms.Panel();
			this.lblOverallProgress = new System.Windows.Forms.Label();
			this.prgImport = new System.Windows.Forms.ProgressBar();
			this.lblTaskProgress = new System.Windows.Forms.Label();
			this.prgTask = new System.Windows.Forms.ProgressBar();
			this.pnlBottomNavigation.SuspendLayout();
			this.pnlStepChooseLayoutFile.SuspendLayout();
			this.pnlStepToolsList.SuspendLayout();
			this.pnlStepToolbarsList.SuspendLayout();
			this.pnlStepPopupMenuList.SuspendLayout();
			this.pnlTopDescription.SuspendLayout();
			this.pnlStepImporting.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlPreviewManager
			// 
			this.pnlPreviewManager.Location = new System.Drawing.Point(304, 144);
			this.pnlPreviewManager.Name = "pnlPreviewManager";
			this.pnlPreviewManager.Size = new System.Drawing.Size(32, 24);
			this.pnlPreviewManager.TabIndex = 1;
			this.pnlPreviewManager.Visible = false;
			// 
			// cmdGetFilename
			// 
			this.cmdGetFilename.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.cmdGetFilename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdGetFilename.Location = new System.Drawing.Point(442, 64);
			this.cmdGetFilename.Name = "cmdGetFilename";
			this.cmdGetFilename.Size = new System.Drawing.Size(22, 20);
			this.cmdGetFilename.TabIndex = 11;
			this.cmdGetFilename.Text = "...";
			this.cmdGetFilename.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.cmdGetFilename.Click += new System.EventHandler(this.cmdGetFilename_Click);
			// 
			// txtFilename
			// 
			this.txtFilename.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.txtFilename.BackColor = System.Drawing.SystemColors.Control;
			this.txtFilename.Location = new System.Drawing.Point(8, 64);
			this.txtFilename.Name = "txtFilename";
			this.txtFilename.Size = new System.Drawing.Size(426, 21);
			this.txtFilename.TabIndex = 10;
			this.txtFilename.Text = "";
			// 
			// lblFilename
			// 
			this.lblFilename.AutoSize = true;
			this.lblFilename.Location = new System.Drawing.Point(8, 48);
			this.lblFilename.Name = "lblFilename";
			this.lblFilename.Size = new System.Drawing.Size(62, 14);
			this.lblFilename.TabIndex = 9;
			this.lblFilename.Text = "Layout File:";
			// 
			// pnlBottomNavigation
			// 
			this.pnlBottomNavigation.Controls.AddRange(new System.Windows.Forms.Control[] {
																							   this.lblHorzLine,
																							   this.buttonCancel,
																							   this.buttonNext,
																							   this.buttonBack});
			this.pnlBottomNavigation.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottomNavigation.Location = new System.Drawing.Point(0, 296);
			this.pnlBottomNavigation.Name = "pnlBottomNavigation";
			this.pnlBottomNavigation.Size = new System.Drawing.Size(506, 48);
			this.pnlBottomNavigation.TabIndex = 13;
			// 
			// lblHorzLine
			// 
			this.lblHorzLine.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.lblHorzLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblHorzLine.Location = new System.Drawing.Point(4, 0);
			this.lblHorzLine.Name = "lblHorzLine";
			this.lblHorzLine.Size = new System.Drawing.Size(498, 3);
			this.lblHorzLine.TabIndex = 11;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonCancel.Location = new System.Drawing.Point(432, 16);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(64, 24);
			this.buttonCancel.TabIndex = 10;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonNext
			// 
			this.buttonNext.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.buttonNext.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonNext.Location = new System.Drawing.Point(352, 16);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(64, 24);
			this.buttonNext.TabIndex = 8;
			this.buttonNext.Text = "&Next >";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonBack
			// 
			this.buttonBack.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.buttonBack.Enabled = false;
			this.buttonBack.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonBack.Location = new System.Drawing.Point(288, 16);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.Size = new System.Drawing.Size(64, 24);
			this.buttonBack.TabIndex = 7;
			this.buttonBack.Text = "< &Back";
			this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
			// 
			// pnlStepChooseLayoutFile
			// 
			this.pnlStepChooseLayoutFile.Controls.AddRange(new System.Windows.Forms.Control[] {
																								   this.lblChooseLayoutInstructions,
																								   this.lblFilename,
																								   this.txtFilename,
																								   this.cmdGetFilename,
																								   this.pnlPreviewManager});
			this.pnlStepChooseLayoutFile.Location = new System.Drawing.Point(56, 96);
			this.pnlStepChooseLayoutFile.Name = "pnlStepChooseLayoutFile";
			this.pnlStepChooseLayoutFile.Size = new System.Drawing.Size(474, 224);
			this.pnlStepChooseLayoutFile.TabIndex = 15;
			// 
			// lblChooseLayoutInstructions
			// 
			this.lblChooseLayoutInstructions.Location = new System.Drawing.Point(0, 16);
			this.lblChooseLayoutInstructions.Name = "lblChooseLayoutInstructions";
			this.lblChooseLayoutInstructions.Size = new System.Drawing.Size(418, 32);
			this.lblChooseLayoutInstructions.TabIndex = 12;
			this.lblChooseLayoutInstructions.Text = "Choose the layout file from which the Tools and/or Toolbars will be loaded.";
			// 
			// pnlStepToolsList
			// 
			this.pnlStepToolsList.Controls.AddRange(new System.Windows.Forms.Control[] {
																							this.lvwTools,
																							this.lblToolsPageOverview});
			this.pnlStepToolsList.Location = new System.Drawing.Point(8, 112);
			this.pnlStepToolsList.Name = "pnlStepToolsList";
			this.pnlStepToolsList.Size = new System.Drawing.Size(474, 224);
			this.pnlStepToolsList.TabIndex = 16;
			// 
			// lvwTools
			// 
			this.lvwTools.AllowColumnReorder = true;
			this.lvwTools.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.lvwTools.CheckBoxes = true;
			this.lvwTools.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.lvwToolsColumnKey,
																						this.lvwToolsColumnCaption,
																						this.lvwToolsColumnCategory,
																						this.lvwToolsColumnShortcut,
																						this.lvwToolsColumnToolType});
			this.lvwTools.FullRowSelect = true;
			this.lvwTools.GridLines = true;
			this.lvwTools.Location = new System.Drawing.Point(0, 64);
			this.lvwTools.Name = "lvwTools";
			this.lvwTools.Size = new System.Drawing.Size(456, 152);
			this.lvwTools.SmallImageList = this.ilToolImages;
			this.lvwTools.TabIndex = 4;
			this.lvwTools.View = System.Windows.Forms.View.Details;
			this.lvwTools.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lvwTools_ItemCheck);
			// 
			// lvwToolsColumnKey
			// 
			this.lvwToolsColumnKey.Text = "Key";
			this.lvwToolsColumnKey.Width = 120;
			// 
			// lvwToolsColumnCaption
			// 
			this.lvwToolsColumnCaption.Text = "Caption";
			this.lvwToolsColumnCaption.Width = 108;
			// 
			// lvwToolsColumnCategory
			// 
			this.lvwToolsColumnCategory.Text = "Category";
			this.lvwToolsColumnCategory.Width = 120;
			// 
			// lvwToolsColumnShortcut
			// 
			this.lvwToolsColumnShortcut.Text = "Shortcut";
			this.lvwToolsColumnShortcut.Width = 80;
			// 
			// lvwToolsColumnToolType
			// 
			this.lvwToolsColumnToolType.Text = "Tool Type";
			// 
			// ilToolImages
			// 
			this.ilToolImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilToolImages.ImageSize = new System.Drawing.Size(16, 16);
			this.ilToolImages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// lblToolsPageOverview
			// 
			this.lblToolsPageOverview.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.lblToolsPageOverview.Location = new System.Drawing.Point(0, 8);
			this.lblToolsPageOverview.Name = "lblToolsPageOverview";
			this.lblToolsPageOverview.Size = new System.Drawing.Size(456, 56);
			this.lblToolsPageOverview.TabIndex = 5;
			this.lblToolsPageOverview.Text = "Select the tools that should be imported. By default, tools on the checked Toolba" +
				"rs and PopupMenuTools from the previous steps will be checked.";
			// 
			// pnlStepToolbarsList
			// 
			this.pnlStepToolbarsList.Controls.AddRange(new System.Windows.Forms.Control[] {
																							this.lblToolbarsPageOverview,
																							this.lvwToolbars});
			this.pnlStepToolbarsList.Location = new System.Drawing.Point(24, 72);
			this.pnlStepToolbarsList.Name = "pnlStepToolbarsList";
			this.pnlStepToolbarsList.Size = new System.Drawing.Size(474, 224);
			this.pnlStepToolbarsList.TabIndex = 17;
			// 
			// lblToolbarsPageOverview
			// 
			this.lblToolbarsPageOverview.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.lblToolbarsPageOverview.Location = new System.Drawing.Point(0, 8);
			this.lblToolbarsPageOverview.Name = "lblToolbarsPageOverview";
			this.lblToolbarsPageOverview.Size = new System.Drawing.Size(456, 56);
			this.lblToolbarsPageOverview.TabIndex = 1;
			this.lblToolbarsPageOverview.Text = @"Select the toolbars that should be imported. By default all of the tools on each selected toolbar will be imported as well. This includes the tools within PopupMenuTools that are located on the checked toolbars.";
			// 
			// lvwToolbars
			// 
			this.lvwToolbars.AllowColumnReorder = true;
			this.lvwToolbars.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.lvwToolbars.CheckBoxes = true;
			this.lvwToolbars.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						  this.lvwToolbarsColumnKey,
																						  this.lvwToolbarsColumnCaption,
																						  this.lvwToolbarsColumnType});
			this.lvwToolbars.FullRowSelect = true;
			this.lvwToolbars.GridLines = true;
			this.lvwToolbars.Location = new System.Drawing.Point(0, 64);
			this.lvwToolbars.Name = "lvwToolbars";
			this.lvwToolbars.Size = new System.Drawing.Size(456, 152);
			this.lvwToolbars.TabIndex = 0;
			this.lvwToolbars.View = System.Windows.Forms.View.Details;
			this.lvwToolbars.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lvwToolbars_ItemCheck);
			// 
			// lvwToolbarsColumnKey
			// 
			this.lvwToolbarsColumnKey.Text = "Key";
			this.lvwToolbarsColumnKey.Width = 146;
			// 
			// lvwToolbarsColumnCaption
			// 
			this.lvwToolbarsColumnCaption.Text = "Caption";
			this.lvwToolbarsColumnCaption.Width = 141;
			// 
			// lvwToolbarsColumnType
			// 
			this.lvwToolbarsColumnType.Text = "Type";
			this.lvwToolbarsColumnType.Width = 108;
			// 
			// pnlStepPopupMenuList
			// 
			this.pnlStepPopupMenuList.Controls.AddRange(new System.Windows.Forms.Control[] {
																							   this.lblPopupMenusPageOverview,
																							   this.lvwPopupMenus});
			this.pnlStepPopupMenuList.Location = new System.Drawing.Point(24, 88);
			this.pnlStepPopupMenuList.Name = "pnlStepPopupMenuList";
			this.pnlStepPopupMenuList.Size = new System.Drawing.Size(474, 224);
			this.pnlStepPopupMenuList.TabIndex = 18;
			// 
			// lblPopupMenusPageOverview
			// 
			this.lblPopupMenusPageOverview.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.lblPopupMenusPageOverview.Location = new System.Drawing.Point(0, 8);
			this.lblPopupMenusPageOverview.Name = "lblPopupMenusPageOverview";
			this.lblPopupMenusPageOverview.Size = new System.Drawing.Size(456, 56);
			this.lblPopupMenusPageOverview.TabIndex = 3;
			this.lblPopupMenusPageOverview.Text = "Select the PopupMenuTools that should be imported. By default, all tools within" +
				" the PopupMenuTool\'s Tools collection will be imported as well.";
			// 
			// lvwPopupMenus
			// 
			this.lvwPopupMenus.AllowColumnReorder = true;
			this.lvwPopupMenus.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.lvwPopupMenus.CheckBoxes = true;
			this.lvwPopupMenus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this.lvwPopupMenusColumnKey,
																							 this.lvwPopupMenusColumnCaption,
																							 this.lvwPopupMenusColumnCategory,
																							 this.lvwPopupMenusColumnShortcut});
			this.lvwPopupMenus.FullRowSelect = true;
			this.lvwPopupMenus.GridLines = true;
			this.lvwPopupMenus.Location = new System.Drawing.Point(0, 64);
			this.lvwPopupMenus.Name = "lvwPopupMenus";
			this.lvwPopupMenus.Size = new System.Drawing.Size(456, 152);
			this.lvwPopupMenus.TabIndex = 2;
			this.lvwPopupMenus.View = System.Windows.Forms.View.Details;
			this.lvwPopupMenus.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lvwPopupMenus_ItemCheck);
			// 
			// lvwPopupMenusColumnKey
			// 
			this.lvwPopupMenusColumnKey.Text = "Key";
			this.lvwPopupMenusColumnKey.Width = 120;
			// 
			// lvwPopupMenusColumnCaption
			// 
			this.lvwPopupMenusColumnCaption.Text = "Caption";
			this.lvwPopupMenusColumnCaption.Width = 108;
			// 
			// lvwPopupMenusColumnCategory
			// 
			this.lvwPopupMenusColumnCategory.Text = "Category";
			this.lvwPopupMenusColumnCategory.Width = 120;
			// 
			// lvwPopupMenusColumnShortcut
			// 
			this.lvwPopupMenusColumnShortcut.Text = "Shortcut";
			this.lvwPopupMenusColumnShortcut.Width = 80;
			// 
			// pnlTopDescription
			// 
			this.pnlTopDescription.BackColor = System.Drawing.Color.White;
			this.pnlTopDescription.Controls.AddRange(new System.Windows.Forms.Control[] {
																							 this.lblHorzLineTop,
																							 this.lblHeaderSubtitle,
																							 this.lblHeaderTitle});
			this.pnlTopDescription.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTopDescription.Name = "pnlTopDescription";
			this.pnlTopDescription.Size = new System.Drawing.Size(506, 60);
			this.pnlTopDescription.TabIndex = 19;
			// 
			// lblHorzLineTop
			// 
			this.lblHorzLineTop.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.lblHorzLineTop.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblHorzLineTop.Location = new System.Drawing.Point(4, 69);
			this.lblHorzLineTop.Name = "lblHorzLineTop";
			this.lblHorzLineTop.Size = new System.Drawing.Size(498, 3);
			this.lblHorzLineTop.TabIndex = 12;
			// 
			// lblHeaderSubtitle
			// 
			this.lblHeaderSubtitle.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.lblHeaderSubtitle.Location = new System.Drawing.Point(40, 28);
			this.lblHeaderSubtitle.Name = "lblHeaderSubtitle";
			this.lblHeaderSubtitle.Size = new System.Drawing.Size(456, 28);
			this.lblHeaderSubtitle.TabIndex = 1;
			this.lblHeaderSubtitle.Text = "This will contain a brief description of the current page.";
			// 
			// lblHeaderTitle
			// 
			this.lblHeaderTitle.AutoSize = true;
			this.lblHeaderTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblHeaderTitle.Location = new System.Drawing.Point(16, 8);
			this.lblHeaderTitle.Name = "lblHeaderTitle";
			this.lblHeaderTitle.Size = new System.Drawing.Size(156, 14);
			this.lblHeaderTitle.TabIndex = 0;
			this.lblHeaderTitle.Text = "Import Tools And Toolbars";
			// 
			// pnlLeftSpacer
			// 
			this.pnlLeftSpacer.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlLeftSpacer.Location = new System.Drawing.Point(0, 60);
			this.pnlLeftSpacer.Name = "pnlLeftSpacer";
			this.pnlLeftSpacer.Size = new System.Drawing.Size(32, 236);
			this.pnlLeftSpacer.TabIndex = 20;
			// 
			// pnlStepImporting
			// 
			this.pnlStepImporting.Controls.AddRange(new System.Windows.Forms.Control[] {
																							this.lblOverallProgress,
																							this.prgImport,
																							this.lblTaskProgress,
																							this.prgTask});
			this.pnlStepImporting.Location = new System.Drawing.Point(36, 64);
			this.pnlStepImporting.Name = "pnlStepImporting";
			this.pnlStepImporting.Size = new System.Drawing.Size(474, 224);
			this.pnlStepImporting.TabIndex = 21;
			// 
			// lblOverallProgress
			// 
			this.lblOverallProgress.AutoSize = true;
			this.lblOverallProgress.Location = new System.Drawing.Point(32, 20);
			this.lblOverallProgress.Name = "lblOverallProgress";
			this.lblOverallProgress.Size = new System.Drawing.Size(162, 14);
			this.lblOverallProgress.TabIndex = 1;
			this.lblOverallProgress.Text = "Importing Tools and Toolbars...";
			// 
			// prgImport
			// 
			this.prgImport.Location = new System.Drawing.Point(32, 40);
			this.prgImport.Name = "prgImport";
			this.prgImport.Size = new System.Drawing.Size(368, 20);
			this.prgImport.Step = 1;
			this.prgImport.TabIndex = 0;
			// 
			// lblTaskProgress
			// 
			this.lblTaskProgress.AutoSize = true;
			this.lblTaskProgress.Location = new System.Drawing.Point(32, 84);
			this.lblTaskProgress.Name = "lblTaskProgress";
			this.lblTaskProgress.Size = new System.Drawing.Size(21, 14);
			this.lblTaskProgress.TabIndex = 1;
			this.lblTaskProgress.Text = "{0}";
			// 
			// prgTask
			// 
			this.prgTask.Location = new System.Drawing.Point(32, 104);
			this.prgTask.Name = "prgTask";
			this.prgTask.Size = new System.Drawing.Size(368, 20);
			this.prgTask.Step = 1;
			this.prgTask.TabIndex = 0;
			// 
			// ImportToolsDialog
			// 
			this.AcceptButton = this.buttonNext;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(506, 344);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.pnlStepImporting,
																		   this.pnlStepToolsList,
																		   this.pnlLeftSpacer,
																		   this.pnlBottomNavigation,
																		   this.pnlTopDescription,
																		   this.pnlStepChooseLayoutFile,
																		   this.pnlStepToolbarsList,
																		   this.pnlStepPopupMenuList});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImportToolsDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Import Tools And Toolbars Wizard";
			this.Load += new System.EventHandler(this.ImportToolsDialog_Load);
			this.pnlBottomNavigation.ResumeLayout(false);
			this.pnlStepChooseLayoutFile.ResumeLayout(false);
			this.pnlStepToolsList.ResumeLayout(false);
			this.pnlStepToolbarsList.ResumeLayout(false);
			this.pnlStepPopupMenuList.ResumeLayout(false);
			this.pnlTopDescription.ResumeLayout(false);
			this.pnlStepImporting.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion // InitializeComponent

		/// <summary>
		/// Picks a layout file and reloads every list from it. If the open dialog is cancelled, the
		/// lists and filename keep their previous state and only the buttons are refreshed.
		/// </summary>
		private void cmdGetFilename_Click(object sender, System.EventArgs e)
		{
			this.ofdLayoutFile.AddExtension		= false;
			this.ofdLayoutFile.CheckFileExists	= true;
			this.ofdLayoutFile.RestoreDirectory	= false;

			if (this.ofdLayoutFile.ShowDialog(this) == DialogResult.OK)
			{
				this.lvwPopupMenus.Items.Clear();
				this.lvwToolbars.Items.Clear();
				this.lvwTools.Items.Clear();
				// Clearing the images and resetting TransparentColor to Transparent lets the next
				// load choose a new transparent color, either from the layout or from the first
				// bitmap AddToolsToList sees.
				this.ilToolImages.Images.Clear();
				this.ilToolImages.TransparentColor = Color.Transparent;
				
				// LoadToolInformation returns false when the file reads as neither binary nor XML,
				// or when it holds no tools and no toolbars. The filename is then cleared, which
				// keeps Next disabled on the first step.
				if (this.LoadToolInformation(this.ofdLayoutFile.FileName))
                    this.txtFilename.Text = this.ofdLayoutFile.FileName;
				else
					this.txtFilename.Text = String.Empty;
			}

			// This runs whether or not the open dialog returned OK, so Next reflects the current
			// filename text.
			this.VerifyButtons();
		}

		private void buttonBack_Click(object sender, System.EventArgs e)
		{
			// Back moves backward without validation; Next moves forward with validateStep set.
			this.Navigate(false, false);
		}

		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			this.Navigate(true, true);
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Setting the first step through the CurrentStep setter shows its panel, sets the header
		/// texts and disables Back.
		/// </summary>
		private void ImportToolsDialog_Load(object sender, System.EventArgs e)
		{
			// Start off with the first step
			this.Navigate(WizardStep.ChooseLayout);
		}

		/// <summary>
		/// Tool items have no children to cascade to, so this handler only refreshes the button
		/// states.
		/// </summary>
		private void lvwTools_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			this.VerifyButtons();
		}

		/// <summary>
		/// The Tag is the UltraToolbar stored by LoadToolInformation. Its Tools go to the shared
		/// helper together with the toolbar-specific pending list.
		/// </summary>
		private void lvwToolbars_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			ListView list = sender as ListView;
			ListViewItem item = list.Items[e.Index];
			this.ItemCheckHelper(list,this.checkChangeToolbarList, ((UltraToolbar)item.Tag).Tools, e);
		}

		/// <summary>
		/// lvwPopupMenus is filled only with PopupMenuTool instances (includeMenuTools true,
		/// includeNonMenuTools false), so this cast holds for every item.
		/// </summary>
		private void lvwPopupMenus_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			ListView list = sender as ListView;
			ListViewItem item = list.Items[e.Index];
			this.ItemCheckHelper(list,this.checkChangeMenuList, ((PopupMenuTool)item.Tag).Tools, e);
		}

		#endregion // NonPublic Methods

		#region Properties

		/// <summary>
		/// The setter shows the new panel before storing the step. VerifyButtons runs after the
		/// store because it reads CurrentStep to choose which buttons to enable.
		/// </summary>
		private WizardStep CurrentStep
		{
			get
			{
				return this.currentStep;
			}
			set
			{
				this.ShowControl(value);
				this.currentStep = value;
				this.VerifyButtons();

				switch ( this.currentStep )
				{
					case WizardStep.ChooseLayout:
						this.lblHeaderTitle.Text = 
							SR.GetString("ImportToolsWizard_ChooseLayoutTitle");
						this.lblHeaderSubtitle.Text = 
							SR.GetString("ImportToolsWizard_ChooseLayoutSubtitle");
						break;
					case WizardStep.Toolbars:
						this.lblHeaderTitle.Text = 
							SR.GetString("ImportToolsWizard_SelectToolbarsTitle");
						this.lblHeaderSubtitle.Text = 
							SR.GetString("ImportToolsWizard_SelectToolbarsSubtitle");
						break;
					case WizardStep.PopupMenus:
						this.lblHeaderTitle.Text = 
							SR.GetString("ImportToolsWizard_SelectMenusTitle");
						this.lblHeaderSubtitle.Text = 
							SR.GetString("ImportToolsWizard_SelectMenusSubtitle");
						break;
					case WizardStep.Tools:
						this.lblHeaderTitle.Text = 
							SR.GetString("ImportToolsWizard_SelectToolsTitle");
						this.lblHeaderSubtitle.Text = 
							SR.GetString("ImportToolsWizard_SelectToolsSubtitle");
						break;
					case WizardStep.Importing:
						this.lblHeaderTitle.Text = 
							SR.GetString("ImportToolsWizard_ImportingTitle");
						this.lblHeaderSubtitle.Text = 
							SR.GetString("ImportToolsWizard_ImportingSubtitle");
						break;
				}

			}
		}

		#endregion // Properties

		#region Methods

		#region NonPublic Methods

		/// <summary>
		/// Adds all of the tools in the preview manager to the specified listview control
		/// </summary>
		/// <param name="list"></param>
		/// <param name="includeMenuTools"></param>
		/// <param name="includeNonMenuTools"></param>
		/// <param name="addToolType">Indicates whether the tool type should be added as a subitem to the listview item.</param>
		private void AddToolsToList(System.Windows.Forms.ListView list, bool includeMenuTools, bool includeNonMenuTools, bool addToolType)
		{
			// Batches the item inserts between BeginUpdate and EndUpdate. MdiMergePlaceholderTool
			// is always skipped, and the two flags pick popup or non-popup tools. For example,
			// LoadToolInformation passes (false, true, true) for lvwTools, giving non-popup tools
			// with a tool-type column, and (true, false, false) for lvwPopupMenus, giving only
			// PopupMenuTools with four columns.
			list.BeginUpdate();

			// Add all of the tools on the toolbar
			foreach ( ToolBase tool in this.previewManager.Tools )
			{
				// Skip this tool if it shouldn't be added to the list based on its type
				if ( tool is MdiMergePlaceholderTool
					|| ( tool is PopupMenuTool && !includeMenuTools)
					|| (!(tool is PopupMenuTool) && !includeNonMenuTools ) )
					continue;

				// Create a new listview item
				System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem();

				// Define the subitems
				item.Text = tool.Key;
				// Subitems are added in column order: Caption, Category and Shortcut after the Key
				// text, then optionally the type name for the fifth column of lvwTools.
				item.SubItems.Add(tool.CaptionResolved);
				item.SubItems.Add(tool.CategoryResolved);
				item.SubItems.Add(tool.SharedProps.ShortcutString);

				if (addToolType)
					item.SubItems.Add(tool.GetType().Name);

				// Set the tag so that we can resolve back to the source tool
				item.Tag = tool;

				// Get the image off the tool and add it to our imagelist
				AppearancePropFlags requestedFlags = AppearancePropFlags.Image;
				AppearanceData toolAppearance = new AppearanceData();
				// Only the Image flag is requested, so toolAppearance is resolved for the image
				// alone.
				tool.ResolveAppearanceHelper(false, false, ref toolAppearance, ref requestedFlags, false, false, false);

				if (toolAppearance.Image != null)
				{
					// The image is resolved against the destination manager's small image list.
					Image image = toolAppearance.GetImage(this.managerBeingUpdated.ImageListSmall);

					if (image != null)
					{
						// If we haven't assigned a transparent color to the image list, 
						// then pull it off the bottom-left pixel of the image we're loading
						if (image is Bitmap && this.ilToolImages.TransparentColor == Color.Transparent)
							this.ilToolImages.TransparentColor	= ((Bitmap)image).GetPixel(0, image.Height - 1);

						// The image was just appended, so its index is Count - 1. For example, the
						// third image added gets index 2.
						this.ilToolImages.Images.Add(image);

						// Finally, assign the imagelist index on the item
						item.ImageIndex = this.ilToolImages.Images.Count - 1;
					}
				}

				list.Items.Add(item);
			}

			list.Sort();
			list.EndUpdate();
		}

		/// <summary>
		/// Auto-sizes all columns to the content within them.
		/// Needs to be performed explicitly, because it can't
		/// be done until the data has been loaded.
		/// </summary>
		/// <param name="list"></param>
		private void AutoSizeColumns(System.Windows.Forms.ListView list)
		{
			// A width of -2 makes WinForms size each column to fit both its header and its
			// content. This has to happen after the items are loaded.
			foreach ( System.Windows.Forms.ColumnHeader header in list.Columns  )
			{
				header.Width = -2;
			}
		}

		/// <summary>
		/// Uses lvwPopupMenus for PopupMenuTools and lvwTools for everything else, then sets
		/// Checked on the first item that holds the same logical tool. If no item matches, for
		/// example a skipped MDI merge placeholder, nothing changes.
		/// </summary>
		private void ChangeToolCheckedState(ToolBase tool, bool newState)
		{
			System.Windows.Forms.ListView list = tool is PopupMenuTool ? this.lvwPopupMenus : this.lvwTools;

			foreach ( System.Windows.Forms.ListViewItem item in list.Items )
			{
				if ( tool.IsSameLogicalTool(item.Tag as ToolBase) )
				{
					item.Checked = newState;
					break;
				}
			}

		}

		/// <summary>
		/// Clears the visited-owner list and detaches all three ItemCheck handlers, so the
		/// programmatic checks made by the recursive helper do not queue further cascades. The
		/// handlers are reattached afterwards, and VerifyButtons updates Finish.
		/// </summary>
		private void EnsureToolsAreSelected(ToolsCollectionBase tools)
		{
			if (this.tempSelectedToolsList == null)
				this.tempSelectedToolsList = new ArrayList(4);
			else
				this.tempSelectedToolsList.Clear();

			this.lvwPopupMenus.ItemCheck -= new ItemCheckEventHandler(lvwPopupMenus_ItemCheck);
			this.lvwToolbars.ItemCheck -= new ItemCheckEventHandler(lvwToolbars_ItemCheck);
			this.lvwTools.ItemCheck -= new ItemCheckEventHandler(lvwTools_ItemCheck);

			this.lvwPopupMenus.BeginUpdate();
			this.lvwToolbars.BeginUpdate();
			this.lvwTools.BeginUpdate();

			this.EnsureToolsAreSelectedHelper(tools);

			this.lvwPopupMenus.EndUpdate();
			this.lvwToolbars.EndUpdate();
			this.lvwTools.EndUpdate();

			this.lvwPopupMenus.ItemCheck += new ItemCheckEventHandler(lvwPopupMenus_ItemCheck);
			this.lvwToolbars.ItemCheck += new ItemCheckEventHandler(lvwToolbars_ItemCheck);
			this.lvwTools.ItemCheck += new ItemCheckEventHandler(lvwTools_ItemCheck);

			this.VerifyButtons();
		}

		/// <summary>
		/// Recursively checks every tool in the collection and in any nested popup menu.
		/// tempSelectedToolsList records each visited owner so cyclic menus stop. For example, with
		/// toolbar T holding popup P, P holding Q and Q holding P, the walk checks P, then Q, then
		/// reaches P's collection again, finds its owner already recorded, and returns.
		/// </summary>
		private void EnsureToolsAreSelectedHelper(ToolsCollectionBase tools)
		{
			// Circular reference check
			if (tempSelectedToolsList.Contains(tools.Owner))
				return;
			else
				this.tempSelectedToolsList.Add(tools.Owner);

			// If a menu tool is checked, it should check
			// all of it's descendants
			//
			foreach ( ToolBase tool in tools )
			{
				// MDI merge tools are not in any list view, so there is nothing to check for them.
				if (tool.IsMdiMergeTool)
					continue;

				this.ChangeToolCheckedState( tool, true );

				// Recursion goes through the root tool's Tools collection, so a popup instance
				// placed on a toolbar cascades into the contents of its root definition.
				if (tool is PopupMenuTool)
					this.EnsureToolsAreSelectedHelper(((PopupMenuTool)tool.SharedProps.RootTool).Tools);
			}
		}

		/// <summary>
		/// Maps each step to its panel. For an unknown step it returns null, and ShowControl then
		/// hides every panel.
		/// </summary>
		private System.Windows.Forms.Control GetControl(WizardStep step)
		{
			switch ( step )
			{
				case WizardStep.ChooseLayout:
					return pnlStepChooseLayoutFile;
				case WizardStep.Toolbars:
					return pnlStepToolbarsList;
				case WizardStep.PopupMenus:
					return pnlStepPopupMenuList;
				case WizardStep.Tools:
					return pnlStepToolsList;
				case WizardStep.Importing:
					return pnlStepImporting;
				default:
					return null;
			}
		}

		/// <summary>
		/// Each call advances both the overall bar and the task bar by their Step of 1.
		/// </summary>
		private void IncrementTask()
		{
			this.prgImport.PerformStep();
			this.prgTask.PerformStep();
		}

		private void InitializeDialogStrings()
		{
			this.Text = 
				SR.GetString("ImportToolsWizard_Title");

			this.lblFilename.Text =
				SR.GetString("ImportToolsWizard_FileNameTitle");

			this.buttonCancel.Text = 
				SR.GetString("ImportToolsWizard_Cancel");
			this.buttonNext.Text = 
				SR.GetString("ImportToolsWizard_Next");
			this.buttonBack.Text = 
				SR.GetString("ImportToolsWizard_Back");

			this.lblChooseLayoutInstructions.Text = 
				SR.GetString("ImportToolsWizard_ChooseLayoutOverview");

			this.ofdLayoutFile.Title =
				SR.GetString("ImportToolsWizard_OpenLayoutTitle");
			this.ofdLayoutFile.Filter =
				SR.GetString("ImportToolsWizard_OpenLayoutFilter");
	
			this.lvwToolsColumnKey.Text = 
				SR.GetString("ImportToolsWizard_Key");
			this.lvwToolsColumnCaption.Text = 
				SR.GetString("ImportToolsWizard_Caption");
			this.lvwToolsColumnCategory.Text = 
				SR.GetString("ImportToolsWizard_Category");
			this.lvwToolsColumnShortcut.Text = 
				SR.GetString("ImportToolsWizard_Shortcut");
			this.lvwToolsColumnToolType.Text =
				SR.GetString("ImportToolsWizard_ToolType");
			this.lblToolsPageOverview.Text = 
				SR.GetString("ImportToolsWizard_SelectToolsOverview");

			this.lblToolbarsPageOverview.Text = 
				SR.GetString("ImportToolsWizard_SelectToolbarsOverview");

			this.lvwToolbarsColumnKey.Text = 
				SR.GetString("ImportToolsWizard_Key");
			this.lvwToolbarsColumnCaption.Text = 
				SR.GetString("ImportToolsWizard_Caption");
			this.lvwToolbarsColumnType.Text = 
				SR.GetString("ImportToolsWizard_ToolbarType");

			this.lblPopupMenusPageOverview.Text = 
				SR.GetString("ImportToolsWizard_SelectMenusOverview");

			this.lvwPopupMenusColumnKey.Text = 
				SR.GetString("ImportToolsWizard_Key");
			this.lvwPopupMenusColumnCaption.Text = 
				SR.GetString("ImportToolsWizard_Caption");
			this.lvwPopupMenusColumnCategory.Text = 
				SR.GetString("ImportToolsWizard_Category");
			this.lvwPopupMenusColumnShortcut.Text = 
				SR.GetString("ImportToolsWizard_Shortcut");

			this.lblOverallProgress.Text = 
				SR.GetString("ImportToolsWizard_OverallProgressLabel");
		}

		/// <summary>
		/// PopupMenuTool has to be tested before ToolBase because a popup is also a ToolBase and
		/// lives in lvwPopupMenus. The method returns false for any other owner type or when no
		/// item matches.
		/// </summary>
		private bool IsObjectChecked(object toolOwner)
		{
			System.Windows.Forms.ListView listView;

			if ( toolOwner is UltraToolbar )
				listView = this.lvwToolbars;
			else if ( toolOwner is PopupMenuTool )
				listView = this.lvwPopupMenus;
			else if ( toolOwner is ToolBase )
				listView = this.lvwTools;
			else
				return false;

			// See if the item is checked
			foreach ( System.Windows.Forms.ListViewItem item in listView.Items )
			{
				if ( this.IsSameObject(item.Tag, toolOwner) )
					return item.Checked;
			}

			return false;

		}

		/// <summary>
		/// Uses plain equality first. Two ToolBase objects also match when they are the same
		/// logical tool, while a toolbar only matches itself.
		/// </summary>
		private bool IsSameObject(object toolOwner, object potentialOwner)
		{
			if (object.Equals(toolOwner, potentialOwner))
				return true;

			ToolBase tool1 = toolOwner as ToolBase;
			ToolBase tool2 = potentialOwner as ToolBase;
			return tool1 != null && tool2 != null && tool1.IsSameLogicalTool(tool2);
		}

		/// <summary>
		/// Helper method for item_check event
		/// </summary>
		/// <param name="list">The <see cref="ListView"/> whose values are changing</param>
		/// <param name="argList">The collection holding the pending events</param>
		/// <param name="tools">The <see cref="ToolsCollectionBase"/> to be added to the <paramref name="list"/></param>
		/// <param name="e">The <see cref="ItemCheckEventArgs"/></param>
		private void ItemCheckHelper(ListView list, ArrayList argList, ToolsCollectionBase tools, ItemCheckEventArgs e)
		{
			// First look to see if we've already enqueued a method for processing. If not
			// add the event to the list and queue the onProcessListViewChecks
			if (argList.Count == 0)
			{
				// For the first event, the args are stored and processing is posted through
				// BeginInvoke. It runs after the ItemCheck event returns, once the item's checked
				// state has actually changed.
				argList.Add(e);
				ProcessPendingItemCheckHandler handler = new ProcessPendingItemCheckHandler(this.ProcessPendingListViewChecks);
				this.BeginInvoke(handler, new object[]{list, argList, tools});
				return;
			}

			// If we've already queued the method, make sure this event isn't an update
			// of an older event and remove it if it is.
			for(int i = argList.Count - 1; i >= 0; i--)
			{
				// Later events replace any earlier pending entry for the same item index, so only
				// the latest state is processed. For example, if item 2 is checked and then
				// unchecked before the queued call runs, only the Unchecked entry remains.
				ItemCheckEventArgs item = argList[i] as ItemCheckEventArgs;

				if (item.Index == e.Index)
					argList.RemoveAt(i);
			}

			argList.Add(e);
		}

		/// <summary>
		/// Tries the binary format first, then XML, discarding any exception from either attempt.
		/// It returns false only when both loads throw.
		/// </summary>
		private bool LoadLayout(string filename)
		{
			// Try binary first
			try
			{
				this.previewManager.LoadFromBinary(filename);
				return true;
			}
			catch (Exception)
			{
			}

			// Try XML second
			try
			{
				this.previewManager.LoadFromXml(filename);
				return true;
			}
			catch (Exception)
			{
			}

			return false;
		}

		private bool LoadToolInformation(string filename)
		{
			// Clearing first keeps a previously loaded file's toolbars and tools from mixing with
			// the new file.
			this.previewManager.Toolbars.Clear();
			this.previewManager.Tools.Clear();

			if (!this.LoadLayout(filename))
				return false;

			// Hides the preview manager's toolbars after the load.
			this.previewManager.Visible = false;

			// If the layout sets a transparent color, the image list uses it. Because
			// TransparentColor then no longer equals Transparent, AddToolsToList skips sampling
			// the bottom-left pixel of the first bitmap.
			if ( this.previewManager.ShouldSerializeImageTransparentColor() )
				this.ilToolImages.TransparentColor = this.previewManager.ImageTransparentColor;

			// First, add the tools
			this.AddToolsToList(this.lvwTools, false, true, true);
			this.AddToolsToList(this.lvwPopupMenus, true, false, false);

			// Now, add the toolbars
			this.lvwToolbars.BeginUpdate();
			this.lvwToolbars.Items.Clear();

			foreach ( UltraToolbar toolbar in this.previewManager.Toolbars )
			{
				System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem();
				
				item.Text = toolbar.Key;
				item.SubItems.Add(toolbar.Text);
				// The Type column shows a resource string for a main menu bar or for a regular
				// toolbar, based on IsMainMenuBar.
				item.SubItems.Add(toolbar.IsMainMenuBar ? 
					SR.GetString("ImportToolsWizard_ToolbarTypeMenubar") :
					SR.GetString("ImportToolsWizard_ToolbarTypeToolbar"));

				item.Tag = toolbar;

				this.lvwToolbars.Items.Add(item);
			}

			this.lvwToolbars.Sort();
			this.lvwToolbars.EndUpdate();

			this.AutoSizeColumns(this.lvwPopupMenus);
			this.AutoSizeColumns(this.lvwTools);
			this.AutoSizeColumns(this.lvwToolbars);

			// An empty but readable layout counts as a failure, so the filename is cleared and
			// Next stays disabled.
			return this.previewManager.Tools.Count > 0 || this.previewManager.Toolbars.Count > 0;
		}

		/// <summary>
		/// Maps the current step and direction to the next step. Back from ChooseLayout and Next
		/// from Importing are ignored. Next from Tools runs the import and closes the dialog with
		/// OK instead of moving to another step.
		/// </summary>
		private void Navigate(bool forward, bool validateStep)
		{
			// See if we should validate the step
			if ( validateStep )
			{
				switch ( this.CurrentStep )
				{
					case WizardStep.ChooseLayout:
						break;
				}
			}

			WizardStep newStep;

			// Determine the destination
			switch ( this.CurrentStep )
			{
				case WizardStep.ChooseLayout:
					if ( !forward )
						return;

					newStep = WizardStep.Toolbars;
					break;
				case WizardStep.Toolbars:
					newStep = forward ? WizardStep.PopupMenus : WizardStep.ChooseLayout;
					break;
				case WizardStep.PopupMenus:
					newStep = forward ? WizardStep.Tools : WizardStep.Toolbars;
					break;
				case WizardStep.Tools:
				{
					// Perform the assignment and finish
					if ( forward )
					{
						// The import runs synchronously on the UI thread and switches to the
						// Importing panel itself, so its progress is visible before the dialog
						// closes.
						this.PerformImport();

						this.DialogResult = DialogResult.OK;
						this.Close();
						return;
					}

					newStep = WizardStep.PopupMenus;
					break;
				}
				case WizardStep.Importing:
					// Cant't go forward or back until the importing is done.
					if ( forward )
						return;

					newStep = WizardStep.Tools;
					break;
				default:
					return;
			}

			this.Navigate(newStep);
		}

		private void Navigate(WizardStep step)
		{
			this.CurrentStep = step;
		}

		private void PerformImport()
		{
			UltraToolbarsManager destinationManager = this.managerBeingUpdated;

			this.Navigate(WizardStep.Importing);

			Cursor.Current = Cursors.WaitCursor;

			// Designer change notifications on the destination are turned off during the import
			// and set back to their earlier value at the end.
			bool prevEnabled = ((IUltraComponent)destinationManager).DesignerChangeNotificationsEnabled;
			((IUltraComponent)destinationManager).DesignerChangeNotificationsEnabled = false;

			this.previewManager.BeginUpdate();
			destinationManager.BeginUpdate();

			this.prgImport.Value = 0;
			// Popup menus are counted twice because they are handled in two passes: cloning their
			// root tool, then filling their contents. For example, 2 popups, 3 toolbars and 5
			// tools give 2 + 3 + 5 + 2 = 12 steps.
			this.prgImport.Maximum = 
				this.lvwPopupMenus.CheckedIndices.Count + 
				this.lvwToolbars.CheckedIndices.Count + 
				this.lvwTools.CheckedIndices.Count + 
				this.lvwPopupMenus.CheckedIndices.Count;
			this.prgTask.Value = 0;

			this.StartTask(this.lvwPopupMenus.CheckedIndices.Count + this.lvwTools.CheckedIndices.Count, 
				SR.GetString("ImportToolsWizard_ImportTaskRootTools"));

			// Import the Tools first
			foreach ( ListViewItem item in this.lvwTools.CheckedItems )
			{
				ToolBase tool = item.Tag as ToolBase;

				// A tool whose key already exists in the destination is left as it is and not
				// replaced, but the progress still advances.
				if (!destinationManager.Tools.Exists(tool.Key))
					destinationManager.Tools.Add(tool.CloneTool());

				this.IncrementTask();
			}

			// Import the PopupMenuTools next
			foreach ( ListViewItem item in this.lvwPopupMenus.CheckedItems )
			{
				ToolBase tool = item.Tag as ToolBase;

				if (!destinationManager.Tools.Exists(tool.Key))
					destinationManager.Tools.Add(tool.CloneTool());

				this.IncrementTask();
			}

			// Update the current task display
			this.StartTask(this.lvwPopupMenus.CheckedIndices.Count, 
				SR.GetString("ImportToolsWizard_ImportTaskMenuTools"));

			// Update any popup menu tools
			foreach ( ListViewItem item in this.lvwPopupMenus.CheckedItems )
			{
				PopupMenuTool sourcePopup = (PopupMenuTool)item.Tag;

				// If the destination key belongs to a tool that is not a popup menu, this menu's
				// contents are not copied and its progress step is not taken.
				if ( destinationManager.Tools[sourcePopup.Key] is PopupMenuTool )
				{
					PopupMenuTool destinationMenu = 
						destinationManager.Tools[sourcePopup.Key] as PopupMenuTool;

					ToolEnumerator enumerator = sourcePopup.Tools.GetEnumerator();
					while ( enumerator.MoveNext() )
					{
						ToolBase tool = enumerator.Current;

						// Only add it if it is checked
						if ( this.IsObjectChecked(tool) )
						{
							ToolBase newTool = destinationMenu.Tools.AddTool(tool.Key);
							newTool.CopyToolSettings(tool);
						}
					}

					this.IncrementTask();
				}
			}

			// Update the current task display
			this.StartTask(this.lvwToolbars.CheckedIndices.Count, 
				SR.GetString("ImportToolsWizard_ImportTaskToolbars"));

			// Import the toolbars
			// We do this last so that we can ensure that tools for
			// a toolbar are actually added. If we try to add a bar before
			// tools, the toolbar's code, if the designer is loaded, will
			// try to create a Command object, which will then create
			// an UnknownTool with the displayStyle that should actually
			// get assigned to our tool
			foreach ( ListViewItem item in this.lvwToolbars.CheckedItems )
			{
				UltraToolbar sourceToolbar = (UltraToolbar)item.Tag;

				UltraToolbar destinationBar;

				if (!destinationManager.Toolbars.Exists(sourceToolbar.Key))
				{
					// A toolbar is cloned only when its key is missing from the destination. An
					// existing toolbar with that key instead receives the checked tools on top of
					// its current ones. A cloned main menu bar is demoted when the destination
					// already has one.
					destinationBar = sourceToolbar.Clone();

					// Ensure there is only one mainmenubar
					if (destinationManager.MainMenuBar != null && destinationBar.IsMainMenuBar)
						destinationBar.IsMainMenuBar = false;

					destinationManager.Toolbars.Add(destinationBar);
				}
				else
					destinationBar = destinationManager.Toolbars[sourceToolbar.Key];

				ToolEnumerator enumerator = sourceToolbar.Tools.GetEnumerator();
				while ( enumerator.MoveNext() )
				{
					ToolBase tool = enumerator.Current;

					// Only add it if it is checked
					if ( this.IsObjectChecked(tool) )
					{
						ToolBase newTool = destinationBar.Tools.AddTool(tool.Key);
						newTool.CopyToolSettings(tool);
					}
				}

				this.IncrementTask();
			}

			// Updates are ended in the reverse order they were begun.
			destinationManager.EndUpdate();
			this.previewManager.EndUpdate();

			((IUltraComponent)destinationManager).DesignerChangeNotificationsEnabled = prevEnabled;

			Cursor.Current = Cursors.Default;
		}

		private void ProcessPendingListViewChecks(System.Windows.Forms.ListView list, ArrayList argList, ToolsCollectionBase tools)
		{
			// The pending args are copied and the shared list is cleared before processing. Any
			// ItemCheck raised while processing then finds the list empty and posts a fresh call.
			ItemCheckEventArgs[] pendingArgs = (ItemCheckEventArgs[])argList.ToArray(typeof(ItemCheckEventArgs));
			argList.Clear();

			foreach(ItemCheckEventArgs checkArg in pendingArgs)
			{
				ListViewItem item = list.Items[checkArg.Index];

				// Checked cascades into EnsureToolsAreSelected and Unchecked into
				// UncheckToolHelper, both using the collection passed when the call was queued.
				// Indeterminate is ignored.
				if (checkArg.NewValue == CheckState.Checked)
				{
					this.EnsureToolsAreSelected(tools);
				}
				else if (checkArg.NewValue == CheckState.Unchecked)
				{						
					this.UncheckToolHelper(tools);
				}
			}
		}

		/// <summary>
		/// The active panel is brought to the front, enabled, shown and docked to Fill, so it
		/// occupies the area left between the header, the footer and the left spacer. Every other
		/// panel is hidden and undocked. Layout is suspended so it is recalculated once.
		/// </summary>
		private void ShowControl(WizardStep step)
		{
			this.SuspendLayout();

			// Hide all controls
			System.Windows.Forms.Control[] controls = { 
														  this.pnlStepChooseLayoutFile, 
														  this.pnlStepPopupMenuList, 
														  this.pnlStepToolbarsList, 
														  this.pnlStepToolsList,
														  this.pnlStepImporting
													  };

			System.Windows.Forms.Control showControl = this.GetControl(step);

			foreach ( System.Windows.Forms.Control control in controls )
			{
				if (showControl == control)
				{
					control.BringToFront();
					control.Enabled = true;
					control.Visible = true;
					control.Dock = DockStyle.Fill;
				}
				else
				{
					control.SendToBack();
					control.Enabled = false;
					control.Visible = false;
					control.Dock = DockStyle.None;
				}
			}

			this.ResumeLayout();
		}

		private void StartTask(int maxValue, string taskDescription)
		{
			this.lblTaskProgress.Text = taskDescription;
			// Update forces the label to repaint right away, because the import runs on the UI
			// thread without processing paint messages.
			this.lblTaskProgress.Update();

			// The value is reset before the maximum is set for the new task.
			this.prgTask.Value = this.prgTask.Minimum;
			this.prgTask.Maximum = maxValue;
		}

		/// <summary>
		/// Does the work of checking if the tools are used elsewhere and unchecks if not.
		/// </summary>
		/// <param name="tools"></param>
		private void UncheckToolHelper(ToolsCollectionBase tools)
		{
			// For each tool in the unchecked owner, this counts the other non-root instances that
			// share its SharedProps and whose owner is still checked and not being processed. A
			// tool with a count of zero is unchecked. For example, if Save sits on checked
			// toolbars A and B, unchecking A leaves Save checked (count 1); unchecking B
			// afterwards unchecks it (count 0).
			if (this.tempUncheckToolList == null)
				this.tempUncheckToolList = new ArrayList(3);

			// Keep track of the list view items being processed so
			// we don't do them again
			this.tempUncheckToolList.Add(tools.Owner);

			ArrayList removeToolList = new ArrayList(5);

			// If there are no checked items in the list view with
			// a like tool being used, remove the item
			foreach ( ToolBase tool in tools )
			{
				int checkedItemCount = 0;

				// Go over all of the tools that use the same SharedProperties
				foreach ( ToolBase itemTool in tool.SharedProps.ToolInstances )
				{
					if ( !this.IsSameObject(itemTool.Owner, tools.Owner) 
						&& !itemTool.IsRootTool )
					{
						// If the owner is already being processed, ignore the item
						bool ignore = false;
						foreach ( object obj in this.tempUncheckToolList )
						{
							if ( this.IsSameObject(itemTool.Owner, obj) )
							{
								ignore = true;
							}
						}

						if (!ignore && this.IsObjectChecked(itemTool.Owner))
						{
							checkedItemCount++;
						}
					}
				}

				if (checkedItemCount == 0)
					removeToolList.Add(tool);
			}

			// Now, remove the unchecked tools
			foreach ( ToolBase removing in removeToolList )
			{
				System.Windows.Forms.ListView list = removing is PopupMenuTool ? this.lvwPopupMenus : this.lvwTools;

				// Every item that is the same logical tool is unchecked. The ItemCheck handlers
				// stay attached here, so unchecking a popup item queues its own cascade through
				// ItemCheckHelper.
				for (int i = list.Items.Count - 1; i >= 0; i--)
				{
					ToolBase itemTool = list.Items[i].Tag as ToolBase;

					if (itemTool.IsSameLogicalTool(removing))
					{
						list.Items[i].Checked = false;
					}
				}
			}

			// The owner is removed from the in-progress list once it is done, so a later pass can
			// consider it again.
			this.tempUncheckToolList.Remove(tools.Owner);

			this.VerifyButtons();
        }

		/// <summary>
		/// Performs verification on the current state
		/// </summary>
		private void VerifyButtons()
		{
			// Start fresh each time
			this.buttonNext.Text = SR.GetString("ImportToolsWizard_Next");
			this.buttonCancel.Enabled = true;

			switch ( this.CurrentStep )
			{
				case WizardStep.ChooseLayout:
					this.buttonBack.Enabled = false;
					this.buttonNext.Enabled = this.txtFilename.Text.Length > 0;
					break;
				case WizardStep.Toolbars:
					this.buttonBack.Enabled = true;
					this.buttonNext.Enabled = true;
					break;
				case WizardStep.PopupMenus:
					this.buttonBack.Enabled = true;
					this.buttonNext.Enabled = true;
					break;
				case WizardStep.Tools:
					this.buttonBack.Enabled = true;
					this.buttonNext.Enabled = this.lvwPopupMenus.CheckedItems.Count > 0 || this.lvwToolbars.CheckedItems.Count > 0 || this.lvwTools.CheckedItems.Count > 0;
					this.buttonNext.Text = SR.GetString("ImportToolsWizard_Finish");
					break;
				case WizardStep.Importing:
					this.buttonBack.Enabled = false;
					this.buttonNext.Enabled = false;
					this.buttonCancel.Enabled = false;
					break;
			}
		}

		#endregion // NonPublic Methods

		#endregion // Methods

		#region Enums

		/// <summary>
		/// The declaration order matches the forward order of the wizard, though Navigate maps each
		/// transition explicitly.
		/// </summary>
		private enum WizardStep
		{
			ChooseLayout,
			Toolbars,
			PopupMenus,
			Tools,
			Importing
		}

		#endregion // Enums


		// Delegate to process pending Listview checks
		private delegate void ProcessPendingItemCheckHandler(ListView list, ArrayList argList, ToolsCollectionBase tools);
	}
}
