using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars.Design;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Measures, lays out and draws toolbars and menu items.
	/// </summary>
	internal sealed class ToolPainter
	{
		private const int HandleLength = 8;
		private const int SeparatorLength = 6;
		private const int PlaceHolderLength = 24;

		private ToolPainter()
		{
		}

		#region Measuring and layout

		private static bool IsShown( ToolBase tool, bool vertical )
		{
			return vertical ? tool.IsVisibleOnVerticalToolbars : tool.IsVisibleOnToolbars;
		}

		private static bool ShowsPlaceHolder( UltraToolbarsManager manager )
		{
			return manager.Customizing && manager.CustomizeDialog.ShouldDisplayNewToolPlaceHolder;
		}

		internal static int GetToolLength( Graphics g, Font font, ToolBase tool, bool onMainMenuBar )
		{
			if ( tool is NewToolPlaceHolderTool )
				return PlaceHolderLength;

			int length = TextRenderer.MeasureText( g, tool.CaptionResolved, font ).Width + 10;

			if ( tool.SharedProps.Image != null )
				length += 20;

			if ( tool is PopupToolBase && !onMainMenuBar )
				length += 10;

			return length;
		}

		/// <summary>Returns the length a toolbar needs for all its tools.</summary>
		internal static int GetToolbarLength( Graphics g, Font font, UltraToolbar toolbar, bool withHandle, UltraToolbarsManager manager )
		{
			int length = withHandle ? HandleLength + 2 : 2;
			bool first = true;

			foreach ( ToolBase tool in toolbar.Tools )
			{
				if ( !IsShown( tool, toolbar.IsVertical ) )
					continue;

				if ( tool.IsFirstInGroupResolved && !first )
					length += SeparatorLength;

				length += GetToolLength( g, font, tool, toolbar.IsMainMenuBar );
				first = false;
			}

			if ( ShowsPlaceHolder( manager ) )
				length += PlaceHolderLength;

			return Math.Max( 24, length + 4 );
		}

		/// <summary>
		/// Gives the toolbar and each of its tools that fits an element in the rectangle of the control.
		/// </summary>
		internal static void LayoutToolbar( Graphics g, Control control, UltraToolbar toolbar, Rectangle rect, bool withHandle, bool vertical, UltraToolbarsManager manager )
		{
			Rectangle handle = Rectangle.Empty;

			if ( withHandle )
				handle = vertical ? new Rectangle( rect.X, rect.Y, rect.Width, HandleLength ) : new Rectangle( rect.X, rect.Y, HandleLength, rect.Height );

			ToolbarUIElement toolbarElement = new ToolbarUIElement( control, toolbar, rect, handle );
			toolbar.UIElement = toolbarElement;

			int position = ( vertical ? rect.Y : rect.X ) + ( withHandle ? HandleLength + 2 : 2 );
			int end = vertical ? rect.Bottom : rect.Right;
			ArrayList tools = new ArrayList();

			foreach ( ToolBase tool in toolbar.Tools )
			{
				if ( IsShown( tool, vertical ) )
					tools.Add( tool );
				else
					tool.UIElement = null;
			}

			if ( ShowsPlaceHolder( manager ) )
				tools.Add( toolbar.PlaceHolder );

			ArrayList elements = toolbarElement.ToolElements;

			foreach ( ToolBase tool in tools )
			{
				if ( tool.IsFirstInGroupResolved && elements.Count > 0 )
					position += SeparatorLength;

				int length = GetToolLength( g, control.Font, tool, toolbar.IsMainMenuBar );

				if ( position + length > end )
				{
					tool.UIElement = null;
					continue;
				}

				Rectangle toolRect = vertical
					? new Rectangle( rect.X + 2, position, rect.Width - 4, length )
					: new Rectangle( position, rect.Y + 2, length, rect.Height - 4 );

				ToolUIElement element = new ToolUIElement( toolbarElement, control, tool, toolRect, vertical );
				tool.UIElement = element;
				elements.Add( element );
				position += length;
			}
		}

		internal static ArrayList GetToolElements( ToolbarUIElement toolbarElement )
		{
			return toolbarElement.ToolElements;
		}

		#endregion //Measuring and layout

		#region Painting

		private static bool UsesMicrosoftColors( UltraToolbarsManager manager )
		{
			return manager.Style == ToolbarStyle.Office2003 || manager.Style == ToolbarStyle.VisualStudio2005;
		}

		private static MicrosoftColorTable Colors( UltraToolbarsManager manager )
		{
			return manager.Style == ToolbarStyle.VisualStudio2005 ? VisualStudio2005ColorTable.Colors : Office2003ColorTable.Colors;
		}

		internal static void PaintBackground( Graphics g, Rectangle rect, UltraToolbarsManager manager, bool isMenu )
		{
			Color color = isMenu ? SystemColors.Menu : SystemColors.Control;

			if ( UsesMicrosoftColors( manager ) && !isMenu )
				color = Colors( manager ).DockAreaBackground;

			using ( Brush brush = new SolidBrush( color ) )
				g.FillRectangle( brush, rect );
		}

		private static UIElementButtonStyle ButtonStyle( UltraToolbarsManager manager )
		{
			return UsesMicrosoftColors( manager ) ? UIElementButtonStyle.Office2003BorderlessButton : UIElementButtonStyle.PopupSoft;
		}

		internal static void PaintToolbar( Graphics g, Font font, UltraToolbar toolbar, UltraToolbarsManager manager, ToolUIElement hot, ToolUIElement pressed, bool vertical )
		{
			ToolbarUIElement toolbarElement = toolbar.UIElement as ToolbarUIElement;

			if ( toolbarElement == null )
				return;

			Rectangle rect = toolbarElement.Rect;

			if ( UsesMicrosoftColors( manager ) && !toolbar.IsMainMenuBar )
				DrawUtility.FillGradient( g, rect, Colors( manager ).ToolWindowCaptionInactiveLight, Colors( manager ).ToolWindowCaptionInactiveDark, !vertical );
			else if ( !toolbar.IsMainMenuBar )
				ControlPaint.DrawBorder3D( g, rect, Border3DStyle.RaisedInner );

			if ( !toolbarElement.HandleRect.IsEmpty )
			{
				Rectangle handle = toolbarElement.HandleRect;

				for ( int i = 4; i < ( vertical ? handle.Width : handle.Height ) - 4; i += 4 )
				{
					Rectangle dot = vertical ? new Rectangle( handle.X + i, handle.Y + 3, 2, 2 ) : new Rectangle( handle.X + 3, handle.Y + i, 2, 2 );
					g.FillRectangle( SystemBrushes.ControlDark, dot );
				}
			}

			if ( manager.Customizing && manager.CustomizeDialog.SelectedObject == toolbar )
				g.DrawRectangle( SystemPens.Highlight, rect.X, rect.Y, rect.Width - 1, rect.Height - 1 );

			foreach ( ToolUIElement element in toolbarElement.ToolElements )
			{
				Rectangle toolRect = element.Rect;
				ToolBase tool = element.Tool;

				if ( tool.IsFirstInGroupResolved && element != toolbarElement.ToolElements[0] )
				{
					if ( vertical )
						g.DrawLine( SystemPens.ControlDark, toolRect.X + 2, toolRect.Y - 3, toolRect.Right - 2, toolRect.Y - 3 );
					else
						g.DrawLine( SystemPens.ControlDark, toolRect.X - 3, toolRect.Y + 2, toolRect.X - 3, toolRect.Bottom - 2 );
				}

				if ( tool is NewToolPlaceHolderTool )
				{
					using ( Pen pen = new Pen( SystemColors.ControlDark ) )
					{
						pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
						g.DrawRectangle( pen, toolRect.X + 2, toolRect.Y + 2, toolRect.Width - 5, toolRect.Height - 5 );
					}

					TextRenderer.DrawText( g, "+", font, toolRect, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter );
					continue;
				}

				bool isOpen = tool is PopupToolBase && ( (PopupToolBase)tool ).IsOpen;
				bool isHot = hot != null && hot.Tool == tool && !manager.Customizing;
				bool isPressed = pressed != null && pressed.Tool == tool;

				if ( isHot || isPressed || isOpen )
					DrawUtility.DrawButton( g, toolRect, ButtonStyle( manager ), true, isPressed || isOpen );

				if ( manager.Customizing && manager.ToolBeingCustomized == tool )
					g.DrawRectangle( SystemPens.ControlText, toolRect.X, toolRect.Y, toolRect.Width - 1, toolRect.Height - 1 );

				Rectangle textRect = toolRect;
				Image image = GetImage( tool, manager );

				if ( image != null )
				{
					Rectangle imageRect = vertical
						? new Rectangle( toolRect.X + ( toolRect.Width - 16 ) / 2, toolRect.Y + 3, 16, 16 )
						: new Rectangle( toolRect.X + 3, toolRect.Y + ( toolRect.Height - 16 ) / 2, 16, 16 );
					g.DrawImage( image, imageRect );

					if ( vertical )
						textRect = Rectangle.FromLTRB( toolRect.X, imageRect.Bottom, toolRect.Right, toolRect.Bottom );
					else
						textRect = Rectangle.FromLTRB( imageRect.Right, toolRect.Y, toolRect.Right, toolRect.Bottom );
				}

				if ( tool is PopupToolBase && !toolbar.IsMainMenuBar )
				{
					Point center = vertical ? new Point( toolRect.X + toolRect.Width / 2, toolRect.Bottom - 6 ) : new Point( toolRect.Right - 7, toolRect.Y + toolRect.Height / 2 );
					g.FillPolygon( SystemBrushes.ControlText, new Point[] { new Point( center.X - 3, center.Y - 1 ), new Point( center.X + 3, center.Y - 1 ), new Point( center.X, center.Y + 2 ) } );

					if ( vertical )
						textRect.Height -= 10;
					else
						textRect.Width -= 10;
				}

				Color textColor = manager.Enabled ? SystemColors.ControlText : SystemColors.GrayText;

				if ( vertical )
				{
					using ( StringFormat format = new StringFormat( StringFormatFlags.DirectionVertical ) )
					using ( Brush brush = new SolidBrush( textColor ) )
					{
						format.Alignment = StringAlignment.Center;
						format.LineAlignment = StringAlignment.Center;
						format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
						g.DrawString( tool.CaptionResolved, font, brush, textRect, format );
					}
				}
				else
					TextRenderer.DrawText( g, tool.CaptionResolved, font, textRect, textColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine );
			}

			PaintInsertionMark( g, toolbarElement.Control, manager, vertical );
		}

		internal static void PaintMenuItem( Graphics g, Font font, ToolUIElement element, UltraToolbarsManager manager, bool hot, int gutter )
		{
			Rectangle rect = element.Rect;
			ToolBase tool = element.Tool;

			if ( tool is NewToolPlaceHolderTool )
			{
				TextRenderer.DrawText( g, "+", font, rect, SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter );
				return;
			}

			bool isOpen = tool is PopupToolBase && ( (PopupToolBase)tool ).IsOpen;

			if ( hot || isOpen )
				DrawUtility.DrawButton( g, rect, UIElementButtonStyle.Office2003BorderlessButton, true, false );

			if ( manager.Customizing && manager.ToolBeingCustomized == tool )
				g.DrawRectangle( SystemPens.ControlText, rect.X, rect.Y, rect.Width - 1, rect.Height - 1 );

			Image image = GetImage( tool, manager );

			if ( image != null )
				g.DrawImage( image, new Rectangle( rect.X + ( gutter - 16 ) / 2, rect.Y + ( rect.Height - 16 ) / 2, 16, 16 ) );

			Rectangle textRect = Rectangle.FromLTRB( rect.X + gutter + 6, rect.Y, rect.Right - 16, rect.Bottom );
			TextRenderer.DrawText( g, tool.CaptionResolved, font, textRect, SystemColors.MenuText, TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine );

			if ( tool.SharedProps.ShortcutString.Length > 0 )
				TextRenderer.DrawText( g, tool.SharedProps.ShortcutString, font, textRect, SystemColors.MenuText, TextFormatFlags.VerticalCenter | TextFormatFlags.Right | TextFormatFlags.SingleLine );

			if ( tool is PopupToolBase )
			{
				Point center = new Point( rect.Right - 8, rect.Y + rect.Height / 2 );
				g.FillPolygon( SystemBrushes.MenuText, new Point[] { new Point( center.X - 1, center.Y - 3 ), new Point( center.X - 1, center.Y + 3 ), new Point( center.X + 2, center.Y ) } );
			}
		}

		/// <summary>
		/// Draws the mark where a dragged tool would be dropped, when that is on the control.
		/// </summary>
		internal static void PaintInsertionMark( Graphics g, Control control, UltraToolbarsManager manager, bool vertical )
		{
			ToolDragPointInfo info = manager.ToolBeingDragged == null ? null : manager.ToolDragPointInfo;
			VToolInfo target = info == null || info.IsOverNoDropZone ? null : info.VToolContainingInsertionPoint;

			if ( target == null )
				return;

			Rectangle rect;

			if ( target.IsTool && target.Tool.UIElement != null && target.Tool.UIElement.Control == control )
				rect = target.Tool.UIElement.Rect;
			else if ( !target.IsTool && target.OwningToolbar != null && target.OwningToolbar.UIElement != null && target.OwningToolbar.UIElement.Control == control )
			{
				ArrayList elements = ( (ToolbarUIElement)target.OwningToolbar.UIElement ).ToolElements;
				rect = elements.Count > 0 ? ( (UIElement)elements[ elements.Count - 1 ] ).Rect : target.OwningToolbar.UIElement.Rect;
			}
			else
				return;

			bool far = info.DrawInsertionPointAtFarEnd || !target.IsTool;

			using ( Pen pen = new Pen( SystemColors.ControlText, 2 ) )
			{
				if ( vertical )
				{
					int y = far ? rect.Bottom - 1 : rect.Top + 1;
					g.DrawLine( pen, rect.Left, y, rect.Right, y );
				}
				else
				{
					int x = far ? rect.Right - 1 : rect.Left + 1;
					g.DrawLine( pen, x, rect.Top, x, rect.Bottom );
				}
			}
		}

		private static Image GetImage( ToolBase tool, UltraToolbarsManager manager )
		{
			AppearanceData appearance = new AppearanceData();
			AppearancePropFlags flags = AppearancePropFlags.Image;
			tool.ResolveAppearanceHelper( false, false, ref appearance, ref flags, false, false, false );
			return appearance.GetImage( manager.ImageListSmall );
		}

		#endregion //Painting
	}
}
