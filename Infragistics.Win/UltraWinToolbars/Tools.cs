using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinToolbars.Design;

namespace Infragistics.Win.UltraWinToolbars
{
	#region SharedProps, InstanceProps

	/// <summary>
	/// The settings all the instances of a tool share (the root tool in the manager's Tools and its copies on toolbars
	/// and menus).
	/// </summary>
	[Serializable]
	public class SharedProps
	{
		private string key;
		private string caption;
		private string category = string.Empty;
		private string customizerCaption = string.Empty;
		private Shortcut shortcut = Shortcut.None;
		private object image;
		private ArrayList instances = new ArrayList();

		internal SharedProps( string key )
		{
			this.key = key;
		}

		internal string Key
		{
			get { return this.key; }
			set { this.key = value; this.OnChanged(); }
		}

		/// <summary>The text the tool shows.</summary>
		public string Caption
		{
			get { return this.caption; }
			set { this.caption = value; this.OnChanged(); }
		}

		/// <summary>The category the customize dialogs list the tool under.</summary>
		public string Category
		{
			get { return this.category; }
			set { this.category = value == null ? string.Empty : value; }
		}

		/// <summary>The text the customize dialogs show for the tool, when it differs from the caption.</summary>
		public string CustomizerCaption
		{
			get { return this.customizerCaption; }
			set { this.customizerCaption = value == null ? string.Empty : value; }
		}

		/// <summary>The key combination that clicks the tool.</summary>
		public Shortcut Shortcut
		{
			get { return this.shortcut; }
			set { this.shortcut = value; this.OnChanged(); }
		}

		/// <summary>The shortcut as text (e.g. "Ctrl+S"), empty when there is none.</summary>
		public string ShortcutString
		{
			get { return this.shortcut == Shortcut.None ? string.Empty : TypeDescriptor.GetConverter( typeof(Keys) ).ConvertToString( (Keys)this.shortcut ); }
		}

		/// <summary>The tool's image: an Image, or an index into the manager's ImageListSmall.</summary>
		public object Image
		{
			get { return this.image; }
			set { this.image = value; this.OnChanged(); }
		}

		/// <summary>All instances of the tool, the root tool included.</summary>
		public ToolInstancesCollection ToolInstances { get { return new ToolInstancesCollection( this.instances ); } }

		/// <summary>The instance in the manager's Tools collection.</summary>
		public ToolBase RootTool
		{
			get
			{
				foreach ( ToolBase tool in this.instances )
				{
					if ( tool.IsRootTool )
						return tool;
				}

				return null;
			}
		}

		internal ArrayList Instances { get { return this.instances; } }

		internal void CopyFrom( SharedProps source )
		{
			this.caption = source.caption;
			this.category = source.category;
			this.customizerCaption = source.customizerCaption;
			this.shortcut = source.shortcut;
			this.image = source.image;
			this.OnChanged();
		}

		private void OnChanged()
		{
			foreach ( ToolBase tool in this.instances )
				tool.OnChanged();
		}
	}

	/// <summary>
	/// The settings of one instance of a tool.
	/// </summary>
	[Serializable]
	public class InstanceProps
	{
		private ToolBase tool;
		private bool isFirstInGroup;

		internal InstanceProps( ToolBase tool )
		{
			this.tool = tool;
		}

		/// <summary>Returns or sets whether a separator comes before the tool.</summary>
		public bool IsFirstInGroup
		{
			get { return this.isFirstInGroup; }
			set { this.isFirstInGroup = value; this.tool.OnChanged(); }
		}
	}

	#endregion //SharedProps, InstanceProps

	#region ToolBase

	/// <summary>
	/// A tool: a root tool in the manager's Tools collection, or one of its instances on a toolbar or menu.
	/// </summary>
	[Serializable]
	public abstract class ToolBase : IDisposable
	{
		private SharedProps sharedProps;
		private InstanceProps instanceProps;
		private DefaultableBoolean customizedIsFirstInGroup = DefaultableBoolean.Default;
		private ToolsCollectionBase parentCollection;

		[NonSerialized]
		private UIElement uiElement;
		[NonSerialized]
		private bool disposed;

		protected ToolBase( string key )
		{
			this.sharedProps = new SharedProps( key );
			this.instanceProps = new InstanceProps( this );
			this.sharedProps.Instances.Add( this );
		}

		#region Properties

