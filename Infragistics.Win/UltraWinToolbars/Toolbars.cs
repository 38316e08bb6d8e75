using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinToolbars.Design;

namespace Infragistics.Win.UltraWinToolbars
{
	#region UltraToolbar

	/// <summary>
	/// A toolbar: a row of tools docked at an edge of the manager's container, or floating in its own window.
	/// </summary>
	[Serializable]
	public class UltraToolbar : IToolsCollectionOwner
	{
		#region Member Variables

		private string key;
		private string text;
		private ToolsCollection tools;
		private DockedPosition dockedPosition = DockedPosition.Top;
		private int dockedRow = int.MaxValue;
		private int dockedColumn;
		private Point floatingLocation = new Point( 100, 100 );
		private bool visible = true;
		private bool isMainMenuBar;
		private ToolbarSettings settings = new ToolbarSettings();
		private ToolbarType toolbarType = ToolbarType.Toolbar;
		private int targetPositionInDockedRow = -1;
		private bool initialDockPending;
		private DockedPosition savedDockedPosition = DockedPosition.Top;
		private int savedDockedRow = int.MaxValue;
		private int savedDockedColumn;
		private UltraToolbarsCollection parentCollection;

		[NonSerialized]
		private UIElement uiElement;
		[NonSerialized]
		private bool toolsHaveBeenBumped;
		[NonSerialized]
		private bool disposed;
		[NonSerialized]
		private NewToolPlaceHolderTool placeHolder;

		#endregion //Member Variables

		public UltraToolbar( string key )
		{
			this.key = key;
			this.text = key;
			this.tools = new ToolsCollection( this );
		}

		#region Properties

		public string Key
		{
			get { return this.key; }
			set { this.key = value; }
		}

		/// <summary>The text of the toolbar (its floating window's caption, its entry in the toolbar list).</summary>
		public string Text
		{
			get { return this.text; }
			set { this.text = value; this.Dirty(); }
		}

		public ToolsCollection Tools { get { return this.tools; } }

		public UltraToolbarsCollection ParentCollection
		{
			get { return this.parentCollection; }
			set { this.parentCollection = value; }
		}

		public UltraToolbarsManager ToolbarsManager { get { return this.parentCollection == null ? null : this.parentCollection.Manager; } }

		public DockedPosition DockedPosition
		{
			get { return this.dockedPosition; }
			set { this.SetDockedPosition( value ); }
		}

		public int DockedRow { get { return this.dockedRow; } }

		public int DockedColumn { get { return this.dockedColumn; } }

		/// <summary>The screen position of the floating window.</summary>
		public Point FloatingLocation
		{
			get { return this.floatingLocation; }
			set { this.floatingLocation = value; }
		}

		public bool Visible
		{
			get { return this.visible; }
			set
			{
				if ( this.visible == value )
					return;

				this.visible = value;

				if ( this.ToolbarsManager != null )
					this.ToolbarsManager.OnToolbarVisibleChanged( this );
			}
		}

		/// <summary>Returns true when the toolbar is shown (it and its manager are visible).</summary>
		public bool VisibleResolved { get { return this.visible && this.ToolbarsManager != null && this.ToolbarsManager.Visible; } }

		/// <summary>Returns or sets whether this is the main menu bar of the form (there is one at most).</summary>
		public bool IsMainMenuBar
		{
			get { return this.isMainMenuBar; }
			set
			{
				if ( value && this.ToolbarsManager != null && this.ToolbarsManager.MainMenuBar != null && this.ToolbarsManager.MainMenuBar != this )
					this.ToolbarsManager.MainMenuBar.isMainMenuBar = false;

				this.isMainMenuBar = value;
				this.Dirty();
			}
		}

		public ToolbarSettings Settings { get { return this.settings; } }

		public ToolbarSettingsResolved SettingsResolved { get { return new ToolbarSettingsResolved( this ); } }

		public ToolbarType ToolbarType
		{
			get { return this.toolbarType; }
			set { this.toolbarType = value; }
		}

		public bool IsVertical { get { return this.dockedPosition == DockedPosition.Left || this.dockedPosition == DockedPosition.Right; } }

		/// <summary>The element that shows the toolbar, while it is shown.</summary>
		[Browsable(false)]
		public UIElement UIElement
		{
			get { return this.uiElement; }
			set { this.uiElement = value; }
		}

