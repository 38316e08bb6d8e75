using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinTabs;

namespace Infragistics.Win.UltraWinDock
{
	#region WindowDockingArea

	/// <summary>
	/// The control that shows a dock area: its visible panes side by side, with a splitter bar on its inner edge.
	/// </summary>
	public class WindowDockingArea : Control
	{
		private DockAreaPane dockAreaPane;
		private int splitterDragStart = -1;
		private Size splitterDragSize;
		internal bool AllowResize = true;

		public WindowDockingArea()
		{
			this.SetStyle( ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true );
		}

		/// <summary>The dock area shown.</summary>
		public DockAreaPane DockAreaPane
		{
			get { return this.dockAreaPane; }
			set { this.dockAreaPane = value; }
		}

		private UltraDockManager Manager { get { return this.dockAreaPane == null ? null : this.dockAreaPane.Manager; } }

		private bool IsDocked { get { return this.dockAreaPane != null && this.dockAreaPane.DockedLocation != DockedLocation.Floating; } }

		private Rectangle SplitterRect
		{
			get
			{
				if ( !this.IsDocked || this.Manager == null )
					return Rectangle.Empty;

				int width = this.SplitterWidth;
				Rectangle rect = this.ClientRectangle;

				switch ( this.dockAreaPane.DockedLocation )
				{
					case DockedLocation.DockedLeft:		return new Rectangle( rect.Right - width, 0, width, rect.Height );
					case DockedLocation.DockedRight:	return new Rectangle( 0, 0, width, rect.Height );
					case DockedLocation.DockedTop:		return new Rectangle( 0, rect.Bottom - width, rect.Width, width );
					default:							return new Rectangle( 0, 0, rect.Width, width );
				}
			}
		}

		private int SplitterWidth { get { return this.Manager == null ? 4 : this.Manager.splitterBarWidth; } }

		private bool IsVertical
		{
			get { return this.dockAreaPane.DockedLocation == DockedLocation.DockedLeft || this.dockAreaPane.DockedLocation == DockedLocation.DockedRight; }
		}

		/// <summary>
		/// Sizes the control to the size its dock area keeps.
		/// </summary>
		public void SynchronizePaneDisplaySize()
		{
			if ( !this.IsDocked )
				return;

			if ( this.IsVertical )
				this.Width = this.dockAreaPane.Size.Width;
			else
				this.Height = this.dockAreaPane.Size.Height;
		}

		internal static void AddControlPanes( DockableGroupPane group, ArrayList list )
		{
			foreach ( DockablePaneBase pane in group.Panes )
			{
				if ( pane is DockableGroupPane )
					AddControlPanes( (DockableGroupPane)pane, list );
				else
					list.Add( pane );
			}
		}

		protected override void OnLayout( LayoutEventArgs levent )
		{
			base.OnLayout( levent );

			if ( this.dockAreaPane == null )
				return;

			ArrayList panes = new ArrayList();
			AddControlPanes( this.dockAreaPane, panes );

			ArrayList shown = new ArrayList();

			foreach ( DockableControlPane pane in panes )
			{
				DockableWindow window = pane.Container;

				if ( window == null || window.Parent != this )
					continue;

				if ( pane.IsVisible && !pane.IsAncestorClosed )
					shown.Add( window );
				else
					window.Visible = false;
			}

			Rectangle rect = this.ClientRectangle;
			Rectangle splitter = this.SplitterRect;

			if ( !splitter.IsEmpty )
			{
				if ( this.IsVertical )
				{
					rect.Width -= splitter.Width;

					if ( splitter.X == 0 )
						rect.X += splitter.Width;
				}
				else
				{
					rect.Height -= splitter.Height;

					if ( splitter.Y == 0 )
						rect.Y += splitter.Height;
				}
			}

			bool sideBySide = this.IsDocked && !this.IsVertical;

			for ( int i = 0; i < shown.Count; i++ )
			{
				DockableWindow window = (DockableWindow)shown[i];
				Rectangle bounds = rect;

				if ( sideBySide )
				{
					bounds.X = rect.X + rect.Width * i / shown.Count;
					bounds.Width = rect.X + rect.Width * ( i + 1 ) / shown.Count - bounds.X;
				}
				else
				{
					bounds.Y = rect.Y + rect.Height * i / shown.Count;
					bounds.Height = rect.Y + rect.Height * ( i + 1 ) / shown.Count - bounds.Y;
				}

				window.Dock = DockStyle.None;
				window.Bounds = bounds;
				window.Visible = true;
			}

			if ( this.Parent is FloatingWindowContainer && shown.Count > 0 )
				this.Parent.Text = ( (DockableWindow)shown[0] ).ControlPane.Text;
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			UltraDockManager manager = this.Manager;

			if ( manager == null )
				return;

			bool msColors = manager.WindowStyle == WindowStyle.Office2003 || manager.WindowStyle == WindowStyle.VisualStudio2005;

			using ( Brush brush = new SolidBrush( msColors ? manager.MSColors.DockAreaBackground : SystemColors.Control ) )
				e.Graphics.FillRectangle( brush, this.ClientRectangle );

			Rectangle splitter = this.SplitterRect;

			if ( !splitter.IsEmpty && manager.WindowStyle != WindowStyle.VSNet )
				ControlPaint.DrawBorder3D( e.Graphics, splitter, manager.WindowStyle == WindowStyle.VC6 ? Border3DStyle.Raised : Border3DStyle.Etched );
		}

