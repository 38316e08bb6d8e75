using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinDock.Design;
using Infragistics.Win.UltraWinDock.Events;
using Infragistics.Win.UltraWinTabs;

namespace Infragistics.Win.UltraWinDock
{
	/// <summary>
	/// The part of the dock manager that the two halves rest on: its state, constructors, interface implementations,
	/// the creation of the managed controls and the keeping of the panes in step with them.
	/// </summary>
	[Serializable]
	public partial class UltraDockManager
	{
		#region Member Variables

		/// <summary>The default of DragWindowColor.</summary>
		public static readonly Color DragWindowColorDefault = SystemColors.Highlight;

		private static bool areLayeredWindowsSupported = OSFeature.Feature.IsPresent( OSFeature.LayeredWindows );

		// the state that a layout saves (see SerializedFields)
		private AppearancesCollection appearances;
		private DockableControlPanesCollection controlPanes;
		private DockAreasCollection dockAreas;
		private PaneSettings defaultPaneSettings;
		private GroupSettings defaultGroupSettings;
		private AppearanceHolder splitterBarAppearanceHolder;
		private AppearanceHolder unpinnedTabAreaAppearanceHolder;
		internal int autoHideDelay = 1000;
		private BorderStyle borderStyleSplitterBars = BorderStyle.None;
		private BorderStyle borderStyleUnpinnedTabArea = BorderStyle.None;
		internal DragWindowStyle dragWindowStyle = DragWindowStyle.TranslucentFilled;
		private Size imageSizeCaption = new Size( 16, 16 );
		private Size imageSizeTab = new Size( 16, 16 );
		private bool scaleImages = true;
		internal bool showPinButton = true;
		internal bool showCloseButton = true;
		private bool showMaximizeButton;
		private bool showMinimizeButton;
		private bool showMenuButton;
		private bool showFloatingWindows = true;
		private bool showToolTips = true;
		internal bool showUnpinnedTabAreas = true;
		internal int splitterBarWidth = 4;
		private bool useDefaultContextMenus = true;
		private UIElementButtonStyle captionButtonStyle = UIElementButtonStyle.Default;
		private bool hotTracking = true;
		private Color dragWindowColor = DragWindowColorDefault;
		private double dragWindowOpacity = 0.5;
		private CaptionButtonAlignment captionButtonAlignment = CaptionButtonAlignment.Far;
		private bool showDisabledButtons = true;
		private bool animationEnabled = true;
		private AnimationSpeed animationSpeed = AnimationSpeed.StandardSpeed;
		private WindowStyle windowStyle = WindowStyle.VSNet;
		private CaptionStyle captionStyle = CaptionStyle.Default;
		private Color imageTransparentColor = Color.Transparent;
		private bool allowDrop = true;
		private bool compressUnpinnedTabs = true;
		private TabStyle unpinnedTabStyle = TabStyle.Default;
		private UnpinnedTabHoverAction unpinnedTabHoverAction = UnpinnedTabHoverAction.Flyout;
		private DockAreaLayoutStyle layoutStyle = DockAreaLayoutStyle.Standard;
		private UnpinnedTabAreaInfo[] serializedUnpinnedInfo;

		private static readonly string[] SerializedFields = {
			"appearances", "controlPanes", "dockAreas", "defaultPaneSettings", "defaultGroupSettings", "splitterBarAppearanceHolder",
			"unpinnedTabAreaAppearanceHolder", "autoHideDelay", "borderStyleSplitterBars", "borderStyleUnpinnedTabArea", "dragWindowStyle",
			"imageSizeCaption", "imageSizeTab", "scaleImages", "showPinButton", "showCloseButton", "showMaximizeButton", "showMinimizeButton",
			"showMenuButton", "showFloatingWindows", "showToolTips", "showUnpinnedTabAreas", "splitterBarWidth", "useDefaultContextMenus",
			"captionButtonStyle", "hotTracking", "dragWindowColor", "dragWindowOpacity", "captionButtonAlignment", "showDisabledButtons",
			"animationEnabled", "animationSpeed", "windowStyle", "captionStyle", "imageTransparentColor", "allowDrop", "compressUnpinnedTabs",
			"unpinnedTabStyle", "unpinnedTabHoverAction", "layoutStyle", "serializedUnpinnedInfo" };