		/// <summary>Returns true when the toolbar is too short for all its tools.</summary>
		public bool ToolsHaveBeenBumped
		{
			get { return this.toolsHaveBeenBumped; }
			set { this.toolsHaveBeenBumped = value; }
		}

		/// <summary>Where the user dragged the toolbar to in its row (-1: packed after the one before it).</summary>
		public int TargetPositionInDockedRow
		{
			get { return this.targetPositionInDockedRow; }
			set { this.targetPositionInDockedRow = value; }
		}

		/// <summary>Returns true while a toolbar that was made floating has not been docked yet.</summary>
		public bool InitialDockPending
		{
			get { return this.initialDockPending; }
			set { this.initialDockPending = value; }
		}

		public bool Disposed { get { return this.disposed; } }

		/// <summary>Returns true when the toolbar comes from a base form in the designer.</summary>
		public bool Inherited { get { return this.ToolbarsManager != null && this.ToolbarsManager.IsInherited; } }

		internal NewToolPlaceHolderTool PlaceHolder
		{
			get
			{
				if ( this.placeHolder == null )
					this.placeHolder = new NewToolPlaceHolderTool( this.tools );

				return this.placeHolder;
			}
		}

		#endregion //Properties

		#region Methods

		/// <summary>Docks the toolbar in a new row at the end of an edge, or floats it.</summary>
		public void SetDockedPosition( DockedPosition position )
		{
			this.Reposition( position, int.MaxValue, 0 );
		}

		/// <summary>Moves the toolbar to an edge, row and column (or floats it).</summary>
		public void Reposition( DockedPosition position, int row, int column )
		{
			if ( this.ToolbarsManager == null )
			{
				this.InternalSetDockedPosition( position );
				this.dockedRow = row;
				this.dockedColumn = column;
				return;
			}

			this.ToolbarsManager.RepositionToolbar( this, position, row, column );
		}

		/// <summary>Remembers where the toolbar is docked, to dock it there again after it floated.</summary>
		public void SaveDockedPosition()
		{
			if ( this.dockedPosition == DockedPosition.Floating )
				return;

			this.savedDockedPosition = this.dockedPosition;
			this.savedDockedRow = this.dockedRow;
			this.savedDockedColumn = this.dockedColumn;
		}

		/// <summary>Docks a floating toolbar where it was docked last.</summary>
		internal void RestoreDockedPosition()
		{
			this.Reposition( this.savedDockedPosition, this.savedDockedRow, this.savedDockedColumn );
		}

		internal void InternalSetDockedPosition( DockedPosition position )
		{
			this.dockedPosition = position;
		}

		public void InternalSetDockedRow( int row, bool dirty )
		{
			this.dockedRow = row;

			if ( dirty )
				this.Dirty();
		}

		public void InternalSetDockedColumn( int column, bool dirty )
		{
			this.dockedColumn = column;

			if ( dirty )
				this.Dirty();
		}

		/// <summary>Closes the drop downs of the tools on the toolbar, except the given tool's.</summary>
		public void CloseOpenSubmenuTools( ToolBase exceptTool )
		{
			foreach ( ToolBase tool in this.tools )
			{
				if ( tool != exceptTool && tool is PopupToolBase && ( (PopupToolBase)tool ).IsOpen )
					( (PopupToolBase)tool ).CloseDropDown( false );
			}
		}

		/// <summary>
		/// Returns a toolbar with the same key, text and settings, without tools.
		/// </summary>
		public UltraToolbar Clone()
		{
			UltraToolbar clone = new UltraToolbar( this.key );
			clone.text = this.text;
			clone.dockedPosition = this.dockedPosition;
			clone.dockedRow = this.dockedRow;
			clone.dockedColumn = this.dockedColumn;
			clone.floatingLocation = this.floatingLocation;
			clone.visible = this.visible;
			clone.isMainMenuBar = this.isMainMenuBar;
			clone.settings = this.settings.Clone();
			clone.toolbarType = this.toolbarType;
			return clone;
		}

		internal void Dispose()
		{
			this.disposed = true;
			this.uiElement = null;
		}

		private void Dirty()
		{
			if ( this.ToolbarsManager != null )
				this.ToolbarsManager.DirtyToolbar( this );
		}

