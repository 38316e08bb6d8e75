/*
 * Maps points from a source rectangle to a destination rectangle. Each point is shifted to the
 * source origin, scaled on each axis by the size ratio, truncated to int and shifted to the
 * destination origin.
 */
using System.Drawing;

namespace Infragistics.UltraChart.Core.Util
{
	public class Transform
	{
		public static Point[] viewingTransform(Rectangle source,
			Rectangle destination,
			Point[] p1,
			bool    keepAspectRatio)
			{
				Point[] p2 = new Point[p1.Length];
				double  scale_dx = (double)destination.Width / (double)source.Width;
				double  scale_dy = (double)destination.Height / (double)source.Height;

				// Check whether we should keep the same aspect ratio
				// in the source, and the destination.
				if (keepAspectRatio) 
				{
					// Both axes end up with the smaller ratio; e.g. a 100x50 source into a 200x200
					// destination gives ratios of 2 and 4, so both become 2.
					if (scale_dx * source.Height > destination.Height) scale_dx = scale_dy;
					else if (scale_dy * source.Width > destination.Width) scale_dy = scale_dx;
				}

				for (int i = 0; i < p1.Length; i++)
				{
					p2[i].X  = p1[i].X - source.X;
					p2[i].Y  = p1[i].Y - source.Y;
					p2[i].X  = (int)(scale_dx * p2[i].X); 
					p2[i].Y  = (int)(scale_dy * p2[i].Y);
					p2[i].X  = p2[i].X + destination.X;
					p2[i].Y  = p2[i].Y + destination.Y;
				}

				return p2;
			}
	}
}