		// the host and the managed controls
		private ContainerControl hostControl;
		private Form hookedHostControlForm;
		private Form hookedHostFormParent;
		private bool isHostFormActive;
		private AutoHideControl autoHideControl;
		private UnpinnedTabArea[] tabAreas;
		private ArrayList dockableWindows = new ArrayList();
		private ArrayList windowDockingAreas = new ArrayList();
		private ArrayList floatingWindows = new ArrayList();
		private ArrayList unusedDockableWindows = new ArrayList();
		private ArrayList unusedWindowDockingAreas = new ArrayList();
		private ArrayList unusedFloatingWindows = new ArrayList();
		private ArrayList parentManager = new ArrayList();	// the MDI child forms of the panes
		private ContextMenuManager contextMenuManager;
		internal ToolTip tooltip;
		private DragManager dragManager;
		private Image[] paneButtonImages;				// caption button images: none, the glyphs are drawn
		private Stream[] paneButtonImageStreams;

		// the panes
		private DockableControlPane activePane;
		private DockableGroupPane activeGroupBeingClosed;
		internal DockablePaneBase hotTrackingPane;
		internal UIElement lastEnteredElement;
		private Hashtable panesCollection = new Hashtable();
		private int panesVersion;
		private int panesCollectionVersion = -1;

		// state flags
		private bool initializing;
		private bool initializingComponent;
		private bool isDisposing;
		private bool isUnhooking;
		private bool isLoadingFromStream;
		private bool isSerializing;
		private bool isRefreshing;
		private bool loadingBaseClassSettings;
		private bool hideFloatingWindows;
		private int layoutSuspendCount;
		private IAsyncResult delayedOverlayInvalidation;
		private SubObjectPropChangeEventHandler subObjectPropChangeHandler;

		#endregion //Member Variables

		/// <summary>
		/// A test FindPaneWithCriteria applies to each pane.
		/// </summary>
		internal delegate bool DoesPaneMeetCriteria( DockablePaneBase pane, object criteria );

		/// <summary>
		/// Fired when a pane is set up the first time.
		/// </summary>
		public event InitializePaneEventHandler InitializePane;

		#region Constructors

		public UltraDockManager()
		{
			this.controlPanes = new DockableControlPanesCollection();
			this.controlPanes.SubObjectPropChanged += this.SubObjectPropChangeHandler;
			this.dockAreas = new DockAreasCollection( this );
			this.dockAreas.SubObjectPropChanged += this.SubObjectPropChangeHandler;
			this.appearances = new AppearancesCollection();
			this.appearances.Initialize( this );
			this.appearances.SubObjectPropChanged += this.SubObjectPropChangeHandler;

			this.tabAreas = new UnpinnedTabArea[4];

			for ( int i = 0; i < this.tabAreas.Length; i++ )
				this.tabAreas[i] = new UnpinnedTabArea( this, (DockedSide)i );
		}

		public UltraDockManager( IContainer container ) : this()
		{
			container.Add( this );
		}

		/// <summary>
		/// Reads a manager saved by SaveAsBinary or SaveAsXML; Load hands its state on with InitializeFrom.
		/// </summary>
		protected UltraDockManager( SerializationInfo info, StreamingContext context ) : this()
		{
			foreach ( string name in SerializedFields )
			{
				FieldInfo field = typeof(UltraDockManager).GetField( name, BindingFlags.Instance | BindingFlags.NonPublic );

				// enums are saved as numbers: Mono's SoapFormatter reads enum values of a SerializationInfo as 0
				if ( field.FieldType.IsEnum )
					field.SetValue( this, Enum.ToObject( field.FieldType, info.GetInt32( name ) ) );
				else
					field.SetValue( this, info.GetValue( name, field.FieldType ) );
			}

			this.SupportThemes = info.GetBoolean( "SupportThemes" );
			this.AlphaBlendMode = (AlphaBlendMode)info.GetInt32( "AlphaBlendMode" );
			this.FlatMode = info.GetBoolean( "FlatMode" );
		}

