using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinDock
{
	#region DockablePaneBase

	/// <summary>
	/// A pane of the dock manager: a control pane, or a group of panes (a dock area being the outermost group).
	/// </summary>
	[Serializable]
	public abstract class DockablePaneBase : SubObjectBase
	{
		#region Member Variables

		private string key;
		private string text;
		private bool closed;
		private Size size = new Size( 200, 200 );
		private Guid id = Guid.NewGuid();
		private bool automaticallyGenerated;
		private DockableGroupPane parent;
		private DockableGroupPane parentDocked;
		private DockableGroupPane parentFloating;

		[NonSerialized]
		private UltraDockManager manager;
		[NonSerialized]
		private bool isInitialized;
		[NonSerialized]
		private bool isBeingRepositioned;

		#endregion //Member Variables

		protected DockablePaneBase( string key, string text )
		{
			this.key = key;
			this.text = text;
		}

		#region Properties

		/// <summary>The key that identifies the pane.</summary>
		public string Key
		{
			get { return this.key; }
			set { this.key = value; }
		}

		/// <summary>The text shown in the pane's caption and tab.</summary>
		public string Text
		{
			get { return this.text; }
			set
			{
				if ( this.text == value )
					return;

				this.text = value;
				this.NotifyPropChange( PropertyIds.Text );
			}
		}

		/// <summary>The size of the pane: its width or height when docked, its window's size when floating.</summary>
		public Size Size
		{
			get { return this.size; }
			set
			{
				if ( this.size == value )
					return;

				this.size = value;
				this.NotifyPropChange( PropertyIds.Size );
			}
		}

		/// <summary>Returns or sets whether the pane is closed (hidden). Setting it closes or shows the pane.</summary>
		public bool Closed
		{
			get { return this.closed; }
			set
			{
				if ( value )
					this.Close();
				else
					this.Show();
			}
		}

		/// <summary>The group that holds the pane, or null.</summary>
		public DockableGroupPane Parent { get { return this.parent; } }

		/// <summary>The group the pane was last in while docked.</summary>
		public DockableGroupPane ParentDocked { get { return this.parentDocked; } }

		/// <summary>The group the pane was last in while floating.</summary>
		public DockableGroupPane ParentFloating { get { return this.parentFloating; } }

		/// <summary>The dock area the pane is in (the pane itself for a dock area).</summary>
		public DockAreaPane DockAreaPane
		{
			get
			{
				DockablePaneBase pane = this;

				while ( pane.parent != null )
					pane = pane.parent;

				return pane as DockAreaPane;
			}
		}

		/// <summary>Whether the pane is docked or floating.</summary>
		public DockedState DockedState
		{
			get
			{
				DockAreaPane dockArea = this.DockAreaPane;

				return dockArea != null && dockArea.DockedLocation == DockedLocation.Floating ? DockedState.Floating : DockedState.Docked;
			}
		}

		/// <summary>Returns true when a group that holds the pane is closed.</summary>
		public bool IsAncestorClosed
		{
			get
			{
				for ( DockableGroupPane group = this.parent; group != null; group = group.parent )
				{
					if ( group.Closed )
						return true;
				}

				return false;
			}
		}

		/// <summary>Returns true when the pane is shown in an unpinned (auto-hide) tab instead of its dock area.</summary>
		public abstract bool IsUnpinned { get; }

		/// <summary>Returns true when the pane is shown in its dock area.</summary>
		public abstract bool IsVisible { get; }

		/// <summary>Returns true when the active pane is this pane or inside it.</summary>
		public bool IsActive
		{
			get
			{
				UltraDockManager manager = this.Manager;

				for ( DockablePaneBase pane = manager == null ? null : manager.ActivePane; pane != null; pane = pane.parent )
				{
					if ( pane == this )
						return true;
				}

				return false;
			}
		}

		/// <summary>The element of the pane's caption, or null.</summary>
		[Browsable(false)]
		public virtual UIElement Element { get { return null; } }

		/// <summary>The dock manager of the pane.</summary>
		[Browsable(false)]
		public UltraDockManager Manager
		{
			get
			{
				if ( this.manager != null || this.parent == null )
					return this.manager;

				return this.parent.Manager;
			}
		}

		internal string InternalIdString { get { return this.id.ToString(); } }

		internal bool IsInitialized
		{
			get { return this.isInitialized; }
			set { this.isInitialized = value; }
		}

		internal bool IsBeingRepositioned
		{
			get { return this.isBeingRepositioned; }
			set { this.isBeingRepositioned = value; }
		}

		internal bool AutomaticallyGenerated
		{
			get { return this.automaticallyGenerated; }
			set { this.automaticallyGenerated = value; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>Activates the pane (for a group, its first visible pane).</summary>
		public abstract void Activate();

		/// <summary>
		/// Closes the pane; the next visible pane is activated if this one was active.
		/// </summary>
		public virtual void Close()
		{
			if ( this.closed )
				return;

			this.closed = true;
			this.NotifyPropChange( PropertyIds.Closed );

			UltraDockManager manager = this.Manager;

			if ( manager != null )
			{
				manager.RefreshPanes();
				manager.OnPaneClosed( this );

				if ( !( this is DockableGroupPane ) )
					manager.NotifyPossibleActivePaneChange();
			}
		}

		/// <summary>Shows the pane again after it was closed.</summary>
		public void Show()
		{
			if ( !this.closed )
				return;

			this.closed = false;
			this.NotifyPropChange( PropertyIds.Closed );

			if ( this.Manager != null )
				this.Manager.RefreshPanes();
		}

		/// <summary>
		/// Floats the pane in its own window, in the floating group it was last in if that still exists.
		/// </summary>
		public void Float()
		{
			if ( this.DockedState == DockedState.Floating || this is DockAreaPane )
				return;

			UltraDockManager manager = this.Manager;
			DockableGroupPane target = manager == null ? null : manager.GetRepositionTarget( this.parentFloating );

			if ( target == null )
			{
				DockAreaPane floatingArea = new DockAreaPane( DockedLocation.Floating );
				floatingArea.Size = this.size;

				if ( manager != null && manager.HostControl != null )
					floatingArea.FloatingLocation = manager.HostControl.PointToScreen( new Point( 40, 40 ) );

				target = floatingArea;
			}

			this.Reposition( target );
		}

		/// <summary>
		/// Docks a floating pane back into the docked group it was last in, or into a new dock area on the left.
		/// </summary>
		public void Dock()
		{
			if ( this.DockedState == DockedState.Docked || this is DockAreaPane )
				return;

			UltraDockManager manager = this.Manager;
			DockableGroupPane target = manager == null ? null : manager.GetRepositionTarget( this.parentDocked );

			if ( target == null )
			{
				target = new DockAreaPane( DockedLocation.DockedLeft );
				target.Size = this.size;
			}

			this.Reposition( target );
		}

		/// <summary>
		/// Moves the pane into another group (a new dock area is added to the manager).
		/// </summary>
		public void Reposition( DockableGroupPane newParent )
		{
			UltraDockManager manager = this.Manager;

			this.isBeingRepositioned = true;

			try
			{
				if ( this.parent != null )
					this.parent.Panes.Remove( this );

				newParent.Panes.Add( this );

				DockAreaPane dockArea = newParent.DockAreaPane;

				if ( manager != null && dockArea != null && !manager.DockAreas.Contains( dockArea ) )
					manager.DockAreas.Add( dockArea );
			}
			finally
			{
				this.isBeingRepositioned = false;
			}

			if ( manager != null )
				manager.RefreshPanes();
		}

		internal void SetParent( DockableGroupPane parent )
		{
			this.parent = parent;

			if ( parent == null )
				return;

			if ( parent.DockedState == DockedState.Floating )
				this.parentFloating = parent;
			else
				this.parentDocked = parent;
		}

		internal virtual void InitManager( UltraDockManager manager )
		{
			this.manager = manager;
		}

		#endregion //Methods
	}

	#endregion //DockablePaneBase

	#region DockableControlPane

	/// <summary>
	/// A pane that shows a control.
	/// </summary>
	[Serializable]
	public class DockableControlPane : DockablePaneBase
	{
		private string controlName;
		private bool pinned = true;
		private bool isMdiChild;

		[NonSerialized]
		private Control control;
		[NonSerialized]
		private DockableWindow container;

		public DockableControlPane( Control control ) : this( control.Name, control.Text, control )
		{
		}

		public DockableControlPane( string key, string text, Control control ) : base( key, text )
		{
			this.control = control;
			this.controlName = control == null ? null : control.Name;
		}

		/// <summary>
		/// The control the pane shows. A pane read from a saved layout finds its control by name on the host.
		/// </summary>
		public Control Control
		{
			get
			{
				if ( ( this.control == null || this.control.IsDisposed ) && this.controlName != null )
				{
					UltraDockManager manager = this.Manager;
					Control[] found = manager == null || manager.HostControl == null ? new Control[0] : manager.HostControl.Controls.Find( this.controlName, true );

					this.control = found.Length > 0 ? found[0] : null;
				}

				return this.control;
			}
		}

		/// <summary>The window that holds the pane's caption and control.</summary>
		[Browsable(false)]
		public DockableWindow Container
		{
			get { return this.container; }
			set { this.container = value; }
		}

		/// <summary>
		/// Returns or sets whether the pane is pinned in its dock area; an unpinned pane auto-hides behind a tab.
		/// </summary>
		public bool Pinned
		{
			get { return this.pinned; }
			set
			{
				if ( this.pinned == value )
					return;

				this.pinned = value;
				this.NotifyPropChange( PropertyIds.Pinned );

				UltraDockManager manager = this.Manager;

				if ( manager != null )
				{
					manager.RefreshPanes();

					if ( !value && this.IsActive )
						manager.NotifyPossibleActivePaneChange();
				}
			}
		}

		/// <summary>
		/// Returns or sets whether the pane is shown as an MDI child form of the host (when the host is an MDI container).
		/// </summary>
		public bool IsMdiChild
		{
			get { return this.isMdiChild; }
			set
			{
				if ( this.isMdiChild == value )
					return;

				this.isMdiChild = value;
				this.NotifyPropChange( PropertyIds.IsMdiChild );

				if ( this.Manager != null )
					this.Manager.RefreshPanes();
			}
		}

		public override bool IsUnpinned { get { return !this.pinned && !this.isMdiChild && this.DockedState == DockedState.Docked; } }

		public override bool IsVisible
		{
			get { return !this.Closed && !this.IsUnpinned && !this.isMdiChild; }
		}

		public override UIElement Element { get { return this.container == null ? null : this.container.CaptionElement; } }

		/// <summary>
		/// Makes the pane the active one and gives its control the focus; an unpinned pane flies out first.
		/// </summary>
		public override void Activate()
		{
			UltraDockManager manager = this.Manager;

			if ( manager == null || this.Closed )
				return;

			if ( this.IsUnpinned && manager.AutoHideControl != null && manager.AutoHideControl.FlyoutPane != this )
				manager.AutoHideControl.ShowFlyoutPane( this, false );

			if ( this.isMdiChild && this.container != null && this.container.Parent is Form )
				( (Form)this.container.Parent ).Activate();

			manager.SetActivePane( this );

			if ( this.Control != null && this.Control.CanFocus )
				this.Control.Focus();
		}

		internal void InitializePinnedState( bool pinned )
		{
			this.pinned = pinned;
		}
	}

	#endregion //DockableControlPane

	#region DockableGroupPane

	/// <summary>
	/// A pane that holds other panes.
	/// </summary>
	[Serializable]
	public class DockableGroupPane : DockablePaneBase
	{
		private DockablePanesCollection panes;

		public DockableGroupPane() : this( null, null )
		{
		}

		public DockableGroupPane( string key, string text ) : base( key, text )
		{
			this.panes = new DockablePanesCollection( this );
		}

		/// <summary>The panes in the group.</summary>
		public DockablePanesCollection Panes { get { return this.panes; } }

		/// <summary>Returns true when the group holds panes.</summary>
		public bool HasChildPanes()
		{
			return this.panes.Count > 0;
		}

		public override bool IsUnpinned
		{
			get
			{
				foreach ( DockablePaneBase pane in this.panes )
				{
					if ( !pane.Closed && !pane.IsUnpinned )
						return false;
				}

				return this.panes.Count > 0;
			}
		}

		public override bool IsVisible
		{
			get
			{
				if ( this.Closed )
					return false;

				foreach ( DockablePaneBase pane in this.panes )
				{
					if ( pane.IsVisible )
						return true;
				}

				return false;
			}
		}

		/// <summary>Returns the first visible pane after <paramref name="pane"/>, or null.</summary>
		public DockablePaneBase GetNextVisiblePane( DockablePaneBase pane )
		{
			for ( int i = this.panes.IndexOf( pane ) + 1; i < this.panes.Count; i++ )
			{
				if ( this.panes[i].IsVisible )
					return this.panes[i];
			}

			return null;
		}

		/// <summary>Returns the last visible pane before <paramref name="pane"/>, or null.</summary>
		public DockablePaneBase GetPreviousVisiblePane( DockablePaneBase pane )
		{
			for ( int i = this.panes.IndexOf( pane ) - 1; i >= 0; i-- )
			{
				if ( this.panes[i].IsVisible )
					return this.panes[i];
			}

			return null;
		}

		public override void Activate()
		{
			foreach ( DockablePaneBase pane in this.panes )
			{
				if ( pane.IsVisible )
				{
					pane.Activate();
					return;
				}
			}
		}

		/// <summary>
		/// Closes the group; when it held the active pane, the next visible pane is activated once it is closed.
		/// </summary>
		public override void Close()
		{
			UltraDockManager manager = this.Manager;

			if ( manager != null )
				manager.BeginGroupClose( this );

			base.Close();

			if ( manager != null )
			{
				manager.EndGroupClose( this );
				manager.NotifyPossibleActivePaneChange();
			}
		}

		/// <summary>Returns true when <paramref name="pane"/> is in the group (or, if recursive, in a group inside it).</summary>
		public bool Contains( DockablePaneBase pane, bool recursive )
		{
			foreach ( DockablePaneBase child in this.panes )
			{
				if ( child == pane || ( recursive && child is DockableGroupPane && ( (DockableGroupPane)child ).Contains( pane, true ) ) )
					return true;
			}

			return false;
		}

		internal override void InitManager( UltraDockManager manager )
		{
			base.InitManager( manager );
			this.panes.InitControl( manager );
		}
	}

	#endregion //DockableGroupPane

	#region DockAreaPane

	/// <summary>
	/// The outermost group: the panes docked together at an edge of the host, or floating together in a window.
	/// </summary>
	[Serializable]
	public class DockAreaPane : DockableGroupPane
	{
		private DockedLocation dockedLocation;
		private Point floatingLocation = new Point( 100, 100 );

		[NonSerialized]
		private WindowDockingArea container;

		public DockAreaPane( DockedLocation dockedLocation ) : this( dockedLocation, null )
		{
		}

		public DockAreaPane( DockedLocation dockedLocation, string key ) : base( key, null )
		{
			this.dockedLocation = dockedLocation;
		}

		/// <summary>The edge the area is docked to, or Floating.</summary>
		public DockedLocation DockedLocation { get { return this.dockedLocation; } }

		/// <summary>The screen position of the floating window.</summary>
		public Point FloatingLocation
		{
			get { return this.floatingLocation; }
			set { this.floatingLocation = value; }
		}

		/// <summary>The control that shows the area.</summary>
		[Browsable(false)]
		public WindowDockingArea Container
		{
			get { return this.container; }
			set { this.container = value; }
		}

		/// <summary>Lays out the area's panes again.</summary>
		public void ResumeLayout()
		{
			if ( this.container != null && !this.container.IsDisposed )
				this.container.PerformLayout();
		}

		/// <summary>Returns the DockStyle of the control that shows an area at the given location.</summary>
		public static DockStyle DockedLocationToDockStyle( DockedLocation location )
		{
			switch ( location )
			{
				case DockedLocation.DockedLeft:		return DockStyle.Left;
				case DockedLocation.DockedRight:	return DockStyle.Right;
				case DockedLocation.DockedTop:		return DockStyle.Top;
				case DockedLocation.DockedBottom:	return DockStyle.Bottom;
				default:							return DockStyle.Fill;
			}
		}
	}

	#endregion //DockAreaPane

	#region Collections

	/// <summary>
	/// Base of the pane collections: an ordered list that passes its panes' changes on.
	/// </summary>
	[Serializable]
	public abstract class PanesCollectionBase : SubObjectBase, IEnumerable
	{
		private ArrayList list = new ArrayList();

		[NonSerialized]
		private SubObjectPropChangeEventHandler itemHandler;

		/// <summary>The number of panes.</summary>
		public int Count { get { return this.list.Count; } }

		protected DockablePaneBase GetItem( int index )
		{
			return (DockablePaneBase)this.list[ index ];
		}

		protected DockablePaneBase GetItem( string key )
		{
			foreach ( DockablePaneBase pane in this.list )
			{
				if ( string.Compare( pane.Key, key, false, System.Globalization.CultureInfo.CurrentCulture ) == 0 )
					return pane;
			}

			return null;
		}

		private SubObjectPropChangeEventHandler ItemHandler
		{
			get
			{
				if ( this.itemHandler == null )
					this.itemHandler = new SubObjectPropChangeEventHandler( this.OnSubObjectPropChanged );

				return this.itemHandler;
			}
		}

		protected void InternalAdd( DockablePaneBase pane )
		{
			this.list.Add( pane );
			pane.SubObjectPropChanged += this.ItemHandler;
		}

		/// <summary>Returns the position of the pane, or -1.</summary>
		public int IndexOf( DockablePaneBase pane )
		{
			return this.list.IndexOf( pane );
		}

		/// <summary>Takes a pane out of the collection.</summary>
		public virtual void Remove( DockablePaneBase pane )
		{
			if ( !this.list.Contains( pane ) )
				return;

			this.list.Remove( pane );
			pane.SubObjectPropChanged -= this.ItemHandler;
		}

		/// <summary>Takes every pane out of the collection.</summary>
		public void Clear()
		{
			for ( int i = this.list.Count - 1; i >= 0; i-- )
				this.Remove( this.GetItem( i ) );
		}

		/// <summary>
		/// Hands the panes to the dock manager and listens to them again (after a layout was loaded).
		/// </summary>
		internal void InitControl( UltraDockManager manager )
		{
			foreach ( DockablePaneBase pane in this.list )
			{
				pane.SubObjectPropChanged -= this.ItemHandler;
				pane.SubObjectPropChanged += this.ItemHandler;
				this.InitPane( pane, manager );
			}
		}

		protected virtual void InitPane( DockablePaneBase pane, UltraDockManager manager )
		{
		}

		public IEnumerator GetEnumerator()
		{
			return ( (ArrayList)this.list.Clone() ).GetEnumerator();
		}
	}

	/// <summary>
	/// The panes of a group.
	/// </summary>
	[Serializable]
	public class DockablePanesCollection : PanesCollectionBase
	{
		private DockableGroupPane owner;

		internal DockablePanesCollection( DockableGroupPane owner )
		{
			this.owner = owner;
		}

		public DockablePaneBase this[ int index ] { get { return this.GetItem( index ); } }

		public DockablePaneBase this[ string key ] { get { return this.GetItem( key ); } }

		/// <summary>Adds a pane to the end of the group.</summary>
		public void Add( DockablePaneBase pane )
		{
			if ( pane.Parent != null )
				pane.Parent.Panes.Remove( pane );

			this.InternalAdd( pane );
			pane.SetParent( this.owner );
			this.NotifyPropChange( PropertyIds.Panes );
		}

		public override void Remove( DockablePaneBase pane )
		{
			if ( this.IndexOf( pane ) < 0 )
				return;

			base.Remove( pane );
			pane.SetParent( null );
			this.NotifyPropChange( PropertyIds.Panes );
		}

		/// <summary>Returns true when the pane is in the group.</summary>
		public bool Contains( DockablePaneBase pane )
		{
			return this.IndexOf( pane ) >= 0;
		}

		protected override void InitPane( DockablePaneBase pane, UltraDockManager manager )
		{
			pane.InitManager( null );
		}
	}

	/// <summary>
	/// All the control panes of a dock manager.
	/// </summary>
	[Serializable]
	public class DockableControlPanesCollection : PanesCollectionBase
	{
		public DockableControlPane this[ int index ] { get { return (DockableControlPane)this.GetItem( index ); } }

		public DockableControlPane this[ string key ] { get { return (DockableControlPane)this.GetItem( key ); } }

		/// <summary>Adds a control pane to the manager's list.</summary>
		public void Add( DockableControlPane pane )
		{
			this.InternalAdd( pane );
			this.NotifyPropChange( PropertyIds.ControlPaneAdded );
		}

		/// <summary>Takes a control pane out of the manager, and out of its group.</summary>
		public override void Remove( DockablePaneBase pane )
		{
			if ( this.IndexOf( pane ) < 0 )
				return;

			base.Remove( pane );

			if ( pane.Parent != null )
				pane.Parent.Panes.Remove( pane );

			this.NotifyPropChange( PropertyIds.ControlPaneRemoved );
		}

		/// <summary>Returns true when the pane is in the manager's list.</summary>
		public bool Contains( DockablePaneBase pane )
		{
			return this.IndexOf( pane ) >= 0;
		}
	}

	/// <summary>
	/// The dock areas of a dock manager.
	/// </summary>
	[Serializable]
	public class DockAreasCollection : PanesCollectionBase
	{
		[NonSerialized]
		private UltraDockManager manager;

		internal DockAreasCollection( UltraDockManager manager )
		{
			this.manager = manager;
		}

		public DockAreaPane this[ int index ] { get { return (DockAreaPane)this.GetItem( index ); } }

		public DockAreaPane this[ string key ] { get { return (DockAreaPane)this.GetItem( key ); } }

		/// <summary>Adds a dock area; its panes are shown at once when the manager has a host.</summary>
		public DockAreaPane Add( DockAreaPane dockArea )
		{
			this.InternalAdd( dockArea );
			dockArea.InitManager( this.manager );
			this.NotifyPropChange( PropertyIds.DockAreas );

			if ( this.manager != null )
				this.manager.PaneAdded( dockArea );

			return dockArea;
		}

		/// <summary>Returns true when the dock area belongs to the manager.</summary>
		public bool Contains( DockAreaPane dockArea )
		{
			return this.IndexOf( dockArea ) >= 0;
		}

		public new DockAreaPaneEnumerator GetEnumerator()
		{
			return new DockAreaPaneEnumerator( base.GetEnumerator() );
		}

		internal new void InitControl( UltraDockManager manager )
		{
			this.manager = manager;
			base.InitControl( manager );
		}

		protected override void InitPane( DockablePaneBase pane, UltraDockManager manager )
		{
			pane.InitManager( manager );
		}
	}

	/// <summary>
	/// Enumerates the dock areas of a manager.
	/// </summary>
	public class DockAreaPaneEnumerator : IEnumerator
	{
		private IEnumerator inner;

		internal DockAreaPaneEnumerator( IEnumerator inner )
		{
			this.inner = inner;
		}

		public DockAreaPane Current { get { return (DockAreaPane)this.inner.Current; } }

		object IEnumerator.Current { get { return this.inner.Current; } }

		public bool MoveNext()
		{
			return this.inner.MoveNext();
		}

		public void Reset()
		{
			this.inner.Reset();
		}
	}

	#endregion //Collections

	#region Settings, event arguments, layout information

	/// <summary>
	/// The settings every pane uses unless it has its own.
	/// </summary>
	[Serializable]
	public class PaneSettings : SubObjectBase
	{
		private bool showCaption = true;

		/// <summary>Returns or sets whether the panes show a caption.</summary>
		[DefaultValue(true)]
		public bool ShowCaption
		{
			get { return this.showCaption; }
			set
			{
				if ( this.showCaption == value )
					return;

				this.showCaption = value;
				this.NotifyPropChange( PropertyIds.ShowCaption );
			}
		}

		/// <summary>Returns true when a setting differs from its default.</summary>
		public bool ShouldSerialize()
		{
			return !this.showCaption;
		}

		/// <summary>Copies the settings of another object (the defaults when it is null).</summary>
		public void InitializeFrom( PaneSettings source )
		{
			this.ShowCaption = source == null || source.showCaption;
		}
	}

	/// <summary>
	/// The settings every group pane uses unless it has its own.
	/// </summary>
	[Serializable]
	public class GroupSettings : SubObjectBase
	{
		/// <summary>Returns true when a setting differs from its default.</summary>
		public bool ShouldSerialize()
		{
			return false;
		}

		/// <summary>Copies the settings of another object.</summary>
		public void InitializeFrom( GroupSettings source )
		{
		}
	}

	/// <summary>
	/// Arguments of the InitializePane event.
	/// </summary>
	public class InitializePaneEventArgs : EventArgs
	{
		private DockablePaneBase pane;
		private bool automaticallyGenerated;

		public InitializePaneEventArgs( DockablePaneBase pane, bool automaticallyGenerated )
		{
			this.pane = pane;
			this.automaticallyGenerated = automaticallyGenerated;
		}

		/// <summary>The pane being initialized.</summary>
		public DockablePaneBase Pane { get { return this.pane; } }

		/// <summary>Returns true for a pane the manager made itself (e.g. the floating group of a dragged pane).</summary>
		public bool AutomaticallyGenerated { get { return this.automaticallyGenerated; } }
	}

	/// <summary>
	/// The order of the tabs of an unpinned tab area, saved with the layout.
	/// </summary>
	[Serializable]
	public class UnpinnedTabAreaInfo
	{
		private DockedSide tabAreaSide;
		private string[] paneIds;

		public UnpinnedTabAreaInfo( DockedSide tabAreaSide, string[] paneIds )
		{
			this.tabAreaSide = tabAreaSide;
			this.paneIds = paneIds;
		}

		/// <summary>The side of the tab area.</summary>
		public DockedSide TabAreaSide { get { return this.tabAreaSide; } }

		/// <summary>The ids of the panes, in tab order.</summary>
		public string[] PaneIds { get { return this.paneIds; } }
	}

	#endregion //Settings, event arguments, layout information
}

namespace Infragistics.Win.UltraWinDock.Events
{
	/// <summary>Handler of the InitializePane event.</summary>
	public delegate void InitializePaneEventHandler( object sender, InitializePaneEventArgs e );
}