		protected override void OnMouseDown( MouseEventArgs e )
		{
			base.OnMouseDown( e );

			if ( e.Button == MouseButtons.Left && this.AllowResize && this.SplitterRect.Contains( e.Location ) )
			{
				this.splitterDragStart = this.IsVertical ? Control.MousePosition.X : Control.MousePosition.Y;
				this.splitterDragSize = this.Size;
				this.Capture = true;
			}
		}

		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );

			if ( this.splitterDragStart < 0 )
			{
				this.Cursor = this.SplitterRect.Contains( e.Location ) && this.AllowResize
					? ( this.IsVertical ? Cursors.VSplit : Cursors.HSplit )
					: ( this.Manager == null || this.Manager.Cursor == null ? Cursors.Default : this.Manager.Cursor );
				return;
			}

			DockedLocation location = this.dockAreaPane.DockedLocation;
			int delta = ( this.IsVertical ? Control.MousePosition.X : Control.MousePosition.Y ) - this.splitterDragStart;

			if ( location == DockedLocation.DockedRight || location == DockedLocation.DockedBottom )
				delta = -delta;

			Size size = this.dockAreaPane.Size;

			if ( this.IsVertical )
				size.Width = Math.Max( this.SplitterWidth * 4, this.splitterDragSize.Width + delta );
			else
				size.Height = Math.Max( this.SplitterWidth * 4, this.splitterDragSize.Height + delta );

