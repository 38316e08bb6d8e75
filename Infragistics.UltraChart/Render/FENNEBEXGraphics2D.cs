/*
 * Renders chart primitives (wedges, text, polylines, polygons, symbols, point sets, lines, images,
 * ellipses, boxes, arcs and bare paths) onto the GDI+ Graphics assigned through G, which must be
 * set before any Draw call. Most Draw overloads first fold the primitive's PaintElement stroke and
 * fill, with their opacities as alpha, into its drawColor and fillColor. They then build a pen
 * through GetLinePen and a brush from PaintElement or a SolidBrush, paint, and dispose them. The
 * linePen, fillBrush, fillPen and drawPath fields are shared scratch objects reused across calls.
 * Draw(GraphicsContext) sets the clip and records clipRect and useClip, which later Draw(Box)
 * calls read to trim their rectangles.
 */
using System;



using System.Drawing;



using System.Drawing.Text;



using System.Drawing.Imaging;



using System.Drawing.Drawing2D;






using Infragistics.UltraChart.Core.Primitives;



using Infragistics.UltraChart.Resources;



using Infragistics.UltraChart.Resources.Appearance;



using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Render {
	/// <summary>
	/// Summary description for FENNEBEXGraphics2D.
	/// </summary>
	public sealed partial class FENNEBEXGraphics2D : System.IDisposable {
		/* instance data */
		private Graphics graphics;
		/// <summary>
		/// Last clip rectangle applied by Draw(GraphicsContext); Draw(Box) intersects its rectangle
		/// with this only while useClip is true.
		/// </summary>
		private Rectangle clipRect;
		/// <summary>
		/// Scratch pen shared by the Draw methods; each one creates it through GetLinePen and
		/// disposes it within the same call.
		/// </summary>
		private Pen linePen;
		/// <summary>
		/// Scratch brush shared by the Draw methods; it is replaced on each use and disposed after
		/// painting.
		/// </summary>
		private Brush fillBrush;
		/// <summary>
		/// Scratch path shared by the Draw methods; WIC386Fix reads it as its clip shape, so the
		/// caller must assign it first.
		/// </summary>
		private GraphicsPath drawPath;
		/// <summary>
		/// Inner pen for polylines, one pixel narrower than linePen and drawn over it in fillColor.
		/// </summary>
		private Pen fillPen;
		/// <summary>
		/// True once Draw(GraphicsContext) has applied a non-empty clip rectangle, and false again
		/// after that context's clip reset.
		/// </summary>
		private bool useClip = false;

		/// <summary>
		/// Limits for ScaleFontBestFit: shrinking stops before going under minFontSize, and growing
		/// stops before going over maxFontSize.
		/// </summary>
		private const int minFontSize	= 6;
		private const int maxFontSize	= 100;
		/// <summary>
		/// Paints strings that IsRichText accepts, taking the place of the plain DrawString paths
		/// in Draw(Text).
		/// </summary>
		private StringFormatParser formatParser = new StringFormatParser();

		#region Paint Element Members
/// <summary>
/// Solid Color Fill base PaintElement
/// </summary>
		private Brush SolidFillBrush = null;
/// <summary>
/// Image Fill base PaintElement
/// </summary>
		private Brush ImageBrush = null;
/// <summary>
/// Hatch Pattern base PaintElement
/// </summary>
		private Brush HatchBrush = null;
/// <summary>
/// Gradient Fill base (handles all kinds of gradients)
/// </summary>
		private Brush GradientBrush = null;
/// <summary>
/// OutlineStroke base PaintElement
/// </summary>
		private Pen StrokePen = null;
/// <summary>
/// Backup base fill (when there is no image/solid/texture fill set.
/// </summary>
		private Brush ExtraBrush = null;
		#endregion

		/// <summary>
		/// Disposes the Graphics assigned through G as well as the scratch objects, so this object
		/// takes ownership of that Graphics; each field is disposed only when it is non-null.
		/// </summary>
		public void Dispose()
		{	
			if (graphics != null)
				graphics.Dispose ();

			if (linePen != null)
				linePen.Dispose ();

			if (fillBrush != null)
				fillBrush.Dispose ();

			if (drawPath != null)
				drawPath.Dispose ();

			if (fillPen != null)
				fillPen.Dispose ();
		}

		/// <summary>
		/// Sets the Graphics object that all primitives are drawn into.
		/// </summary>
		public Graphics G
		{
			// Write-only: the reference is stored as given, and every later Draw call paints into
			// it.
			set
			{
				graphics = value;
			}
		}

		/* instance methods */
		public static Pen GetLinePen ( Color lineColor, int thickness, LineStyle lineStyle )
		{
			// The pen width is the integer thickness; a DrawStyle or cap style that matches none
			// of the cases below keeps the pen's default, which is solid with flat caps.
			Pen linePen = new Pen ( lineColor, thickness );

			// Only Dash, DashDot, DashDotDot and Dot change the dash pattern; any other value
			// leaves the line solid.
			switch ( lineStyle.DrawStyle )
			{
				case LineDrawStyle.Dash :
					linePen.DashStyle = DashStyle.Dash;
					break;

				case LineDrawStyle.DashDot :
					linePen.DashStyle = DashStyle.DashDot;
					break;

				case LineDrawStyle.DashDotDot :
					linePen.DashStyle = DashStyle.DashDotDot;
					break;

				case LineDrawStyle.Dot :
					linePen.DashStyle = DashStyle.Dot;
					break;
			}

			// Maps the start cap one to one; values not listed keep the pen's default start cap.
			switch ( lineStyle.StartStyle )
			{
				case LineCapStyle.ArrowAnchor :
					linePen.StartCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
					break;

				case LineCapStyle.DiamondAnchor :
					linePen.StartCap = System.Drawing.Drawing2D.LineCap.DiamondAnchor;
					break;

				case LineCapStyle.Flat :
					linePen.StartCap = System.Drawing.Drawing2D.LineCap.Flat;
					break;

				case LineCapStyle.Round :
					linePen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
					break;

				case LineCapStyle.RoundAnchor :
					linePen.StartCap = System.Drawing.Drawing2D.LineCap.RoundAnchor;
					break;

				case LineCapStyle.Square :
					linePen.StartCap = System.Drawing.Drawing2D.LineCap.Square;
					break;

				case LineCapStyle.SquareAnchor :
					linePen.StartCap = System.Drawing.Drawing2D.LineCap.SquareAnchor;
					break;

				case LineCapStyle.Triangle :
					linePen.StartCap = System.Drawing.Drawing2D.LineCap.Triangle;
					break;
			}

			// Same mapping for the end cap of the line.
			switch ( lineStyle.EndStyle )
			{
				case LineCapStyle.ArrowAnchor :
					linePen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
					break;

				case LineCapStyle.DiamondAnchor :
					linePen.EndCap = System.Drawing.Drawing2D.LineCap.DiamondAnchor;
					break;

				case LineCapStyle.Flat :
					linePen.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
					break;

				case LineCapStyle.Round :
					linePen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
					break;

				case LineCapStyle.RoundAnchor :
					linePen.EndCap = System.Drawing.Drawing2D.LineCap.RoundAnchor;
					break;

				case LineCapStyle.Square :
					linePen.EndCap = System.Drawing.Drawing2D.LineCap.Square;
					break;

				case LineCapStyle.SquareAnchor :
					linePen.EndCap = System.Drawing.Drawing2D.LineCap.SquareAnchor;
					break;

				case LineCapStyle.Triangle :
					linePen.EndCap = System.Drawing.Drawing2D.LineCap.Triangle;
					break;
			}

			// The caller owns the returned pen and must dispose it, as every Draw method here does
			// after painting.
			return linePen;
		}

		/// <summary>
		/// Allows Alpha-level control over the linePen.
		/// </summary>
		public static Pen GetLinePen ( Color lineColor, int thickness, LineStyle lineStyle, byte opacity )
		{
			// Builds the styled pen first and then replaces only its alpha.
			Pen linePen = GetLinePen ( lineColor, thickness, lineStyle );

			// RGB stays and opacity becomes alpha; for example, red with opacity 128 gives a
			// half-transparent red pen.
			linePen.Color = Color.FromArgb ( opacity, linePen.Color.R, linePen.Color.G, linePen.Color.B );

			return linePen;
		}

		public void Draw ( Wedge w )
		{
			// protect against wedge cutout route selection problems when pie chart wedges are too small
			if ( w.Radius < 1 ) w.Radius = 1;

			// Diameter of the outer bounding square; a radius of 40 gives an 80 by 80 box whose
			// top-left is Center minus 40.
			int size	= 2 * w.Radius;

			float sA = w.startAngle;
			float angle = w.angleSweep;

			// A visible PE stroke overrides drawColor, with StrokeOpacity as its alpha.
			if ( w.PE != null && w.PE.Stroke != Color.Transparent )
				w.drawColor = Color.FromArgb ( w.PE.StrokeOpacity, w.PE.Stroke.R, w.PE.Stroke.G, w.PE.Stroke.B );
			
			// A positive inner radius makes a ring segment: the outer arc runs forward from sA,
			// the inner arc runs back by -angle from the end angle, and CloseFigure joins them;
			// for a start of 0 and a sweep of 90, the outer arc goes 0 to 90 and the inner arc 90
			// back to 0.
			if ( w.RadiusInner > 0 )
			{
				drawPath = new GraphicsPath ( );
				drawPath.AddArc ( w.Center.X - w.Radius, w.Center.Y - w.Radius, size, size, sA, angle );
				drawPath.AddArc ( w.Center.X - w.RadiusInner, w.Center.Y - w.RadiusInner, 2 * w.RadiusInner, 2 * w.RadiusInner, sA + angle, -angle );
				drawPath.CloseFigure ( );

				// The outline needs both a visible drawColor and a PE, since the PE supplies the
				// stroke width; it is painted before the fill.
				if ( w.drawColor != Color.Transparent && w.PE != null )
				{
					linePen = GetLinePen ( w.drawColor, w.PE.StrokeWidth, w.lineStyle );

					graphics.DrawPath ( linePen, drawPath );

					linePen.Dispose ( );
				}

				// A visible PE fill wins and gets a brush fitted to the ring path; otherwise the
				// plain fillColor is used, and a transparent fillColor paints nothing.
				if ( w.PE != null && w.PE.Fill != Color.Transparent )
				{
					fillBrush = PaintElement.GetBrush ( w.PE, drawPath );

					graphics.FillPath ( fillBrush, drawPath );

					fillBrush.Dispose ( );
				}
				else
				{
					if ( w.fillColor != Color.Transparent )
					{
						fillBrush = new SolidBrush ( w.fillColor );

						graphics.FillPath ( fillBrush, drawPath );

						fillBrush.Dispose ( );
					}
				}
			}
			else
			{
				if ( w.drawColor != Color.Transparent && w.PE != null )
				{
					// A full sweep is drawn as an ellipse, because DrawPie would also stroke the
					// radial edge from the center out to the start angle.
					if ( w.angleSweep >= 360 )
					{
						linePen = GetLinePen ( w.drawColor, w.PE.StrokeWidth, w.lineStyle );

						graphics.DrawEllipse ( linePen, w.Center.X - w.Radius, w.Center.Y - w.Radius, size, size );

						linePen.Dispose ( );
					}
					else
					{
						linePen = GetLinePen ( w.drawColor, w.PE.StrokeWidth, w.lineStyle );

						graphics.DrawPie ( linePen, w.Center.X - w.Radius, w.Center.Y - w.Radius, size, size, w.startAngle, w.angleSweep );

						linePen.Dispose ( );
					}
				}

				// Unlike the ring branch, a PE with only a FillImage also takes the PaintElement
				// brush here, sized to the wedge's GetBounds.
				if ( w.PE != null && ( w.PE.Fill != Color.Transparent || w.PE.FillImage != null ) )
				{
					fillBrush = PaintElement.GetBrush ( w.PE, w.GetBounds ( ) );
						
					graphics.FillPie ( fillBrush, w.Center.X - w.Radius, w.Center.Y - w.Radius, size, size, w.startAngle, w.angleSweep );

					fillBrush.Dispose ( );
				}
				else
				{
					if ( w.fillColor != Color.Transparent )
					{
						fillBrush = new SolidBrush ( w.fillColor );

						graphics.FillPie ( fillBrush, w.Center.X - w.Radius, w.Center.Y - w.Radius, size, size, w.startAngle, w.angleSweep );

						fillBrush.Dispose ( );
					}
				}
			}

			// Glare highlight over the wedge.
			if ( w.PE != null && 
				w.PE.FillGradientStyle == GradientStyle.PieGlare )
			{
				// Rebuilds the same wedge or ring shape for the highlight brush.
				drawPath = new GraphicsPath ( );

				if ( w.RadiusInner > 0 )
				{
					drawPath.AddArc ( w.Center.X - w.Radius, w.Center.Y - w.Radius, size, size, sA, angle );
					drawPath.AddArc ( w.Center.X - w.RadiusInner, w.Center.Y - w.RadiusInner, 2 * w.RadiusInner, 2 * w.RadiusInner, sA + angle, -angle );
					drawPath.CloseFigure ( );
				}
				else
				{
					drawPath.AddPie ( w.Center.X - w.Radius, w.Center.Y - w.Radius, size, size, w.startAngle, w.angleSweep );
				}
				
				// The highlight is based on fillColor lightened by 50; the path only shapes the
				// brush, and the glare itself is painted with FillPie over the outer slice.
				fillBrush = PaintElement.GetHilightBrush ( w.PE, drawPath, MiscFunctions.LightenColor ( w.fillColor, 50 ) );

				graphics.FillPie ( fillBrush, w.Center.X - w.Radius, w.Center.Y - w.Radius, size, size, w.startAngle, w.angleSweep );

				drawPath.Dispose ( );
				fillBrush.Dispose ( );
			}
		}

		/// <summary>
		/// Chooses a renderer: rich text goes to formatParser, a positive width and height go to
		/// DrawWithBounds, and anything else treats bounds.Location as an anchor point for
		/// DrawWithoutBounds.
		/// </summary>
		public void Draw ( Text t )
		{
			if ( IsRichText ( t.GetTextString ( ) ) )
				formatParser.PaintText ( graphics, t.GetTextString ( ), t.labelStyle != null ? t.labelStyle : new LabelStyle ( ), t.bounds );
			else if ( t.bounds.Width > 0 && t.bounds.Height > 0 )
				DrawWithBounds ( t );
			else
				DrawWithoutBounds ( t );
		}

		public void DrawWithoutBounds ( Text t )
		{
			// Draws one unwrapped line of text placed around the anchor loc and rotated about it.
			Point loc = t.bounds.Location;

			// A null labelStyle is replaced and stored on t, so later calls see the default.
			if ( t.labelStyle == null )
                t.labelStyle = new LabelStyle ( );

			bool flip	= t.labelStyle.Flip;
			int angle	= t.labelStyle.RotationAngle;

			// These orientation presets override Flip and RotationAngle; any other orientation
			// keeps the label style's own values.
			switch ( t.labelStyle.Orientation )
			{
				case TextOrientation.TopLeftFacingDown :
					flip = true;
					angle = -90;
					break;

				case TextOrientation.TopRightFacingUp :
					flip = false;
					angle = -90;
					break;

				case TextOrientation.VerticalLeftFacingDown :
					flip = false;
					angle = 0;
					break;
			}

			// NoWrap with a 10000-wide limit measures the text as a single line, trailing spaces
			// included.
			StringFormat style = new StringFormat ( StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap );
			SizeF size = graphics.MeasureString ( t.GetTextString ( ), t.labelStyle.Font, 10000, style );

			// The alignment enum value is used as an index, Near 0, Center 1, Far 2, giving a
			// factor of 1, 0 or -1; with x = loc.X + dx - width/2, Near starts the text at the
			// anchor, Center centers it, and Far ends it there. For a width of 60 with Far, dx is
			// -30 and x is loc.X - 60.
			int dx = (int)( size.Width * ( new int [] { 1, 0, -1 } [ (int)t.labelStyle.HorizontalAlign ] ) / 2.0f );
			int dy = (int)( size.Height * ( new int [] { 1, 0, -1 } [ (int)t.labelStyle.VerticalAlign ] ) / 2.0f );

			int x = (int)( loc.X + dx - size.Width / 2.0f );
			int y = (int)( loc.Y + dy - size.Height / 2.0f );

			// original center
			Matrix m = new Matrix ( );

			// Rotates about the anchor: move loc to the origin, rotate by -angle, move back, then
			// shift by the label's Dx and Dy; the negation turns a positive RotationAngle
			// counterclockwise on screen.
			m.Translate ( -loc.X, -loc.Y );
			m.Rotate ( -angle, MatrixOrder.Append );
			m.Translate ( loc.X, loc.Y, MatrixOrder.Append );
			m.Translate ( t.labelStyle.Dx, t.labelStyle.Dy, MatrixOrder.Append );

			// c is the text center before transformation; it and loc are both mapped so that a
			// flip pivots on the center as it is finally rendered.
			Point c = new Point ( (int)( x + size.Width / 2.0f ), (int)( y + size.Height / 2.0f ) );

			Point [] rq = new Point [ ] { c, loc };
			m.TransformPoints ( rq );

			// The flip adds a 180-degree turn about that transformed center, appended after the
			// rotation and offset, so the text stays in place but reads upside down.
			if ( flip == true )
			{
				// Flip the text 180 degrees from original location
				Matrix n = new Matrix ( );

				int mx = rq [ 0 ].X;
				int my = rq [ 0 ].Y;

				n.Translate ( -mx, -my, MatrixOrder.Append );
				n.Rotate ( 180, MatrixOrder.Append );
				n.Translate ( mx, my, MatrixOrder.Append );

				m.Multiply ( n, MatrixOrder.Append );
			}

			// The transform replaces any transform already on the Graphics, and the ResetTransform
			// at the end clears it to identity.
			graphics.Transform = m;

			Brush brush = new SolidBrush ( t.labelStyle.FontColor );
			// x and y are the top-left corner in untransformed coordinates; the matrix then moves
			// the glyphs.
			graphics.DrawString ( t.GetTextString ( ), t.labelStyle.Font, brush, x, y );
			brush.Dispose ( );

			graphics.ResetTransform ( );
		}

		/// <summary>
		/// Lays the text into t.bounds with its alignment, wrap and trimming, rotated about the
		/// top-left corner of the bounds.
		/// </summary>
		public void DrawWithBounds ( Text t )
		{
			Point loc = t.bounds.Location;

			if ( t.labelStyle == null )
				t.labelStyle = new LabelStyle ( );

			bool flip		= t.labelStyle.Flip;
			int angle		= t.labelStyle.RotationAngle;

			switch ( t.labelStyle.Orientation )
			{
				case TextOrientation.TopLeftFacingDown :
					flip = true;
					angle = -90;
					break;

				case TextOrientation.TopRightFacingUp :
					flip = false;
					angle = -90;
					break;

				case TextOrientation.VerticalLeftFacingDown :
					flip = false;
					angle = 0;
					break;
			}

			Rectangle bounds = t.bounds;

			int x1 = loc.X;
			int y1 = loc.Y;

			// original transformation code. Center rotation.
			Matrix m = new Matrix ( );

			// The pivot is loc, the top-left corner of the bounds, not its center.
			m.Translate ( -x1, -y1 );
			m.Rotate ( -angle, MatrixOrder.Append );
			m.Translate ( x1, y1, MatrixOrder.Append );
			m.Translate ( t.labelStyle.Dx, t.labelStyle.Dy, MatrixOrder.Append );

			// Center of the bounds, mapped through m to act as the pivot of the flip, so the
			// flipped text covers the same area.
			Point center = new Point ( x1 + ( bounds.Width / 2 ), y1 + ( bounds.Height / 2 ) );

			Point [] rq = new Point [ ] { center, loc };
			m.TransformPoints ( rq );

			if ( flip == true )
			{
				// Flip the text 180 degrees from original location
				Matrix n = new Matrix ( );

				int mx = rq [ 0 ].X;
				int my = rq [ 0 ].Y;

				n.Translate ( -mx, -my, MatrixOrder.Append );
				n.Rotate ( 180, MatrixOrder.Append );
				n.Translate ( mx, my, MatrixOrder.Append );

				m.Multiply ( n, MatrixOrder.Append );
			}

			graphics.Transform = m;

			StringFormat style = new StringFormat();
			StringFormatFlags flags = 0;

			// Without wrapping the text stays on one line; with wrapping, lines that overflow are
			// cut with an ellipsis.
			if ( t.labelStyle.WrapText == false ) 
				flags |= StringFormatFlags.NoWrap;

			else
			// only set the trimming if wrapping is enabled
				style.Trimming = StringTrimming.EllipsisCharacter;

			if ( t.labelStyle.ClipText == false ) 
				flags |= StringFormatFlags.NoClip;

			// HorizontalAlign and VerticalAlign are used directly as StringAlignment values.
			style.Alignment = t.labelStyle.HorizontalAlign;
			style.LineAlignment = t.labelStyle.VerticalAlign;

			style.FormatFlags = flags;

			// Best fit may replace labelStyle.Font with a resized font before the string is drawn.
			if ( t.labelStyle.FontSizeBestFit == true )
				ScaleFontBestFit ( t );

			// Set the clip region on the device context.
			Region r0 = graphics.Clip;

			// The previous clip, kept in r0 just above, is put back after drawing, so a clip set
			// by a GraphicsContext outlives this call.
			graphics.SetClip ( t.bounds );

			Brush brush = new SolidBrush ( t.labelStyle.FontColor );
			graphics.DrawString ( t.GetTextString ( ), t.labelStyle.Font, brush, t.bounds, style );
			brush.Dispose ( );

			// Set the clip region on the device context back to normal.
			graphics.Clip = r0;

			// Clears the rotation so that later primitives are drawn untransformed.
			graphics.ResetTransform ( );
		}

		private void ScaleFontBestFit ( Text t)
		{
			// Measures the text at its current size, then shrinks or grows the font in steps of
			// about 15 percent of the starting size, for at most 20 tries, and writes the chosen
			// font into the label style returned by GetLabelStyle; it runs only for non-empty
			// bounds and a starting size from 6 to 100.
			LabelStyle LabelStyle = t.GetLabelStyle();

			// Sanity, make sure we need to shrink this baby down.
			if ( t.bounds.Width > 0 && t.bounds.Height > 0 &&
				LabelStyle.Font.Size >= 6 && LabelStyle.Font.Size <= 100 )
			{
				SizeF textSize = graphics.MeasureString(t.GetTextString(), LabelStyle.Font);

				bool wrapCheck = true;
				int allowedWidth = t.bounds.Width;

				int textWidthWrap = allowedWidth;
				int textHeight = t.bounds.Height;

				// Lower width threshold when not wrapping: text narrower than 85 percent of the
				// width triggers growth; a width of 200 gives 170.
				int minSize = allowedWidth - (int)(allowedWidth * 0.15);
				int minWrappedWidth = minSize;

				float fontSize = LabelStyle.Font.Size;
				// The step is 15 percent of the starting size, rounded: 12pt gives 1.8, so 2, and
				// 6pt gives 0.9, so 1. The size guard therefore keeps the step at least 1.
				float adjustAmount = (float)Math.Round((double)(fontSize * 0.15f), 0);
				// Wrapped text must fill at least 60 percent of the available line capacity for
				// its size to be kept.
				double adjustVariable = 0.6;

				// auto adjust these settings if wrap style font display is desired.
				if ( LabelStyle.WrapText == true )
				{
					// grab the closest to the desired height without going over value for allowable wrapped width.
					int lineCount = (int)Math.Floor ( textHeight / textSize.Height );
					// Capacity is the width times the whole lines that fit in the height; a height
					// of 50 with a 16-pixel line gives 3 lines, so a width of 100 gives 300 and a
					// minimum of 180. If not even one line fits, the capacity is 0 and the text
					// always shrinks.
					textWidthWrap = allowedWidth * lineCount;

					minWrappedWidth = (int)(textWidthWrap * adjustVariable);

					// check to see if real size will work within the rules of the bounds and without Wrapping.
					if ( textSize.Width < textWidthWrap && textSize.Width > minWrappedWidth )
						wrapCheck = false;
				}

				// Too wide for the capacity: shrink step by step.
				if ( wrapCheck == true && textSize.Width > textWidthWrap )
				{
					// Start with the default size
					Font oldFont = LabelStyle.Font;
					// Each smaller candidate font keeps the family of the previous one.
					Font newFont = null;

					// Sanity loop, only does this 20 times.
					for ( int i = 0; i < 20; i++ )
					{
						// adjust the font to a smaller size
						fontSize -= adjustAmount;

						// We can't go any smaller than our minimum size, so use this.
						if ( fontSize < minFontSize )
							return;

						// dispose of the old, and set the new.
						if ( newFont != null )
						{
							newFont.Dispose();
							newFont = null;
						}

						newFont =  new System.Drawing.Font ( oldFont.FontFamily, fontSize );
						textSize = graphics.MeasureString(t.GetTextString(), newFont);

						// The candidate is stored on the label at every step, so if no size fits
						// within 20 steps the last size tried stays; stopping under minFontSize
						// keeps the previous step's size.
						LabelStyle.Font = newFont;
						oldFont = newFont;

						// Does the new size look like it will fit into the allowed space?
						if ( LabelStyle.WrapText == true )
						{
							// WRAP CHECK IF DISPLAY IS HORIZONTAL TO SHRINK TO FIT
							int lineCount = (int)Math.Floor ( textHeight / textSize.Height );
							// Inside the loop the capacity leaves a 10 percent margin of one line
							// width; a width of 100 with 3 lines gives 290.
							textWidthWrap = allowedWidth * lineCount - (int)(allowedWidth * 0.1);

							minWrappedWidth = (int)(textWidthWrap * adjustVariable);

							// only accept the sizes which will fit within the new limitations.
							if ( textSize.Width < textWidthWrap )
							{
								// The first shrunken size that fits the wrapped capacity is kept.
								return;
							}
						}
						else
						{
							// Only accept the ones within our new bounds
							if ( textSize.Width <= textWidthWrap && textSize.Height <= textHeight )
							{
								// Without wrapping, both the width and the height must fit.
								return;
							}
						}
					}

					// we can only reach here if we maxed out the resized ends and need to return.
					return;
				}
				else if ( wrapCheck == true && textSize.Width < minWrappedWidth )
				{
					// Start with the default size
					Font oldFont = LabelStyle.Font;
					// Much narrower than the threshold: grow step by step until the text fills the
					// space or the maximum size is passed.
					Font newFont = null;

					// Sanity loop, only does this 20 times.
					for ( int i = 0; i < 20; i++ )
					{
						// adjust the font to a larger size
						fontSize += adjustAmount;

						// We cant go any larger than our maximum size, so return.
						if ( fontSize > maxFontSize )
							return;

						// drop the previous candidate
						if ( newFont != null )
						{
							newFont = null;
						}

						newFont =  new System.Drawing.Font ( oldFont.FontFamily, fontSize );
						textSize = graphics.MeasureString(t.GetTextString(), newFont);

						// Only accept the sizes which will fit within the new limitations.
						if ( LabelStyle.WrapText == true )
						{
							int lineCount = (int)Math.Floor ( textHeight / textSize.Height );
							textWidthWrap = allowedWidth * lineCount - (int)(allowedWidth * 0.1);

							minWrappedWidth = (int)(textWidthWrap * adjustVariable);

							// only accept the sizes which will fit within the new limitations.
							if ( textSize.Width < textWidthWrap && textSize.Width > minWrappedWidth )
							{
								// In the growth branch a candidate is written to the label only
								// when it is accepted.
								LabelStyle.Font = newFont;
								return;
							}
						}
						else
						{
							// only accept the sizes which will fit within the new limitations.
							if ( textSize.Width < textWidthWrap && textSize.Height <= textHeight )
							{
								// Without wrapping the loop keeps going after a fit, so later
								// sizes that also fit overwrite this one and the largest fitting
								// size tried is kept.
								LabelStyle.Font = newFont;
							}
						}

						// The next step builds from this candidate's family.
						oldFont = newFont;
					}
				}
			}
		}

		/// <summary>
		/// Strokes a data line with an outer pen of drawColor, then an inner pen of fillColor one
		/// pixel narrower over it, which gives a two-tone line.
		/// </summary>
		public void Draw ( Polyline polyline )
		{
			// a polyline without a paint element is drawn one pixel wide
			int strokeWidth = polyline.PE != null ? polyline.PE.StrokeWidth : 1;

			// A width below 1 skips drawing the polyline entirely.
			if ( strokeWidth < 1 )
				return;

			if ( polyline.PE != null )
			{
				if ( polyline.PE.Stroke != Color.Transparent )
				{
					Color strokeColor = polyline.PE.Stroke;
					// FromArgb with a Color keeps its RGB and only replaces the alpha.
					polyline.drawColor = Color.FromArgb ( (int)polyline.PE.StrokeOpacity, strokeColor );
				}

				if ( polyline.PE.Fill != Color.Transparent )
				{
					Color fillColor = polyline.PE.Fill;
					polyline.fillColor = Color.FromArgb ( (int)polyline.PE.FillOpacity, fillColor );
				}
			}

			linePen = GetLinePen ( polyline.drawColor, strokeWidth, polyline.lineStyle );
			fillPen = GetLinePen ( polyline.fillColor, strokeWidth - 1, polyline.lineStyle );

			// With midpoint anchors, straight segments are drawn pair by pair; with a tension, a
			// 4-pixel circle marks each point except the last, and one curve passes through all of
			// them.
			if ( polyline.lineStyle.MidPointAnchors == true )
			{
				Point [] q = new Point [ polyline.points.Length ];

				// This branch reads every point without a null check; only the other branch skips
				// null entries.
				for ( int i = 0; i < polyline.points.Length - 1; i++ )
				{
					if ( polyline.splineTension == 0 )
					{
						if ( linePen != null )
						{
							graphics.DrawLine ( linePen, polyline.points [ i ].point, polyline.points [ i + 1 ].point );
						}

						if ( fillPen != null )
						{
							graphics.DrawLine ( fillPen, polyline.points [ i ].point, polyline.points [ i + 1 ].point );
						}
					}
					else
					{
						q [ i ] = polyline.points [ i ].point;
						// The circle is centered on the point, with a radius of 2.
						graphics.DrawEllipse ( linePen, q [ i ].X - 2, q [ i ].Y - 2, 4, 4 );
					}
				}

				if ( polyline.splineTension > 0 )
				{
					// The loop stops one point short, so the last curve point is filled in here.
					q [ polyline.points.Length - 1 ] = polyline.points [ polyline.points.Length - 1 ].point;

					drawPath = new System.Drawing.Drawing2D.GraphicsPath ( );

					drawPath.AddCurve ( q, polyline.splineTension );
					// The curve is stroked only with the inner fillPen.
					graphics.DrawPath ( fillPen, drawPath );
					drawPath.Dispose ( );
				}
			}
			else
			{
				// get the valid count
				int pCount = 0;

				// Null points are gaps that are dropped, so the line joins across them; [A, null,
				// B] becomes [A, B].
				for ( int i = 0; i < polyline.points.Length; i++ )
				{
					if ( polyline.points [ i ] != null )
					{
						pCount++;
					}
				}

				Point [] q = new Point [ pCount ];
				int j = 0;

				for ( int k = 0; k < polyline.points.Length; k++ )
				{
					if ( polyline.points [ k ] != null )
					{
						q [ j ] = polyline.points [ k ].point;
						j++;
					}
				}

				// Straight segments: the outer pen is drawn first and the inner pen on top of it.
				if ( polyline.splineTension == 0 )
				{
					if ( linePen != null )
					{
						graphics.DrawLines ( linePen, q );
					}

					if ( fillPen != null )
					{
						graphics.DrawLines ( fillPen, q );
					}
				}
				else
				{
					// need a minimum of 2 points to draw something
					if ( q.Length > 1 )
					{
						// Errors from building or stroking the curve are ignored so that one bad
						// series does not stop the rest of the chart; the path is disposed either
						// way.
						drawPath = null;

						try
						{
							drawPath = new System.Drawing.Drawing2D.GraphicsPath ( );

							drawPath.AddCurve ( q, polyline.splineTension );
							graphics.DrawPath ( fillPen, drawPath );
						}
						catch ( Exception )
						{
							/* Ignore */
						}
						finally
						{
							if ( drawPath != null )
							{
								drawPath.Dispose ( );
							}
						}
					}
				}
			}

			// Clean up
			if ( linePen != null )
				linePen.Dispose ( );

			if ( fillPen != null )
				fillPen.Dispose ( );
		}

		public void Draw ( Polygon poly )
		{
			// Uses the explicit Points as straight edges, or else builds a curve path from
			// DataPoints.
			Point [] points = poly.Points;

			// The path is created for every call and only filled from DataPoints; it is disposed
			// at the end.
			drawPath = new System.Drawing.Drawing2D.GraphicsPath ( );

			if ( points == null )
			{
				if ( poly.DataPoints == null )
					return;

				int len = poly.DataPoints.Length;

				// With a flat bottom, the last two DataPoints form the baseline: they are left out
				// of the curve and joined by the straight line below. Seven DataPoints give a
				// curve through the first five, then a line from the sixth to the seventh.
				if ( poly.flatBottom == true )
					len -= 2;

				points = new Point [ len ];

				for ( int i = 0; i < points.Length; i++ )
				{
					points [ i ] = poly.DataPoints [ i ].point;
				}

				drawPath.AddCurve ( points, poly.splineTension );
				drawPath.AddLine ( poly.DataPoints [ poly.DataPoints.Length - 2 ].point, poly.DataPoints [ poly.DataPoints.Length - 1 ].point );
			}

			if ( poly.PE != null )
			{
				bool FillSet = false;

				// A gradient or color fill PE with a transparent fill takes the polygon's
				// fillColor, with its alpha scaled by FillOpacity; alpha 255 with opacity 128
				// gives 128, and alpha 128 gives 64. The result is written back into PE.Fill.
				if ( poly.PE.ElementType == PaintElementType.Gradient ||
					poly.PE.ElementType == PaintElementType.ColorFill )
				{
					if ( poly.PE.Fill == Color.Transparent )
					{
						// Take the fill from the polygon's own fill color.
						byte phi = poly.PE.FillOpacity;
						poly.PE.Fill = Color.FromArgb ( (byte)( poly.fillColor.A / 255.0 * phi ), poly.fillColor.R, poly.fillColor.G, poly.fillColor.B );

						// Marks the fill as already scaled, so the opacity is not applied a second
						// time below.
						FillSet = true;

						// A color fill PE with no stroke copies the polygon's line color into
						// PE.Stroke.
						if ( poly.PE.ElementType == PaintElementType.ColorFill &&
							poly.PE.Stroke == Color.Transparent )
						{
							// Match the line color for now.
							poly.PE.Stroke = poly.drawColor;
						}
					}
				}

				if ( poly.PE.Stroke != Color.Transparent )
				{
					Color strokeColor = poly.PE.Stroke;
					poly.drawColor = Color.FromArgb ( (int)poly.PE.StrokeOpacity, strokeColor );
				}

				if ( poly.PE.Fill != Color.Transparent )
				{
					Color fillColor = poly.PE.Fill;

					if ( !FillSet )
						poly.fillColor = Color.FromArgb ( (int)poly.PE.FillOpacity, fillColor );
				}
			}

			// only stroke if we have something to stroke with.
			if ( poly.drawColor != Color.Transparent )
			{
				// A visible drawColor relies on PE being set, because the pen width comes from
				// PE.StrokeWidth.
				linePen = GetLinePen ( poly.drawColor, poly.PE.StrokeWidth, poly.lineStyle );

				// A zero tension strokes the straight polygon; any other value strokes the curve
				// path.
				if ( poly.splineTension == 0 )
					graphics.DrawPolygon ( linePen, points );
				else
					graphics.DrawPath ( linePen, drawPath );

				// Clean up
				linePen.Dispose ( );
			}

			// make the fill for the polygon from the fillColor
			if ( poly.fillColor != Color.Transparent )
			{
				// The PaintElement brush gets the size of the path's bounds, placed at the origin
				// rather than at the path's location.
				if ( poly.PE != null && poly.PE.Fill != Color.Transparent )
				{
					RectangleF gp = drawPath.GetBounds ( );

					fillBrush = PaintElement.GetBrush ( poly.PE, new Rectangle ( 0, 0, (int)gp.Width, (int)gp.Height ) );
				}
				else
				{
					fillBrush = new SolidBrush ( poly.fillColor );
				}

				// The winding fill mode paints self-overlapping parts of the polygon as filled.
				if ( poly.splineTension == 0 )
					graphics.FillPolygon ( fillBrush, points, FillMode.Winding );
				else
					graphics.FillPath ( fillBrush, drawPath );

				// Clean up
				fillBrush.Dispose ( );
			}

			drawPath.Dispose ( );
		}

		/// <summary>
		/// Draws the symbol icon centered on the symbol's point.
		/// </summary>
		/// <param name="sym"></param>
		public void Draw ( Symbol sym )
		{
			Color col;

			// The PE overrides the symbol colors only when both its fill and its stroke are
			// visible; otherwise the existing colors stay.
			if ( sym.PE != null && sym.PE.Fill != Color.Transparent && sym.PE.Stroke != Color.Transparent )
			{
				col = sym.PE.Fill;
				sym.fillColor = Color.FromArgb ( (int)sym.PE.FillOpacity, col );

				col = sym.PE.Stroke;
				sym.drawColor = Color.FromArgb ( (int)sym.PE.StrokeOpacity, col );
			}

			// The icon bitmap is built in the chosen colors and disposed right after it is drawn.
			Bitmap b = GetSymbolIconBitmap ( sym.icon, sym.iconSize, sym.drawColor, sym.fillColor );

			DrawBitmap ( graphics, b, sym.point );

			// Clean up
			b.Dispose ( );
		}

		private void DrawBitmap ( Graphics g, Bitmap bitmap, Point centerPoint )
		{
			// Draw the node on the screen
			if ( bitmap != null )
			{
				// Pixels of Symbol.MaskColor are keyed out, so only the icon shape shows.
				ImageAttributes ia = new ImageAttributes ( );
				ia.SetColorKey ( Symbol.MaskColor, Symbol.MaskColor );

				// The offset is half the width and is used for both axes; a 9-pixel bitmap at (50,
				// 50) lands at (46, 46, 9, 9).
				int offset = bitmap.Width / 2;
				Rectangle r = new Rectangle ( centerPoint.X - offset, centerPoint.Y - offset, bitmap.Width, bitmap.Height );
				g.DrawImage ( bitmap, r, 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, ia );
			}
		}

		/// <summary>
		/// Draws every point of the set as an icon, a character or a small dot.
		/// </summary>
		/// <param name="PointSet"></param>
		public void Draw ( PointSet PointSet )
		{
			Bitmap b	= null;

			// The icon bitmap is built once and reused for every point in the set.
			if ( PointSet.icon != SymbolIcon.None )
				b = GetSymbolIconBitmap ( PointSet.icon, PointSet.iconSize, PointSet.drawColor, PointSet.fillColor );

			int i;

			// An icon wins, then a character with a font, then a plain dot; null points are
			// skipped in every case.
			if ( b != null )
			{
				for ( i = 0; i < PointSet.points.GetLength ( 0 ); i++ )
				{
					if ( PointSet.points [ i ] != null )
						DrawBitmap ( graphics, b, PointSet.points [ i ].point );
				}
			}

			else if ( PointSet.character.ToString ( ).Length > 0 && PointSet.font != null )
			{
				SolidBrush brush = new SolidBrush ( PointSet.drawColor );
				string s = PointSet.character.ToString ( );
				SizeF size = graphics.MeasureString ( s, PointSet.font );
				// Half the measured size is subtracted so that each character is centered on its
				// point.
				size.Height /= 2;
				size.Width /= 2;

				for ( i = 0; i < PointSet.points.GetLength ( 0 ); i++ )
				{
					if ( PointSet.points [ i ] != null )
						graphics.DrawString ( s, PointSet.font, brush, PointSet.points [ i ].point.X - size.Width, PointSet.points [ i ].point.Y - size.Height );
				}

				// Don't forget to clean up
				brush.Dispose ( );
			}

			else
			{
				// Paint the point using the default color
				SolidBrush b1 = new SolidBrush ( Color.Black );

				// Fallback: a 3 by 3 black dot whose top-left corner sits on the point.
				for ( i = 0; i < PointSet.points.GetLength ( 0 ); i++ )
				{
					if ( PointSet.points [ i ] != null )
						graphics.FillEllipse ( b1, PointSet.points [ i ].point.X, PointSet.points [ i ].point.Y, 3, 3 );
				}

				// Clean up
				b1.Dispose ( );
			}
		}

		public void Draw ( Line l )
		{
			// This local pen hides the linePen field inside this method.
			Pen linePen = null;

			// protect against brush clipping issues with Windows GDI+
			if ( l.lineStyle.EndStyle == LineCapStyle.DiamondAnchor ||
				l.lineStyle.EndStyle == LineCapStyle.Flat ||
				l.lineStyle.EndStyle == LineCapStyle.RoundAnchor ||
				l.lineStyle.EndStyle == LineCapStyle.Square ||
				l.lineStyle.EndStyle == LineCapStyle.SquareAnchor ||
				l.lineStyle.EndStyle == LineCapStyle.Triangle )
			{
				// For these end caps, a horizontal line loses the stroke width at p2 and a
				// vertical line gains it in Y; a width of 3 moves p2 from x 100 to x 97. The
				// change is made on l itself.
				if ( l.PE != null && l.p1.Y == l.p2.Y )
				{
					l.p2.X -= l.PE.StrokeWidth;
				}

				if ( l.PE != null && l.p1.X == l.p2.X )
				{
					l.p2.Y += l.PE.StrokeWidth;
				}
			}

			if ( l.PE != null )
			{
				if ( l.PE.Stroke != Color.Transparent )
				{
					Color strokeColor = l.PE.Stroke;
					l.drawColor = Color.FromArgb ( (int)l.PE.StrokeOpacity, strokeColor );
				}

				if ( l.PE.Fill != Color.Transparent )
				{
					Color fillColor = l.PE.Fill;
					l.fillColor = Color.FromArgb ( (int)l.PE.FillOpacity, fillColor );
				}
			}

			if ( l.drawColor != Color.Transparent )
			{
				// Without a PE the line is drawn one pixel wide.
				linePen = GetLinePen ( l.drawColor, l.PE != null ? l.PE.StrokeWidth : 1, l.lineStyle );

				try
				{
					// A failed draw is ignored so that painting continues.
					graphics.DrawLine ( linePen, l.p1, l.p2 );
				}
				catch ( System.Exception )
				{
					// Log
				}

				linePen.Dispose ( );
			}

			if ( l.fillColor != Color.Transparent )
			{
				// The inner line of fillColor is one pixel narrower and is drawn only if that
				// leaves a positive width: a stroke of 3 gives an inner line of 2, and a stroke of
				// 1 gives none.
				int sw = ( l.PE != null ? l.PE.StrokeWidth : 1 ) - 1;
				if ( sw > 0 )
				{
					linePen = GetLinePen ( l.fillColor, sw, l.lineStyle );
					graphics.DrawLine ( linePen, l.p1.X, l.p1.Y, l.p2.X, l.p2.Y );

					linePen.Dispose ( );
				}
			}
		}

		public void Draw ( ChartImage chartImage )
		{
			Image img = chartImage.image;

			// Wallpaper tiles the image using the PE wrap mode, or Tile without a PE; Zoom
			// stretches the whole image into the bounds; Center draws it at its natural size,
			// centered. Any other fit style draws nothing.
			switch ( chartImage.FitStyle )
			{
				case ImageFitStyle.Wallpaper :
					WrapMode mode = WrapMode.Tile;

					if ( chartImage.PE != null )
						mode = chartImage.PE.ImageWrapMode;

					TextureBrush tb = new TextureBrush ( img, mode );

					graphics.FillRectangle ( tb, chartImage.bounds );

					tb.Dispose ( );

					break;

				case ImageFitStyle.Zoom :
					graphics.DrawImage ( chartImage.image, chartImage.bounds, 0, 0, chartImage.image.Width, chartImage.image.Height, GraphicsUnit.Pixel );

					break;

				case ImageFitStyle.Center :
					// A 200-wide bounds at x 0 with a 50-wide image gives dx = 100 - 25 = 75.
					int dx = chartImage.bounds.Left + chartImage.bounds.Width / 2 - chartImage.image.Width / 2;
					int dy = chartImage.bounds.Top + chartImage.bounds.Height / 2 - chartImage.image.Height / 2;

					graphics.DrawImage ( chartImage.image, new Rectangle ( dx, dy, chartImage.image.Width, chartImage.image.Height ), 0, 0, chartImage.image.Width, chartImage.image.Height, GraphicsUnit.Pixel );

					break;
			}
		}

		public void Draw ( GraphicsContext gc )
		{
			// reset the clip the requesting context specified
			if ( gc.GetResetClip ( ) == true )
			{
				// The reset comes first, so the clip set just below replaces it instead of
				// combining with the old one.
				graphics.ResetClip ( );
				this.useClip = false;
			}

			// Apply clipping if specified
			if ( gc.ClipPath != null )
				graphics.SetClip ( gc.ClipPath );
			else
			{
				Rectangle r = gc.GetClipBounds ( );
				// Empty clip bounds are ignored and keep the current clip.
				if ( r.Width > 0 && r.Height > 0 )
				{
					graphics.SetClip ( r );
					clipRect = r;
					this.useClip = true;
				}
			}

			// Apply quality settings
			if ( gc.ApplyRenderingMode ( ) == true )
				graphics.SmoothingMode = gc.GetRenderingMode ( );
		}

		/// <summary>
		/// Here p1 is the top-left corner and p2 holds the width and height, as every call below
		/// passes them.
		/// </summary>
		public void Draw ( Ellipse e )
		{
			if ( e.PE != null )
			{
				/* check for stroke on alpha */
				if ( e.PE.Stroke != Color.Transparent )
				{
					Color strokeColor = e.PE.Stroke;
					// A visible PE stroke sets drawColor, with StrokeOpacity as alpha.
					e.drawColor = Color.FromArgb ( (int)e.PE.StrokeOpacity, strokeColor );
				}

				if ( e.PE.Fill != Color.Transparent )
				{
					Color fillColor = e.PE.Fill;
					e.fillColor = Color.FromArgb ( (int)e.PE.FillOpacity, fillColor );
				}
			}

			if ( e.drawColor != Color.Transparent )
			{
				// A visible drawColor relies on PE being set, since the pen width comes from it.
				linePen = GetLinePen ( e.drawColor, e.PE.StrokeWidth, e.lineStyle );
				try
				{
					// The outline is inset by one pixel on each side: x+1, y+1, width-2, height-2.
					graphics.DrawEllipse ( linePen, e.p1.X + 1, e.p1.Y + 1, e.p2.X - 2, e.p2.Y - 2 );
				}
				catch ( System.Exception )
				{
					// log
				}
				finally
				{
					// Clean up
					linePen.Dispose ( );
				}
			}

			if ( e.PE != null )
			{
				// A transparent PE fill takes the ellipse's fillColor, written into PE.
				if ( e.PE.Fill == Color.Transparent )
					e.PE.Fill = e.fillColor;

				if ( e.PE.FillGradientStyle != GradientStyle.PieGlare )
				{
					// Image fills are clipped to the ellipse path, painted by fit style, and the
					// clip is restored; the method then returns without a gradient fill.
					if ( e.PE.ElementType == PaintElementType.Image &&
						e.PE.FillImage != null )
					{
						drawPath = new GraphicsPath ( );
						drawPath.AddEllipse ( e.p1.X, e.p1.Y, e.p2.X, e.p2.Y );

						Region r0 = graphics.Clip;

						graphics.SetClip ( drawPath, CombineMode.Replace );

						switch ( e.PE.ImageFitStyle )
						{
							case ImageFitStyle.Wallpaper :
								fillBrush = PaintElement.GetBrush ( e.PE, drawPath );
								graphics.FillPath ( fillBrush, drawPath );

								break;

							case ImageFitStyle.Center :
								// Centers the image inside the ellipse's box at its natural size.
								graphics.DrawImage ( e.PE.FillImage, e.p1.X + ( e.p2.X - e.PE.FillImage.Width ) / 2, e.p1.Y + ( e.p2.Y - e.PE.FillImage.Height ) / 2, e.PE.FillImage.Width, e.PE.FillImage.Height );

								break;

							case ImageFitStyle.Zoom :
								GraphicsUnit unit = GraphicsUnit.Pixel;

								graphics.DrawImage ( e.PE.FillImage, new Rectangle ( e.p1, new Size ( e.p2.X, e.p2.Y ) ), e.PE.FillImage.GetBounds ( ref unit ), GraphicsUnit.Pixel );

								break;
						}

						graphics.Clip = r0;

						return;
					}

					// Fill the rectangle
					fillBrush = PaintElement.GetBrush ( e.PE, new Rectangle ( e.p1.X, e.p1.Y, e.p2.X, e.p2.Y ) );

					try
					{
						graphics.FillEllipse ( fillBrush, e.p1.X, e.p1.Y, e.p2.X, e.p2.Y );
					}
					catch ( System.ArgumentException )
					{
						// Log
					}
					finally
					{
						// Clean up
						fillBrush.Dispose ( );
					}
				}
				else
				{
					// The glare is a highlight brush built from fillColor lightened by 50.
					drawPath = new GraphicsPath ( );

					try
					{
						drawPath.AddEllipse ( e.p1.X, e.p1.Y, e.p2.X, e.p2.Y );
						fillBrush = PaintElement.GetHilightBrush ( e.PE, drawPath, MiscFunctions.LightenColor ( e.fillColor, 50 ) );

						graphics.FillEllipse ( fillBrush, e.p1.X, e.p1.Y, e.p2.X, e.p2.Y );
					}
					catch ( System.ArgumentException )
					{
						// Log
					}
					finally
					{
						// Clean up
						fillBrush.Dispose ( );
						drawPath.Dispose ( );
					}
				}
			}
			else if ( e.fillColor != Color.Transparent )
			{
				// Fill the rectangle
				fillBrush = new SolidBrush ( e.fillColor );

				try
				{
					graphics.FillEllipse ( fillBrush, e.p1.X, e.p1.Y, e.p2.X, e.p2.Y );
				}
				catch ( System.ArgumentException )
				{
					// Log
				}
				finally
				{
					// Clean up
					fillBrush.Dispose ( );
				}
			}
		}

		public void Draw ( Box b, int roundness )
		{
			// Draws a rounded rectangle with corner arcs of radius roundness; Draw(Box) calls it
			// when the radius is large enough.
			Rectangle r = new Rectangle ( b.rect.X, b.rect.Y, b.rect.Width, b.rect.Height );

			// cap the roundness so the rect fill doesn;t render into this mode incorrectly.
			roundness = Math.Min ( Math.Min ( r.Width, r.Height ) / 3, roundness );

			Rectangle inside = new Rectangle ( r.X, r.Y, r.Width, r.Height );
			inside.Inflate ( -roundness, -roundness );

			// produced the path which creates the round box
			drawPath = new GraphicsPath ( );

			// Each corner arc uses a square twice the radius; for r (0,0,90,60) and radius 20, rq1
			// is (0,0,40,40), rq2 (50,0,40,40), rq3 (50,20,40,40) and rq4 (0,20,40,40).
			Rectangle rq1 = new Rectangle ( r.X, r.Y, 2 * ( inside.X - r.X ), 2 * ( inside.Y - r.Y ) );
			Rectangle rq2 = new Rectangle ( inside.Right - ( r.Right - inside.Right ), r.Y, 2 * ( r.Right - inside.Right ), 2 * ( inside.Y - r.Y ) );
			Rectangle rq3 = new Rectangle ( inside.Right - ( r.Right - inside.Right ), inside.Bottom - ( r.Bottom - inside.Bottom ), 2 * ( r.Right - inside.Right ), 2 * ( r.Bottom - inside.Bottom ) );
			Rectangle rq4 = new Rectangle ( r.X, inside.Bottom - ( r.Bottom - inside.Bottom ), 2 * ( inside.X - r.X ), 2 * ( r.Bottom - inside.Bottom ) );

			// Arcs
			drawPath.AddArc ( rq1, 180, 90 );
			// Each straight edge joins the end of one arc to the start of the next; here the top
			// edge runs from (20,0) to (70,0).
			drawPath.AddLine ( rq1.X + rq1.Width / 2, rq1.Y, rq2.X + rq2.Width / 2, rq2.Y );

			drawPath.AddArc ( rq2, 270, 90 );
			drawPath.AddLine ( rq2.Right, rq2.Y + rq2.Height / 2, rq3.Right, rq3.Y + rq3.Width / 2 );

			drawPath.AddArc ( rq3, 0, 90 );
			drawPath.AddLine ( rq3.X + rq3.Width / 2, rq3.Bottom, rq4.X + rq4.Width / 2, rq4.Bottom );

			drawPath.AddArc ( rq4, 90, 90 );
			drawPath.AddLine ( rq4.X, rq4.Y + rq4.Height / 2, rq1.X, rq1.Y + rq1.Height / 2 );

			// Set the Brush
			if ( b.PE != null )
			{
				// A visible PE fill gets a PaintElement brush over the full rectangle; otherwise a
				// solid brush of fillColor is used.
				if ( b.PE.Fill != Color.Transparent )
				{
					Color fillColor = b.PE.Fill;
					b.fillColor = Color.FromArgb ( (int)b.PE.FillOpacity, fillColor );
					fillBrush = PaintElement.GetBrush ( b.PE, r );
				}
				else
				{
					fillBrush = new SolidBrush ( b.fillColor );
				}

				if ( b.PE.Stroke != Color.Transparent )
				{
					Color strokeColor = b.PE.Stroke;
					b.drawColor = Color.FromArgb ( (int)b.PE.StrokeOpacity, strokeColor );
				}
			}
			else
			{
				fillBrush = new SolidBrush ( b.fillColor );
			}

			// Draw
			if ( b.PE != null && b.PE.ElementType == PaintElementType.Image &&
				b.PE.FillImage != null )
			{
				// Image fills go through WIC386Fix, which clips to the rounded path built above.
				WIC386Fix ( b );
			}
			else
			{
				graphics.FillPath ( fillBrush, drawPath );
			}

			// Clean up
			fillBrush.Dispose ( );

			// Apply the gradient
			if ( b.PE != null && b.PE.FillGradientStyle == GradientStyle.PieGlare )
			{
				// hilights for pie charts with no labels.
				int average = ( b.PE.Fill.R + b.PE.Fill.G + b.PE.Fill.B ) / 3;
				// Glare brightness is the average RGB of PE.Fill divided by 5 as integers; a fill
				// of (200,100,0) averages 100 and brightens by 20.
				double t = average / 5;
				Color col = MiscFunctions.BrightenColor ( b.fillColor, (int)t );

				fillBrush = PaintElement.GetHilightBrush ( b.PE, drawPath, col );
				graphics.FillPath ( fillBrush, drawPath );
				fillBrush.Dispose ( );
				// Cleared so the final cleanup below does not dispose it again.
				fillBrush = null;
			}

			// Paint the border if a color was specified
			if ( b.PE != null &&
				b.PE.StrokeWidth > 0 &&
				b.drawColor != Color.Transparent )
			{
				// The border is drawn last, on top of the fill and the glare.
				linePen = GetLinePen ( b.drawColor, b.PE.StrokeWidth, b.lineStyle );

				graphics.DrawPath ( linePen, drawPath );

				// Clean up
				linePen.Dispose ( );
			}

			// Clean up
			if ( drawPath != null )
				drawPath.Dispose ( );

			// Clean up, this could be null in the Image Use.
			if ( fillBrush != null )
				fillBrush.Dispose ( );

			if ( linePen != null )
				linePen.Dispose ( );
		}

		/// <summary>
		/// Paints the box's fill image inside the stored draw path.
		/// </summary>
		public void WIC386Fix( Box b )
		{
			// Save the clipping
			Region r0 = graphics.Clip;

			// Uses the drawPath set by the caller as the clip, so the image covers only the box
			// shape; the saved clip is restored afterwards.
			graphics.SetClip ( drawPath );

			switch ( b.PE.ImageFitStyle )
			{
				case ImageFitStyle.Wallpaper :
					fillBrush = PaintElement.GetBrush(b.PE, drawPath);
					graphics.FillPath ( fillBrush, drawPath );

					break;

				case ImageFitStyle.Center :
					// Centers the image at its natural size inside b.rect.
					graphics.DrawImage ( b.PE.FillImage, b.rect.X + ( b.rect.Width - b.PE.FillImage.Width ) / 2, b.rect.Y + ( b.rect.Height - b.PE.FillImage.Height ) / 2, b.PE.FillImage.Width, b.PE.FillImage.Height );

					break;

				case ImageFitStyle.Zoom :
					GraphicsUnit unit = GraphicsUnit.Pixel;
					// Stretches the whole image into b.rect.
					graphics.DrawImage ( b.PE.FillImage, b.rect, b.PE.FillImage.GetBounds ( ref unit ), GraphicsUnit.Pixel );

					break;
			}

			// Restore the clipping
			graphics.Clip = r0;
		}

		/// <summary>
		/// An area below 2 pixels skips drawing; any zero width or height, or a 1 by 1 box, draws
		/// nothing.
		/// </summary>
		public void Draw ( Box b )
		{
			// Dont' draw if we don't have any pixels to paint.
			if ( b.rect.Width * b.rect.Height < 2 )
				return;

			// Cleared so the dispose below refers only to this call's brush.
			fillBrush = null;

			Rectangle r = new Rectangle ( b.rect.X, b.rect.Y, b.rect.Width, b.rect.Height );

			if ( b.Roundness > 0 )
			{
				// The rounded path is used only when the capped radius is over 3; 30 by 12 with a
				// Roundness of 10 gives 4, so rounded, and 30 by 9 gives 3, so square.
				int	radius = Math.Min ( Math.Min ( r.Width, r.Height ) / 3, b.Roundness );

				if ( radius > 3 )
				{
					Draw ( b, b.Roundness );
					return;
				}
			}

			// Sanity check
			if ( this.useClip )
				r = Rectangle.Intersect ( r, clipRect );

			// By now r has been cut to clipRect if a context clip is active; a box (0,0,100,100)
			// with a clip of (50,0,200,200) becomes (50,0,50,100).
			if ( b.PE != null )
			{
				if ( b.PE.Fill != Color.Transparent )
				{
					Color fillColor = b.PE.Fill;
					b.fillColor = Color.FromArgb ( (int)b.PE.FillOpacity, fillColor );
					fillBrush = PaintElement.GetBrush ( b.PE, r );
				}
				else
				{
					fillBrush = new SolidBrush ( b.fillColor );
				}

				if ( b.PE.Stroke != Color.Transparent )
				{
					Color strokeColor = b.PE.Stroke;
					b.drawColor = Color.FromArgb ( (int)b.PE.StrokeOpacity, strokeColor );
				}
			}
			else
			{
				fillBrush = new SolidBrush ( b.fillColor );
			}

			try
			{
				if ( b.PE != null && b.PE.ElementType == PaintElementType.Image && b.PE.FillImage != null )
				{
					// Image fills need a path for WIC386Fix, so the rectangle is turned into one.
					drawPath = new GraphicsPath ( );
					drawPath.AddRectangle ( r );

					WIC386Fix ( b );
				}
				else
				{
					graphics.FillRectangle ( fillBrush, r );
				}
			}
			catch ( Exception )
			{
				// .NET likes to fail whenever it wants, so just ignore and continue painting.
			}

			// Clean up
			fillBrush.Dispose ( );

			// Check for and use skin presets for background brush, this is currently reduced to just filling a block
			// instead of using all of the complicated methodology of defining the nine cell blocks.
			if ( b.SE != null )
			{
				// Fill and Stretch add nothing more; Scale stretches the skin image into the
				// rectangle, leaving out its last source row and column. Any skin element ends the
				// call here, before the glare and the border.
				switch ( b.SE.Tile )
				{
					case SkinTile.Fill :
					case SkinTile.Stretch :
						break;

					case SkinTile.Scale :
						Rectangle d0 = b.rect;

						// Dont use the last pixel in the width or height because they represent a downward 1 pixel sampling in the skinner.
						graphics.DrawImage ( b.SE.Image, d0, 0, 0, b.SE.Image.Width - 1, b.SE.Image.Height - 1, GraphicsUnit.Pixel );
						break;
				}

				return;
			}

			if ( b.PE != null &&
				b.PE.FillGradientStyle == GradientStyle.PieGlare )
			{
				drawPath = new GraphicsPath ( );
				drawPath.AddRectangle ( r );

				// Same glare brightness as the rounded version: the average RGB of the fill
				// divided by 5.
				int average = ( b.PE.Fill.R + b.PE.Fill.G + b.PE.Fill.B ) / 3;
				double t = average / 5;
				Color col = MiscFunctions.BrightenColor ( b.fillColor, (int)t );

				fillBrush = PaintElement.GetHilightBrush ( b.PE, drawPath, col );
				graphics.FillRectangle ( fillBrush, r );
				fillBrush.Dispose ( );
				drawPath.Dispose ( );
			}

			// Paint the border if a color was specified
			if ( b.PE != null &&
				b.PE.StrokeWidth > 0 &&
				b.drawColor != Color.Transparent )
			{
				// The border follows the clipped rectangle r, not b.rect.
				linePen = GetLinePen ( b.drawColor, b.PE.StrokeWidth, b.lineStyle );

				try
				{
					graphics.DrawRectangle ( linePen, r );
				}
				catch ( System.Exception exception )
				{
					string errorMessage = exception.Message;
					// Log
				}

				// Clean up
				linePen.Dispose ( );
			}
		}

		public void Draw ( Arc a )
		{
			// Relies on PE being set for the arc's stroke and width.
			if ( a.PE.Stroke != Color.Transparent )
			{
				Color strokeColor = a.PE.Stroke;
				a.drawColor = Color.FromArgb ( (int)a.PE.StrokeOpacity, strokeColor );
			}

			linePen = GetLinePen ( a.drawColor, a.PE.StrokeWidth, a.lineStyle );

			// The start angle is negated, so it is measured counterclockwise; a radius of 30 at
			// (100,100) gives the box (70,70,60,60).
			graphics.DrawArc ( linePen, a.Center.X - a.Radius, a.Center.Y - a.Radius, a.Radius * 2, a.Radius * 2, -a.startAngle, a.angleSweep );

			linePen.Dispose ( );
		}

		/// <summary>
		/// Draws a path using a group of paint elements into a graphics object.
		/// </summary>
		/// <param name="PE"></param>
		/// <param name="gpath"></param>
		public void Draw ( PaintElement PE, GraphicsPath gpath )
		{
			if ( gpath != null )
			{
				// Without a PE the path is outlined with the stock black pen.
				if ( PE == null )
				{
					graphics.DrawPath ( System.Drawing.Pens.Black, gpath );

					return;
				}

				// Clean up
				SolidFillBrush = null;
				ImageBrush = null;
				HatchBrush = null;
				GradientBrush = null;
				StrokePen = null;
				ExtraBrush = null;

				// Create the pen
				StrokePen = new Pen ( Color.FromArgb ( (int)PE.StrokeOpacity, PE.Stroke ), PE.StrokeWidth );

				if ( SolidFillBrush != null )
				{
					graphics.FillPath ( SolidFillBrush, gpath );
					SolidFillBrush.Dispose ( );
				}

				if ( ImageBrush != null )
				{
					graphics.FillPath ( ImageBrush, gpath );
					ImageBrush.Dispose ( );
				}

				if ( HatchBrush != null )
				{
					graphics.FillPath ( HatchBrush, gpath );
					HatchBrush.Dispose ( );
				}

				if ( GradientBrush != null )
				{
					graphics.FillPath ( GradientBrush, gpath );
					GradientBrush.Dispose ( );
				}

				if ( ExtraBrush != null )
				{
					graphics.FillPath ( ExtraBrush, gpath );
					GradientBrush.Dispose ( );
				}

				if ( StrokePen != null )
				{
					// The outline is drawn last and its pen disposed.
					graphics.DrawPath ( StrokePen, gpath );
					StrokePen.Dispose ( );
				}
			}
		}
	}
}
