using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinToolbars.Design;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Marks a component whose tools can be shown in popups.
	/// </summary>
	public interface IPopupItemProvider
	{
	}

	#region PopupManager

	/// <summary>
	/// The menus a manager has open, innermost last.
	/// </summary>
	public class PopupManager
	{
		private UltraToolbarsManager manager;
		private ArrayList agents = new ArrayList();

		internal PopupManager( UltraToolbarsManager manager )
		{
			this.manager = manager;
		}

		internal ArrayList Agents { get { return this.agents; } }

		/// <summary>The innermost open menu, or null.</summary>
		internal PopupMenuAgent Topmost { get { return this.agents.Count == 0 ? null : (PopupMenuAgent)this.agents[ this.agents.Count - 1 ]; } }

		/// <summary>Closes every open menu.</summary>
		public void CloseAllPopups()
		{
			for ( int i = this.agents.Count - 1; i >= 0; i-- )
			{
				if ( i < this.agents.Count )
					( (PopupMenuAgent)this.agents[i] ).CloseUp();
			}

			this.manager.ToolbarWithCapture = null;
		}
	}

	#endregion //PopupManager

	#region PopupMenuAgent

	/// <summary>
	/// Drops the menu of a popup menu tool instance down and closes it up; hides it while it is torn away.
	/// </summary>
	public class PopupMenuAgent
	{
		private PopupMenuTool menu;
		private PopupMenuControl popupControl;
		private bool isDropDownHidden;

		internal PopupMenuAgent( PopupMenuTool menu )
		{
			this.menu = menu;
		}

		/// <summary>The window of the open menu, or null.</summary>
		public PopupMenuControl PopupControl { get { return this.popupControl; } }

		public bool IsDroppedDown { get { return this.popupControl != null; } }

		/// <summary>Returns true while the open menu is hidden (while it is being torn away).</summary>
		public bool IsDropDownHidden { get { return this.isDropDownHidden; } }

		/// <summary>
		/// Drops the menu down at the point, or beside the exclusion rectangle (the tool's screen rectangle).
		/// </summary>
		public void DropDown( Control owner, Point point, Rectangle exclusionRect, DropDownPosition position )
		{
			UltraToolbarsManager manager = this.menu.ToolbarsManager;

			if ( manager == null || this.popupControl != null )
				return;

			this.popupControl = new PopupMenuControl( manager, this.menu );
			this.popupControl.RefreshItems();
			manager.PopupManager.Agents.Add( this );

			if ( this.menu.OwnerIsToolbar )
				manager.ToolbarWithCapture = this.menu.OwningToolbar;

			this.popupControl.ShowPopup( point, exclusionRect, position );
			manager.FireEvent( ToolbarEventIds.AfterToolDropdown, new ToolDropdownEventArgs( this.menu ) );

			if ( this.menu.UIElement != null )
				this.menu.UIElement.Invalidate();
		}

		/// <summary>Closes the menu and the menus opened from it.</summary>
		public void CloseUp()
		{
			if ( this.popupControl == null )
				return;

			this.CloseOpenSubmenuTools( null, false );

			PopupMenuControl popup = this.popupControl;
			UltraToolbarsManager manager = this.menu.ToolbarsManager ?? popup.Manager;

			this.popupControl = null;
			this.isDropDownHidden = false;
			manager.PopupManager.Agents.Remove( this );
			popup.Dispose();
			manager.FireEvent( ToolbarEventIds.AfterToolCloseup, new ToolDropdownEventArgs( this.menu ) );

			if ( this.menu.UIElement != null )
				this.menu.UIElement.Invalidate();
		}

		/// <summary>Hides the open menu without closing it.</summary>
		public void HideDropDown()
		{
			if ( this.popupControl == null )
				return;

			this.CloseOpenSubmenuTools( null, false );
			this.popupControl.Visible = false;
			this.isDropDownHidden = true;
		}

		/// <summary>Shows a hidden menu again.</summary>
		public void UnHideDropDown()
		{
			if ( this.popupControl == null )
				return;

			this.popupControl.Visible = true;
			this.isDropDownHidden = false;
		}

		/// <summary>Closes the menus opened from this one, except the given tool's.</summary>
		public void CloseOpenSubmenuTools( ToolBase exceptTool, bool closeParents )
		{
			foreach ( ToolBase tool in this.menu.Tools )
			{
				if ( tool != exceptTool && tool is PopupToolBase && ( (PopupToolBase)tool ).IsOpen )
					( (PopupToolBase)tool ).CloseDropDown( false );
			}

			if ( closeParents && this.menu.OwnerIsMenu )
				this.menu.OwningMenu.MenuAgent.CloseOpenSubmenuTools( this.menu, true );
		}
	}

	#endregion //PopupMenuAgent

	#region PopupMenuControl

	/// <summary>
	/// The window of an open menu: its tools in a column, a strip to tear it away by at the top.
	/// </summary>
	public class PopupMenuControl : PopupControlBase
	{
		private const int Gutter = 24;

		private UltraToolbarsManager manager;
		private PopupMenuTool menu;
		private ArrayList elements = new ArrayList();
		private ToolUIElement hotElement;
		private Rectangle tearawayRect;

		internal PopupMenuControl( UltraToolbarsManager manager, PopupMenuTool menu )
		{
			this.manager = manager;
			this.menu = menu;

			Control container = manager.DockWithinContainer;

			if ( container != null )
				this.Font = container.Font;
		}

		internal UltraToolbarsManager Manager { get { return this.manager; } }

		/// <summary>The menu shown.</summary>
		public PopupMenuTool Menu { get { return this.menu; } }

		internal ArrayList Elements { get { return this.elements; } }

		internal ToolUIElement HotElement
		{
			get { return this.hotElement; }
			set
			{
				if ( this.hotElement == value )
					return;

				this.hotElement = value;
				this.Invalidate();
			}
		}

		private int ItemHeight { get { return this.Font.Height + 8; } }

		/// <summary>Lays the menu's tools out again and sizes the window to them.</summary>
		public void RefreshItems()
		{
			this.elements.Clear();
			ArrayList tools = new ArrayList();
			int width = 120;

			foreach ( ToolBase tool in this.menu.Tools )
			{
				if ( !tool.IsVisibleOnMenus )
					continue;

				tools.Add( tool );
				int textWidth = TextRenderer.MeasureText( tool.CaptionResolved, this.Font ).Width;
				int shortcutWidth = tool.SharedProps.ShortcutString.Length == 0 ? 0 : TextRenderer.MeasureText( tool.SharedProps.ShortcutString, this.Font ).Width + 16;
				width = Math.Max( width, Gutter + textWidth + shortcutWidth + 32 );
			}

			if ( this.manager.Customizing && this.manager.CustomizeDialog.ShouldDisplayNewToolPlaceHolder )
				tools.Add( new NewToolPlaceHolderTool( this.menu.Tools ) );

			int y = 2;
			this.tearawayRect = Rectangle.Empty;

			if ( this.menu.AllowTearaway && !this.manager.IsCustomizerToolbarManager )
			{
				this.tearawayRect = new Rectangle( 2, 2, width - 4, 6 );
				y += 8;
			}

			foreach ( ToolBase tool in tools )
			{
				if ( tool.IsFirstInGroupResolved && this.elements.Count > 0 )
					y += 5;

				ToolUIElement element = new ToolUIElement( null, this, tool, new Rectangle( 2, y, width - 4, this.ItemHeight ), true );

				if ( !( tool is NewToolPlaceHolderTool ) )
					tool.UIElement = element;

				this.elements.Add( element );
				y += this.ItemHeight;
			}

			if ( this.hotElement != null && !this.elements.Contains( this.hotElement ) )
				this.hotElement = null;

			this.Size = new Size( width, y + 2 );
			this.Invalidate();
		}

		internal ToolUIElement ElementFromPoint( Point point )
		{
			foreach ( ToolUIElement element in this.elements )
			{
				if ( element.Rect.Contains( point ) )
					return element;
			}

			return null;
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			Graphics g = e.Graphics;
			ToolPainter.PaintBackground( g, this.ClientRectangle, this.manager, true );
			g.FillRectangle( SystemBrushes.Control, 1, 1, Gutter, this.Height - 2 );
			g.DrawRectangle( SystemPens.ControlDark, 0, 0, this.Width - 1, this.Height - 1 );

			if ( !this.tearawayRect.IsEmpty )
			{
				using ( Brush brush = new System.Drawing.Drawing2D.HatchBrush( System.Drawing.Drawing2D.HatchStyle.Percent50, SystemColors.ControlDark, SystemColors.Control ) )
					g.FillRectangle( brush, this.tearawayRect );
			}

			for ( int i = 0; i < this.elements.Count; i++ )
			{
				ToolUIElement element = (ToolUIElement)this.elements[i];

				if ( i > 0 && element.Tool.IsFirstInGroupResolved )
					g.DrawLine( SystemPens.ControlDark, Gutter + 4, element.Rect.Top - 3, this.Width - 4, element.Rect.Top - 3 );

				ToolPainter.PaintMenuItem( g, this.Font, element, this.manager, element == this.hotElement, Gutter );
			}

			ToolPainter.PaintInsertionMark( g, this, this.manager, true );
		}

		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );

			ToolUIElement element = this.ElementFromPoint( e.Location );

			if ( element == null || element == this.hotElement )
				return;

			this.HotElement = element;

			if ( this.manager.ToolBeingDragged != null )
				return;

			this.menu.MenuAgent.CloseOpenSubmenuTools( element.Tool, false );

			if ( element.Tool is PopupMenuTool && !this.manager.Customizing )
				element.ShowDropdown( false );
		}

		protected override void OnMouseDown( MouseEventArgs e )
		{
			base.OnMouseDown( e );

			ToolUIElement element = this.ElementFromPoint( e.Location );

			if ( e.Button == MouseButtons.Left && this.tearawayRect.Contains( e.Location ) )
			{
				this.manager.BeginTearaway( this.menu, this );
				return;
			}

			if ( element == null )
				return;

			if ( element.Tool is NewToolPlaceHolderTool )
				this.manager.CustomizeDialog.DisplayNewToolContextMenu( (NewToolPlaceHolderTool)element.Tool, Control.MousePosition );
			else if ( this.manager.Customizing && e.Button == MouseButtons.Right )
				this.manager.CustomizeDialog.DisplayToolContextMenu( element.Tool, Control.MousePosition );
			else if ( this.manager.Customizing && e.Button == MouseButtons.Left )
				this.manager.BeginCustomizeToolDrag( element.Tool );
			else if ( element.Tool is PopupMenuTool )
				element.ShowDropdown( false );
		}

		protected override void OnMouseUp( MouseEventArgs e )
		{
			base.OnMouseUp( e );

			ToolUIElement element = this.ElementFromPoint( e.Location );

			if ( e.Button == MouseButtons.Left && element != null && element == this.hotElement && !this.manager.Customizing
				&& !( element.Tool is PopupToolBase ) && !( element.Tool is NewToolPlaceHolderTool ) )
				this.manager.OnToolClick( element.Tool );
		}

		/// <summary>Moves the highlight to the next (or previous) item.</summary>
		internal void MoveHot( int delta )
		{
			if ( this.elements.Count == 0 )
				return;

			int index = this.hotElement == null ? ( delta > 0 ? -1 : 0 ) : this.elements.IndexOf( this.hotElement );
			this.HotElement = (ToolUIElement)this.elements[ ( index + delta + this.elements.Count ) % this.elements.Count ];
		}
	}

	#endregion //PopupMenuControl

	#region Toolbar list

	/// <summary>
	/// The menu that lists the toolbars with a check mark for the visible ones; a click shows or hides one.
	/// </summary>
	public class ToolbarListMenuAgent
	{
		private UltraToolbarsManager manager;
		private ContextMenu menu = new ContextMenu();

		public ToolbarListMenuAgent( UltraToolbarsManager manager )
		{
			this.manager = manager;
		}

		/// <summary>The items of the menu.</summary>
		public Menu.MenuItemCollection MenuItems { get { return this.menu.MenuItems; } }

		/// <summary>
		/// Shows the menu at the screen point; closeOtherPopups closes the manager's open menus first. A context menu
		/// has no keyboard activation of its first item, no right-to-left or modeless mode: those arguments are not used.
		/// </summary>
		public void DropDown( Control control, Point screenPoint, Rectangle exclusionRect, DropDownPosition position,
			bool activateFirstItem, bool closeOtherPopups, bool rightToLeft, bool modeless )
		{
			if ( closeOtherPopups )
				this.manager.PopupManager.CloseAllPopups();

			this.menu.Show( control, control.PointToClient( screenPoint ) );
		}
	}

	/// <summary>
	/// An item of the toolbar list: checked when its toolbar is visible; clicking it shows or hides the toolbar.
	/// </summary>
	public class ToolbarListMenuItem : MenuItem
	{
		private UltraToolbar toolbar;

		public ToolbarListMenuItem( UltraToolbar toolbar ) : base( toolbar.Text )
		{
			this.toolbar = toolbar;
			this.Checked = toolbar.Visible;
		}

		public UltraToolbar Toolbar { get { return this.toolbar; } }

		protected override void OnClick( EventArgs e )
		{
			base.OnClick( e );
			this.toolbar.Visible = !this.toolbar.Visible;
		}
	}

	#endregion //Toolbar list
}
