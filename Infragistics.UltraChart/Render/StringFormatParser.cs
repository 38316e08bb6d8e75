using System;
using System.Collections;
using System.Drawing;
using System.Web;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Infragistics.UltraChart.Render
{
	/// <summary>
	/// String formatting parser.
	/// Implements support for HTML markups <c>&lt;font ...&gt;text&lt;/font&gt;</c>, <c>sup</c>, <c>sub</c>, <c>u</c>, <c>b</c>, etc.
	/// </summary>
	public class StringFormatParser
	{
        private Brush brush;
        private System.Drawing.Font font;
        

        public static Hashtable keywords;
        public static bool keywordsCreated = false;

		/// <summary>
		/// Draws the text.
		/// </summary>
		/// <param name="g">Graphics context.</param>
		/// <param name="s">Input string.</param>
		/// <param name="style">Text style.</param>
		/// <param name="layoutRectangle">Layout rectangle.</param>
		public void PaintText( Graphics g, string s, Shared.Styles.LabelStyle style, Rectangle layoutRectangle )
		{
            if( !keywordsCreated)
            {
                BoldText bt = new BoldText();
                ItalicText it = new ItalicText();
                SubscriptText sut = new SubscriptText();
                SuperscriptText spt = new SuperscriptText();
                UnderlineText unt = new UnderlineText();
                StrikeText strt = new StrikeText();
                FontText ft = new FontText();
                keywords = new Hashtable();

                keywords["<\\ *em\\ *>"] = keywords["<\\ *b\\ *>"] = keywords["<\\ *strong\\ *>"] = new object[]{ 1, bt };
                keywords["<\\ */\\ *em\\ *>"] = keywords["<\\ */\\ *b\\ *>"] = keywords["<\\ */\\ *strong\\ *>"] = new object[]{ -1, bt };

                keywords["<\\ *i\\ *>"] =  new object[]{ 1, it };
                keywords["<\\ */\\ *i\\ *>"] =  new object[]{ -1, it };

                keywords["<\\ *sub\\ *>"] = new object[]{ 1, sut };
                keywords["<\\ */\\ *sub\\ *>"] = new object[]{ -1, sut };

                keywords["<\\ *sup\\ *>"] = new object[]{ 1, spt };
                keywords["<\\ */\\ *sup\\ *>"] = new object[]{ -1, spt };

                keywords["<\\ *strike\\ *>"] = new object[]{ 1, strt };
                keywords["<\\ */\\ *strike\\ *>"] = new object[]{ -1, strt };

                keywords["<\\ *u\\ *>"] = new object[]{ 1, unt };
                keywords["<\\ */\\ *u\\ *>"] = new object[]{ -1, unt };

                keywords["<\\ *font(\\ *color\\ *=\\ *\"?\\ *.+?\\ *\"?)?\\ *>"] = new object[]{ 1, ft };
                keywords["<\\ */\\ *font\\ *>"] = new object[]{ -1, ft };

                keywordsCreated = true;
            }

			brush = new SolidBrush(style.FontColor);
			font = style.Font;
			

			if( brush == null )
			{
				brush = Brushes.Black;
			}			
			if( font == null )
			{
				font = new Font("Times New Roman",9);
			}
			
			Hashtable startHash = new Hashtable();
			Regex r = new Regex("<.+?>");
			MatchCollection mc = r.Matches(s);
			foreach( Match m in mc )
			{
				foreach( Capture c in m.Captures )
				{
					startHash[c.Index] = c;
				}
			}
			
			
			char[] chars = s.ToCharArray();
			
			
			
			ArrayList draws = new ArrayList();
			DrawInstruction d = new DrawInstruction();
			d.B = brush;
			d.F = font;
			string clean = "";
			int i;
			for(i =0; i < chars.Length;)
			{
			
				bool found = false;
				object[] matchObj = null;
				foreach( string mk in keywords.Keys )
				{
					if( startHash[i] != null )
					{
						if( found = ( Regex.Match( ((Capture)startHash[i]).Value, mk ).Success ) != false )
						{
							matchObj = (object[])keywords[mk];
							break;
						}
					}
				}
				if( startHash[i] != null && found != false )
				{
					
					
					string match = ((Capture)startHash[i]).Value;
					i += ((Capture)startHash[i]).Length;
					
					d.S = clean;
					clean = "";
					draws.Add(d);

					if( matchObj != null && matchObj.Length > 1 )
					{
						int add = (int)matchObj[0];
						IProcessMatch p = (IProcessMatch)matchObj[1];
						if( add > 0 )
						{
							d = p.Process( d, match );
						}
						else
						{
							d = p.ProcessReverse( d, match );
						}
					}
				}
				else
				{

					clean += chars[i];
                    i++;
				}
				
				
				
				if( i > chars.Length - 1 )
				{
					break;
				}
				
				
			}
			d.S = clean;
			draws.Add(d);

			float growingHeight = 0;
			float minY = float.MaxValue;
			float maxY = float.MinValue;
			float totalHeight = 0;
			float totalWidth = 0;
			
			int layoutSaveX = layoutRectangle.Left;
			int layoutSaveY = layoutRectangle.Top;

			growingHeight = 0;		
			// wraps, as plain text does, only within a layout width and with WrapText
			int maxWidth = style.WrapText && layoutRectangle.Width > 0 ? layoutRectangle.Width : int.MaxValue;
			float lineWidth = 0;
		
			ArrayList breakPoints = new ArrayList();
			breakPoints.Add( 0 );
			// pre- ceck for breaks, and calculate cells sizes
			for( d = null, i = 0; i < draws.Count; i++ )
			{
				d = (DrawInstruction)draws[i];
				SizeF sf = d.GetSize(g);

				growingHeight += d.Dy;
				float extH = growingHeight + ( d.Dy < 0 ? 0 : sf.Height );

				lineWidth += sf.Width;


				// we need some fancy break here.
				if( lineWidth > maxWidth )
				{
					float outOf = lineWidth - maxWidth;
					outOf = sf.Width - outOf;
					
					DrawInstruction dbreak = null;
					if( d.CanBreakAt( outOf, StringTrimming.Word ) )
					{
						dbreak = d.PleaseBreakAt( outOf, StringTrimming.Word, g );
						// a first word wider than the whole line is cut by characters
						if( dbreak != null && d.S.Length == 0 && lineWidth == sf.Width )
						{
							d.S = dbreak.S;
							dbreak = d.PleaseBreakAt( outOf, StringTrimming.Character, g );
						}
					}
					else if( d.CanBreakAt( outOf, StringTrimming.Character ) )
					{
						dbreak = d.PleaseBreakAt( outOf, StringTrimming.Character, g );
					}
					
					if( dbreak != null )
					{
						// insert new line
						if( i + 1 == draws.Count ) draws.Add( dbreak );
						else draws.Insert( i + 1, dbreak );
						
						breakPoints.Add( i + 1 );
						
						// the remainder is measured next, on the new line.
					}
					lineWidth = 0;
				}
			}
			

			int startDrawAt = 0;
			int endDrawAt = draws.Count;
			// compute line size
			for( int b = 0; b < breakPoints.Count; b++)
			{
				startDrawAt = (int)breakPoints[b];

				if( (b + 1) < breakPoints.Count )
				{
					endDrawAt = (int)breakPoints[b + 1];
				}
				else
				{
					endDrawAt = draws.Count;
				}

				float extH = 0;
				growingHeight = 0;
				// first, run thru and check for extremes.
				for( i = startDrawAt; i < endDrawAt; i++ )
				{
					d = (DrawInstruction)draws[i];
					SizeF sf = d.GetSize( g );
					totalWidth += sf.Width;

					growingHeight += d.Dy;
					extH = growingHeight + ( d.Dy < 0 ? 0 : sf.Height );

					if( extH > maxY )
					{
						maxY = extH;
					}
					if( extH < minY )
					{
						minY = extH;
					}
				}
				totalHeight += maxY - minY;
			}
			totalWidth = Math.Min( totalWidth, maxWidth );



			bool vert = false;

			switch( style.Orientation )
			{
				case Shared.Styles.TextOrientation.DownFacing:
					g.TranslateTransform
						(-layoutSaveX, -layoutSaveY, 
						System.Drawing.Drawing2D.MatrixOrder.Append);
					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					g.RotateTransform( -90, System.Drawing.Drawing2D.MatrixOrder.Append );
					g.TranslateTransform(layoutSaveX, layoutSaveY, 
						System.Drawing.Drawing2D.MatrixOrder.Append);

					break;
				case Shared.Styles.TextOrientation.UpFacing:
					g.TranslateTransform
						(-layoutSaveX, -layoutSaveY, 
						System.Drawing.Drawing2D.MatrixOrder.Append);
					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					g.RotateTransform( 90, System.Drawing.Drawing2D.MatrixOrder.Append );
					g.TranslateTransform(layoutSaveX, layoutSaveY, 
						System.Drawing.Drawing2D.MatrixOrder.Append);
					vert = true;

					break;
				case Shared.Styles.TextOrientation.UseRotationAngle:
					g.TranslateTransform
						(-layoutSaveX, -layoutSaveY, 
						System.Drawing.Drawing2D.MatrixOrder.Append);
					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					g.RotateTransform( -style.RotationAngle, System.Drawing.Drawing2D.MatrixOrder.Append );
					g.TranslateTransform(layoutSaveX, layoutSaveY, 
						System.Drawing.Drawing2D.MatrixOrder.Append);
					break;
			}
			layoutSaveY += (int)(totalHeight / 2);

			int ahs = (int)style.HorizontalAlign;
			if(vert)
			{
				ahs = 2 - ahs;
			}
			switch( ahs )
			{
				
				case (int)StringAlignment.Center:
					layoutSaveX -= (int)(totalWidth / 2);
					break;
				case (int)StringAlignment.Far:
					layoutSaveX -= (int)totalWidth;
					break;
				case (int)StringAlignment.Near:
					break;
			}
			switch( style.VerticalAlign )
			{
				case StringAlignment.Center:
					layoutSaveY -= (int)(totalHeight/2);
					break;
				case StringAlignment.Near:
					layoutSaveY -= (int)totalHeight;
					break;
				case StringAlignment.Far:
					break;
			}

			for( int b = 0; b < breakPoints.Count; b++)
			{
				startDrawAt = (int)breakPoints[b];

				if( (b + 1) < breakPoints.Count )
				{
					endDrawAt = (int)breakPoints[b + 1];
				}
				else
				{
					endDrawAt = draws.Count;
				}

				int drawBaseX = layoutSaveX;
				int drawBaseY = layoutSaveY + b * 30;
				// now paint everything.
				for( i = startDrawAt; i < endDrawAt; i++ )
				{
					d = (DrawInstruction)draws[i];

					drawBaseX += d.Dx;
					drawBaseY += d.Dy;

                    if(d.S!=null&&d.S.Length>0)
                    {
                        g.DrawString( d.S, d.F, d.B, drawBaseX, drawBaseY );
                        SizeF sf = d.GetSize( g );
                    
                        drawBaseX += ( (int)sf.Width );
                        
                    }
				}
			}
			g.ResetTransform();
		}
		
	}

	/// <summary>
	/// Implements text painting support for <![CDATA[ <font color="..."> ]]> format.
	/// </summary>
	public class FontText : IProcessMatch
	{
        private Brush b;
        
		/// <summary>
		/// Process forward (opening) tag.
		/// </summary>
		/// <param name="d">DrawInstruction.</param>
		/// <param name="match">HTML tag.</param>
		/// <returns></returns>
		public DrawInstruction Process( DrawInstruction d, string match )
		{
			string col = "black";
			Color c = Color.Black;
			if( Regex.Match( match, "color=\"?(.+?)\"?" ).Success )
			{
				col = Regex.Match( match, "color=\"?(\\w+)\"?" ).Groups[1].Value;
			}

			if( col.IndexOf("0x") == 0 )
			{
				col = col.Substring( 2 );
				int rgb;
				if( int.TryParse( col, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb ) )
				{
					c = Color.FromArgb( 255, Color.FromArgb( rgb ) );
				}
			}
			else
			{
				c = Color.FromName( col );
			}


			DrawInstruction di = (DrawInstruction)d.Clone();

			FontStyle fs = d.F.Style;

			// save new brush
			b = di.B;

			di.B = new SolidBrush( c );
			di.Dy = 0;
			

			return di;
		}

		/// <summary>
		/// Process backward (closing) tag.
		/// </summary>
		/// <param name="d">DrawInstruction.</param>
		/// <param name="match">HTML tag.</param>
		/// <returns></returns>
		public DrawInstruction ProcessReverse( DrawInstruction d, string match )
		{
			DrawInstruction di = (DrawInstruction)d.Clone();

			FontStyle fs = d.F.Style;
		
			// restore brush.

			if( b != null )
			{
				di.B = b;
			}
			di.Dy = 0;

			return di;
		}
	}

	/// <summary>
	/// Implements text painting support for <![CDATA[ <b> text </b> ]]> HTML markups.
	/// </summary>
	public class BoldText : IProcessMatch
	{
		/// <summary>
		/// Process forward (opening) tag.
		/// </summary>
		/// <param name="d">DrawInstruction.</param>
		/// <param name="match">HTML tag.</param>
		/// <returns></returns>
		public DrawInstruction Process( DrawInstruction d, string match ) { 
			DrawInstruction di = (DrawInstruction)d.Clone();

			FontStyle fs = d.F.Style;
		
			di.Dy = 0;
			di.F = new Font( d.F, fs | FontStyle.Bold );

			return di;
		}

		/// <summary>
		/// Process backward (closing) tag.
		/// </summary>
		/// <param name="d">DrawInstruction.</param>
		/// <param name="match">HTML tag.</param>
		/// <returns></returns>
		public DrawInstruction ProcessReverse( DrawInstruction d, string match )
		{
			DrawInstruction di = (DrawInstruction)d.Clone();

			FontStyle fs = d.F.Style;
		
			di.Dy = 0;
			di.F = new Font( d.F, fs & ( ~FontStyle.Bold ) );

			return di;
		}
	}

	/// <summary>
	/// Implements text painting support for <![CDATA[ <strike> text </strike> ]]> HTML markups.
	/// </summary>
	public class StrikeText : IProcessMatch
	{
		/// <summary>
		/// Process forward (opening) tag.
		/// </summary>
		/// <param name="d">DrawInstruction.</param>
		/// <param name="match">HTML tag.</param>
		/// <returns></returns>
		public DrawInstruction Process( DrawInstruction d, string match ) { 
			DrawInstruction di = (DrawInstruction)d.Clone();

			FontStyle fs = d.F.Style;
		
			di.Dy = 0;
			di.F = new Font( d.F, fs | FontStyle.Strikeout );

			return di;
		}

		/// <summary>
		/// Process backward (closing) tag.
		/// </summary>
		/// <param name="d">DrawInstruction.</param>
		/// <param name="match">HTML tag.</param>
		/// <returns></returns>
		public DrawInstruction ProcessReverse( DrawInstruction d, string match )
		{
			DrawInstruction di = (DrawInstruction)d.Clone();

			FontStyle fs = d.F.Style;
		
			di.Dy = 0;
			di.F = new Font( d.F, fs & ( ~FontStyle.Strikeout ) );

			return di;
		}
	}

	/// <summary>
	/// Implements text painting support for <![CDATA[ <u> text </u> ]]> HTML markups.
	/// </summary>
	public class UnderlineText : IProcessMatch
	{
		/// <summary>
		/// Process forward (opening) tag.
		/// </summary>
		/// <param name="d">DrawInstruction.</param>
		/// <param name="match">HTML tag.</param>
		/// <returns></returns>
		public DrawInstruction Process( DrawInstruction d, string match ) { 
			DrawInstruction di = (DrawInstruction)d.Clone();

			FontStyle fs = d.F.Style;
		
			di.Dy = 0;
			di.F = new Font( d.F, fs | FontStyle.Underline );

			return di;
		}

		/// <summary>
		/// Process backward (closing) tag.
		/// </summary>
		/// <param name="d">DrawInstruction.</param>
		/// <param name="match">HTML tag.</param>
		/// <returns></returns>
		public DrawInstruction ProcessReverse( DrawInstruction d, string match )
		{
			DrawInstruction di = (DrawInstruction)d.Clone();

			FontStyle fs = d.F.Style;
		
			di.Dy = 0;
			di.F = new Font( d.F, fs & ( ~FontStyle.Underline ) );

			return di;
		}
	}

	/// <summary>
	/// Implements text painting support for <![CDATA[ <i> text </i> ]]> HTML markups.
	/// </summary>
	public class ItalicText : IProcessMatch
	{
		/// <summary>
		/// Process forward (opening) tag.
		/// </summary>
		/// <param name="d">DrawInstruction.</param>
		/// <param name="match">HTML tag.</param>
		/// <returns></returns>
		public DrawInstruction Process( DrawInstruction d, string match ) { 
			DrawInstruction di = (DrawInstruction)d.Clone();

			FontStyle fs = d.F.Style;
		
			di.Dy = 0;
			di.F = new Font( d.F, fs | FontStyle.Italic );

			return di;
		}

		/// <summary>
		/// Process backward (closing) tag.
		/// </summary>
		/// <param name="d">DrawInstruction.</param>
		/// <param name="match">HTML tag.</param>
		/// <returns></returns>
		public DrawInstruction ProcessReverse( DrawInstruction d, string match )
		{
			DrawInstruction di = (DrawInstruction)d.Clone();

			FontStyle fs = d.F.Style;
		
			di.Dy = 0;
			di.F = new Font( d.F, fs & ( ~FontStyle.Italic ) );

			return di;
		}
	}


	/// <summary>
	/// Implements text painting support for <![CDATA[ <sub> text </sub> ]]> HTML markups.
	/// </summary>
	public class SubscriptText : IProcessMatch
	{
		/// <summary>
		/// Process forward (opening) tag.
		/// </summary>
		/// <param name="d">DrawInstruction.</param>
		/// <param name="match">HTML tag.</param>
		/// <returns></returns>
		public DrawInstruction Process( DrawInstruction d, string match ) { 
			DrawInstruction di = (DrawInstruction)d.Clone();

			
		
			di.Dy = 5;
			di.F = new Font( d.F.FontFamily, d.F.Size - 1, d.F.Style );

			return di;
		}

		/// <summary>
		/// Process backward (closing) tag.
		/// </summary>
		/// <param name="d">DrawInstruction.</param>
		/// <param name="match">HTML tag.</param>
		/// <returns></returns>
		public DrawInstruction ProcessReverse( DrawInstruction d, string match )
		{
			DrawInstruction di = (DrawInstruction)d.Clone();

		
			di.Dy =-5;
			di.F = new Font( d.F.FontFamily, d.F.Size + 1, d.F.Style );

			return di;
		}
	}

	/// <summary>
	/// Implements text painting support for <![CDATA[ <sup> text </sup> ]]> HTML markups.
	/// </summary>
	public class SuperscriptText : IProcessMatch
	{
		/// <summary>
		/// Process forward (opening) tag.
		/// </summary>
		/// <param name="d">DrawInstruction.</param>
		/// <param name="match">HTML tag.</param>
		/// <returns></returns>
		public DrawInstruction Process( DrawInstruction d, string match ) { 
			DrawInstruction di = (DrawInstruction)d.Clone();

		
			di.Dy = -5;
			di.F = new Font( d.F.FontFamily, d.F.Size - 1, d.F.Style );

			return di;
		}

		/// <summary>
		/// Process backward (closing) tag.
		/// </summary>
		/// <param name="d">DrawInstruction.</param>
		/// <param name="match">HTML tag.</param>
		/// <returns></returns>
		public DrawInstruction ProcessReverse( DrawInstruction d, string match )
		{
			DrawInstruction di = (DrawInstruction)d.Clone();

		
			di.Dy = 5;
			di.F = new Font( d.F.FontFamily, d.F.Size + 1, d.F.Style );

			return di;
		}
	}

	/// <summary>
	/// This improperly named class is in fact used to hold data about single string "character group".
	/// </summary>
	public class DrawInstruction : ICloneable
	{
		private Font _F;
		private Brush _B;
		private int _Dx;
		private int _Dy;
		private string _S;
		char[] cutChars = new char[]{' ','.',',',';',':','-'};

		/// <summary>
		/// Duplicate current instance.
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			DrawInstruction di = new DrawInstruction();
			di.F = F;
			di.B = B;
			di.Dx = Dx;
			di.Dy = Dy;
			di.S = S;
			return di;
		}

		/// <summary>
		/// Get or set Font.
		/// </summary>
		public Font F
		{
			get
			{
				return _F;
			}
			set
			{
				_F = value;
			}
		}

		/// <summary>
		/// Get ore set string.
		/// </summary>
		public string S
		{
			get
			{
				return _S;
			}
			set
			{
				_S = value;
			}
		}

		/// <summary>
		/// Get or set Brush.
		/// </summary>
		public Brush B
		{
			get
			{
				return _B;
			}
			set
			{
				_B = value;
			}
		}

		/// <summary>
		/// Get or set horizontal displacement.
		/// </summary>
		public int Dx
		{
			get
			{
				return _Dx;
			}
			set
			{
				_Dx = value;
			}
		}

		/// <summary>
		/// Get or set vertical displacement.
		/// </summary>
		public int Dy
		{
			get
			{
				return _Dy;
			}
			set
			{
				_Dy = value;
			}
		}

		/// <summary>
		/// Get size of the given string.
		/// </summary>
		/// <param name="g">Graphics context.</param>
		/// <returns></returns>
		public SizeF GetSize( Graphics g )
		{
			// with the trailing space, which separates this run from the next
			return g.MeasureString( S, F, int.MaxValue, new StringFormat( StringFormatFlags.MeasureTrailingSpaces ) );
		}

		/// <summary>
		/// Determine if it is possible to cut this string at a given position.
		/// </summary>
		/// <param name="at">Position to cut at.</param>
		/// <param name="trimType">Trim type by which string can be trimmed.</param>
		/// <returns></returns>
		public bool CanBreakAt( float at, StringTrimming trimType )
		{
			if( S == null )
			{
				return false;
			}
			if( S.Length < 2 )
			{
				return false;
			}
			if( S.IndexOf(" ") == -1 )
			{
				if( trimType == StringTrimming.Word || trimType == StringTrimming.EllipsisWord )
				{
					return false;
				}
			}
			if( at < 0 )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Perform string cut.
		/// </summary>
		/// <param name="at">Position to cut at.</param>
		/// <param name="trimType">Trim type by which string can be trimmed.</param>
		/// <param name="g">Graphics context.</param>
		/// <returns></returns>
		public DrawInstruction PleaseBreakAt( float at, StringTrimming trimType, Graphics g )
		{
			DrawInstruction rez = null;
			float currMeasure = 0;
			string acc = "";
			int currPos = 0;
			int lastCut = 0;
			switch( trimType )
			{
				case StringTrimming.Character:
				case StringTrimming.EllipsisCharacter:
					currPos = 0;
					foreach( char c in S.ToCharArray() )
					{
						if( currMeasure < at )
						{
							acc += c;
							currPos++;
							currMeasure = g.MeasureString( acc, F ).Width;
						}
						else
						{
							acc = S.Substring(0,currPos);
							rez = (DrawInstruction)this.Clone();
							rez.S = S.Substring(currPos);
							S = acc;
							break;
						}
					}
					break;
				case StringTrimming.Word:
				case StringTrimming.EllipsisWord:
					lastCut = 0;
					currPos = 0;
					foreach( char c in S.ToCharArray() )
					{
						for( int i = 0;i < cutChars.Length;i++ )
						{
							if( cutChars[i] == c )
							{
								lastCut = currPos;
								break;
							}
						}
						if( currMeasure < at )
						{
							currPos++;
							acc += c;
							currMeasure = g.MeasureString( acc, F ).Width;
						}
						else
						{
							acc = S.Substring(0,lastCut);
							rez = (DrawInstruction)this.Clone();
							rez.S = S.Substring(lastCut);
							S = acc;
							break;
						}
					}
					break;
				default:
					break;
			}
			return rez;
		}
	}

	/// <summary>
	/// Interface that has to be implemented by processing classes.
	/// </summary>
	public interface IProcessMatch
	{
		/// <summary>
		/// Process forward (opening) tag.
		/// </summary>
		/// <param name="d">DrawInstruction.</param>
		/// <param name="match">HTML tag.</param>
		/// <returns></returns>
		DrawInstruction Process( DrawInstruction d, string match );
		
		/// <summary>
		/// Process backward (closing) tag.
		/// </summary>
		/// <param name="d">DrawInstruction.</param>
		/// <param name="match">HTML tag.</param>
		/// <returns></returns>
		DrawInstruction ProcessReverse( DrawInstruction d, string match );
	}

	/// <summary>
	/// Kinds of drawing instructions.
	/// </summary>
	public enum InstructionSet
	{
		/// <summary>
		/// Draw 3D line.
		/// </summary>
		DeviceLine = 0,

		/// <summary>
		/// Draw 3D text.
		/// </summary>
		DeviceLabel = 1,

		/// <summary>
		/// Draw 3D sphere.
		/// </summary>
		DeviceSphere = 2,

		/// <summary>
		/// Fill 3D sphere.
		/// </summary>
		FillSphere = 3,

		/// <summary>
		/// Draw 3D polygon.
		/// </summary>
		DrawPolygon3D = 4,

		/// <summary>
		/// Fill 3D polygon.
		/// </summary>
		FillPolygon3D = 5,

		/// <summary>
		/// Draw 3D polyline.
		/// </summary>
		DrawPolyline = 6,

		/// <summary>
		/// Draw 3D pointset.
		/// </summary>
		DrawPointSet = 7,

		/// <summary>
		/// Draw 3D face.
		/// </summary>
		DrawFace3D = 8,

		/// <summary>
		/// Draw 3D vector.
		/// </summary>
		Vector3D = 9,

		/// <summary>
		/// Draw model.
		/// </summary>
		DrawOFF = 10,

		/// <summary>
		/// Draw 3D box.
		/// </summary>
		DrawGravityBox = 11,

		/// <summary>
		/// Update this device for the rest of the instruction sets.
		/// </summary>
		DeviceSetting = 12
	}

}