		void IToolsCollectionOwner.OnToolsCollectionChanged( ToolsCollectionBase tools )
		{
			this.Dirty();
		}

		public override string ToString()
		{
			return this.text;
		}

		#endregion //Methods
	}

	/// <summary>
	/// What the user may do with a toolbar; Default leaves it to the toolbar's kind.
	/// </summary>
	[Serializable]
	public class ToolbarSettings
	{
		public DefaultableBoolean AllowCustomize = DefaultableBoolean.Default;
		public DefaultableBoolean AllowDockTop = DefaultableBoolean.Default;
		public DefaultableBoolean AllowDockBottom = DefaultableBoolean.Default;
		public DefaultableBoolean AllowDockLeft = DefaultableBoolean.Default;
		public DefaultableBoolean AllowDockRight = DefaultableBoolean.Default;
		public DefaultableBoolean AllowFloating = DefaultableBoolean.Default;
		public DefaultableBoolean FillEntireRow = DefaultableBoolean.Default;

		internal ToolbarSettings Clone()
		{
			return (ToolbarSettings)this.MemberwiseClone();
		}
	}

	/// <summary>
	/// The settings of a toolbar with the defaults worked out: everything is allowed, and the main menu bar fills its row.
	/// </summary>
	public class ToolbarSettingsResolved
	{
		private UltraToolbar toolbar;

		internal ToolbarSettingsResolved( UltraToolbar toolbar )
		{
			this.toolbar = toolbar;
		}

		private static bool Resolve( DefaultableBoolean value, bool defaultValue )
		{
			return value == DefaultableBoolean.Default ? defaultValue : value == DefaultableBoolean.True;
		}

		public bool AllowCustomizeResolved { get { return Resolve( this.toolbar.Settings.AllowCustomize, true ); } }

		public bool AllowDockTopResolved { get { return Resolve( this.toolbar.Settings.AllowDockTop, true ); } }

		public bool AllowDockBottomResolved { get { return Resolve( this.toolbar.Settings.AllowDockBottom, true ); } }

		public bool AllowDockLeftResolved { get { return Resolve( this.toolbar.Settings.AllowDockLeft, true ); } }

		public bool AllowDockRightResolved { get { return Resolve( this.toolbar.Settings.AllowDockRight, true ); } }

		public bool AllowFloatingResolved { get { return Resolve( this.toolbar.Settings.AllowFloating, true ); } }

		public bool FillEntireRowResolved { get { return Resolve( this.toolbar.Settings.FillEntireRow, this.toolbar.IsMainMenuBar ); } }
	}

	/// <summary>
	/// The toolbars of a manager.
	/// </summary>
	[Serializable]
	public class UltraToolbarsCollection : IEnumerable
	{
		private ArrayList list = new ArrayList();

		[NonSerialized]
		private UltraToolbarsManager manager;

		internal UltraToolbarsCollection( UltraToolbarsManager manager )
		{
			this.manager = manager;
		}

		internal UltraToolbarsManager Manager
		{
			get { return this.manager; }
			set { this.manager = value; }
		}

		public int Count { get { return this.list.Count; } }

		public UltraToolbar this[ int index ] { get { return (UltraToolbar)this.list[ index ]; } }

		public UltraToolbar this[ string key ]
		{
			get
			{
				foreach ( UltraToolbar toolbar in this.list )
				{
					if ( string.Compare( toolbar.Key, key, true, System.Globalization.CultureInfo.CurrentCulture ) == 0 )
						return toolbar;
				}

				return null;
			}
		}

		public bool Exists( string key )
		{
			return this[ key ] != null;
		}

		/// <summary>Adds a toolbar (its key must be new); it is shown at once where its position says.</summary>
		public UltraToolbar Add( UltraToolbar toolbar )
		{
			if ( this.Exists( toolbar.Key ) )
				throw new ArgumentException( SR.GetString( "ToolbarKeyExists", toolbar.Key ) );

			if ( toolbar.IsMainMenuBar && this.manager != null && this.manager.MainMenuBar != null )
				toolbar.IsMainMenuBar = false;

			this.list.Add( toolbar );
			toolbar.ParentCollection = this;

			if ( this.manager != null )
				this.manager.OnToolbarAdded( toolbar );

			return toolbar;
		}