		#endregion //Constructors

		#region Interface implementations

		void ISupportInitialize.BeginInit()
		{
			this.initializing = true;
			this.OnBeginInit();
		}

		void ISupportInitialize.EndInit()
		{
			this.initializing = false;
			this.OnEndInit();
			this.InitializeComponent();
		}

		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			this.isSerializing = true;

			try
			{
				ArrayList unpinnedInfo = new ArrayList();

				foreach ( UnpinnedTabArea tabArea in this.tabAreas )
				{
					if ( tabArea.TabGroups.Count > 0 )
						unpinnedInfo.Add( tabArea.TabGroups.GetInfo( tabArea.Side ) );
				}

				this.serializedUnpinnedInfo = (UnpinnedTabAreaInfo[])unpinnedInfo.ToArray( typeof(UnpinnedTabAreaInfo) );

				foreach ( string name in SerializedFields )
				{
					object value = typeof(UltraDockManager).GetField( name, BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( this );
					info.AddValue( name, value is Enum ? Convert.ToInt32( value ) : value );
				}

				info.AddValue( "SupportThemes", this.SupportThemes );
				info.AddValue( "AlphaBlendMode", (int)this.AlphaBlendMode );
				info.AddValue( "FlatMode", this.FlatMode );

				this.GetObjectData( info, context );
			}
			finally
			{
				this.serializedUnpinnedInfo = null;
				this.isSerializing = false;
			}
		}

		void IDeserializationCallback.OnDeserialization( object sender )
		{
			this.OnDeserialization( sender );
		}

		#endregion //Interface implementations

		#region Properties

		/// <summary>The dock areas: the groups of panes docked at an edge of the host or floating.</summary>
		public DockAreasCollection DockAreas { get { return this.dockAreas; } }

		/// <summary>All the control panes of the manager.</summary>
		public DockableControlPanesCollection ControlPanes { get { return this.controlPanes; } }

		/// <summary>The pane that was activated last, or null.</summary>
		[Browsable(false)]
		public DockableControlPane ActivePane { get { return this.activePane; } }

		/// <summary>The control that shows an unpinned pane when it flies out.</summary>
		[Browsable(false)]
		public AutoHideControl AutoHideControl { get { return this.autoHideControl; } }

