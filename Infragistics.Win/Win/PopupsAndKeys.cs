using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	#region Keyboard hook

	/// <summary>Whether a key went down or up.</summary>
	public enum KeyEventType
	{
		KeyDown, KeyUp,
	}

	/// <summary>
	/// A key seen by the keyboard hook; setting Handled keeps it from its window.
	/// </summary>
	public class KeyHookEventArgs : EventArgs
	{
		private KeyEventType eventType;
		private Keys keyData;
		private bool handled;

		public KeyHookEventArgs( KeyEventType eventType, Keys keyData )
		{
			this.eventType = eventType;
			this.keyData = keyData;
		}

		public KeyEventType EventType { get { return this.eventType; } }

		/// <summary>The key with the modifier keys held.</summary>
		public Keys KeyData { get { return this.keyData; } }

		/// <summary>The key without the modifiers.</summary>
		public Keys KeyCode { get { return this.keyData & Keys.KeyCode; } }

		public bool Handled
		{
			get { return this.handled; }
			set { this.handled = value; }
		}
	}

	public delegate void KeyHookEventHandler( object sender, KeyHookEventArgs e );

	/// <summary>
	/// Reports the keys pressed in any window of the application. Instead of a Win32 keyboard hook, it is a message filter
	/// of the application's message loop (which Mono runs too), added while someone listens.
	/// </summary>
	public sealed class KeyboardHookManager : IMessageFilter
	{
		private const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_SYSKEYDOWN = 0x104, WM_SYSKEYUP = 0x105;

		private static KeyboardHookManager filter;
		private static KeyHookEventHandler keyHook;

		private KeyboardHookManager()
		{
		}

		/// <summary>Fired for every key that goes down or up in the application.</summary>
		public static event KeyHookEventHandler KeyHook
		{
			add
			{
				keyHook += value;

				if ( filter == null )
				{
					filter = new KeyboardHookManager();
					Application.AddMessageFilter( filter );
				}
			}
			remove
			{
				keyHook -= value;

				if ( keyHook == null && filter != null )
				{
					Application.RemoveMessageFilter( filter );
					filter = null;
				}
			}
		}

		bool IMessageFilter.PreFilterMessage( ref Message m )
		{
			KeyHookEventHandler handler = keyHook;

			if ( handler == null || ( m.Msg != WM_KEYDOWN && m.Msg != WM_KEYUP && m.Msg != WM_SYSKEYDOWN && m.Msg != WM_SYSKEYUP ) )
				return false;

			bool down = m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN;
			KeyHookEventArgs e = new KeyHookEventArgs( down ? KeyEventType.KeyDown : KeyEventType.KeyUp, (Keys)m.WParam.ToInt32() | Control.ModifierKeys );

			handler( null, e );
			return e.Handled;
		}
	}

	#endregion //Keyboard hook

	#region Drop downs

	/// <summary>Where a popup is shown relative to the point or rectangle it is given.</summary>
	public enum DropDownPosition
	{
		/// <summary>At the point, moved onto the screen when it would leave it.</summary>
		PositionPopupRelativeToPoint,
		/// <summary>Below the exclusion rectangle (a toolbar button), left edges aligned.</summary>
		BelowExclusionRect,
		/// <summary>Beside the exclusion rectangle (a menu item), top edges aligned.</summary>
		RightOfExclusionRect,
	}

	/// <summary>
	/// Whether open drop downs close by themselves (on a click elsewhere or when their form deactivates); a drag that
	/// tears a menu away suspends it.
	/// </summary>
	public sealed class DropDownManager
	{
		private static int suspendCount;

		private DropDownManager()
		{
		}

		/// <summary>Returns true while the automatic close-up is suspended.</summary>
		public static bool IsAutoCloseUpSuspended { get { return suspendCount > 0; } }

		public static void SuspendAutoCloseUp()
		{
			suspendCount++;
		}

		public static void ResumeAutoCloseUp()
		{
			if ( suspendCount > 0 )
				suspendCount--;
		}
	}

	/// <summary>
	/// A window that drops down over other windows (a menu, a list): borderless, not in the taskbar, not activated.
	/// </summary>
	public class PopupControlBase : Form
	{
		public PopupControlBase()
		{
			this.FormBorderStyle = FormBorderStyle.None;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.TopMost = true;
			this.SetStyle( ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true );
		}

		protected override bool ShowWithoutActivation { get { return true; } }

		/// <summary>
		/// Shows the popup at a position worked out from the point or rectangle, kept on the screen.
		/// </summary>
		public void ShowPopup( Point point, Rectangle exclusionRect, DropDownPosition position )
		{
			Point location = point;

			if ( position == DropDownPosition.BelowExclusionRect )
				location = new Point( exclusionRect.Left, exclusionRect.Bottom );
			else if ( position == DropDownPosition.RightOfExclusionRect )
				location = new Point( exclusionRect.Right, exclusionRect.Top );

			Rectangle screen = Screen.FromPoint( location ).WorkingArea;
			location.X = Math.Max( screen.Left, Math.Min( location.X, screen.Right - this.Width ) );

			if ( location.Y + this.Height > screen.Bottom )
				location.Y = position == DropDownPosition.BelowExclusionRect ? exclusionRect.Top - this.Height : screen.Bottom - this.Height;

			this.Location = location;

			if ( !this.Visible )
				this.Show();
		}
	}

	#endregion //Drop downs

	#region Appearance data

	/// <summary>The appearance properties asked for when an appearance is resolved.</summary>
	[Flags]
	public enum AppearancePropFlags
	{
		Image = 1,
		ForeColor = 2,
		BackColor = 4,
	}

	/// <summary>
	/// The resolved values of an appearance.
	/// </summary>
	public struct AppearanceData
	{
		private object image;

		/// <summary>The image: an Image, or an index into an image list.</summary>
		public object Image
		{
			get { return this.image; }
			set { this.image = value; }
		}

		/// <summary>Returns the image, taking an index from the image list.</summary>
		public Image GetImage( ImageList imageList )
		{
			if ( this.image is Image )
				return (Image)this.image;

			if ( this.image is int && imageList != null && (int)this.image >= 0 && (int)this.image < imageList.Images.Count )
				return imageList.Images[ (int)this.image ];

			return null;
		}
	}

	/// <summary>A boolean setting that can be left to a default.</summary>
	public enum DefaultableBoolean
	{
		Default, True, False,
	}

	#endregion //Appearance data
}