		/// <summary>
		/// The key of the tool, the same for all its instances; it must be unique in the manager's Tools.
		/// </summary>
		public string Key
		{
			get { return this.sharedProps.Key; }
			set
			{
				ToolBase root = this.sharedProps.RootTool;

				if ( root != null && root.parentCollection.Exists( value ) && root.parentCollection[ value ] != root )
					throw new ArgumentException( SR.GetString( "CustomizeDuplicateToolMessage", value ) );

				this.sharedProps.Key = value;
			}
		}

		public SharedProps SharedProps { get { return this.sharedProps; } }

		public InstanceProps InstanceProps { get { return this.instanceProps; } }

		/// <summary>The collection the instance is in.</summary>
		public ToolsCollectionBase ParentCollection { get { return this.parentCollection; } }

		/// <summary>The toolbar, menu or manager whose collection holds the instance.</summary>
		public object Owner { get { return this.parentCollection == null ? null : this.parentCollection.Owner; } }

		public bool OwnerIsMenu { get { return this.Owner is PopupMenuTool; } }

		public bool OwnerIsToolbar { get { return this.Owner is UltraToolbar; } }

		public bool OwnerIsToolbarsManager { get { return this.Owner is UltraToolbarsManager; } }

		public bool OwnerIsNull { get { return this.Owner == null; } }

		public PopupMenuTool OwningMenu { get { return this.Owner as PopupMenuTool; } }

		public UltraToolbar OwningToolbar { get { return this.Owner as UltraToolbar; } }

		/// <summary>Returns true for the instance in the manager's Tools collection.</summary>
		public bool IsRootTool { get { return this.OwnerIsToolbarsManager; } }

		/// <summary>The position of the instance in its collection.</summary>
		public int Index { get { return this.parentCollection == null ? -1 : this.parentCollection.IndexOf( this ); } }

		public UltraToolbarsManager ToolbarsManager { get { return this.parentCollection == null ? null : this.parentCollection.ToolbarsManager; } }

		/// <summary>The element that shows the instance, while it is shown.</summary>
		[Browsable(false)]
		public UIElement UIElement
		{
			get { return this.uiElement; }
			set { this.uiElement = value; }
		}

		public string CaptionResolved
		{
			get
			{
				string caption = this.sharedProps.Caption;
				return caption == null || caption.Length == 0 ? this.Key : caption;
			}
		}

		public string CategoryResolved
		{
			get { return this.sharedProps.Category.Length == 0 ? SR.GetString( "CustomizeEmptyCategoryLiteral" ) : this.sharedProps.Category; }
		}

		/// <summary>The IsFirstInGroup set by the user while customizing, which overrides InstanceProps'.</summary>
		public DefaultableBoolean CustomizedIsFirstInGroup
		{
			get { return this.customizedIsFirstInGroup; }
			set { this.customizedIsFirstInGroup = value; this.OnChanged(); }
		}

		public bool IsFirstInGroupResolved
		{
			get
			{
				return this.customizedIsFirstInGroup == DefaultableBoolean.Default ? this.instanceProps.IsFirstInGroup : this.customizedIsFirstInGroup == DefaultableBoolean.True;
			}
		}

		/// <summary>Returns true when the tool may be on several toolbars and menus at once.</summary>
		public virtual bool AllowMultipleInstancesResolved { get { return true; } }

		public virtual bool IsVisibleOnMenus { get { return true; } }

		public virtual bool IsVisibleOnToolbars { get { return true; } }

		public virtual bool IsVisibleOnVerticalToolbars { get { return this.IsVisibleOnToolbars; } }

		/// <summary>The tool as a tool with a drop down, or null.</summary>
		public PopupToolBase PopupTool { get { return this as PopupToolBase; } }

		public bool IsMdiMergeTool { get { return this is MdiMergePlaceholderTool; } }

		/// <summary>Returns true when the tool comes from a base form in the designer.</summary>
		public bool Inherited { get { return this.ToolbarsManager != null && this.ToolbarsManager.IsInherited; } }

		public bool Disposed { get { return this.disposed; } }

		#endregion //Properties

		#region Methods

		/// <summary>Returns true when the tool is an instance of the same tool (the same shared settings).</summary>
		public bool IsSameLogicalTool( ToolBase tool )
		{
			return tool != null && tool.sharedProps == this.sharedProps;
		}

