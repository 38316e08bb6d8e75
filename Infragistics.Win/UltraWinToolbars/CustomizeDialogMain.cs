using System;
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinToolbars.Design;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// The customize dialog: while it is open the toolbars are in customize mode (tools are dragged to move them, with
	/// Alt to copy them, off a toolbar to remove them). Its pages show and hide toolbars, and list the commands by
	/// category: drag one onto a toolbar, or add a command, insert existing tools, create, convert or import tools.
	/// In the designer a page edits the popup menus.
	/// </summary>
	public class CustomizeDialog : Form, IToolbarCustomizer
	{
		#region Member Variables

		private UltraToolbarsManager toolbarsManager;
		private bool designMode;
		private object selectedObject;
		private bool closing;
		private Point commandDragStart = Point.Empty;

		private TabControl tabs = new TabControl();
		private CheckedListBox lstToolbars = new CheckedListBox();
		private ListBox lstCategories = new ListBox();
		private ListBox lstCommands = new ListBox();
		private ComboBox cboTarget = new ComboBox();
		private Button btnNewToolbar, btnDeleteToolbar, btnAddCommand, btnInsertExisting, btnNewTool, btnConvertTool, btnImport, btnClose;

		#endregion //Member Variables

		public CustomizeDialog( UltraToolbarsManager toolbarsManager, bool designMode )
		{
			this.toolbarsManager = toolbarsManager;
			this.designMode = designMode;
			this.InitializeComponent();
		}

		#region Properties

		/// <summary>
		/// Returns true when the code runs with full trust: creating tools by their type and reading layout files need it.
		/// </summary>
		protected virtual bool IsFullTrust
		{
			get
			{
				try
				{
					new PermissionSet( PermissionState.Unrestricted ).Demand();
					return true;
				}
				catch ( SecurityException )
				{
					return false;
				}
			}
		}

		/// <summary>The tools of the toolbar or menu chosen to add commands to.</summary>
		private ToolsCollection TargetTools
		{
			get
			{
				if ( this.cboTarget.SelectedItem is UltraToolbar )
					return ( (UltraToolbar)this.cboTarget.SelectedItem ).Tools;

				ToolWrapper wrapper = this.cboTarget.SelectedItem as ToolWrapper;
				return wrapper == null ? null : ( (PopupMenuTool)wrapper.Tool ).Tools;
			}
		}

		private ToolBase SelectedCommand
		{
			get { return this.lstCommands.SelectedItem is ToolWrapper ? ( (ToolWrapper)this.lstCommands.SelectedItem ).Tool : null; }
		}

		#endregion //Properties

		#region Layout

		private Button AddButton( Control parent, string key, int x, int y, EventHandler click )
		{
			Button button = new Button();
			button.Text = SR.GetString( key );
			button.Name = key;
			button.Bounds = new Rectangle( x, y, 120, 24 );
			button.Click += click;
			parent.Controls.Add( button );
			return button;
		}

		private void InitializeComponent()
		{
			this.Text = SR.GetString( "CustomizeDlg_Title" );
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size( 460, 360 );
			this.Font = new Font( "Tahoma", 8.25F );

			this.lstToolbars.Name = "lstToolbars";
			this.lstCategories.Name = "lstCategories";
			this.lstCommands.Name = "lstCommands";
			this.cboTarget.Name = "cboTarget";
			this.tabs.Name = "tabs";
			this.tabs.Bounds = new Rectangle( 6, 6, 448, 314 );
			this.Controls.Add( this.tabs );

			TabPage toolbarsPage = new TabPage( SR.GetString( "CustomizeDlg_ToolbarsPage" ) );
			this.lstToolbars.Bounds = new Rectangle( 6, 6, 300, 272 );
			this.lstToolbars.CheckOnClick = true;
			this.lstToolbars.ItemCheck += new ItemCheckEventHandler( this.OnToolbarCheck );
			toolbarsPage.Controls.Add( this.lstToolbars );
			this.btnNewToolbar = this.AddButton( toolbarsPage, "CustomizeDlg_NewToolbar", 314, 6, new EventHandler( this.OnNewToolbar ) );
			this.btnDeleteToolbar = this.AddButton( toolbarsPage, "CustomizeDlg_DeleteToolbar", 314, 36, new EventHandler( this.OnDeleteToolbar ) );
			this.tabs.TabPages.Add( toolbarsPage );

			TabPage commandsPage = new TabPage( SR.GetString( "CustomizeDlg_CommandsPage" ) );
			this.lstCategories.Bounds = new Rectangle( 6, 6, 120, 242 );
			this.lstCategories.SelectedIndexChanged += delegate { this.RefreshCommands(); };
			this.lstCommands.Bounds = new Rectangle( 132, 6, 174, 242 );
			this.lstCommands.DrawMode = DrawMode.OwnerDrawVariable;
			this.lstCommands.MeasureItem += delegate( object sender, MeasureItemEventArgs e ) { DesignerUtilities.ProcessMeasureItem( this.toolbarsManager, this, sender, e ); };
			this.lstCommands.DrawItem += delegate( object sender, DrawItemEventArgs e ) { DesignerUtilities.ProcessDrawItem( this.toolbarsManager, this, sender, e ); };
			this.lstCommands.MouseDown += delegate( object sender, MouseEventArgs e ) { this.commandDragStart = e.Button == MouseButtons.Left ? e.Location : Point.Empty; };
			this.lstCommands.MouseMove += new MouseEventHandler( this.OnCommandsMouseMove );
			this.cboTarget.Bounds = new Rectangle( 6, 256, 300, 21 );
			this.cboTarget.DropDownStyle = ComboBoxStyle.DropDownList;
			commandsPage.Controls.AddRange( new Control[] { this.lstCategories, this.lstCommands, this.cboTarget } );
			this.btnAddCommand = this.AddButton( commandsPage, "CustomizeDlg_AddCommand", 314, 6, new EventHandler( this.OnAddCommand ) );
			this.btnInsertExisting = this.AddButton( commandsPage, "CustomizeDlg_InsertExisting", 314, 36, new EventHandler( this.OnInsertExisting ) );
			this.btnNewTool = this.AddButton( commandsPage, "CustomizeDlg_NewTool", 314, 66, new EventHandler( this.OnNewTool ) );
			this.btnConvertTool = this.AddButton( commandsPage, "CustomizeDlg_ConvertTool", 314, 96, new EventHandler( this.OnConvertTool ) );
			this.btnImport = this.AddButton( commandsPage, "CustomizeDlg_Import", 314, 126, new EventHandler( this.OnImport ) );
			this.tabs.TabPages.Add( commandsPage );

			if ( this.designMode )
			{
				TabPage menusPage = new TabPage( SR.GetString( "CustomizeDlg_MenusPage" ) );
				PopupMenuDesignerControl menuDesigner = new PopupMenuDesignerControl( this, this.toolbarsManager );
				menuDesigner.Dock = DockStyle.Fill;
				menusPage.Controls.Add( menuDesigner );
				this.tabs.TabPages.Add( menusPage );
			}

			this.btnClose = this.AddButton( this, "CustomizeLoadSaveCloseButton", 334, 328, delegate { this.Close(); } );
			this.CancelButton = this.btnClose;
		}

		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad( e );

			bool fullTrust = this.IsFullTrust;
			this.btnNewTool.Enabled = fullTrust;
			this.btnConvertTool.Enabled = fullTrust;
			this.btnImport.Enabled = fullTrust;
			this.RefreshLists();
		}

		/// <summary>Fills the lists again from the manager's toolbars and tools.</summary>
		internal void RefreshLists()
		{
			this.lstToolbars.Items.Clear();

			foreach ( UltraToolbar toolbar in this.toolbarsManager.Toolbars )
				this.lstToolbars.Items.Add( toolbar, toolbar.Visible );

			// Mono paints an item added to a shown list before it stores its check: the last one would stay unticked
			this.lstToolbars.Invalidate();

			object category = this.lstCategories.SelectedItem;
			DesignerUtilities.LoadCategoriesIntoControl( this.toolbarsManager, this.lstCategories, true, true );
			this.lstCategories.SelectedIndex = Math.Max( 0, category == null ? 0 : this.lstCategories.FindStringExact( category.ToString() ) );

			object target = this.cboTarget.SelectedItem;
			this.cboTarget.Items.Clear();

			foreach ( UltraToolbar toolbar in this.toolbarsManager.Toolbars )
				this.cboTarget.Items.Add( toolbar );

			foreach ( ToolBase tool in this.toolbarsManager.Tools )
			{
				if ( tool is PopupMenuTool )
					this.cboTarget.Items.Add( new ToolWrapper( tool, false ) );
			}

			if ( this.cboTarget.Items.Count > 0 )
				this.cboTarget.SelectedIndex = target != null && this.cboTarget.Items.Contains( target ) ? this.cboTarget.Items.IndexOf( target ) : 0;
		}

		private void RefreshCommands()
		{
			this.lstCommands.Items.Clear();
			DesignerUtilities.AddCollectionToolsToList( this.toolbarsManager.Tools, this.lstCommands.Items, this.lstCategories.SelectedItem as CategoryWrapper,
				false, false, false, null, false, false, false );
		}

		#endregion //Layout

		#region Event handlers

		private void OnToolbarCheck( object sender, ItemCheckEventArgs e )
		{
			( (UltraToolbar)this.lstToolbars.Items[ e.Index ] ).Visible = e.NewValue == CheckState.Checked;
		}

		private void OnNewToolbar( object sender, EventArgs e )
		{
			int number = this.toolbarsManager.Toolbars.Count + 1;

			while ( this.toolbarsManager.Toolbars.Exists( SR.GetString( "CustomizeDlg_NewToolbarKey", number ) ) )
				number++;

			this.toolbarsManager.Toolbars.AddToolbar( SR.GetString( "CustomizeDlg_NewToolbarKey", number ) );
			this.RefreshLists();
		}

		private void OnDeleteToolbar( object sender, EventArgs e )
		{
			UltraToolbar toolbar = this.lstToolbars.SelectedItem as UltraToolbar;

			if ( toolbar != null )
			{
				this.toolbarsManager.Toolbars.Remove( toolbar );
				this.RefreshLists();
			}
		}

		private void OnCommandsMouseMove( object sender, MouseEventArgs e )
		{
			if ( this.commandDragStart == Point.Empty || e.Button != MouseButtons.Left || this.SelectedCommand == null )
				return;

			if ( Math.Abs( e.X - this.commandDragStart.X ) > SystemInformation.DragSize.Width || Math.Abs( e.Y - this.commandDragStart.Y ) > SystemInformation.DragSize.Height )
			{
				this.commandDragStart = Point.Empty;
				this.toolbarsManager.BeginCustomizeToolDrag( this.SelectedCommand );
			}
		}

		private void OnAddCommand( object sender, EventArgs e )
		{
			using ( CustomizeDialogAddCommand dialog = new CustomizeDialogAddCommand( this.toolbarsManager ) )
			{
				if ( this.ShowDialog( dialog ) == DialogResult.OK && dialog.SelectedTool != null && this.TargetTools != null )
					this.TargetTools.AddTool( dialog.SelectedTool.Key );
			}
		}

		private void OnInsertExisting( object sender, EventArgs e )
		{
			ToolsCollection target = this.TargetTools;

			if ( target == null )
				return;

			UltraToolbar toolbar = target.Owner as UltraToolbar;

			using ( CustomizeDialogExistingTool dialog = new CustomizeDialogExistingTool( this, target.OwnerIsPopupMenu, toolbar != null, toolbar != null && toolbar.IsVertical,
				target, -1, this.toolbarsManager.Tools ) )
				this.ShowDialog( dialog );
		}

		private void OnNewTool( object sender, EventArgs e )
		{
			CategoryWrapper category = this.lstCategories.SelectedItem as CategoryWrapper;

			using ( CustomizeDialogNewTool dialog = new CustomizeDialogNewTool( this.toolbarsManager, this, category == null || category.Category == null ? string.Empty : category.Category ) )
				this.ShowDialog( dialog );
		}

		private void OnConvertTool( object sender, EventArgs e )
		{
			if ( this.SelectedCommand == null )
				return;

			using ( CustomizeDialogConvertTool dialog = new CustomizeDialogConvertTool( this.SelectedCommand ) )
				this.ShowDialog( dialog );

			this.RefreshLists();
		}

		private void OnImport( object sender, EventArgs e )
		{
			using ( ImportToolsDialog dialog = new ImportToolsDialog( this.toolbarsManager ) )
				this.ShowDialog( dialog );

			this.RefreshLists();
		}

		protected override void OnMouseDown( MouseEventArgs e )
		{
			base.OnMouseDown( e );
			this.toolbarsManager.OnCustomizeDialogMouseDown( e );
		}

		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );
			this.toolbarsManager.OnCustomizeDialogMouseMove( e );
		}

		protected override void OnMouseUp( MouseEventArgs e )
		{
			base.OnMouseUp( e );
			this.toolbarsManager.OnCustomizeDialogMouseUp( e );
		}

		protected override void OnFormClosed( FormClosedEventArgs e )
		{
			this.closing = true;
			this.toolbarsManager.ExitCustomizeMode( this );
			base.OnFormClosed( e );
		}

		#endregion //Event handlers

		#region IToolbarCustomizer

		public void OnEnterCustomizeMode( UltraToolbarsManager managerBeingDesigned )
		{
		}

		public void OnExitCustomizeMode()
		{
			if ( !this.closing )
				this.Close();
		}

		public void SetCapture( bool capture )
		{
			this.Capture = capture;
		}

		public void DragItemStart( DragItemType itemType )
		{
		}

		public void DragItemEnd( DragItemType itemType )
		{
			if ( itemType == DragItemType.TearawayToolbar )
				this.RefreshLists();
		}

		public void CloseToolContextMenus()
		{
			this.toolbarsManager.PopupManager.CloseAllPopups();
		}

		/// <summary>The context menu of a tool: delete it, begin or end a group with it, convert it.</summary>
		public void DisplayToolContextMenu( ToolBase tool, Point pt )
		{
			ContextMenu menu = new ContextMenu();
			menu.MenuItems.Add( SR.GetString( "CustomizerMenu_Delete" ), delegate { if ( tool.ParentCollection != null ) tool.ParentCollection.Remove( tool ); } );
			menu.MenuItems.Add( SR.GetString( "CustomizerMenu_BeginGroup" ), delegate
			{
				tool.CustomizedIsFirstInGroup = tool.IsFirstInGroupResolved ? DefaultableBoolean.False : DefaultableBoolean.True;
			} ).Checked = tool.IsFirstInGroupResolved;
			menu.MenuItems.Add( SR.GetString( "CustomizerMenu_Convert" ), delegate
			{
				using ( CustomizeDialogConvertTool dialog = new CustomizeDialogConvertTool( tool ) )
					this.ShowDialog( dialog );
			} ).Enabled = this.IsFullTrust;
			menu.Show( this, this.PointToClient( pt ) );
		}

		/// <summary>The dialog shows no place holders for new tools.</summary>
		public void DisplayNewToolContextMenu( NewToolPlaceHolderTool placeHolder, Point screenPt )
		{
		}

		public void OnExistingToolsInserted( ToolsCollectionBase destination )
		{
			if ( destination != null && destination.OwnerIsPopupMenu )
				( (PopupMenuTool)destination.Owner ).RefreshDropDownContents();
		}

		public void OnNewToolAdded( ToolBase tool )
		{
			this.RefreshLists();
		}

		public void OnNewCustomizeToolSelected( ToolBase tool, Point mousePoint )
		{
			this.selectedObject = tool;
		}

		public void OnToolbarClicked( UltraToolbar toolbar )
		{
			this.selectedObject = toolbar;
			this.lstToolbars.SelectedItem = toolbar;
		}

		public object SelectedObject { get { return this.selectedObject; } }

		public bool ShouldDisplayNewToolPlaceHolder { get { return false; } }

		public DialogResult ShowDialog( Form form )
		{
			return form.ShowDialog( this );
		}

		#endregion //IToolbarCustomizer
	}
}