		/// <summary>Adds a new toolbar with the key.</summary>
		public UltraToolbar AddToolbar( string key )
		{
			return this.Add( new UltraToolbar( key ) );
		}

		public void Remove( UltraToolbar toolbar )
		{
			if ( !this.list.Contains( toolbar ) )
				return;

			toolbar.CloseOpenSubmenuTools( null );
			this.list.Remove( toolbar );
			toolbar.Dispose();

			if ( this.manager != null )
				this.manager.OnToolbarRemoved( toolbar );

			toolbar.ParentCollection = null;
		}

		public void Clear()
		{
			for ( int i = this.list.Count - 1; i >= 0; i-- )
				this.Remove( this[i] );
		}

		public IEnumerator GetEnumerator()
		{
			return ( (ArrayList)this.list.Clone() ).GetEnumerator();
		}
	}

	#endregion //UltraToolbar

	#region Elements

	/// <summary>The element of a toolbar in its dock area or floating window.</summary>
	public class ToolbarUIElement : UIElement
	{
		private UltraToolbar toolbar;
		private Rectangle handleRect;
		private ArrayList toolElements = new ArrayList();

		internal ToolbarUIElement( Control control, UltraToolbar toolbar, Rectangle rect, Rectangle handleRect ) : base( null, control, rect )
		{
			this.toolbar = toolbar;
			this.handleRect = handleRect;
		}

		public UltraToolbar Toolbar { get { return this.toolbar; } }

		/// <summary>The grab handle the toolbar is dragged by.</summary>
		public Rectangle HandleRect { get { return this.handleRect; } }

		/// <summary>The elements of the tools shown (ToolUIElement objects).</summary>
		internal ArrayList ToolElements { get { return this.toolElements; } }
	}

	/// <summary>The element of a tool on a toolbar or menu; for a tool with a drop down it can drop it down.</summary>
	public class ToolUIElement : UIElement, IPopupElement
	{
		private ToolBase tool;
		private bool vertical;

		internal ToolUIElement( UIElement parent, Control control, ToolBase tool, Rectangle rect, bool vertical ) : base( parent, control, rect )
		{
			this.tool = tool;
			this.vertical = vertical;
		}

		public ToolBase Tool { get { return this.tool; } }

		/// <summary>Drops the tool's menu down below the tool (beside it on a menu or vertical toolbar).</summary>
		public void ShowDropdown( bool activateFirstItem )
		{
			PopupMenuTool menu = this.tool as PopupMenuTool;

			if ( menu == null || this.Control == null || menu.IsOpen )
				return;

			menu.MenuAgent.DropDown( this.Control, Point.Empty, this.Control.RectangleToScreen( this.Rect ),
				this.vertical || this.tool.OwnerIsMenu ? DropDownPosition.RightOfExclusionRect : DropDownPosition.BelowExclusionRect );
		}
	}

	/// <summary>An element that can drop something down.</summary>
	public interface IPopupElement
	{
		void ShowDropdown( bool activateFirstItem );
	}

	#endregion //Elements

	#region DockRow

	/// <summary>
	/// A row (a column on the left and right edges) of toolbars in a dock area.
	/// </summary>
	public class DockRow
	{
		private UltraToolbarsDockArea dockArea;
		private ArrayList toolbars = new ArrayList();
		internal Rectangle Bounds;

		public DockRow( UltraToolbarsDockArea dockArea )
		{
			this.dockArea = dockArea;
		}

		public UltraToolbarsDockArea DockArea { get { return this.dockArea; } }

		/// <summary>The toolbars of the row, in order.</summary>
		public ArrayList Toolbars { get { return this.toolbars; } }

		/// <summary>Returns where each toolbar of the row starts, along the row.</summary>
		public int[] GetToolbarLogicalPositions()
		{
			int[] positions = new int[ this.toolbars.Count ];

			for ( int i = 0; i < positions.Length; i++ )
			{
				UIElement element = ( (UltraToolbar)this.toolbars[i] ).UIElement;
				positions[i] = element == null ? 0 : this.dockArea.IsVertical ? element.Rect.Y : element.Rect.X;
			}

			return positions;
		}
	}

	#endregion //DockRow
}
