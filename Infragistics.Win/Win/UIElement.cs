using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// A rectangle of a control that is drawn and hit-tested on its own (a caption, a tab, a tool).
	/// </summary>
	public class UIElement
	{
		private UIElement parent;
		private Control control;
		private Rectangle rect;

		public UIElement( UIElement parent, Control control, Rectangle rect )
		{
			this.parent = parent;
			this.control = control;
			this.rect = rect;
		}

		/// <summary>The element that holds this one, or null.</summary>
		public UIElement Parent { get { return this.parent; } }

		/// <summary>The control the element is drawn on.</summary>
		public Control Control { get { return this.control != null || this.parent == null ? this.control : this.parent.Control; } }

		/// <summary>The element's rectangle, in the control's client coordinates.</summary>
		public Rectangle Rect
		{
			get { return this.rect; }
			set { this.rect = value; }
		}

		/// <summary>Repaints the element.</summary>
		public void Invalidate()
		{
			this.Invalidate( true );
		}

		/// <summary>Repaints the element; the argument says whether the child controls in its rectangle are repainted too.</summary>
		public void Invalidate( bool invalidateChildren )
		{
			Control control = this.Control;

			if ( control != null && !control.IsDisposed )
				control.Invalidate( this.rect, invalidateChildren );
		}
	}

	/// <summary>
	/// The ways a button is drawn.
	/// </summary>
	public enum UIElementButtonStyle
	{
		/// <summary>The style is resolved by the owner.</summary>
		Default,
		/// <summary>A flat rectangle.</summary>
		Flat,
		/// <summary>A raised 3D button.</summary>
		Button,
		/// <summary>A raised button with a soft, single-line border.</summary>
		ButtonSoft,
		/// <summary>Flat until the mouse is over it, then raised.</summary>
		Popup,
		/// <summary>Flat until the mouse is over it, then with a soft border.</summary>
		PopupSoft,
		/// <summary>No border; a highlight fill when the mouse is over it.</summary>
		Office2003BorderlessButton,
	}

	/// <summary>
	/// Drawing helpers shared by the controls.
	/// </summary>
	public sealed class DrawUtility
	{
		private DrawUtility()
		{
		}

		/// <summary>
		/// Returns the style to draw with when the owner is in flat mode: 3D buttons become flat ones.
		/// </summary>
		public static UIElementButtonStyle AdjustedButtonStyle( UIElementButtonStyle style, bool flatMode )
		{
			if ( !flatMode )
				return style;

			switch ( style )
			{
				case UIElementButtonStyle.Button:
				case UIElementButtonStyle.ButtonSoft:
					return UIElementButtonStyle.Flat;
				case UIElementButtonStyle.Popup:
					return UIElementButtonStyle.PopupSoft;
				default:
					return style;
			}
		}

		/// <summary>
		/// Draws the background and border of a button in the given style and state.
		/// </summary>
		public static void DrawButton( Graphics g, Rectangle rect, UIElementButtonStyle style, bool hot, bool pressed )
		{
			if ( rect.Width < 2 || rect.Height < 2 )
				return;

			Rectangle border = new Rectangle( rect.X, rect.Y, rect.Width - 1, rect.Height - 1 );

			switch ( style )
			{
				case UIElementButtonStyle.Button:
					ControlPaint.DrawButton( g, rect, pressed ? ButtonState.Pushed : ButtonState.Normal );
					break;
				case UIElementButtonStyle.ButtonSoft:
				case UIElementButtonStyle.Flat:
					g.FillRectangle( pressed ? SystemBrushes.ControlDark : SystemBrushes.Control, rect );
					g.DrawRectangle( SystemPens.ControlDarkDark, border );
					break;
				case UIElementButtonStyle.Popup:
					if ( hot || pressed )
						ControlPaint.DrawBorder3D( g, rect, pressed ? Border3DStyle.SunkenOuter : Border3DStyle.RaisedInner );
					break;
				case UIElementButtonStyle.PopupSoft:
					if ( hot || pressed )
						g.DrawRectangle( pressed ? SystemPens.ControlDarkDark : SystemPens.ControlDark, border );
					break;
				case UIElementButtonStyle.Office2003BorderlessButton:
					if ( hot || pressed )
					{
						using ( Brush brush = new SolidBrush( pressed ? Color.FromArgb( 254, 128, 62 ) : Color.FromArgb( 255, 238, 194 ) ) )
							g.FillRectangle( brush, rect );
					}
					break;
			}
		}

		private static int cachingCount;
		private static Graphics cachedGraphics;
		private static Bitmap cachedGraphicsBitmap;

		/// <summary>Starts a stretch (a drag step) in which the measuring Graphics is kept and reused.</summary>
		public static void BeginGraphicsCaching()
		{
			cachingCount++;
		}

		/// <summary>Ends a BeginGraphicsCaching; the last one releases the kept Graphics.</summary>
		public static void EndGraphicsCaching()
		{
			if ( cachingCount > 0 && --cachingCount == 0 && cachedGraphics != null )
			{
				cachedGraphics.Dispose();
				cachedGraphicsBitmap.Dispose();
				cachedGraphics = null;
			}
		}

		/// <summary>
		/// Returns a Graphics to measure text for a control with (the kept one while caching); give it back with
		/// ReleaseCachedGraphics.
		/// </summary>
		public static Graphics GetCachedGraphics( Control control )
		{
			if ( cachingCount > 0 && cachedGraphics != null )
				return cachedGraphics;

			Bitmap bitmap = new Bitmap( 1, 1 );
			Graphics graphics = Graphics.FromImage( bitmap );

			if ( cachingCount > 0 )
			{
				cachedGraphicsBitmap = bitmap;
				cachedGraphics = graphics;
			}
			else
				measuringBitmaps[ graphics ] = bitmap;

			return graphics;
		}

		public static void ReleaseCachedGraphics( Graphics graphics )
		{
			if ( graphics == null || graphics == cachedGraphics )
				return;

			Bitmap bitmap = (Bitmap)measuringBitmaps[ graphics ];
			measuringBitmaps.Remove( graphics );
			graphics.Dispose();

			if ( bitmap != null )
				bitmap.Dispose();
		}

		private static System.Collections.Hashtable measuringBitmaps = new System.Collections.Hashtable();

		/// <summary>
		/// Fills a rectangle with a linear gradient.
		/// </summary>
		public static void FillGradient( Graphics g, Rectangle rect, Color start, Color end, bool vertical )
		{
			if ( rect.Width <= 0 || rect.Height <= 0 )
				return;

			using ( LinearGradientBrush brush = new LinearGradientBrush( rect, start, end, vertical ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal ) )
				g.FillRectangle( brush, rect );
		}
	}

	/// <summary>
	/// Window calls the controls need, done with managed code so that they run on every platform.
	/// </summary>
	public sealed class NativeWindowMethods
	{
		private NativeWindowMethods()
		{
		}

		/// <summary>
		/// Stops (false) or restarts (true) the layout and painting of a control; on restart the control can be repainted.
		/// Returns true when the state changed.
		/// </summary>
		public static bool SetRedraw( Control control, bool redraw, bool invalidate )
		{
			if ( control == null || control.IsDisposed )
				return false;

			if ( redraw != stoppedControls.Contains( control ) )
				return false;

			if ( redraw )
			{
				stoppedControls.Remove( control );
				control.ResumeLayout( true );

				if ( invalidate )
					control.Invalidate( true );
			}
			else
			{
				stoppedControls[ control ] = null;
				control.SuspendLayout();
			}

			return true;
		}

		private static System.Collections.Hashtable stoppedControls = new System.Collections.Hashtable();

		/// <summary>
		/// Returns the handle of the visible control under a screen point (the innermost child of the topmost open form
		/// that holds it), or IntPtr.Zero.
		/// </summary>
		public static IntPtr WindowFromPointApi( Point screenPoint )
		{
			Form[] forms = new Form[ Application.OpenForms.Count ];
			( (System.Collections.ICollection)Application.OpenForms ).CopyTo( forms, 0 );

			for ( int i = forms.Length - 1; i >= 0; i-- )
			{
				Control control = forms[i];

				if ( !control.Visible || !control.Bounds.Contains( screenPoint ) )
					continue;

				for ( Control child = control; child != null; child = child.GetChildAtPoint( child.PointToClient( screenPoint ), GetChildAtPointSkip.Invisible ) )
					control = child;

				return control.Handle;
			}

			return IntPtr.Zero;
		}
	}

	/// <summary>
	/// Marks a component that hands out images from an image list.
	/// </summary>
	public interface IImageListProvider
	{
	}
}