		/// <summary>
		/// Copies the shared settings, and the instance settings, of another tool.
		/// </summary>
		public virtual void CopyToolSettings( ToolBase source )
		{
			if ( source.sharedProps != this.sharedProps )
				this.sharedProps.CopyFrom( source.sharedProps );

			this.instanceProps.IsFirstInGroup = source.instanceProps.IsFirstInGroup;
			this.customizedIsFirstInGroup = source.customizedIsFirstInGroup;
		}

		/// <summary>
		/// Returns a new root tool of the same type and key with the same settings (a menu's tools are not copied).
		/// </summary>
		public ToolBase CloneTool()
		{
			ToolBase clone = (ToolBase)Activator.CreateInstance( this.GetType(), new object[] { this.Key } );
			clone.sharedProps.CopyFrom( this.sharedProps );
			return clone;
		}

		/// <summary>
		/// Resolves the requested appearance properties of the tool into the data; what it sets is taken out of the flags.
		/// </summary>
		public void ResolveAppearanceHelper( bool isActive, bool isPressed, ref AppearanceData appearance, ref AppearancePropFlags requestedProps,
			bool isMenu, bool isVertical, bool isHot )
		{
			if ( ( requestedProps & AppearancePropFlags.Image ) != 0 && this.sharedProps.Image != null )
			{
				appearance.Image = this.sharedProps.Image;
				requestedProps &= ~AppearancePropFlags.Image;
			}
		}

		/// <summary>
		/// Returns a new instance of the tool that shares its settings.
		/// </summary>
		internal virtual ToolBase CreateInstance()
		{
			ToolBase instance = (ToolBase)this.MemberwiseClone();
			instance.instanceProps = new InstanceProps( instance );
			instance.customizedIsFirstInGroup = DefaultableBoolean.Default;
			instance.parentCollection = null;
			instance.uiElement = null;
			this.sharedProps.Instances.Add( instance );
			return instance;
		}

		internal void SetParentCollection( ToolsCollectionBase collection )
		{
			this.parentCollection = collection;

			if ( collection == null )
				this.uiElement = null;
		}

		/// <summary>Shows the change where the instance is shown.</summary>
		internal virtual void OnChanged()
		{
			if ( this.parentCollection != null && this.parentCollection.Owner is IToolsCollectionOwner )
				( (IToolsCollectionOwner)this.parentCollection.Owner ).OnToolsCollectionChanged( this.parentCollection );
		}

		public void Dispose()
		{
			this.disposed = true;
			this.sharedProps.Instances.Remove( this );
		}

		public override string ToString()
		{
			return this.Key;
		}

		#endregion //Methods
	}

	#endregion //ToolBase

	#region Tool types

	/// <summary>A button that raises ToolClick.</summary>
	[Serializable]
	public class ButtonTool : ToolBase
	{
		public ButtonTool( string key ) : base( key )
		{
		}
	}

	/// <summary>A tool that drops something down.</summary>
	[Serializable]
	public abstract class PopupToolBase : ToolBase
	{
		protected PopupToolBase( string key ) : base( key )
		{
		}

		/// <summary>Returns true while the drop down is open.</summary>
		public abstract bool IsOpen { get; }

		/// <summary>Closes the drop down (and, when closeParents is set, the menus it was opened from).</summary>
		public abstract void CloseDropDown( bool closeParents );
	}

	/// <summary>
	/// A tool that drops down a menu of tools; on the main menu bar it is a top level menu. Its menu can be torn away
	/// into a floating toolbar.
	/// </summary>
	[Serializable]
	public class PopupMenuTool : PopupToolBase, IToolsCollectionOwner
	{
		private ToolsCollection tools;
		private bool allowTearaway = true;

		[NonSerialized]
		private PopupMenuAgent menuAgent;

		public PopupMenuTool( string key ) : base( key )
		{
			this.tools = new ToolsCollection( this );
		}

		/// <summary>The tools of the menu (all instances share the root tool's).</summary>
		public ToolsCollection Tools { get { return this.tools; } }

		/// <summary>Returns or sets whether the menu can be torn away into a floating toolbar.</summary>
		public bool AllowTearaway
		{
			get { return this.allowTearaway; }
			set { this.allowTearaway = value; }
		}