		/// <summary>The settings of all panes.</summary>
		public PaneSettings DefaultPaneSettings
		{
			get
			{
				if ( this.defaultPaneSettings == null )
				{
					this.defaultPaneSettings = new PaneSettings();
					this.defaultPaneSettings.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.defaultPaneSettings;
			}
		}

		/// <summary>The settings of all group panes.</summary>
		public GroupSettings DefaultGroupSettings
		{
			get
			{
				if ( this.defaultGroupSettings == null )
				{
					this.defaultGroupSettings = new GroupSettings();
					this.defaultGroupSettings.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.defaultGroupSettings;
			}
		}

		/// <summary>Returns whether the windows of floating panes are shown.</summary>
		[DefaultValue(true)]
		public bool ShowFloatingWindows
		{
			get { return this.showFloatingWindows; }
		}

		protected bool ShouldSerializeDefaultPaneSettings()
		{
			return this.defaultPaneSettings != null && this.defaultPaneSettings.ShouldSerialize();
		}

		protected bool ShouldSerializeDefaultGroupSettings()
		{
			return this.defaultGroupSettings != null && this.defaultGroupSettings.ShouldSerialize();
		}

		internal bool HasSplitterBarAppearance { get { return this.splitterBarAppearanceHolder != null; } }

		internal bool HasUnpinnedTabAreaAppearance { get { return this.unpinnedTabAreaAppearanceHolder != null; } }

		internal bool IsDisposing { get { return this.isDisposing; } }

		internal ArrayList DockableWindows { get { return this.dockableWindows; } }

		internal ArrayList WindowDockingAreas { get { return this.windowDockingAreas; } }

		internal ArrayList FloatingWindows { get { return this.floatingWindows; } }

		internal ArrayList UnusedDockableWindows { get { return this.unusedDockableWindows; } }

		internal ArrayList UnusedWindowDockingAreas { get { return this.unusedWindowDockingAreas; } }

		internal ArrayList UnusedFloatingWindows { get { return this.unusedFloatingWindows; } }

		internal MdiChildFormBase[] MdiChildForms { get { return (MdiChildFormBase[])this.parentManager.ToArray( typeof(MdiChildFormBase) ); } }

		#endregion //Properties

		#region Methods

		#region Public

		/// <summary>
		/// Serializes the layout of dockable panes to a file in XML format.
		/// </summary>
		public void SaveAsXML( string filename )
		{
			using ( FileStream stream = new FileStream( filename, FileMode.Create, FileAccess.Write ) )
				this.Save( stream, true );
		}

		#endregion //Public

		#region Layout and update

		internal bool SuspendLayout()
		{
			bool wasSuspended = this.layoutSuspendCount > 0;

			if ( !wasSuspended )
				this.layoutSuspendCount++;

			return wasSuspended;
		}

		internal void ResumeLayout()
		{
			if ( this.layoutSuspendCount > 0 )
				this.layoutSuspendCount--;

			if ( this.layoutSuspendCount == 0 )
			{
				foreach ( DockAreaPane dockArea in this.DockAreas )
					dockArea.ResumeLayout();
			}
		}

		/// <summary>
		/// Brings the managed controls in step with the panes after a pane was closed, shown, (un)pinned, floated,
		/// docked or made an MDI child.
		/// </summary>
		internal void RefreshPanes()
		{
			if ( this.HostControl == null || this.IsInitializing || this.isRefreshing || this.isUnhooking )
				return;

			this.isRefreshing = true;
			this.BeginUpdate();

			try
			{
				this.IncrementPanesCollectionVersion();

				foreach ( UnpinnedTabArea tabArea in this.tabAreas )
					tabArea.RemoveStalePanes();

				foreach ( DockAreaPane dockArea in this.DockAreas )
					this.PaneAdded( dockArea );

				foreach ( MdiChildFormBase mdiChild in this.MdiChildForms )
				{
					DockableControlPane pane = mdiChild.Pane;

					if ( pane.IsMdiChild && this.ControlPanes.Contains( pane ) && pane.Container != null && pane.Container.Parent == mdiChild )
						continue;

					this.parentManager.Remove( mdiChild );
					mdiChild.Dispose();
				}

				if ( this.autoHideControl != null && this.autoHideControl.FlyoutPane != null
					&& ( !this.autoHideControl.FlyoutPane.IsUnpinned || this.autoHideControl.FlyoutPane.Closed ) )
				{
					this.autoHideControl.HideFlyoutPane( false );
				}

				this.ChangeControlsVisibleState();
				this.ResumeLayout();
			}
			finally
			{
				this.EndUpdate();
				this.isRefreshing = false;
			}
		}

		/// <summary>
		/// Returns the group a pane goes back to when it is docked or floated again, if it is still in the manager.
		/// </summary>
		internal DockableGroupPane GetRepositionTarget( DockableGroupPane group )
		{
			if ( group == null || group.Closed || group.Disposed || !this.DockAreas.Contains( group.DockAreaPane ) )
				return null;

			return group;
		}

		internal void PaneAdded( DockablePaneBase pane )
		{
			this.IncrementPanesCollectionVersion();

			if ( this.HostControl != null && this.IsInitialized && !this.isUnhooking )
			{
				this.SetupPaneControl( pane );
				this.ChangeControlsVisibleState();
			}
		}

		internal void IncrementPanesCollectionVersion()
		{
			this.panesVersion++;
		}

		/// <summary>
		/// Rebuilds the table of all panes by id after the panes changed.
		/// </summary>
		internal void UpdatePanesCollection()
		{
			if ( this.panesCollectionVersion == this.panesVersion )
				return;

			this.panesCollection.Clear();

			foreach ( DockAreaPane dockArea in this.DockAreas )
				this.AddToPanesCollection( dockArea );

			this.panesCollectionVersion = this.panesVersion;
		}

		private void AddToPanesCollection( DockablePaneBase pane )
		{
			this.panesCollection[ pane.InternalIdString ] = pane;

			if ( pane is DockableGroupPane )
			{
				foreach ( DockablePaneBase child in ( (DockableGroupPane)pane ).Panes )
					this.AddToPanesCollection( child );
			}
		}

		/// <summary>
		/// Keeps the dock areas and tab areas outside the other docked controls of the host.
		/// </summary>
		private void VerifyFillPane( bool force )
		{
			if ( this.HostControl != null && ( force || !this.IsInitializing ) )
				DockingAreaManager.ArrangeDockingAreas( this.HostControl );
		}

		private void VerifyPaneControlElements( WindowDockingArea container )
		{
			container.PerformLayout();
			container.Invalidate( true );
		}

		private void RemoveUnreferencedDockAreas()
		{
			for ( int i = this.DockAreas.Count - 1; i >= 0; i-- )
			{
				DockAreaPane dockArea = this.DockAreas[i];

				if ( !dockArea.HasChildPanes() )
				{
					this.RemoveDockAreaContainer( dockArea );
					this.DockAreas.Remove( dockArea );
				}
			}
		}

		internal void ResetFloatingWindowVisibility( bool visible )
		{
			foreach ( FloatingWindowContainer floatingWindow in this.FloatingWindows )
			{
				if ( !floatingWindow.IsDisposed )
					floatingWindow.Visible = visible && this.IsFloatingWindowVisible( floatingWindow );
			}
		}

		private void DirtyTabManagers( TabChangeType changeType )
		{
			this.DirtyUnpinnedTabManagers( changeType );
		}

		private void DirtyUnpinnedTabManagers( TabChangeType changeType )
		{
			this.InvalidateUnpinnedTabAreas( true, changeType == TabChangeType.AllMetrics );
		}

		private void InvalidateUnpinnedTabAreas( bool dirty, bool resize )
		{
			foreach ( UnpinnedTabArea tabArea in this.tabAreas )
			{
				if ( tabArea.IsDisposed )
					continue;

				if ( resize )
					tabArea.UpdateSize();

				tabArea.Invalidate();
			}
		}

		private void InvalidateAutoHideControl( bool dirty, bool update )
		{
			if ( this.autoHideControl == null || this.autoHideControl.IsDisposed )
				return;

			if ( dirty )
				this.autoHideControl.PerformLayout();

			this.autoHideControl.Invalidate( true );

			if ( update )
				this.autoHideControl.Update();
		}

		private void InvalidatePaneControls( bool dirty, bool update, bool invalidateChildren )
		{
			foreach ( DockableWindow window in this.DockableWindows )
			{
				if ( window.IsDisposed )
					continue;

				if ( dirty )
					window.PerformLayout();

				window.Invalidate( invalidateChildren );

				if ( update )
					window.Update();
			}
		}

		private void InvalidateOverlayControl()
		{
			if ( this.IsDesignMode && this.HostControl != null && !this.HostControl.IsDisposed )
				this.HostControl.Invalidate( true );
		}

		#endregion //Layout and update

		#region Managed controls

		private void CreateManagedControls()
		{
			if ( this.autoHideControl == null || this.autoHideControl.IsDisposed )
				this.autoHideControl = new AutoHideControl( this );

			for ( int i = 0; i < this.tabAreas.Length; i++ )
			{
				if ( this.tabAreas[i] == null || this.tabAreas[i].IsDisposed )
					this.tabAreas[i] = new UnpinnedTabArea( this, (DockedSide)i );
			}
		}

		private void InitializeUnpinnedTabAreas()
		{
			foreach ( UnpinnedTabArea tabArea in this.tabAreas )
			{
				tabArea.TabGroups.Clear();
				this.ReparentControl( tabArea, this.HostControl );
				tabArea.UpdateSize();
			}
		}

		/// <summary>Creates the window of a control pane; derived managers may return their own.</summary>
		protected virtual DockableWindow CreateDockableWindow( bool isInherited, bool visible )
		{
			DockableWindow window = new DockableWindow();
			window.AllowDrag = !isInherited;
			window.Visible = visible;
			window.AllowDrop = this.allowDrop;
			window.ContextMenu = this.contextMenuManager;

			this.DockableWindows.Add( window );
			return window;
		}

		/// <summary>Creates the control of a dock area; derived managers may return their own.</summary>
		protected virtual WindowDockingArea CreateDockingArea( bool isInherited, bool visible )
		{
			WindowDockingArea dockingArea = new WindowDockingArea();
			dockingArea.AllowResize = !isInherited;
			dockingArea.Visible = visible;
			dockingArea.AllowDrop = this.allowDrop;

			this.WindowDockingAreas.Add( dockingArea );
			return dockingArea;
		}

		/// <summary>Creates the window of a floating dock area; derived managers may return their own.</summary>
		protected virtual FloatingWindowContainer CreateFloatingWindow()
		{
			FloatingWindowContainer floatingWindow = new FloatingWindowContainer();

			if ( this.HostControl != null )
				floatingWindow.Font = this.HostControl.Font;

			this.FloatingWindows.Add( floatingWindow );
			return floatingWindow;
		}

		/// <summary>Creates the MDI child form of a pane; derived managers may return their own.</summary>
		protected virtual MdiChildFormBase CreateMdiChildForm( DockableControlPane pane )
		{
			MdiChildFormBase mdiChild = new MdiChildFormBase( pane );

			this.parentManager.Add( mdiChild );
			return mdiChild;
		}

		/// <summary>
		/// Makes sure the pane has its window and that its control is in it.
		/// </summary>
		private void CreatePaneContainer( DockableControlPane pane, WindowDockingArea dockingArea )
		{
			DockableWindow window = pane.Container;

			if ( window == null || window.Disposing || window.IsDisposed )
			{
				window = this.CreateDockableWindow( this.IsInheritedPane( pane ), false );
				window.ControlPane = pane;
				pane.Container = window;
			}
			else if ( this.UnusedDockableWindows.Contains( window ) )
			{
				this.UnusedDockableWindows.Remove( window );
			}

			Control control = pane.Control;

			if ( control != null && control.Parent != window )
			{
				this.ReparentControl( control, window );
				control.Visible = true;
			}
		}

		private void RemoveControlPaneContainer( DockableControlPane pane )
		{
			DockableWindow window = pane.Container;

			if ( window == null )
				return;

			this.ReleasePaneControl( pane.Control );
			this.RemoveContextMenu( window );
			this.DockableWindows.Remove( window );
			pane.Container = null;
			window.ControlPane = null;
			this.DestroyControl( window );
		}

		private void RemoveDockAreaContainer( DockAreaPane dockArea )
		{
			WindowDockingArea dockingArea = dockArea.Container;

			if ( dockingArea == null )
				return;

			FloatingWindowContainer floatingWindow = dockingArea.Parent as FloatingWindowContainer;

			this.WindowDockingAreas.Remove( dockingArea );
			dockArea.Container = null;
			dockingArea.DockAreaPane = null;
			this.DestroyControl( dockingArea );

			if ( floatingWindow != null )
			{
				this.FloatingWindows.Remove( floatingWindow );
				this.DestroyControl( floatingWindow );
			}
		}

		/// <summary>
		/// Hands a pane's control back to the host (hidden) when its window goes away, so that it is not disposed with it.
		/// </summary>
		internal void ReleasePaneControl( Control control )
		{
			if ( control == null || control.IsDisposed || this.HostControl == null || this.HostControl.IsDisposed || this.HostControl.Disposing )
				return;

			control.Visible = false;
			this.ReparentControl( control, this.HostControl );
		}

		private Control GetParent( Control control )
		{
			return control.Parent;
		}

		private UnpinnedTabArea GetTabArea( DockedSide side )
		{
			return this.tabAreas[ (int)side ];
		}

		internal UnpinnedTabArea GetUnpinnedAreaForPane( DockableControlPane pane )
		{
			switch ( pane.DockAreaPane.DockedLocation )
			{
				case DockedLocation.DockedRight:	return this.GetTabArea( DockedSide.Right );
				case DockedLocation.DockedTop:		return this.GetTabArea( DockedSide.Top );
				case DockedLocation.DockedBottom:	return this.GetTabArea( DockedSide.Bottom );
				default:							return this.GetTabArea( DockedSide.Left );
			}
		}

		private bool IsInheritedPane( DockablePaneBase pane )
		{
			return this.IsInheritedDesignComponent( this );
		}

		private void InitializeContextMenus()
		{
			if ( !this.useDefaultContextMenus )
				return;

			if ( this.contextMenuManager == null )
			{
				this.contextMenuManager = new ContextMenuManager();
				this.contextMenuManager.Popup += new EventHandler( this.OnMenuPopup );
			}

			foreach ( DockableWindow window in this.DockableWindows )
				window.ContextMenu = this.contextMenuManager;

			foreach ( UnpinnedTabArea tabArea in this.tabAreas )
				tabArea.ContextMenu = this.contextMenuManager;
		}

		private void RemoveContextMenu( Control control )
		{
			if ( control != null && this.contextMenuManager != null && control.ContextMenu == this.contextMenuManager )
				control.ContextMenu = null;
		}

		/// <summary>
		/// Fills the pane context menu: float or dock, auto hide, hide.
		/// </summary>
		private void OnMenuPopup( object sender, EventArgs e )
		{
			ContextMenu menu = (ContextMenu)sender;
			menu.MenuItems.Clear();

			DockableControlPane pane = menu.SourceControl is DockableWindow
				? ( (DockableWindow)menu.SourceControl ).ControlPane
				: menu.SourceControl is UnpinnedTabArea ? ( (UnpinnedTabArea)menu.SourceControl ).HotPane : null;

			if ( pane == null )
				return;

			bool floating = pane.DockedState == DockedState.Floating;

			MenuItem item = menu.MenuItems.Add( SR.GetString( "DockManager_Menu_Floating" ), delegate { if ( floating ) pane.Dock(); else pane.Float(); } );
			item.Checked = floating;

			item = menu.MenuItems.Add( SR.GetString( "DockManager_Menu_AutoHide" ), delegate { pane.Pinned = !pane.Pinned; } );
			item.Checked = pane.IsUnpinned;
			item.Enabled = !floating && !pane.IsMdiChild;

			menu.MenuItems.Add( SR.GetString( "DockManager_Menu_Hide" ), delegate { pane.Close(); } );
		}

		/// <summary>
		/// Gives the floating windows, which do not take it from the host, the host's font.
		/// </summary>
		private void InitializeControlFonts()
		{
			foreach ( FloatingWindowContainer floatingWindow in this.FloatingWindows )
				floatingWindow.Font = this.HostControl.Font;
		}

		private void InitializeAllowDrop( bool allowDrop )
		{
			foreach ( Control control in this.WindowDockingAreas )
				control.AllowDrop = allowDrop;

			foreach ( Control control in this.DockableWindows )
				control.AllowDrop = allowDrop;
		}

		private void CheckDragDropAllowed()
		{
			this.InitializeAllowDrop( this.allowDrop );
		}

		/// <summary>
		/// Nothing to do: this manager keeps no copy of the settings of a base form's manager.
		/// </summary>
		private void DeleteSavedManagerSettings()
		{
		}

		#endregion //Managed controls

		#region Host control

		private void HookHostControl()
		{
			if ( this.HostControl == null )
				return;

			this.HostControl.VisibleChanged += new EventHandler( this.OnHostVisibleChanged );
			this.hookedHostControlForm = this.HostControl as Form ?? this.HostControl.FindForm();

			if ( this.hookedHostControlForm == null )
				return;

			this.hookedHostFormParent = this.hookedHostControlForm.MdiParent;
			this.hookedHostControlForm.Activated += new EventHandler( this.OnHostFormActivated );
			this.hookedHostControlForm.Deactivate += new EventHandler( this.OnHostFormDeactivate );

			foreach ( FloatingWindowContainer floatingWindow in this.FloatingWindows )
				floatingWindow.Owner = this.hookedHostControlForm;
		}

		private void UnhookHostControl()
		{
			if ( this.HostControl != null )
				this.HostControl.VisibleChanged -= new EventHandler( this.OnHostVisibleChanged );

			if ( this.hookedHostControlForm != null )
			{
				this.hookedHostControlForm.Activated -= new EventHandler( this.OnHostFormActivated );
				this.hookedHostControlForm.Deactivate -= new EventHandler( this.OnHostFormDeactivate );
			}

			this.hookedHostControlForm = null;
			this.hookedHostFormParent = null;
		}

		private void InitializeHostFormActivationState()
		{
			this.isHostFormActive = this.hookedHostControlForm != null && Form.ActiveForm == this.hookedHostControlForm;
		}

		private void OnHostVisibleChanged( object sender, EventArgs e )
		{
			this.ResetFloatingWindowVisibility( this.Visible );
		}

		private void OnHostFormActivated( object sender, EventArgs e )
		{
			this.isHostFormActive = true;
		}

		private void OnHostFormDeactivate( object sender, EventArgs e )
		{
			this.isHostFormActive = false;
		}

		#endregion //Host control

		#region Active pane

		internal void SetActivePane( DockableControlPane pane )
		{
			if ( this.activePane == pane )
				return;

			DockableControlPane oldPane = this.activePane;
			this.activePane = pane;

			if ( oldPane != null && oldPane.Element != null )
				oldPane.Element.Invalidate();

			if ( pane != null && pane.Element != null )
				pane.Element.Invalidate();
		}

		/// <summary>
		/// Makes the pane whose window holds the focus the active one; drops an active pane that is no longer shown.
		/// </summary>
		internal void NotifyPossibleActivePaneChange()
		{
			foreach ( DockableWindow window in this.DockableWindows )
			{
				DockableControlPane pane = window.ControlPane;

				if ( !window.IsDisposed && window.Visible && window.ContainsFocus && pane != null && !pane.Closed && !pane.IsAncestorClosed )
				{
					this.SetActivePane( pane );
					return;
				}
			}

			if ( this.activePane != null && ( this.activePane.Closed || this.activePane.IsAncestorClosed || !this.ControlPanes.Contains( this.activePane ) ) )
				this.SetActivePane( null );
		}

		protected virtual void OnInitializePane( InitializePaneEventArgs e )
		{
			e.Pane.IsInitialized = true;

			if ( this.InitializePane != null )
				this.InitializePane( this, e );
		}

		#endregion //Active pane

		#endregion //Methods
	}
}
