using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
	/// <summary>
	/// Drags a pane by its caption: shows the drag window where the pane would go (an edge of the host when the pointer
	/// is near one, else a floating window under the pointer) and moves the pane there on drop.
	/// </summary>
	internal class DragManager
	{
		private const int EdgeWidth = 24;

		private DockableControlPane pane;
		private Form dragWindow;
		private DockedLocation targetLocation;
		private Rectangle targetRect;

		internal bool IsDragging { get { return this.pane != null; } }

		internal DockedLocation TargetLocation { get { return this.targetLocation; } }

		internal Form DragWindow { get { return this.dragWindow; } }

		internal void StartDrag( DockableControlPane pane, Point screenPoint )
		{
			UltraDockManager manager = pane.Manager;

			if ( manager == null || manager.HostControl == null || !manager.AllowDrop )
				return;

			this.pane = pane;
			this.dragWindow = new Form();
			this.dragWindow.FormBorderStyle = FormBorderStyle.None;
			this.dragWindow.ShowInTaskbar = false;
			this.dragWindow.StartPosition = FormStartPosition.Manual;
			this.dragWindow.TopMost = true;
			this.dragWindow.BackColor = manager.DragWindowColor;

			if ( manager.AlphaBlendMode != AlphaBlendMode.Disabled && UltraDockManager.AreLayeredWindowsSupported )
				this.dragWindow.Opacity = manager.DragWindowOpacity;

			if ( manager.dragWindowStyle == DragWindowStyle.TranslucentOutline )
				this.dragWindow.Paint += new PaintEventHandler( this.OnPaintOutline );

			this.DragMove( screenPoint );
			this.dragWindow.Show();
		}

		private void OnPaintOutline( object sender, PaintEventArgs e )
		{
			Form form = (Form)sender;
			e.Graphics.Clear( SystemColors.Control );

			using ( Pen pen = new Pen( form.BackColor, 4 ) )
				e.Graphics.DrawRectangle( pen, 2, 2, form.Width - 4, form.Height - 4 );
		}

		internal void DragMove( Point screenPoint )
		{
			if ( this.pane == null )
				return;

			Control host = this.pane.Manager.HostControl;
			Rectangle client = host.RectangleToScreen( host.ClientRectangle );
			Size size = this.pane.DockAreaPane.Size;

			this.targetLocation = DockedLocation.Floating;

			if ( client.Contains( screenPoint ) )
			{
				if ( screenPoint.X - client.Left < EdgeWidth )
					this.targetLocation = DockedLocation.DockedLeft;
				else if ( client.Right - screenPoint.X < EdgeWidth )
					this.targetLocation = DockedLocation.DockedRight;
				else if ( screenPoint.Y - client.Top < EdgeWidth )
					this.targetLocation = DockedLocation.DockedTop;
				else if ( client.Bottom - screenPoint.Y < EdgeWidth )
					this.targetLocation = DockedLocation.DockedBottom;
			}

			switch ( this.targetLocation )
			{
				case DockedLocation.DockedLeft:		this.targetRect = new Rectangle( client.Left, client.Top, size.Width, client.Height ); break;
				case DockedLocation.DockedRight:	this.targetRect = new Rectangle( client.Right - size.Width, client.Top, size.Width, client.Height ); break;
				case DockedLocation.DockedTop:		this.targetRect = new Rectangle( client.Left, client.Top, client.Width, size.Height ); break;
				case DockedLocation.DockedBottom:	this.targetRect = new Rectangle( client.Left, client.Bottom - size.Height, client.Width, size.Height ); break;
				default:							this.targetRect = new Rectangle( screenPoint.X - 20, screenPoint.Y - 10, size.Width, size.Height ); break;
			}

			this.dragWindow.Bounds = this.targetRect;
			this.dragWindow.Invalidate();
		}

		/// <summary>
		/// Ends the drag; unless cancelled, the pane is docked or floated where the drag window shows it (the point of
		/// the mouse up is not taken: Mono gives it the y -1 when the pointer is left of the window).
		/// </summary>
		internal void EndDrag( bool cancel )
		{
			DockableControlPane pane = this.pane;

			if ( pane == null )
				return;

			this.pane = null;
			this.dragWindow.Dispose();
			this.dragWindow = null;

			if ( cancel )
				return;

			DockAreaPane current = pane.DockAreaPane;

			if ( this.targetLocation == DockedLocation.Floating && current.DockedLocation == DockedLocation.Floating && current.Panes.Count == 1 )
			{
				current.FloatingLocation = this.targetRect.Location;

				if ( current.Container != null && current.Container.Parent is Form )
					current.Container.Parent.Location = this.targetRect.Location;

				return;
			}

			if ( this.targetLocation == current.DockedLocation && current.Panes.Count == 1 )
				return;

			DockAreaPane target = new DockAreaPane( this.targetLocation );
			target.Size = current.Size;
			target.FloatingLocation = this.targetRect.Location;
			pane.Reposition( target );
		}
	}
}