		/// <summary>The agent that drops the menu of this instance down.</summary>
		public PopupMenuAgent MenuAgent
		{
			get
			{
				if ( this.menuAgent == null )
					this.menuAgent = new PopupMenuAgent( this );

				return this.menuAgent;
			}
		}

		public override bool IsOpen { get { return this.menuAgent != null && this.menuAgent.IsDroppedDown; } }

		/// <summary>
		/// The floating toolbar the menu becomes when it is torn away (made the first time, with the menu's tools).
		/// </summary>
		public UltraToolbar TearawayToolbar
		{
			get
			{
				UltraToolbarsManager manager = this.ToolbarsManager;

				if ( manager.Toolbars.Exists( this.Key ) )
					return manager.Toolbars[ this.Key ];

				UltraToolbar toolbar = new UltraToolbar( this.Key );
				toolbar.Text = this.CaptionResolved.Replace( "&", string.Empty );
				toolbar.ToolbarType = ToolbarType.DockableWindow;
				toolbar.Visible = false;
				toolbar.InternalSetDockedPosition( DockedPosition.Floating );
				manager.Toolbars.Add( toolbar );

				foreach ( ToolBase tool in this.Tools )
				{
					if ( tool.IsVisibleOnToolbars )
						toolbar.Tools.AddTool( tool.Key ).InstanceProps.IsFirstInGroup = tool.IsFirstInGroupResolved;
				}

				return toolbar;
			}
		}

		public override void CloseDropDown( bool closeParents )
		{
			if ( this.menuAgent != null )
				this.menuAgent.CloseUp();

			if ( closeParents && this.OwnerIsMenu )
				this.OwningMenu.CloseDropDown( true );
		}

		/// <summary>Shows the menu's changed tools if it is open.</summary>
		public void RefreshDropDownContents()
		{
			foreach ( ToolBase instance in this.SharedProps.Instances )
			{
				PopupMenuTool menu = instance as PopupMenuTool;

				if ( menu != null && menu.menuAgent != null && menu.menuAgent.PopupControl != null )
					menu.menuAgent.PopupControl.RefreshItems();
			}
		}

		void IToolsCollectionOwner.OnToolsCollectionChanged( ToolsCollectionBase tools )
		{
			this.RefreshDropDownContents();
		}

		internal override ToolBase CreateInstance()
		{
			PopupMenuTool instance = (PopupMenuTool)base.CreateInstance();
			instance.menuAgent = null;
			return instance;
		}
	}

	/// <summary>
	/// Marks the place in a menu where the menus of an MDI child form are merged; it is shown on menus only.
	/// </summary>
	[Serializable]
	public class MdiMergePlaceholderTool : ToolBase
	{
		public MdiMergePlaceholderTool( string key ) : base( key )
		{
		}

		public override bool IsVisibleOnToolbars { get { return false; } }

		public override bool AllowMultipleInstancesResolved { get { return false; } }
	}

	#endregion //Tool types

	#region Tool definitions

	/// <summary>
	/// Creates tools of the types it registers.
	/// </summary>
	public interface IToolProvider
	{
		ToolBase CreateToolInstance( Guid toolID, string key );
	}

	/// <summary>
	/// A tool type the customize dialogs can create: its id, its type, the provider that creates it.
	/// </summary>
	public class ToolDefinition
	{
		private Guid toolID;
		private Type toolType;
		private IToolProvider toolProvider;
		private bool isCustom;

		public ToolDefinition( Guid toolID, Type toolType, IToolProvider toolProvider, bool isCustom )
		{
			this.toolID = toolID;
			this.toolType = toolType;
			this.toolProvider = toolProvider;
			this.isCustom = isCustom;
		}

		public Guid ToolID { get { return this.toolID; } }

		public Type ToolType { get { return this.toolType; } }

		public IToolProvider ToolProvider { get { return this.toolProvider; } }

		/// <summary>Returns true for a type registered by the application rather than built in.</summary>
		public bool IsCustom { get { return this.isCustom; } }

		/// <summary>The start of the keys given to new tools of the type (a number is added).</summary>
		public string InstanceNameBase { get { return this.toolType.Name; } }

		public override string ToString()
		{
			return this.toolType.Name;
		}
	}

	/// <summary>
	/// Creates the built-in tool types.
	/// </summary>
	internal class BuiltInToolProvider : IToolProvider
	{
		public ToolBase CreateToolInstance( Guid toolID, string key )
		{
			ToolDefinition definition = (ToolDefinition)UltraToolbarsManager.ToolTypes[ toolID ];
			return (ToolBase)Activator.CreateInstance( definition.ToolType, new object[] { key } );
		}
	}

