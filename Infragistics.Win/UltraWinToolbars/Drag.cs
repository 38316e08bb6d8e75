using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars.Design;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// A place on a toolbar or menu: a tool, or (without a tool) the end of a toolbar's or menu's tools.
	/// </summary>
	public class VToolInfo
	{
		private ToolBase tool;
		private ToolsCollectionBase parentCollection;

		internal VToolInfo( ToolBase tool, ToolsCollectionBase parentCollection )
		{
			this.tool = tool;
			this.parentCollection = parentCollection;
		}

		public ToolBase Tool { get { return this.tool; } }

		public bool IsTool { get { return this.tool != null; } }

		/// <summary>The tools of the toolbar or menu.</summary>
		public ToolsCollectionBase ParentCollection { get { return this.parentCollection; } }

		public bool OwnerIsToolbar { get { return this.parentCollection.Owner is UltraToolbar; } }

		public UltraToolbar OwningToolbar { get { return this.parentCollection.Owner as UltraToolbar; } }

		public bool OwnerIsMenu { get { return this.parentCollection.Owner is PopupMenuTool; } }

		public PopupMenuTool OwningMenu { get { return this.parentCollection.Owner as PopupMenuTool; } }
	}

	/// <summary>
	/// Where a dragged tool is: the place under the pointer and the place it would be dropped at.
	/// </summary>
	public class ToolDragPointInfo
	{
		private VToolInfo vToolUnderDragPoint;
		private VToolInfo vToolContainingInsertionPoint;
		private bool drawInsertionPointAtFarEnd;
		private bool isOverToolBeingDragged;
		private bool isOverNoDropZone;
		private bool dragCancelled;

		/// <summary>The tool under the pointer, or null.</summary>
		public VToolInfo VToolUnderDragPoint { get { return this.vToolUnderDragPoint; } }

		/// <summary>The place the tool is dropped at (before the tool, or after it at the far end); null: dropping removes it.</summary>
		public VToolInfo VToolContainingInsertionPoint { get { return this.vToolContainingInsertionPoint; } }

		public bool DrawInsertionPointAtFarEnd { get { return this.drawInsertionPointAtFarEnd; } }

		public bool IsOverToolBeingDragged { get { return this.isOverToolBeingDragged; } }

		/// <summary>Returns true over a toolbar or menu the tool may not be dropped on.</summary>
		public bool IsOverNoDropZone { get { return this.isOverNoDropZone; } }

		public bool DragCancelled
		{
			get { return this.dragCancelled; }
			set { this.dragCancelled = value; }
		}

		/// <summary>
		/// Finds what is under the screen point: an open menu, a floating toolbar or a docked toolbar, and the tool on it.
		/// </summary>
		internal void Update( UltraToolbarsManager manager, ToolBase toolBeingDragged, Point screenPoint )
		{
			this.vToolUnderDragPoint = null;
			this.vToolContainingInsertionPoint = null;
			this.drawInsertionPointAtFarEnd = false;
			this.isOverToolBeingDragged = false;
			this.isOverNoDropZone = false;

			foreach ( Control control in manager.GetDropTargets() )
			{
				if ( !control.Visible || !control.RectangleToScreen( control.ClientRectangle ).Contains( screenPoint ) )
					continue;

				Point point = control.PointToClient( screenPoint );
				ToolUIElement element;
				ToolsCollectionBase tools;
				bool vertical = true;

				if ( control is PopupMenuControl )
				{
					element = ( (PopupMenuControl)control ).ElementFromPoint( point );
					tools = ( (PopupMenuControl)control ).Menu.Tools;
				}
				else
				{
					UltraToolbarsDockArea area = (UltraToolbarsDockArea)control;
					element = area.ToolElementFromPoint( point );
					UltraToolbar toolbar = null;

					foreach ( DockRow row in area.DockRows )
					{
						foreach ( UltraToolbar candidate in row.Toolbars )
						{
							if ( candidate.UIElement != null && candidate.UIElement.Rect.Contains( point ) )
								toolbar = candidate;
						}
					}

					if ( toolbar == null )
						return;

					tools = toolbar.Tools;
					vertical = area.IsVertical;
				}

				if ( element != null && !( element.Tool is NewToolPlaceHolderTool ) )
				{
					Rectangle rect = element.Rect;
					this.vToolUnderDragPoint = new VToolInfo( element.Tool, tools );
					this.vToolContainingInsertionPoint = this.vToolUnderDragPoint;
					this.drawInsertionPointAtFarEnd = vertical ? point.Y > rect.Top + rect.Height / 2 : point.X > rect.Left + rect.Width / 2;
					this.isOverToolBeingDragged = element.Tool == toolBeingDragged;
				}
				else
					this.vToolContainingInsertionPoint = new VToolInfo( element == null ? null : element.Tool, tools );

				this.isOverNoDropZone = !CanDrop( toolBeingDragged, tools );
				return;
			}
		}

		// a tool may go where it is shown, and a menu not into itself
		private static bool CanDrop( ToolBase tool, ToolsCollectionBase tools )
		{
			if ( tools.OwnerIsPopupMenu ? !tool.IsVisibleOnMenus : !tool.IsVisibleOnToolbars )
				return false;

			for ( object owner = tools.Owner; owner is ToolBase; owner = ( (ToolBase)owner ).Owner )
			{
				if ( ( (ToolBase)owner ).IsSameLogicalTool( tool ) || ToolsCollectionBase.ContainsMenu( tool, (ToolBase)owner ) )
					return false;
			}

			return true;
		}
	}
}