			this.dockAreaPane.Size = size;
			this.SynchronizePaneDisplaySize();
		}

		protected override void OnMouseUp( MouseEventArgs e )
		{
			base.OnMouseUp( e );
			this.splitterDragStart = -1;
			this.Capture = false;
		}
	}

	#endregion //WindowDockingArea

	#region DockableWindow

	/// <summary>
	/// The window of a control pane: its caption with the pin and close buttons, and the pane's control below.
	/// </summary>
	public class DockableWindow : Control
	{
		private const int CloseButton = 0;
		private const int PinButton = 1;

		private DockableControlPane controlPane;
		private UIElement captionElement;
		private int hotButton = -1;
		private int pressedButton = -1;
		private bool mouseDownOnCaption;
		private Point mouseDownPoint;
		internal bool AllowDrag = true;

		public DockableWindow()
		{
			this.SetStyle( ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true );
			this.captionElement = new UIElement( null, this, Rectangle.Empty );
		}

		/// <summary>The pane shown.</summary>
		public DockableControlPane ControlPane
		{
			get { return this.controlPane; }
			set { this.controlPane = value; }
		}

		internal UIElement CaptionElement { get { return this.captionElement; } }

		private UltraDockManager Manager { get { return this.controlPane == null ? null : this.controlPane.Manager; } }

		private int CaptionHeight
		{
			get
			{
				UltraDockManager manager = this.Manager;

				if ( manager == null || this.controlPane.IsMdiChild || !manager.DefaultPaneSettings.ShowCaption )
					return 0;

				return this.Font.Height + 6;
			}
		}

		private bool IsButtonShown( int button )
		{
			UltraDockManager manager = this.Manager;

			if ( button == CloseButton )
				return manager.showCloseButton;

			return manager.showPinButton && ( this.IsButtonEnabled( button ) || manager.ShowDisabledButtons );
		}

		private bool IsButtonEnabled( int button )
		{
			return button == CloseButton || this.controlPane.DockedState == DockedState.Docked;
		}

		private Rectangle GetButtonRect( int button )
		{
			int height = this.CaptionHeight;

			if ( height == 0 || !this.IsButtonShown( button ) )
				return Rectangle.Empty;

			int size = height - 4;
			int slot = button == PinButton && this.IsButtonShown( CloseButton ) ? 1 : 0;

			int x = this.Manager.CaptionButtonAlignment == CaptionButtonAlignment.Far
				? this.Width - 2 - ( slot + 1 ) * ( size + 1 )
				: 2 + slot * ( size + 1 );

			return new Rectangle( x, 2, size, size );
		}

		private int ButtonFromPoint( Point point )
		{
			for ( int button = CloseButton; button <= PinButton; button++ )
			{
				if ( this.GetButtonRect( button ).Contains( point ) && this.IsButtonEnabled( button ) )
					return button;
			}

			return -1;
		}

		protected override void OnLayout( LayoutEventArgs levent )
		{
			base.OnLayout( levent );

			if ( this.controlPane == null )
				return;

			int captionHeight = this.CaptionHeight;
			this.captionElement.Rect = new Rectangle( 0, 0, this.Width, captionHeight );

			Control control = this.controlPane.Control;

			if ( control != null && control.Parent == this )
			{
				control.Dock = DockStyle.None;
				control.Bounds = new Rectangle( 1, captionHeight + 1, Math.Max( 0, this.Width - 2 ), Math.Max( 0, this.Height - captionHeight - 2 ) );
			}
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			UltraDockManager manager = this.Manager;

			if ( manager == null )
				return;

			Graphics g = e.Graphics;
			g.FillRectangle( SystemBrushes.Control, this.ClientRectangle );
			g.DrawRectangle( SystemPens.ControlDark, 0, 0, this.Width - 1, this.Height - 1 );

			int height = this.CaptionHeight;

			if ( height == 0 )
				return;

			Rectangle caption = new Rectangle( 0, 0, this.Width, height );
			bool active = this.controlPane.IsActive;
			Color textColor = active ? SystemColors.ActiveCaptionText : SystemColors.ControlText;
			CaptionStyle style = manager.CaptionStyleResolved;

			switch ( style )
			{
				case CaptionStyle.VSNet:
					if ( active )
						g.FillRectangle( SystemBrushes.ActiveCaption, caption );
					else
						g.DrawRectangle( SystemPens.ControlDark, 1, 1, caption.Width - 3, caption.Height - 3 );
					break;
				case CaptionStyle.VC6:
					textColor = SystemColors.ControlText;
					for ( int y = caption.Height / 2 - 3; y <= caption.Height / 2 + 1; y += 4 )
						ControlPaint.DrawBorder3D( g, new Rectangle( 4, y, caption.Width - 8, 3 ), Border3DStyle.RaisedInner );
					break;
				case CaptionStyle.Windows:
					DrawUtility.FillGradient( g, caption, active ? SystemColors.ActiveCaption : SystemColors.InactiveCaption,
						active ? SystemColors.GradientActiveCaption : SystemColors.GradientInactiveCaption, false );
					textColor = active ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText;
					break;
				default:
					MicrosoftColorTable colors = manager.MSColors;
					DrawUtility.FillGradient( g, caption, active ? colors.ToolWindowCaptionActiveLight : colors.ToolWindowCaptionInactiveLight,
						active ? colors.ToolWindowCaptionActiveDark : colors.ToolWindowCaptionInactiveDark, true );
					textColor = active && style == CaptionStyle.VisualStudio2005 ? Color.White : SystemColors.ControlText;
					break;
			}

			Rectangle textRect = Rectangle.FromLTRB( 4, 0, caption.Right - 4, caption.Bottom );

			for ( int button = CloseButton; button <= PinButton; button++ )
			{
				Rectangle rect = this.GetButtonRect( button );

				if ( rect.IsEmpty )
					continue;

				if ( rect.X > caption.Width / 2 )
					textRect.Width = Math.Min( textRect.Width, rect.X - textRect.X );
				else
					textRect = Rectangle.FromLTRB( Math.Max( textRect.X, rect.Right + 2 ), 0, textRect.Right, textRect.Bottom );

				bool enabled = this.IsButtonEnabled( button );
				bool hot = enabled && manager.HotTracking && this.hotButton == button;

				DrawUtility.DrawButton( g, rect, manager.CaptionButtonStyleResolved, hot, enabled && this.pressedButton == button && hot );
				this.DrawButtonGlyph( g, rect, button, enabled ? textColor : SystemColors.GrayText );
			}

			if ( style != CaptionStyle.VC6 )
				TextRenderer.DrawText( g, this.controlPane.Text, this.Font, textRect, textColor,
					TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine );
		}

		private void DrawButtonGlyph( Graphics g, Rectangle rect, int button, Color color )
		{
			rect.Inflate( -4, -4 );

			using ( Pen pen = new Pen( color ) )
			{
				if ( button == CloseButton )
				{
					g.DrawLine( pen, rect.Left, rect.Top, rect.Right, rect.Bottom );
					g.DrawLine( pen, rect.Left, rect.Bottom, rect.Right, rect.Top );
				}
				else if ( this.controlPane.Pinned )
				{
					int x = rect.Left + rect.Width / 2;
					g.DrawRectangle( pen, x - 2, rect.Top, 4, rect.Height / 2 );
					g.DrawLine( pen, rect.Left, rect.Top + rect.Height / 2, rect.Right, rect.Top + rect.Height / 2 );
					g.DrawLine( pen, x, rect.Top + rect.Height / 2, x, rect.Bottom );
				}
				else
				{
					int y = rect.Top + rect.Height / 2;
					g.DrawRectangle( pen, rect.Left + rect.Width / 2, y - 2, rect.Width / 2, 4 );
					g.DrawLine( pen, rect.Left + rect.Width / 2, rect.Top, rect.Left + rect.Width / 2, rect.Bottom );
					g.DrawLine( pen, rect.Left, y, rect.Left + rect.Width / 2, y );
				}
			}
		}

		protected override void OnEnter( EventArgs e )
		{
			base.OnEnter( e );

			if ( this.Manager != null )
				this.Manager.SetActivePane( this.controlPane );
		}

		protected override void OnMouseDown( MouseEventArgs e )
		{
			base.OnMouseDown( e );

			if ( this.Manager == null || e.Button != MouseButtons.Left )
				return;

			this.pressedButton = this.ButtonFromPoint( e.Location );

			if ( this.pressedButton < 0 && this.captionElement.Rect.Contains( e.Location ) )
			{
				this.controlPane.Activate();
				this.mouseDownOnCaption = true;
				this.mouseDownPoint = e.Location;
			}

			this.captionElement.Invalidate();
		}

		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );

			UltraDockManager manager = this.Manager;

			if ( manager == null )
				return;

			if ( manager.DragManager.IsDragging )
			{
				manager.DragManager.DragMove( this.PointToScreen( e.Location ) );
				return;
			}

			if ( this.mouseDownOnCaption && this.AllowDrag
				&& ( Math.Abs( e.X - this.mouseDownPoint.X ) > SystemInformation.DragSize.Width || Math.Abs( e.Y - this.mouseDownPoint.Y ) > SystemInformation.DragSize.Height ) )
			{
				this.mouseDownOnCaption = false;
				manager.DragManager.StartDrag( this.controlPane, this.PointToScreen( e.Location ) );
				return;
			}

			int button = this.ButtonFromPoint( e.Location );

			if ( button != this.hotButton )
			{
				this.hotButton = button;
				manager.hotTrackingPane = button < 0 ? null : this.controlPane;
				manager.lastEnteredElement = button < 0 ? null : this.captionElement;
				this.captionElement.Invalidate();

				if ( manager.tooltip != null )
					manager.tooltip.SetToolTip( this, button < 0 ? null
						: SR.GetString( button == CloseButton ? "DockManager_Button_Close" : "DockManager_Button_Pin" ) );
			}
		}

		protected override void OnMouseLeave( EventArgs e )
		{
			base.OnMouseLeave( e );

			if ( this.hotButton >= 0 && this.Manager != null )
			{
				this.hotButton = -1;
				this.Manager.hotTrackingPane = null;
				this.captionElement.Invalidate();
			}
		}

		protected override void OnMouseUp( MouseEventArgs e )
		{
			base.OnMouseUp( e );

			UltraDockManager manager = this.Manager;
			int pressed = this.pressedButton;

			this.pressedButton = -1;
			this.mouseDownOnCaption = false;

			if ( manager == null )
				return;

			if ( manager.DragManager.IsDragging )
			{
				manager.DragManager.EndDrag( false );
				return;
			}

			this.captionElement.Invalidate();

			if ( pressed >= 0 && pressed == this.ButtonFromPoint( e.Location ) )
			{
				if ( pressed == CloseButton )
					this.controlPane.Close();
				else
					this.controlPane.Pinned = !this.controlPane.Pinned;
			}
		}

		protected override void OnDoubleClick( EventArgs e )
		{
			base.OnDoubleClick( e );

			Point point = this.PointToClient( Control.MousePosition );

			if ( this.controlPane == null || !this.captionElement.Rect.Contains( point ) || this.ButtonFromPoint( point ) >= 0 )
				return;

			if ( this.controlPane.DockedState == DockedState.Floating )
				this.controlPane.Dock();
			else
				this.controlPane.Float();
		}
	}

	#endregion //DockableWindow

	#region AutoHideControl

	/// <summary>
	/// Shows an unpinned pane flying out beside its tab area, and hides it again when the pointer and the focus have left it.
	/// </summary>
	public class AutoHideControl : Control
	{
		private UltraDockManager manager;
		private DockableControlPane flyoutPane;
		private Timer timer = new Timer();
		private Rectangle targetBounds;
		private int animationStep = -1;
		private bool animatingOut;
		private int idleTime;

		internal AutoHideControl( UltraDockManager manager )
		{
			this.manager = manager;
			this.Visible = false;
			this.timer.Interval = 20;
			this.timer.Tick += new EventHandler( this.OnTimerTick );
		}

		/// <summary>The pane that is flown out, or null.</summary>
		public DockableControlPane FlyoutPane { get { return this.flyoutPane; } }

		private int AnimationSteps
		{
			get
			{
				switch ( this.manager.AnimationSpeed )
				{
					case AnimationSpeed.SlowSpeed:	return 12;
					case AnimationSpeed.FastSpeed:	return 3;
					default:						return 6;
				}
			}
		}

		/// <summary>
		/// Flies an unpinned pane out from its tab area, sliding in when animate is set and animations are enabled.
		/// </summary>
		public void ShowFlyoutPane( DockableControlPane pane, bool animate )
		{
			Control host = this.manager.HostControl;

			if ( host == null || pane.Container == null || !pane.IsUnpinned )
				return;

			if ( this.flyoutPane != null && this.flyoutPane != pane )
				this.HideFlyoutPane( false );

			this.flyoutPane = pane;

			foreach ( Control child in this.Controls )
				child.Visible = child == pane.Container;

			pane.Container.Dock = DockStyle.Fill;

			Rectangle area = host.ClientRectangle;

			foreach ( Control child in host.Controls )
			{
				if ( child is UnpinnedTabArea && child.Visible )
				{
					switch ( child.Dock )
					{
						case DockStyle.Left:	area = Rectangle.FromLTRB( child.Right, area.Top, area.Right, area.Bottom ); break;
						case DockStyle.Right:	area = Rectangle.FromLTRB( area.Left, area.Top, child.Left, area.Bottom ); break;
						case DockStyle.Top:		area = Rectangle.FromLTRB( area.Left, child.Bottom, area.Right, area.Bottom ); break;
						case DockStyle.Bottom:	area = Rectangle.FromLTRB( area.Left, area.Top, area.Right, child.Top ); break;
					}
				}
			}

			Size size = pane.DockAreaPane.Size;

			switch ( pane.DockAreaPane.DockedLocation )
			{
				case DockedLocation.DockedRight:	area = Rectangle.FromLTRB( area.Right - size.Width, area.Top, area.Right, area.Bottom ); break;
				case DockedLocation.DockedTop:		area.Height = size.Height; break;
				case DockedLocation.DockedBottom:	area = Rectangle.FromLTRB( area.Left, area.Bottom - size.Height, area.Right, area.Bottom ); break;
				default:							area.Width = size.Width; break;
			}

			this.targetBounds = area;
			this.animatingOut = false;
			this.animationStep = animate && this.manager.AnimationEnabled ? 1 : -1;
			this.Bounds = this.animationStep > 0 ? this.GetAnimationBounds( 1 ) : area;
			this.Visible = true;
			this.BringToFront();
			this.idleTime = 0;
			this.timer.Start();
		}

		/// <summary>
		/// Hides the flown out pane, sliding away when animate is set and animations are enabled.
		/// </summary>
		public void HideFlyoutPane( bool animate )
		{
			if ( animate && this.manager.AnimationEnabled && this.flyoutPane != null && this.Visible )
			{
				this.animatingOut = true;
				this.animationStep = this.AnimationSteps - 1;
				this.timer.Start();
				return;
			}

			this.timer.Stop();
			this.animationStep = -1;

			if ( this.flyoutPane != null && this.flyoutPane.Container != null && this.flyoutPane.Container.Parent == this )
				this.flyoutPane.Container.Visible = false;

			this.flyoutPane = null;
			this.Visible = false;
		}

		/// <summary>Hides the flyout at once.</summary>
		public void Reset()
		{
			this.HideFlyoutPane( false );
		}

		private Rectangle GetAnimationBounds( int step )
		{
			Rectangle rect = this.targetBounds;
			int steps = this.AnimationSteps;

			switch ( this.flyoutPane.DockAreaPane.DockedLocation )
			{
				case DockedLocation.DockedRight:	return Rectangle.FromLTRB( rect.Right - rect.Width * step / steps, rect.Top, rect.Right, rect.Bottom );
				case DockedLocation.DockedTop:		rect.Height = rect.Height * step / steps; return rect;
				case DockedLocation.DockedBottom:	return Rectangle.FromLTRB( rect.Left, rect.Bottom - rect.Height * step / steps, rect.Right, rect.Bottom );
				default:							rect.Width = rect.Width * step / steps; return rect;
			}
		}

		private void OnTimerTick( object sender, EventArgs e )
		{
			if ( this.flyoutPane == null )
			{
				this.timer.Stop();
				return;
			}

			if ( this.animationStep >= 0 )
			{
				this.animationStep += this.animatingOut ? -1 : 1;

				if ( this.animatingOut && this.animationStep <= 0 )
					this.HideFlyoutPane( false );
				else if ( this.animationStep >= this.AnimationSteps )
				{
					this.animationStep = -1;
					this.Bounds = this.targetBounds;
				}
				else
					this.Bounds = this.GetAnimationBounds( this.animationStep );

				return;
			}

			bool mouseOver = this.RectangleToScreen( this.ClientRectangle ).Contains( Control.MousePosition );
			UnpinnedTabArea tabArea = this.flyoutPane.Container == null ? null : this.GetTabArea();

			if ( tabArea != null && tabArea.RectangleToScreen( tabArea.ClientRectangle ).Contains( Control.MousePosition ) )
				mouseOver = true;

			this.idleTime = mouseOver || this.ContainsFocus ? 0 : this.idleTime + this.timer.Interval;

			if ( this.idleTime >= this.manager.autoHideDelay )
				this.HideFlyoutPane( true );
		}

		private UnpinnedTabArea GetTabArea()
		{
			foreach ( Control child in this.manager.HostControl.Controls )
			{
				if ( child is UnpinnedTabArea && ( (UnpinnedTabArea)child ).TabGroups.Contains( this.flyoutPane ) )
					return (UnpinnedTabArea)child;
			}

			return null;
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
				this.timer.Dispose();

			base.Dispose( disposing );
		}
	}

	#endregion //AutoHideControl

	#region UnpinnedTabArea

	/// <summary>
	/// The strip on an edge of the host that shows a tab for every unpinned pane docked on that edge.
	/// </summary>
	public class UnpinnedTabArea : Control
	{
		private UltraDockManager manager;
		private DockedSide side;
		private UnpinnedTabGroupsCollection tabGroups = new UnpinnedTabGroupsCollection();
		private int hotIndex = -1;

		internal UnpinnedTabArea( UltraDockManager manager, DockedSide side )
		{
			this.manager = manager;
			this.side = side;
			this.Visible = false;
			this.SetStyle( ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true );

			switch ( side )
			{
				case DockedSide.Left:	this.Dock = DockStyle.Left; break;
				case DockedSide.Right:	this.Dock = DockStyle.Right; break;
				case DockedSide.Top:	this.Dock = DockStyle.Top; break;
				default:				this.Dock = DockStyle.Bottom; break;
			}
		}

		/// <summary>The edge of the host the area is on.</summary>
		public DockedSide Side { get { return this.side; } }

		/// <summary>The unpinned panes of the area, in tab order.</summary>
		public UnpinnedTabGroupsCollection TabGroups { get { return this.tabGroups; } }

		internal DockableControlPane HotPane { get { return this.hotIndex >= 0 && this.hotIndex < this.tabGroups.Count ? this.tabGroups[ this.hotIndex ] : null; } }

		private bool IsVertical { get { return this.side == DockedSide.Left || this.side == DockedSide.Right; } }

		/// <summary>Adds a tab for an unpinned pane.</summary>
		public void AddUnpinnedPane( DockableControlPane pane )
		{
			if ( !this.tabGroups.Contains( pane ) && !pane.Closed )
				this.tabGroups.Add( pane );

			this.UpdateSize();
			this.Invalidate();
		}

		internal void RemoveStalePanes()
		{
			for ( int i = this.tabGroups.Count - 1; i >= 0; i-- )
			{
				DockableControlPane pane = this.tabGroups[i];

				if ( pane.Closed || pane.IsAncestorClosed || !pane.IsUnpinned || pane.Manager != this.manager
					|| !this.manager.ControlPanes.Contains( pane ) || this.manager.GetUnpinnedAreaForPane( pane ) != this )
					this.tabGroups.Remove( pane );
			}

			this.UpdateSize();
		}

		/// <summary>
		/// Shows the area when it has tabs (and the manager shows unpinned tab areas), sized to the tab height.
		/// </summary>
		public void UpdateSize()
		{
			int thickness = this.Font.Height + 8;

			if ( this.IsVertical )
				this.Width = thickness;
			else
				this.Height = thickness;

			this.Visible = this.tabGroups.Count > 0 && this.manager.showUnpinnedTabAreas && this.manager.Visible;
		}

		private Rectangle[] GetTabRects( Graphics g )
		{
			Rectangle[] rects = new Rectangle[ this.tabGroups.Count ];
			int position = 2;
			int thickness = this.IsVertical ? this.Width : this.Height;

			for ( int i = 0; i < rects.Length; i++ )
			{
				DockableControlPane pane = this.tabGroups[i];
				bool newGroup = i == 0 || this.tabGroups[ i - 1 ].DockAreaPane != pane.DockAreaPane;

				if ( newGroup && i > 0 )
					position += 6;

				int length = this.IsTabCompressed( i, newGroup ) ? 24 : TextRenderer.MeasureText( g, pane.Text ?? "", this.Font ).Width + 12;

				rects[i] = this.IsVertical ? new Rectangle( 0, position, thickness - 2, length ) : new Rectangle( position, 0, length, thickness - 2 );

				if ( this.side == DockedSide.Left )
					rects[i].X = 2;
				else if ( this.side == DockedSide.Top )
					rects[i].Y = 2;

				position += length;
			}

			return rects;
		}

		private bool IsTabCompressed( int index, bool firstOfGroup )
		{
			DockableControlPane pane = this.tabGroups[ index ];

			return this.manager.CompressUnpinnedTabs && !firstOfGroup && index != this.hotIndex
				&& ( this.manager.AutoHideControl == null || this.manager.AutoHideControl.FlyoutPane != pane );
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			Graphics g = e.Graphics;
			bool msColors = this.manager.WindowStyle == WindowStyle.Office2003 || this.manager.WindowStyle == WindowStyle.VisualStudio2005;

			using ( Brush brush = new SolidBrush( msColors ? this.manager.MSColors.DockAreaBackground : SystemColors.Control ) )
				g.FillRectangle( brush, this.ClientRectangle );

			Rectangle[] rects = this.GetTabRects( g );

			for ( int i = 0; i < rects.Length; i++ )
			{
				DockableControlPane pane = this.tabGroups[i];
				Rectangle rect = rects[i];
				bool hot = i == this.hotIndex || ( this.manager.AutoHideControl != null && this.manager.AutoHideControl.FlyoutPane == pane );

				g.FillRectangle( hot ? SystemBrushes.Window : SystemBrushes.ControlLight, rect );
				g.DrawRectangle( SystemPens.ControlDark, rect.X, rect.Y, rect.Width - 1, rect.Height - 1 );

				bool firstOfGroup = i == 0 || this.tabGroups[ i - 1 ].DockAreaPane != pane.DockAreaPane;

				if ( this.IsTabCompressed( i, firstOfGroup ) )
					continue;

				using ( StringFormat format = new StringFormat() )
				using ( Brush textBrush = new SolidBrush( SystemColors.ControlText ) )
				{
					format.Alignment = StringAlignment.Center;
					format.LineAlignment = StringAlignment.Center;

					if ( this.IsVertical )
						format.FormatFlags = StringFormatFlags.DirectionVertical;

					g.DrawString( pane.Text, this.Font, textBrush, rect, format );
				}
			}
		}

		private int HitTest( Point point )
		{
			using ( Graphics g = this.CreateGraphics() )
			{
				Rectangle[] rects = this.GetTabRects( g );

				for ( int i = 0; i < rects.Length; i++ )
				{
					if ( rects[i].Contains( point ) )
						return i;
				}
			}

			return -1;
		}

		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );

			int index = this.HitTest( e.Location );

			if ( index == this.hotIndex )
				return;

			this.hotIndex = index;
			this.Invalidate();

			DockableControlPane pane = this.HotPane;

			if ( pane == null || this.manager.UnpinnedTabHoverAction == UnpinnedTabHoverAction.None )
				return;

			if ( this.manager.UnpinnedTabHoverAction == UnpinnedTabHoverAction.Flyout )
			{
				this.manager.AutoHideControl.ShowFlyoutPane( pane, true );
				pane.Activate();
			}
			else
				this.manager.AutoHideControl.ShowFlyoutPane( pane, false );
		}

		protected override void OnMouseLeave( EventArgs e )
		{
			base.OnMouseLeave( e );
			this.hotIndex = -1;
			this.Invalidate();
		}

		protected override void OnMouseDown( MouseEventArgs e )
		{
			base.OnMouseDown( e );

			int index = this.HitTest( e.Location );

			if ( index >= 0 && e.Button == MouseButtons.Left )
				this.tabGroups[ index ].Activate();
		}
	}

	/// <summary>
	/// The unpinned panes of a tab area in tab order; the consecutive panes of one dock area form a group.
	/// </summary>
	public class UnpinnedTabGroupsCollection : IEnumerable
	{
		private ArrayList panes = new ArrayList();

		public int Count { get { return this.panes.Count; } }

		public DockableControlPane this[ int index ] { get { return (DockableControlPane)this.panes[ index ]; } }

		public bool Contains( DockableControlPane pane )
		{
			return this.panes.Contains( pane );
		}

		/// <summary>Adds a pane after the others of its dock area (at the end when it is the first of its area).</summary>
		public void Add( DockableControlPane pane )
		{
			int index = this.panes.Count;

			for ( int i = 0; i < this.panes.Count; i++ )
			{
				if ( this[i].DockAreaPane == pane.DockAreaPane )
					index = i + 1;
			}

			this.panes.Insert( index, pane );
		}

		public void Remove( DockableControlPane pane )
		{
			this.panes.Remove( pane );
		}

		public void Clear()
		{
			this.panes.Clear();
		}

		/// <summary>
		/// Puts the tabs in the order a saved layout recorded; panes it does not name keep their order, at the end.
		/// </summary>
		public void SortGroupsAndItems( UnpinnedTabAreaInfo info )
		{
			ArrayList sorted = new ArrayList();

			foreach ( string id in info.PaneIds )
			{
				foreach ( DockableControlPane pane in this.panes )
				{
					if ( pane.InternalIdString == id )
						sorted.Add( pane );
				}
			}

			foreach ( DockableControlPane pane in this.panes )
			{
				if ( !sorted.Contains( pane ) )
					sorted.Add( pane );
			}

			this.panes = sorted;
		}

		internal UnpinnedTabAreaInfo GetInfo( DockedSide side )
		{
			string[] ids = new string[ this.panes.Count ];

			for ( int i = 0; i < ids.Length; i++ )
				ids[i] = this[i].InternalIdString;

			return new UnpinnedTabAreaInfo( side, ids );
		}

		public IEnumerator GetEnumerator()
		{
			return this.panes.GetEnumerator();
		}
	}

	#endregion //UnpinnedTabArea

	#region Forms

	/// <summary>
	/// The window of a floating dock area.
	/// </summary>
	public class FloatingWindowContainer : Form
	{
		private DockAreaPane dockAreaPane;

		public FloatingWindowContainer()
		{
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
		}

		/// <summary>The floating dock area shown.</summary>
		public DockAreaPane DockAreaPane { get { return this.dockAreaPane; } }

		/// <summary>Shows the dock area at its floating location and size.</summary>
		public void Initialize( DockAreaPane dockAreaPane )
		{
			this.dockAreaPane = dockAreaPane;
			this.Location = dockAreaPane.FloatingLocation;
			this.ClientSize = dockAreaPane.Size;
		}

		protected override void OnLocationChanged( EventArgs e )
		{
			base.OnLocationChanged( e );

			if ( this.dockAreaPane != null && this.Visible )
				this.dockAreaPane.FloatingLocation = this.Location;
		}

		protected override void OnSizeChanged( EventArgs e )
		{
			base.OnSizeChanged( e );

			if ( this.dockAreaPane != null && this.Visible )
				this.dockAreaPane.Size = this.ClientSize;
		}

		protected override void OnFormClosing( FormClosingEventArgs e )
		{
			base.OnFormClosing( e );

			if ( e.CloseReason == CloseReason.UserClosing && this.dockAreaPane != null )
			{
				e.Cancel = true;
				this.dockAreaPane.Close();
			}
		}
	}

	/// <summary>
	/// The MDI child form that shows a pane when it is an MDI child.
	/// </summary>
	public class MdiChildFormBase : Form
	{
		private DockableControlPane pane;

		public MdiChildFormBase( DockableControlPane pane )
		{
			this.pane = pane;
			this.Text = pane.Text;
		}

		/// <summary>The pane shown.</summary>
		public DockableControlPane Pane { get { return this.pane; } }

		protected override void OnActivated( EventArgs e )
		{
			base.OnActivated( e );

			if ( this.pane.Manager != null )
				this.pane.Manager.SetActivePane( this.pane );
		}

		protected override void OnFormClosing( FormClosingEventArgs e )
		{
			base.OnFormClosing( e );

			if ( e.CloseReason == CloseReason.UserClosing )
			{
				e.Cancel = true;
				this.pane.Close();
			}
		}
	}

	/// <summary>
	/// The context menu of the pane captions and unpinned tabs; the manager fills it when it pops up.
	/// </summary>
	public class ContextMenuManager : ContextMenu
	{
	}

	#endregion //Forms
}