namespace Infragistics.Win.UltraWinDock.Design
{
	/// <summary>
	/// Keeps the docking areas of the parents registered by dock managers outside the parents' other docked controls:
	/// unpinned tab areas outermost, then the dock areas in the order of their manager's LayoutStyle, while controls
	/// are added to the parent.
	/// </summary>
	public sealed class DockingAreaManager
	{
		private static Hashtable parents = new Hashtable();
		private static bool arranging;

		private DockingAreaManager()
		{
		}

		public static void RegisterDockingAreaParent( Control parent )
		{
			int count = parents.Contains( parent ) ? (int)parents[ parent ] : 0;

			if ( count == 0 )
				parent.ControlAdded += new ControlEventHandler( OnControlAdded );

			parents[ parent ] = count + 1;
		}

		public static void UnregisterDockingAreaParent( Control parent )
		{
			if ( !parents.Contains( parent ) )
				return;

			int count = (int)parents[ parent ] - 1;

			if ( count > 0 )
			{
				parents[ parent ] = count;
				return;
			}

			parents.Remove( parent );
			parent.ControlAdded -= new ControlEventHandler( OnControlAdded );
		}

		private static void OnControlAdded( object sender, ControlEventArgs e )
		{
			ArrangeDockingAreas( (Control)sender );
		}

		/// <summary>
		/// Puts the docking areas of a parent at the back of its z-order, which WinForms docks first.
		/// </summary>
		public static void ArrangeDockingAreas( Control parent )
		{
			if ( arranging )
				return;

			arranging = true;

			try
			{
				ArrayList dockingAreas = new ArrayList();
				ArrayList tabAreas = new ArrayList();

				foreach ( Control child in parent.Controls )
				{
					WindowDockingArea dockingArea = child as WindowDockingArea;

					if ( dockingArea != null && dockingArea.DockAreaPane != null && dockingArea.DockAreaPane.Manager != null )
						dockingAreas.Add( dockingArea );
					else if ( child is UnpinnedTabArea )
						tabAreas.Add( child );
				}

				dockingAreas.Sort( new DockingAreaComparer() );

				foreach ( Control child in dockingAreas )
					child.SendToBack();

				foreach ( Control child in tabAreas )
					child.SendToBack();

				foreach ( Control child in parent.Controls )
				{
					if ( child is AutoHideControl )
					{
						child.BringToFront();
						break;
					}
				}
			}
			finally
			{
				arranging = false;
			}
		}

		// the areas sent to the back last are docked first: with the Standard style the oldest area is outermost
		private class DockingAreaComparer : IComparer
		{
			public int Compare( object x, object y )
			{
				DockAreaPane paneX = ( (WindowDockingArea)x ).DockAreaPane;
				DockAreaPane paneY = ( (WindowDockingArea)y ).DockAreaPane;
				DockAreasCollection dockAreas = paneX.Manager.DockAreas;
				int result = dockAreas.IndexOf( paneY ).CompareTo( dockAreas.IndexOf( paneX ) );

				return paneX.Manager.LayoutStyle == DockAreaLayoutStyle.Overlapping ? -result : result;
			}
		}
	}
}
