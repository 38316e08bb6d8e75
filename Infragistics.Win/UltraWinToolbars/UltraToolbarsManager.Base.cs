using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinToolbars.Design;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>The look of the toolbars and menus.</summary>
	public enum ToolbarStyle
	{
		Default, Office2003, VisualStudio2005,
	}

	/// <summary>
	/// The part of the toolbars manager that the drag handling rests on: its tools and toolbars, the dock areas and
	/// floating windows, menus, customize mode, events, and the saving and loading of its layout.
	/// </summary>
	[Designer(typeof(UltraToolbarsManagerDesigner))]
	public partial class UltraToolbarsManager : IUltraComponent
	{
		#region Member Variables

		public static readonly Guid BUTTON_TOOLID = new Guid( "8a9e0ec7-4e2b-4d0a-9f3e-1b2a6f2f0001" );
		public static readonly Guid POPUPMENU_TOOLID = new Guid( "8a9e0ec7-4e2b-4d0a-9f3e-1b2a6f2f0002" );
		private static readonly Guid MDIMERGEPLACEHOLDER_TOOLID = new Guid( "8a9e0ec7-4e2b-4d0a-9f3e-1b2a6f2f0003" );
		private static Hashtable toolTypes;

		private ToolsCollection tools;
		private UltraToolbarsCollection toolbars;
		private Control dockWithinContainer;
		private UltraToolbarsDockArea[] dockAreas;
		private Hashtable floatingWindows = new Hashtable();
		private PopupManager popupManager;
		private ToolbarStyle style = ToolbarStyle.Default;
		private bool showBuiltInToolTypesInCustomizer = true;
		private ImageList imageListSmall;
		private Color imageTransparentColor = Color.Transparent;
		private bool isCustomizerToolbarManager;
		private bool designerChangeNotificationsEnabled = true;
		private ToolbarListMenuAgent toolbarListAgent;
		private ToolBase activeTool;
		private ToolTip toolTip;

		// customize mode
		private IToolbarCustomizer customizeDialog;
		private ToolBase toolBeingCustomized;

		// tool drag
		private ToolBase toolBeingDragged;
		private ToolDragPointInfo toolDragPointInfo;
		private Point toolCapturePoint;
		private bool toolDragIsPending;
		private bool inOnDragToolBegin;

		// toolbar drag
		private UltraToolbar toolbarBeingDragged;
		private UltraToolbar toolbarWithCapture;
		private UltraToolbar holdToolbarWithCapture;
		private FloatingToolbarWindowBase floatingWindowBeingDragged;
		private Point toolbarDragOffset;
		private Point toolbarCapturePoint;
		private Point toolbarLastDragPoint;
		private Point originalCapturePoint;
		private bool toolbarDragTypeFourWay;
		private bool toolbarDragTypePending;
		private bool toolbarDragStartDragEventFired;
		private int holdToolbarTargetPositionInDockRow;

		// tearaway drag
		private PopupMenuTool tearawayBeingDragged;
		private Point tearawayCapturePoint;
		private Point tearawayDragOffset;
		private Rectangle tearawayDragThreshholdRect;
		private bool tearawayDragIsPending;
		private bool isUnhidingTearawayDropdown;

		#endregion //Member Variables

		#region Events

		/// <summary>Fired when a button tool is clicked.</summary>
		public event ToolClickEventHandler ToolClick;

		/// <summary>Fired after a menu drops down.</summary>
		public event ToolDropdownEventHandler AfterToolDropdown;

		/// <summary>Fired after a menu closes up.</summary>
		public event ToolDropdownEventHandler AfterToolCloseup;

		/// <summary>Fired when a toolbar starts or ends being dragged, is docked or undocked.</summary>
		public event ToolbarModifiedEventHandler ToolbarModified;

		#endregion //Events

		#region Constructors

		public UltraToolbarsManager()
		{
			this.tools = new ToolsCollection( this );
			this.toolbars = new UltraToolbarsCollection( this );
			this.popupManager = new PopupManager( this );
		}

		public UltraToolbarsManager( IContainer container ) : this()
		{
			container.Add( this );
		}

		#endregion //Constructors

		#region Properties

		/// <summary>The built-in tool types the customize dialogs can create, by tool id (ToolDefinition values).</summary>
		public static Hashtable ToolTypes
		{
			get
			{
				if ( toolTypes == null )
				{
					BuiltInToolProvider provider = new BuiltInToolProvider();
					toolTypes = new Hashtable();
					toolTypes[ BUTTON_TOOLID ] = new ToolDefinition( BUTTON_TOOLID, typeof(ButtonTool), provider, false );
					toolTypes[ POPUPMENU_TOOLID ] = new ToolDefinition( POPUPMENU_TOOLID, typeof(PopupMenuTool), provider, false );
					toolTypes[ MDIMERGEPLACEHOLDER_TOOLID ] = new ToolDefinition( MDIMERGEPLACEHOLDER_TOOLID, typeof(MdiMergePlaceholderTool), provider, false );
				}

				return toolTypes;
			}
		}

		/// <summary>The root tools: one of each tool, whose instances the toolbars and menus show.</summary>
		public ToolsCollection Tools { get { return this.tools; } }

		public UltraToolbarsCollection Toolbars { get { return this.toolbars; } }

		/// <summary>
		/// The control (usually the form) at whose edges the toolbars are docked; setting it creates the dock areas.
		/// </summary>
		[DefaultValue(null)]
		public Control DockWithinContainer
		{
			get { return this.dockWithinContainer; }
			set
			{
				if ( this.dockWithinContainer == value )
					return;

				this.DestroyDockAreas();
				this.dockWithinContainer = value;

				if ( value != null )
					this.CreateDockAreas();
			}
		}

		/// <summary>The toolbar that is the main menu bar, or null.</summary>
		public UltraToolbar MainMenuBar
		{
			get
			{
				foreach ( UltraToolbar toolbar in this.toolbars )
				{
					if ( toolbar.IsMainMenuBar )
						return toolbar;
				}

				return null;
			}
		}

		[DefaultValue(ToolbarStyle.Default)]
		public ToolbarStyle Style
		{
			get { return this.style; }
			set { this.style = value; this.DirtyChildElements(); }
		}

		/// <summary>Returns or sets whether the customize dialogs offer the built-in tool types.</summary>
		[DefaultValue(true)]
		public bool ShowBuiltInToolTypesInCustomizer
		{
			get { return this.showBuiltInToolTypesInCustomizer; }
			set { this.showBuiltInToolTypesInCustomizer = value; }
		}

		/// <summary>The images that tools refer to by index.</summary>
		[DefaultValue(null)]
		public ImageList ImageListSmall
		{
			get { return this.imageListSmall; }
			set { this.imageListSmall = value; this.DirtyChildElements(); }
		}

		/// <summary>The colour drawn transparent in tool images.</summary>
		public Color ImageTransparentColor
		{
			get { return this.imageTransparentColor; }
			set { this.imageTransparentColor = value; }
		}

		public bool ShouldSerializeImageTransparentColor()
		{
			return this.imageTransparentColor != Color.Transparent;
		}

		/// <summary>Returns or sets whether this manager only shows a customizer's own menus.</summary>
		[Browsable(false)]
		public bool IsCustomizerToolbarManager
		{
			get { return this.isCustomizerToolbarManager; }
			set { this.isCustomizerToolbarManager = value; }
		}

		/// <summary>Returns true while the toolbars are being customized.</summary>
		[Browsable(false)]
		public bool Customizing { get { return this.customizeDialog != null; } }

		/// <summary>The customizer (dialog or in-place customizer) while customizing.</summary>
		[Browsable(false)]
		public IToolbarCustomizer CustomizeDialog { get { return this.customizeDialog; } }

		/// <summary>The tool selected while customizing.</summary>
		[Browsable(false)]
		public ToolBase ToolBeingCustomized
		{
			get { return this.toolBeingCustomized; }
			set
			{
				if ( this.toolBeingCustomized == value )
					return;

				this.toolBeingCustomized = value;
				this.InvalidateControls();
			}
		}

		[Browsable(false)]
		public ToolBase ToolBeingDragged { get { return this.toolBeingDragged; } }

		[Browsable(false)]
		public UltraToolbar ToolbarBeingDragged { get { return this.toolbarBeingDragged; } }

		/// <summary>Where the tool being dragged is.</summary>
		[Browsable(false)]
		public ToolDragPointInfo ToolDragPointInfo
		{
			get
			{
				if ( this.toolDragPointInfo == null )
					this.toolDragPointInfo = new ToolDragPointInfo();

				return this.toolDragPointInfo;
			}
		}

		[Browsable(false)]
		public PopupManager PopupManager { get { return this.popupManager; } }

		/// <summary>The windows of the open menus.</summary>
		[Browsable(false)]
		public ArrayList PopupControls
		{
			get
			{
				ArrayList controls = new ArrayList();

				foreach ( PopupMenuAgent agent in this.popupManager.Agents )
					controls.Add( agent.PopupControl );

				return controls;
			}
		}

		internal bool IsDesignMode { get { return this.DesignMode; } }

		internal bool IsInherited { get { return this.IsInheritedDesignComponent( this ); } }

		internal UltraToolbar ToolbarWithCapture
		{
			get { return this.toolbarWithCapture; }
			set { this.toolbarWithCapture = value; }
		}

		private bool IsFormActive
		{
			get
			{
				Form form = this.dockWithinContainer == null ? null : this.dockWithinContainer.FindForm();
				return form != null && Form.ActiveForm == form;
			}
		}

		bool IUltraComponent.DesignerChangeNotificationsEnabled
		{
			get { return this.designerChangeNotificationsEnabled; }
			set { this.designerChangeNotificationsEnabled = value; }
		}

		#endregion //Properties

		#region Interface implementations

		void ISupportInitialize.BeginInit()
		{
			this.BeginUpdate();
		}

		void ISupportInitialize.EndInit()
		{
			this.EndUpdate();
			this.DirtyChildElements();
		}

		/// <summary>The manager provides no extender properties.</summary>
		bool IExtenderProvider.CanExtend( object extendee )
		{
			return false;
		}

		void IToolsCollectionOwner.OnToolsCollectionChanged( ToolsCollectionBase tools )
		{
			this.DirtyChildElements();
		}

		/// <summary>
		/// Watches the application's mouse and keys: drags of toolbars, tools and torn away menus follow the mouse,
		/// a click elsewhere closes the open menus, keys navigate them, and tool shortcuts click their tools.
		/// </summary>
		bool IMessageFilter.PreFilterMessage( ref Message m )
		{
			const int WM_KEYDOWN = 0x100, WM_SYSKEYDOWN = 0x104, WM_MOUSEMOVE = 0x200, WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202, WM_RBUTTONDOWN = 0x204;

			switch ( m.Msg )
			{
				case WM_MOUSEMOVE:
					if ( this.tearawayBeingDragged != null )
						this.OnDragTearawayMove();
					else if ( this.toolbarBeingDragged != null )
						this.OnDragToolbarMove();
					else if ( this.toolBeingDragged != null )
						this.OnDragToolMove();
					break;

				case WM_LBUTTONUP:
					if ( this.tearawayBeingDragged != null )
						this.OnDragTearawayEnd();
					else if ( this.toolbarBeingDragged != null )
						this.OnDragToolbarEnd();
					else if ( this.toolBeingDragged != null )
						this.OnDragToolEnd();
					break;

				case WM_LBUTTONDOWN:
				case WM_RBUTTONDOWN:
					if ( this.popupManager.Agents.Count > 0 && !DropDownManager.IsAutoCloseUpSuspended && !this.IsOverOwnControl( Control.MousePosition ) )
						this.popupManager.CloseAllPopups();
					break;

				case WM_KEYDOWN:
				case WM_SYSKEYDOWN:
					Keys key = (Keys)m.WParam.ToInt32();

					if ( this.popupManager.Agents.Count > 0 )
						return key == Keys.Escape ? this.ProcessEscapeKey( false, false ) : this.ProcessNavigationKey( key, false, false );

					if ( this.IsFormActive && !this.Customizing )
					{
						foreach ( ToolBase tool in this.tools )
						{
							if ( tool.SharedProps.Shortcut != Shortcut.None && (Keys)tool.SharedProps.Shortcut == ( key | Control.ModifierKeys ) )
							{
								this.OnToolClick( tool );
								return true;
							}
						}
					}
					break;
			}

			return false;
		}

		private bool IsOverOwnControl( Point screenPoint )
		{
			foreach ( Control control in this.GetDropTargets() )
			{
				if ( control.Visible && control.RectangleToScreen( control.ClientRectangle ).Contains( screenPoint ) )
					return true;
			}

			return false;
		}

		#endregion //Interface implementations

		#region Base overrides

		protected override void ChangeControlsVisibleState()
		{
			this.popupManager.CloseAllPopups();

			if ( this.dockAreas != null )
			{
				foreach ( UltraToolbarsDockArea area in this.dockAreas )
					area.Visible = this.Visible;
			}

			this.DirtyChildElements();
		}

		protected override void ChangeControlsEnabledState()
		{
			if ( this.dockAreas != null )
			{
				foreach ( UltraToolbarsDockArea area in this.dockAreas )
					area.Enabled = this.Enabled;
			}

			foreach ( FloatingToolbarWindowBase window in this.floatingWindows.Values )
				window.Enabled = this.Enabled;
		}

		/// <summary>Builds the rows of the dock areas again and lays out all toolbars.</summary>
		protected override void DirtyChildElements()
		{
			if ( this.IsUpdating || this.dockAreas == null )
				return;

			foreach ( UltraToolbarsDockArea area in this.dockAreas )
				area.DirtyChildElements();

			foreach ( UltraToolbar toolbar in this.toolbars )
				this.UpdateFloatingWindow( toolbar );

			foreach ( PopupMenuAgent agent in this.popupManager.Agents )
				agent.PopupControl.RefreshItems();
		}

		protected override void InvalidateControls()
		{
			if ( this.dockAreas == null || this.IsUpdating )
				return;

			foreach ( Control control in this.GetDropTargets() )
				control.Invalidate();
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				this.popupManager.CloseAllPopups();
				this.DockWithinContainer = null;

				if ( this.toolTip != null )
					this.toolTip.Dispose();
			}

			base.Dispose( disposing );
		}

		#endregion //Base overrides

		#region Dock areas and floating windows

		private void CreateDockAreas()
		{
			this.dockAreas = new UltraToolbarsDockArea[4];
			DockedPosition[] positions = { DockedPosition.Left, DockedPosition.Right, DockedPosition.Top, DockedPosition.Bottom };

			// sent to the back in this order, the top and bottom areas are docked first: they span the whole width
			for ( int i = 0; i < positions.Length; i++ )
			{
				UltraToolbarsDockArea area = new UltraToolbarsDockArea( this, positions[i] );
				this.dockAreas[i] = area;
				this.dockWithinContainer.Controls.Add( area );
				area.SendToBack();
			}

			if ( !this.DesignMode && !this.isCustomizerToolbarManager )
				Application.AddMessageFilter( this );

			this.DirtyChildElements();
		}

		private void DestroyDockAreas()
		{
			if ( this.dockAreas == null )
				return;

			Application.RemoveMessageFilter( this );

			foreach ( UltraToolbarsDockArea area in this.dockAreas )
				area.Dispose();

			foreach ( FloatingToolbarWindowBase window in this.floatingWindows.Values )
				window.Dispose();

			this.floatingWindows.Clear();
			this.dockAreas = null;
		}

		/// <summary>Returns the dock area a toolbar is docked in (null for a floating one).</summary>
		internal UltraToolbarsDockArea GetToolbarDockArea( UltraToolbar toolbar )
		{
			if ( this.dockAreas == null || toolbar.DockedPosition == DockedPosition.Floating )
				return null;

			foreach ( UltraToolbarsDockArea area in this.dockAreas )
			{
				if ( area.DockedPosition == toolbar.DockedPosition )
					return area;
			}

			return null;
		}

		/// <summary>Returns the floating window of a toolbar (made the first time; hidden while the toolbar is docked).</summary>
		internal FloatingToolbarWindowBase GetFloatingWindow( UltraToolbar toolbar )
		{
			if ( this.dockWithinContainer == null )
				return null;

			FloatingToolbarWindowBase window = (FloatingToolbarWindowBase)this.floatingWindows[ toolbar ];

			if ( window == null || window.IsDisposed )
			{
				window = new FloatingToolbarWindowBase( this, toolbar );
				window.Font = this.dockWithinContainer.Font;
				window.Location = toolbar.FloatingLocation;
				this.floatingWindows[ toolbar ] = window;
			}

			return window;
		}

		private void UpdateFloatingWindow( UltraToolbar toolbar )
		{
			bool show = toolbar.DockedPosition == DockedPosition.Floating && toolbar.VisibleResolved && !toolbar.Disposed && this.dockWithinContainer != null;
			FloatingToolbarWindowBase window = show ? this.GetFloatingWindow( toolbar ) : (FloatingToolbarWindowBase)this.floatingWindows[ toolbar ];

			if ( window == null || window.IsDisposed )
				return;

			if ( show )
			{
				window.UpdateSize();

				if ( !window.Visible )
				{
					window.Owner = this.dockWithinContainer.FindForm();
					window.Show();
				}
			}
			else if ( window.Visible )
				window.Hide();
		}

		/// <summary>The controls a tool can be dropped on: open menus first, then floating windows, then dock areas.</summary>
		internal ArrayList GetDropTargets()
		{
			ArrayList targets = new ArrayList();

			for ( int i = this.popupManager.Agents.Count - 1; i >= 0; i-- )
				targets.Add( ( (PopupMenuAgent)this.popupManager.Agents[i] ).PopupControl );

			foreach ( FloatingToolbarWindowBase window in this.floatingWindows.Values )
			{
				if ( !window.IsDisposed )
					targets.Add( window.DockArea );
			}

			if ( this.dockAreas != null )
				targets.AddRange( this.dockAreas );

			return targets;
		}

		/// <summary>
		/// Returns the dock area a toolbar dragged to the screen point docks in: one whose rectangle, or for a thin one
		/// the strip along its edge of the container, holds the point.
		/// </summary>
		internal UltraToolbarsDockArea DockAreaFromDragPoint( Point screenPoint )
		{
			if ( this.dockAreas == null )
				return null;

			foreach ( UltraToolbarsDockArea area in this.dockAreas )
			{
				Rectangle rect = area.Parent.RectangleToScreen( area.Bounds );
				int hotspot = area.RowThickness / 2;

				switch ( area.DockedPosition )
				{
					case DockedPosition.Top:	rect.Height = Math.Max( rect.Height, hotspot ); break;
					case DockedPosition.Bottom:	rect = Rectangle.FromLTRB( rect.Left, Math.Min( rect.Top, rect.Bottom - hotspot ), rect.Right, rect.Bottom ); break;
					case DockedPosition.Left:	rect.Width = Math.Max( rect.Width, hotspot ); break;
					case DockedPosition.Right:	rect = Rectangle.FromLTRB( Math.Min( rect.Left, rect.Right - hotspot ), rect.Top, rect.Right, rect.Bottom ); break;
				}

				if ( rect.Contains( screenPoint ) )
					return area;
			}

			return null;
		}

		/// <summary>Gives the mouse capture of a toolbar drag to the control the toolbar is now on.</summary>
		private void TransferToolbarDragMouseCapture( Control control )
		{
			if ( control != null && !control.Capture && Control.MouseButtons == MouseButtons.Left )
				control.Capture = true;
		}

		/// <summary>
		/// Moves a toolbar to an edge, row and column, or floats it (a window placed under the pointer while dragging).
		/// </summary>
		internal void RepositionToolbar( UltraToolbar toolbar, DockedPosition position, int row, int column )
		{
			UltraToolbarsDockArea oldArea = this.GetToolbarDockArea( toolbar );
			bool wasFloating = toolbar.DockedPosition == DockedPosition.Floating;

			toolbar.InternalSetDockedPosition( position );
			toolbar.InternalSetDockedRow( row, false );
			toolbar.InternalSetDockedColumn( column, false );

			if ( position == DockedPosition.Floating && !wasFloating && this.dockWithinContainer != null )
			{
				// a dragged toolbar's window is then moved on by the pointer's way since the drag started
				Point location = toolbar.FloatingLocation;

				if ( toolbar == this.toolbarBeingDragged )
				{
					location = this.toolbarCapturePoint;
					location.Offset( -this.toolbarDragOffset.X, -this.toolbarDragOffset.Y );
				}

				toolbar.FloatingLocation = location;
				this.GetFloatingWindow( toolbar ).Location = location;
			}

			UltraToolbarsDockArea newArea = this.GetToolbarDockArea( toolbar );

			if ( newArea != null )
			{
				newArea.SyncRows( toolbar );
				newArea.PerformLayout();
				newArea.Invalidate();
			}

			if ( oldArea != null && oldArea != newArea )
				oldArea.DirtyChildElements();

			this.UpdateFloatingWindow( toolbar );
		}

		internal void OnToolbarAdded( UltraToolbar toolbar )
		{
			this.DirtyToolbar( toolbar );
		}

		internal void OnToolbarRemoved( UltraToolbar toolbar )
		{
			FloatingToolbarWindowBase window = (FloatingToolbarWindowBase)this.floatingWindows[ toolbar ];

			if ( window != null )
			{
				window.Dispose();
				this.floatingWindows.Remove( toolbar );
			}

			this.DirtyChildElements();
		}

		internal void OnToolbarVisibleChanged( UltraToolbar toolbar )
		{
			toolbar.CloseOpenSubmenuTools( null );
			this.DirtyToolbar( toolbar );
		}

		/// <summary>Lays out the area or window of a toolbar again.</summary>
		internal void DirtyToolbar( UltraToolbar toolbar )
		{
			if ( this.IsUpdating )
				return;

			UltraToolbarsDockArea area = this.GetToolbarDockArea( toolbar );

			if ( area != null )
				area.DirtyChildElements();

			this.UpdateFloatingWindow( toolbar );
		}

		#endregion //Dock areas and floating windows

		#region Toolbar drag

		private void NotifyToolbarDragStart()
		{
			if ( this.Customizing )
				this.CustomizeDialog.DragItemStart( DragItemType.Toolbar );
		}

		/// <summary>
		/// Ends the drag of a toolbar where it is: it keeps that position as its docked one.
		/// </summary>
		internal void OnDragToolbarEnd()
		{
			UltraToolbar toolbar = this.toolbarBeingDragged;

			if ( toolbar == null )
				return;

			this.toolbarBeingDragged = null;
			this.floatingWindowBeingDragged = null;
			Cursor.Current = Cursors.Default;

			foreach ( Control control in this.GetDropTargets() )
			{
				control.Capture = false;

				if ( control is UltraToolbarsDockArea )
					( (UltraToolbarsDockArea)control ).ClearLocationSnaphot();
			}

			toolbar.SaveDockedPosition();

			if ( toolbar.DockedPosition != DockedPosition.Floating )
				toolbar.InitialDockPending = false;

			if ( this.toolbarDragStartDragEventFired )
				this.FireEvent( ToolbarEventIds.ToolbarModified, new ToolbarModifiedEventArgs( toolbar, ToolbarChangeType.EndDrag ) );

			if ( this.Customizing && !this.toolbarDragTypePending )
				this.CustomizeDialog.DragItemEnd( DragItemType.Toolbar );
		}

		#endregion //Toolbar drag

		#region Tearaway

		/// <summary>
		/// Starts tearing a menu away by the strip at its top: once the pointer leaves a small square the menu becomes a
		/// floating toolbar that follows it.
		/// </summary>
		internal void BeginTearaway( PopupMenuTool menu, PopupMenuControl popup )
		{
			Point point = Control.MousePosition;
			Size dragSize = SystemInformation.DragSize;

			this.tearawayBeingDragged = menu;
			this.tearawayCapturePoint = point;
			this.tearawayDragIsPending = true;
			this.tearawayDragThreshholdRect = new Rectangle( point.X - dragSize.Width * 2, point.Y - dragSize.Height * 2, dragSize.Width * 4, dragSize.Height * 4 );
			this.tearawayDragOffset = popup.PointToClient( point );
			this.holdToolbarWithCapture = this.toolbarWithCapture;

			DropDownManager.SuspendAutoCloseUp();
			this.FireEvent( ToolbarEventIds.ToolbarModified, new ToolbarModifiedEventArgs( menu.TearawayToolbar, ToolbarChangeType.StartDrag ) );

			if ( this.Customizing )
				this.CustomizeDialog.DragItemStart( DragItemType.TearawayToolbar );
		}

		#endregion //Tearaway

		#region Tool drag and customizing

		/// <summary>Sets the customizer and redraws the toolbars for customizing.</summary>
		public void EnterCustomizeMode( IToolbarCustomizer customizer )
		{
			if ( this.customizeDialog == customizer || this.isCustomizerToolbarManager )
				return;

			if ( this.customizeDialog != null )
				this.ExitCustomizeMode( this.customizeDialog );

			this.popupManager.CloseAllPopups();
			this.customizeDialog = customizer;
			customizer.OnEnterCustomizeMode( this );
			this.DirtyChildElements();
		}

		/// <summary>Leaves customize mode if the customizer is the current one.</summary>
		public void ExitCustomizeMode( IToolbarCustomizer customizer )
		{
			if ( this.customizeDialog != customizer || customizer == null )
				return;

			if ( this.toolBeingDragged != null )
				this.DragToolCancelled();

			this.popupManager.CloseAllPopups();
			this.customizeDialog = null;
			this.toolBeingCustomized = null;
			customizer.OnExitCustomizeMode();
			this.DirtyChildElements();
		}

		/// <summary>Opens the customize dialog (modeless) and enters customize mode with it.</summary>
		public void ShowCustomizeDialog()
		{
			if ( this.customizeDialog is Form )
			{
				( (Form)this.customizeDialog ).Activate();
				return;
			}

			CustomizeDialogEx dialog = new CustomizeDialogEx( this, this.DesignMode );
			this.EnterCustomizeMode( dialog );
			dialog.Show( this.dockWithinContainer == null ? null : this.dockWithinContainer.FindForm() );
		}

		/// <summary>Selects a tool while customizing and starts dragging it.</summary>
		internal void BeginCustomizeToolDrag( ToolBase tool )
		{
			this.ToolBeingCustomized = tool;
			this.customizeDialog.OnNewCustomizeToolSelected( tool, Control.MousePosition );
			this.OnDragToolBegin( tool );
		}

		/// <summary>Ends the tool drag without moving the tool.</summary>
		public void DragToolCancelled()
		{
			if ( this.toolBeingDragged == null )
				return;

			this.ToolDragPointInfo.DragCancelled = true;
			this.OnDragToolEnd();
		}

		private void SetCustomizeDialogCapture( bool capture )
		{
			if ( this.customizeDialog != null )
				this.customizeDialog.SetCapture( capture );
		}

		/// <summary>The customizer's mouse while it has the capture of a tool drag.</summary>
		public void OnCustomizeDialogMouseDown( MouseEventArgs e )
		{
			if ( e.Button == MouseButtons.Right && this.toolBeingDragged != null )
				this.DragToolCancelled();
		}

		public void OnCustomizeDialogMouseMove( MouseEventArgs e )
		{
			if ( this.toolBeingDragged != null )
				this.OnDragToolMove();
		}

		public void OnCustomizeDialogMouseUp( MouseEventArgs e )
		{
			if ( this.toolBeingDragged != null )
				this.OnDragToolEnd();
		}

		private void UpdateToolDragPointInfo( Point screenPoint )
		{
			this.ToolDragPointInfo.Update( this, this.toolBeingDragged, screenPoint );
			this.InvalidateControls();
		}

		private void SetToolDragCursor( Point screenPoint )
		{
			ToolDragPointInfo info = this.ToolDragPointInfo;
			Cursor.Current = info.VToolContainingInsertionPoint == null || info.IsOverNoDropZone ? Cursors.No : Cursors.Default;
		}

		private void RefreshToolCollectionDropDownContents( ToolsCollectionBase tools )
		{
			if ( tools != null && tools.Owner is PopupMenuTool )
				( (PopupMenuTool)tools.Owner ).RefreshDropDownContents();
		}

		#endregion //Tool drag and customizing

		#region Menus, clicks and keys

		/// <summary>Raises one of the manager's events.</summary>
		internal void FireEvent( ToolbarEventIds id, EventArgs e )
		{
			switch ( id )
			{
				case ToolbarEventIds.ToolClick:
					if ( this.ToolClick != null )
						this.ToolClick( this, (ToolClickEventArgs)e );
					break;
				case ToolbarEventIds.AfterToolDropdown:
					if ( this.AfterToolDropdown != null )
						this.AfterToolDropdown( this, (ToolDropdownEventArgs)e );
					break;
				case ToolbarEventIds.AfterToolCloseup:
					if ( this.AfterToolCloseup != null )
						this.AfterToolCloseup( this, (ToolDropdownEventArgs)e );
					break;
				case ToolbarEventIds.ToolbarModified:
					if ( this.ToolbarModified != null )
						this.ToolbarModified( this, (ToolbarModifiedEventArgs)e );
					break;
			}
		}

		/// <summary>Closes the menus and raises ToolClick for the tool.</summary>
		internal void OnToolClick( ToolBase tool )
		{
			this.popupManager.CloseAllPopups();
			this.FireEvent( ToolbarEventIds.ToolClick, new ToolClickEventArgs( tool ) );
		}

		/// <summary>
		/// Shows the menu of the popup menu tool with the key as a context menu at the screen point.
		/// </summary>
		public void ShowPopup( string key, Point screenPoint, Control owner, Rectangle exclusionRect, DropDownPosition position, object reserved )
		{
			PopupMenuTool menu = this.tools[ key ] as PopupMenuTool;

			if ( menu == null )
				return;

			this.popupManager.CloseAllPopups();
			menu.MenuAgent.DropDown( owner ?? this.dockWithinContainer, screenPoint, exclusionRect, position );
		}

		/// <summary>Shows the list of toolbars (and the Customize command) at the screen point.</summary>
		internal void ShowToolbarList( Control control, Point screenPoint )
		{
			if ( this.isCustomizerToolbarManager )
				return;

			if ( this.toolbarListAgent == null )
				this.toolbarListAgent = new ToolbarListMenuAgent( this );

			this.toolbarListAgent.MenuItems.Clear();

			foreach ( UltraToolbar toolbar in this.toolbars )
			{
				if ( !toolbar.IsMainMenuBar && toolbar.ToolbarType == ToolbarType.Toolbar )
					this.toolbarListAgent.MenuItems.Add( new ToolbarListMenuItem( toolbar ) );
			}

			if ( !this.Customizing )
			{
				this.toolbarListAgent.MenuItems.Add( "-" );
				this.toolbarListAgent.MenuItems.Add( SR.GetString( "ToolbarList_Customize" ), delegate { this.ShowCustomizeDialog(); } );
			}

			this.toolbarListAgent.DropDown( control, screenPoint, Rectangle.Empty, DropDownPosition.PositionPopupRelativeToPoint, false, true, false, true );
		}

		private void CloseAllOpenToolbarSubmenus()
		{
			this.popupManager.CloseAllPopups();
		}

		private void HideToolTip()
		{
			if ( this.toolTip != null )
				this.toolTip.Hide( this.dockWithinContainer );
		}

		/// <summary>Sets the tool that is highlighted for the keyboard (null: none).</summary>
		private void InternalSetActiveTool( ToolBase tool, bool invalidate, bool closeMenus )
		{
			this.activeTool = tool;

			if ( closeMenus )
				this.popupManager.CloseAllPopups();

			if ( invalidate )
				this.InvalidateControls();
		}

		private void ActivateForm()
		{
			Form form = this.dockWithinContainer == null ? null : this.dockWithinContainer.FindForm();

			if ( form != null )
				form.Activate();
		}

		/// <summary>Closes the innermost open menu (all of them when closeAll is set); returns true if one was open.</summary>
		public bool ProcessEscapeKey( bool closeAll, bool fromKeyboardHook )
		{
			PopupMenuAgent agent = this.popupManager.Topmost;

			if ( agent == null )
				return false;

			if ( closeAll )
				this.popupManager.CloseAllPopups();
			else
				agent.CloseUp();

			return true;
		}

		/// <summary>
		/// Moves through the innermost open menu: up and down between its items, right into a submenu, left out of it,
		/// Enter clicks. Returns true when the key was used.
		/// </summary>
		public bool ProcessNavigationKey( Keys key, bool fromKeyboardHook, bool shift )
		{
			PopupMenuAgent agent = this.popupManager.Topmost;

			if ( agent == null || agent.PopupControl == null )
				return false;

			PopupMenuControl popup = agent.PopupControl;
			ToolUIElement hot = popup.HotElement;

			switch ( key )
			{
				case Keys.Down:
					popup.MoveHot( 1 );
					return true;
				case Keys.Up:
					popup.MoveHot( -1 );
					return true;
				case Keys.Right:
					if ( hot == null || !( hot.Tool is PopupMenuTool ) )
						return false;

					hot.ShowDropdown( true );
					PopupMenuAgent sub = this.popupManager.Topmost;

					if ( sub != agent && sub.PopupControl != null )
						sub.PopupControl.MoveHot( 1 );

					return true;
				case Keys.Left:
					if ( this.popupManager.Agents.Count < 2 )
						return false;

					agent.CloseUp();
					return true;
				case Keys.Enter:
					if ( hot == null || hot.Tool is NewToolPlaceHolderTool )
						return false;

					if ( hot.Tool is PopupMenuTool )
						hot.ShowDropdown( true );
					else
						this.OnToolClick( hot.Tool );

					return true;
				default:
					return false;
			}
		}

		#endregion //Menus, clicks and keys

		#region Layout save and load

		public void SaveAsBinary( Stream stream )
		{
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.AssemblyFormat = FormatterAssemblyStyle.Simple;
			this.Save( stream, formatter );
		}

		public void SaveAsBinary( string filename )
		{
			using ( FileStream stream = new FileStream( filename, FileMode.Create, FileAccess.Write ) )
				this.SaveAsBinary( stream );
		}

		public void SaveAsXml( Stream stream )
		{
			SoapFormatter formatter = new SoapFormatter();
			formatter.AssemblyFormat = FormatterAssemblyStyle.Simple;
			this.Save( stream, formatter );
		}

		public void SaveAsXml( string filename )
		{
			using ( FileStream stream = new FileStream( filename, FileMode.Create, FileAccess.Write ) )
				this.SaveAsXml( stream );
		}

		public void LoadFromBinary( Stream stream )
		{
			this.Load( stream, new BinaryFormatter() );
		}

		public void LoadFromBinary( string filename )
		{
			using ( FileStream stream = new FileStream( filename, FileMode.Open, FileAccess.Read ) )
				this.LoadFromBinary( stream );
		}

		public void LoadFromXml( Stream stream )
		{
			this.Load( stream, new SoapFormatter() );
		}

		public void LoadFromXml( string filename )
		{
			using ( FileStream stream = new FileStream( filename, FileMode.Open, FileAccess.Read ) )
				this.LoadFromXml( stream );
		}

		// the layout: the root tools, the toolbars with their tool instances, and the style (as a number: Mono's
		// SoapFormatter loses enums in an object[])
		private void Save( Stream stream, IFormatter formatter )
		{
			formatter.Serialize( stream, new object[] { this.tools, this.toolbars, (int)this.style, this.imageTransparentColor } );
		}

		private void Load( Stream stream, IFormatter formatter )
		{
			object[] layout = (object[])formatter.Deserialize( stream );

			this.popupManager.CloseAllPopups();
			this.BeginUpdate();

			try
			{
				foreach ( UltraToolbar toolbar in this.toolbars )
					this.OnToolbarRemoved( toolbar );

				this.tools = (ToolsCollection)layout[0];
				this.toolbars = (UltraToolbarsCollection)layout[1];
				this.toolbars.Manager = this;
				this.style = (ToolbarStyle)Convert.ToInt32( layout[2] );
				this.imageTransparentColor = (Color)layout[3];
				this.tools.SetOwner( this );
			}
			finally
			{
				this.EndUpdate();
			}

			this.DirtyChildElements();
		}

		#endregion //Layout save and load
	}
}
