/*
 * Measures text in pixels by making a 1x1 bitmap for each call, which gives a Graphics to ask GDI+
 * for the string size. Label sizes build on that measurement by rotating the text box around its
 * center and taking the bounding box of its four corners. The percentile helper measures each
 * string, sorts the widths and picks one by rank.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core.Util
{
	public class Platform
	{
		public Platform(){}

		public static SizeF GetStringSizePixels(String str, Font font)
		{
			Bitmap bmp = new Bitmap(1,1);
			System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp);

			SizeF stringSizePt = g.MeasureString(str, font);

			bmp.Dispose();
			g.Dispose();

			return stringSizePt; //how many pixels does str take?
		}

		public static SizeF GetLabelSizePixels(String str, LabelStyle style)
		{
			// An empty label measures as zero by zero without touching the font or the
			// orientation.
			if ( str == "" ) return SizeF.Empty;

			SizeF stringSize = GetStringSizePixels(str, style.Font);

			// Calculate new height & width if orientation is translated
			PointF[] p = new PointF[4]
						  {
							  new PointF(0,0),
							  new PointF(stringSize.Width, 0),
							  new PointF(0, stringSize.Height),
							  new PointF(stringSize.Width, stringSize.Height)
						  };
			Matrix m = new Matrix();

			PointF center=new PointF(stringSize.Width/2.0f,stringSize.Height/2.0f);

			switch(style.Orientation)
			{
				case TextOrientation.Custom:
					m.RotateAt((float)style.RotationAngle,center);
					break;
				case TextOrientation.VerticalRightFacing:
					m.RotateAt(-90f,center);
					break;
				case TextOrientation.VerticalLeftFacing:
					m.RotateAt(+90f,center);
					break;
				// Horizontal and any other orientation not listed return the unrotated size.
				default:
					return stringSize;
			}

			// E.g. an 80 by 20 box rotated 90 degrees spans 20 wide and 80 tall; at 45 degrees
			// both sides become about 70.7.
			m.TransformPoints(p);
			float minX = float.MaxValue;
			float maxX = float.MinValue;
			float minY = float.MaxValue;
			float maxY = float.MinValue;
			foreach (PointF pt in p)
			{
				minX = Math.Min(pt.X,minX);
				minY = Math.Min(pt.Y,minY);
				maxX = Math.Max(pt.X,maxX);
				maxY = Math.Max(pt.Y,maxY);
			}
			float width = maxX - minX;
			float height = maxY - minY;

			SizeF returnSize = new SizeF( width, height );

			return returnSize;
		}

		public static int GetStringArrayAverageSizePixels(String[] strings, Font font, int percentile)
		{
			if (strings.Length<=0) 
				return 0;

			// Compute the width of each string
			int[] stringWidths=new int[strings.Length];

			for (int i = 0; i < strings.Length; i++) 
			{
				// Widths are truncated to whole pixels before sorting.
				stringWidths[i]=(int)GetStringSizePixels(strings[i],font).Width;
			}

			// Sort them smallest to largest
			Array.Sort(stringWidths);

			// Find the percentile element
			if (percentile<0) percentile=0;
			else if (percentile>100) percentile=100;

			// The clamped percentile maps to a 1-based rank; e.g. 10 strings at 50 give rank 5,
			// the fifth smallest width, and 0 still picks the smallest.
			int index=(int)(strings.Length*(percentile*.01));
			if (index<=0) index=1;
			if (index>strings.Length) index=strings.Length;

			return stringWidths[index-1];
		}
	}
}