	/// <summary>Where the tools of a type can be shown.</summary>
	public class ToolPlacementInfo
	{
		private Type toolType;
		private bool isVisibleOnMenus, isVisibleOnToolbars, isVisibleOnVerticalToolbars;

		public ToolPlacementInfo( ToolBase tool )
		{
			this.toolType = tool.GetType();
			this.isVisibleOnMenus = tool.IsVisibleOnMenus;
			this.isVisibleOnToolbars = tool.IsVisibleOnToolbars;
			this.isVisibleOnVerticalToolbars = tool.IsVisibleOnVerticalToolbars;
		}

		public Type ToolType { get { return this.toolType; } }

		public bool IsVisibleOnMenus { get { return this.isVisibleOnMenus; } }

		public bool IsVisibleOnToolbars { get { return this.isVisibleOnToolbars; } }

		public bool IsVisibleOnVerticalToolbars { get { return this.isVisibleOnVerticalToolbars; } }
	}

	#endregion //Tool definitions

	#region Collections

	/// <summary>
	/// The owner of a tools collection (the manager, a toolbar, a menu), told when its tools change.
	/// </summary>
	public interface IToolsCollectionOwner
	{
		void OnToolsCollectionChanged( ToolsCollectionBase tools );
	}

	/// <summary>
	/// Enumerates tools.
	/// </summary>
	public class ToolEnumerator : IEnumerator
	{
		private IEnumerator inner;

		internal ToolEnumerator( ArrayList tools )
		{
			this.inner = ( (ArrayList)tools.Clone() ).GetEnumerator();
		}

		public ToolBase Current { get { return (ToolBase)this.inner.Current; } }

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

	/// <summary>
	/// The instances of a tool.
	/// </summary>
	public class ToolInstancesCollection : IEnumerable
	{
		private ArrayList instances;

		internal ToolInstancesCollection( ArrayList instances )
		{
			this.instances = instances;
		}

		public int Count { get { return this.instances.Count; } }

		public ToolEnumerator GetEnumerator()
		{
			return new ToolEnumerator( this.instances );
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}

	/// <summary>
	/// An ordered collection of tools: the root tools of a manager, or the tool instances of a toolbar or menu.
	/// </summary>
	[Serializable]
	public abstract class ToolsCollectionBase : IEnumerable
	{
		private ArrayList list = new ArrayList();
		private IToolsCollectionOwner owner;				// a toolbar or menu

		[NonSerialized]
		private UltraToolbarsManager manager;				// the owner of the root tools (not saved with a layout)

		protected ToolsCollectionBase( IToolsCollectionOwner owner )
		{
			if ( owner is UltraToolbarsManager )
				this.manager = (UltraToolbarsManager)owner;
			else
				this.owner = owner;
		}

		/// <summary>The manager, toolbar or menu the collection belongs to.</summary>
		public IToolsCollectionOwner Owner { get { return this.manager != null ? this.manager : this.owner; } }

		/// <summary>Hands the root tools of a loaded layout to their manager.</summary>
		internal void SetOwner( UltraToolbarsManager manager )
		{
			this.manager = manager;
		}

		public bool OwnerIsPopupMenu { get { return this.Owner is PopupMenuTool; } }

		public UltraToolbarsManager ToolbarsManager
		{
			get
			{
				if ( this.manager != null )
					return this.manager;

				if ( this.owner is UltraToolbar )
					return ( (UltraToolbar)this.owner ).ToolbarsManager;

				return this.owner is ToolBase ? ( (ToolBase)this.owner ).ToolbarsManager : null;
			}
		}

		public int Count { get { return this.list.Count; } }

		public ToolBase this[ int index ] { get { return (ToolBase)this.list[ index ]; } }

		public ToolBase this[ string key ]
		{
			get
			{
				foreach ( ToolBase tool in this.list )
				{
					if ( string.Compare( tool.Key, key, true, System.Globalization.CultureInfo.CurrentCulture ) == 0 )
						return tool;
				}

				return null;
			}
		}

		public int IndexOf( ToolBase tool )
		{
			return this.list.IndexOf( tool );
		}

		/// <summary>Returns true when a tool with the key is in the collection.</summary>
		public bool Exists( string key )
		{
			return this[ key ] != null;
		}

		/// <summary>
		/// Returns which instance of the same tool in the collection this one is (0 for the first).
		/// </summary>
		public int GetOccurrenceNumber( ToolBase tool )
		{
			int occurrence = 0;

			foreach ( ToolBase item in this.list )
			{
				if ( item == tool )
					return occurrence;

				if ( item.IsSameLogicalTool( tool ) )
					occurrence++;
			}

			return -1;
		}

		/// <summary>
		/// Inserts a new instance of the tool at the index (clamped) and returns the index; a tool that cannot be shown
		/// here, or a menu put into itself, is refused with an ArgumentException.
		/// </summary>
		public int InternalInsertAt( ToolBase tool, int index, bool notify )
		{
			if ( this.manager != null )
				throw new InvalidOperationException( SR.GetString( "ToolsCollectionRootInsert" ) );

			bool vertical = this.owner is UltraToolbar && ( (UltraToolbar)this.owner ).IsVertical;

			if ( this.OwnerIsPopupMenu ? !tool.IsVisibleOnMenus : vertical ? !tool.IsVisibleOnVerticalToolbars : !tool.IsVisibleOnToolbars )
				throw new ArgumentException( SR.GetString( "ToolNotAllowedHere", tool.Key ) );

			for ( object owner = this.Owner; owner is ToolBase; owner = ( (ToolBase)owner ).Owner )
			{
				if ( ( (ToolBase)owner ).IsSameLogicalTool( tool ) || ContainsMenu( tool, (ToolBase)owner ) )
					throw new ArgumentException( SR.GetString( "ToolNotAllowedHere", tool.Key ) );
			}

			ToolBase instance = tool.CreateInstance();
			index = Math.Max( 0, Math.Min( index, this.list.Count ) );
			this.list.Insert( index, instance );
			instance.SetParentCollection( this );
			this.OnChanged();
			return index;
		}

		internal static bool ContainsMenu( ToolBase tool, ToolBase menu )
		{
			PopupMenuTool popup = tool as PopupMenuTool;

			if ( popup == null )
				return false;

			foreach ( ToolBase child in popup.Tools )
			{
				if ( child.IsSameLogicalTool( menu ) || ContainsMenu( child, menu ) )
					return true;
			}

			return false;
		}

		/// <summary>Moves a tool of the collection to another index.</summary>
		public void ChangeIndexOf( ToolBase tool, int newIndex )
		{
			if ( !this.list.Contains( tool ) )
				return;

			this.list.Remove( tool );
			this.list.Insert( Math.Max( 0, Math.Min( newIndex, this.list.Count ) ), tool );
			this.OnChanged();
		}

		/// <summary>Takes a tool out of the collection (a root tool is taken off every toolbar and menu too).</summary>
		public void Remove( ToolBase tool )
		{
			this.RemoveHelper( tool, true );
		}

		/// <summary>
		/// Takes a tool out of the collection and tells its owner; removing a root tool removes all its instances.
		/// </summary>
		public void RemoveHelper( ToolBase tool, bool dispose )
		{
			if ( tool == null || !this.list.Contains( tool ) )
				return;

			bool isRootTool = tool.IsRootTool;

			if ( isRootTool )
			{
				foreach ( ToolBase instance in tool.SharedProps.ToolInstances )
				{
					if ( instance != tool && instance.ParentCollection != null )
						instance.ParentCollection.RemoveHelper( instance, dispose );
				}
			}

			if ( tool is PopupToolBase && ( (PopupToolBase)tool ).IsOpen )
				( (PopupToolBase)tool ).CloseDropDown( false );

			this.list.Remove( tool );
			tool.SetParentCollection( null );

			if ( dispose || !isRootTool )
				tool.Dispose();

			this.OnChanged();
		}

		/// <summary>Takes all tools out of the collection.</summary>
		public void Clear()
		{
			for ( int i = this.list.Count - 1; i >= 0; i-- )
				this.RemoveHelper( this[i], true );
		}

		protected void InternalAdd( ToolBase tool )
		{
			this.list.Add( tool );
			tool.SetParentCollection( this );
			this.OnChanged();
		}

		protected void OnChanged()
		{
			if ( this.Owner != null )
				this.Owner.OnToolsCollectionChanged( this );
		}

		public ToolEnumerator GetEnumerator()
		{
			return new ToolEnumerator( this.list );
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}

	/// <summary>
	/// The tools of a manager (root tools, with unique keys), a toolbar or a menu (instances of root tools).
	/// </summary>
	[Serializable]
	public class ToolsCollection : ToolsCollectionBase
	{
		public ToolsCollection( IToolsCollectionOwner owner ) : base( owner )
		{
		}

		/// <summary>
		/// Adds a tool: to the manager's Tools as a root tool (its key must be new), elsewhere an instance of it at the end.
		/// </summary>
		public ToolBase Add( ToolBase tool )
		{
			if ( !( this.Owner is UltraToolbarsManager ) )
				return this[ this.InternalInsertAt( tool, this.Count, true ) ];

			if ( this.Exists( tool.Key ) )
				throw new ArgumentException( SR.GetString( "CustomizeDuplicateToolMessage", tool.Key ) );

			this.InternalAdd( tool );
			return tool;
		}

		/// <summary>Adds an instance of the manager's tool with the key at the end.</summary>
		public ToolBase AddTool( string key )
		{
			return this.InsertTool( this.Count, key );
		}

		/// <summary>Inserts an instance of the manager's tool with the key at the index and returns it.</summary>
		public ToolBase InsertTool( int index, string key )
		{
			ToolBase root = this.ToolbarsManager == null ? null : this.ToolbarsManager.Tools[ key ];

			if ( root == null )
				throw new ArgumentException( SR.GetString( "ToolKeyNotFound", key ) );

			return this[ this.InternalInsertAt( root, index, true ) ];
		}

		/// <summary>Inserts instances of the manager's tools with the keys, in order, from the index.</summary>
		public void InsertToolRange( int index, string[] keys )
		{
			foreach ( string key in keys )
				this.InsertTool( index++, key );
		}
	}

	#endregion //Collections

	#region Event arguments

	/// <summary>Arguments of ToolClick.</summary>
	public class ToolClickEventArgs : EventArgs
	{
		private ToolBase tool;

		public ToolClickEventArgs( ToolBase tool )
		{
			this.tool = tool;
		}

		public ToolBase Tool { get { return this.tool; } }
	}

	public delegate void ToolClickEventHandler( object sender, ToolClickEventArgs e );

	/// <summary>Arguments of AfterToolDropdown and AfterToolCloseup.</summary>
	public class ToolDropdownEventArgs : EventArgs
	{
		private ToolBase tool;

		public ToolDropdownEventArgs( ToolBase tool )
		{
			this.tool = tool;
		}

		public ToolBase Tool { get { return this.tool; } }
	}

	public delegate void ToolDropdownEventHandler( object sender, ToolDropdownEventArgs e );

	/// <summary>Arguments of ToolbarModified.</summary>
	public class ToolbarModifiedEventArgs : EventArgs
	{
		private UltraToolbar toolbar;
		private ToolbarChangeType changeType;

		public ToolbarModifiedEventArgs( UltraToolbar toolbar, ToolbarChangeType changeType )
		{
			this.toolbar = toolbar;
			this.changeType = changeType;
		}

		public UltraToolbar Toolbar { get { return this.toolbar; } }

		public ToolbarChangeType ChangeType { get { return this.changeType; } }
	}

	public delegate void ToolbarModifiedEventHandler( object sender, ToolbarModifiedEventArgs e );

	#endregion //Event arguments

	#region Enums

	/// <summary>Where a toolbar is.</summary>
	public enum DockedPosition
	{
		Top, Bottom, Left, Right, Floating,
	}

	/// <summary>What is being dragged.</summary>
	public enum DragItemType
	{
		Tool, Toolbar, TearawayToolbar,
	}

	/// <summary>The kind of a toolbar.</summary>
	public enum ToolbarType
	{
		/// <summary>A toolbar of the application.</summary>
		Toolbar,
		/// <summary>A torn away menu, which floats as its own window.</summary>
		DockableWindow,
	}

	/// <summary>What happened to a toolbar.</summary>
	public enum ToolbarChangeType
	{
		StartDrag, EndDrag, Docked, Undocked,
	}

	/// <summary>The events of the manager.</summary>
	public enum ToolbarEventIds
	{
		ToolClick, AfterToolDropdown, AfterToolCloseup, ToolbarModified,
	}

	#endregion //Enums
}
