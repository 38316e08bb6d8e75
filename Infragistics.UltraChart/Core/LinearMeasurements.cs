/*
 * Converts data values into pixel positions, lengths, angles, bar offsets and gradient colors by
 * straight-line interpolation between a data range and a target span. The plane methods build the
 * bottom-left corner of the plotting rectangle and hand it to the horizontal and vertical methods,
 * taking X from one and Y from the other. The bar layout methods share SetDataItemWidth, so one
 * unit width fixes every set and bar offset. No state is kept between calls.
 */
using System;
using System.Drawing;

namespace Infragistics.UltraChart.Core
{
	/// <summary>
	/// converts data values into positions, angles, widths and colors on a linear scale
	/// </summary>
	public class LinearMeasurements : IProvideMeasurements
	{
		/// <summary>
		/// X is measured rightward from the bottom-left corner and Y upward toward leftTop, so the
		/// data origin sits at the bottom-left of the rectangle.
		/// </summary>
		public Point DataToPointPlane( double DataHorzMin , double DataHorzMax , double DataVertMin , double DataVertMax , Point leftTop , Point bottomRight , double d_h , double d_v )
		{
			Point leftBottom = new Point( leftTop.X , bottomRight.Y );
			Point result = new Point();
			result.X = this.DataToPointHorizontal( DataHorzMin , DataHorzMax , leftBottom , bottomRight , d_h ).X;
			result.Y = this.DataToPointVertical( DataVertMin , DataVertMax , leftBottom , leftTop , d_v ).Y;
			return result;
		}

		public Point DataToPointVertical( double DataMin , double DataMax , Point p1 , Point p2 , double d_i )
		{
			Point result = new Point();
			result.X = p1.X;
			// Y is subtracted because p1 is the lower point: with p1.Y 200, p2.Y 100 and data
			// 0..10, a value of 5 gives 200 - 100*5/10 = 150. The cast truncates, and results are
			// not clamped to the span.
			result.Y = p1.Y - (int) ( Math.Abs( p2.Y - p1.Y ) * ( d_i - DataMin ) / Math.Abs( DataMax - DataMin ) );
			return result;
		}

		public Point DataToPointHorizontal( double DataMin , double DataMax , Point p1 , Point p2 , double d_i )
		{
			Point result = new Point();
			result.X = p1.X + (int) ( Math.Abs( p2.X - p1.X ) * ( d_i - DataMin ) / Math.Abs( DataMax - DataMin ) );
			result.Y = p1.Y;
			return result;
		}

		public PointF DataToPointPlaneF( double DataHorzMin , double DataHorzMax , double DataVertMin , double DataVertMax , Point leftTop , Point bottomRight , double d_h , double d_v )
		{
			PointF leftBottom = new PointF( leftTop.X , bottomRight.Y );
			PointF result = new PointF();
			result.X = this.DataToPointHorizontalF( DataHorzMin , DataHorzMax , leftBottom , bottomRight , d_h ).X;
			result.Y = this.DataToPointVerticalF( DataVertMin , DataVertMax , leftBottom , leftTop , d_v ).Y;
			return result;
		}

		public PointF DataToPointVerticalF( double DataMin , double DataMax , PointF p1 , PointF p2 , double d_i )
		{
			PointF result = new PointF();
			result.X = p1.X;
			result.Y = p1.Y - (float) ( Math.Abs( p2.Y - p1.Y ) * ( d_i - DataMin ) / Math.Abs( DataMax - DataMin ) );
			return result;
		}

		public PointF DataToPointHorizontalF( double DataMin , double DataMax , PointF p1 , PointF p2 , double d_i )
		{
			PointF result = new PointF();
			result.X = p1.X + (float) ( Math.Abs( p2.X - p1.X ) * ( d_i - DataMin ) / Math.Abs( DataMax - DataMin ) );
			result.Y = p1.Y;
			return result;
		}

		/// <summary>
		/// Returns a length, not a position; the absolute offset means data 0..10 over 0..100 maps
		/// both -3 and 3 to 30.
		/// </summary>
		public double DataToDouble( double DataMin , double DataMax , double p1 , double p2 , double d_i )
		{
			return Math.Abs( p2 - p1 ) * Math.Abs( d_i - DataMin ) / Math.Abs( DataMax - DataMin );
		}

		/// <summary>
		/// theta is in radians, as Math.Cos and Math.Sin take it; theta 0 with radius 10 around
		/// (50,50) gives (60,50).
		/// </summary>
		public Point angularToCartesian( Point center , double radius , double theta )
		{
			Point result = new Point();
			result.X = center.X + (int) ( radius * Math.Cos( theta ) );
			result.Y = center.Y + (int) ( radius * Math.Sin( theta ) );
			return result;
		}

		/// <summary>
		/// Sine and cosine are swapped, so theta 0 points along +Y: radius 10 around (50,50) gives
		/// (50,60).
		/// </summary>
		public Point angularToCartesianReverse( Point center , double radius , double theta )
		{
			Point result = new Point();
			result.X = center.X + (int) ( radius * Math.Sin( theta ) );
			result.Y = center.Y + (int) ( radius * Math.Cos( theta ) );
			return result;
		}

		public double DataToAngle( double DataMin , double DataMax , double thetaMin , double thetaMax , double d_i )
		{
			return ( thetaMax - thetaMin ) * d_i / ( DataMax - DataMin );
		}

		/// <summary>
		/// Bar start is its set's offset plus interBarSpacing item widths per earlier bar in the
		/// set. With 6 items, 2 per set, interSeriesSpacing 1, interBarSpacing 0 and width 120,
		/// item width is 15 and item 3 (set 1) starts at (1 + 0 + 3) * 15 = 60.
		/// </summary>
		public int SetDataItem( int itemCount , int inSetCount , int interSeriesSpacing , int interBarSpacing , int totalWidth , int item_i )
		{
			double itemWidth = this.SetDataItemWidth( itemCount , inSetCount , interSeriesSpacing , interBarSpacing , totalWidth );
			// Zero bars per set counts as one so the division and modulo cannot fail.
			if ( inSetCount == 0 )
			{
				inSetCount = 1;
			}
			int setIndex = item_i / inSetCount;
			double setOffset = ( interSeriesSpacing * setIndex + interBarSpacing * ( inSetCount - 1 ) * setIndex + item_i ) * itemWidth;
			int indexInSet = item_i % inSetCount;
			double barOffset = itemWidth * interBarSpacing * indexInSet;
			return (int) ( setOffset + barOffset );
		}

		/// <summary>
		/// Omits the per-bar term, so every bar of a set returns the set's start.
		/// </summary>
		public int SetDataSet( int itemCount , int inSetCount , int interSeriesSpacing , int interBarSpacing , int totalWidth , int item_i )
		{
			double itemWidth = this.SetDataItemWidth( itemCount , inSetCount , interSeriesSpacing , interBarSpacing , totalWidth );
			if ( inSetCount == 0 )
			{
				inSetCount = 1;
			}
			int setIndex = item_i / inSetCount;
			double setOffset = ( interSeriesSpacing * setIndex + interBarSpacing * ( inSetCount - 1 ) * setIndex + item_i ) * itemWidth;
			return (int) setOffset;
		}

		/// <summary>
		/// Counts spacing units across the width: interSeriesSpacing between adjacent sets,
		/// interBarSpacing between bars inside each set, plus one per item, then splits the width
		/// evenly over them.
		/// </summary>
		public double SetDataItemWidth( int itemCount , int inSetCount , int interSeriesSpacing , int interBarSpacing , int totalWidth )
		{
			if ( inSetCount == 0 )
			{
				inSetCount = 1;
			}
			// Integer division, so 7 items in sets of 2 count as 3 sets.
			double setCount = itemCount / inSetCount;
			double units = interSeriesSpacing * ( setCount - 1 ) + interBarSpacing * ( inSetCount - 1 ) * setCount + itemCount;
			if ( units == 0 )
			{
				units = 1;
			}
			return totalWidth / units;
		}

		/// <summary>
		/// Ticks place the date linearly: start 0, end 100 ticks, width 200 and a date at tick 25
		/// give 50; an empty span puts every date at 0.
		/// </summary>
		public float DateDataDate( DateTime startDate , DateTime endDate , float totalWidth , DateTime d_i )
		{
			long startTicks = startDate.Ticks;
			long span = endDate.Ticks - startTicks;
			if ( span == 0 )
			{
				return 0;
			}
			return ( d_i.Ticks - startTicks ) * totalWidth / span;
		}

		/// <summary>
		/// DataMax precedes DataMin in the parameters; alpha always comes from startColor.
		/// </summary>
		public Color Data2Color( Color startColor , Color endColor , double DataMax , double DataMin , double val )
		{
			if ( startColor.Equals( endColor ) || DataMax == DataMin )
			{
				return startColor;
			}
			int red = endColor.R - startColor.R;
			int green = endColor.G - startColor.G;
			int blue = endColor.B - startColor.B;
			int distance = (int) Math.Floor( Math.Sqrt( red * red + green * green + blue * blue ) );
			if ( distance == 0 )
			{
				return startColor;
			}
			// Black to red over 0..10 at value 5: distance 255, step int(127.5) = 127, red = 0 +
			// 127*255/255 = 127. Out-of-range values step past either end and the clamps hold each
			// channel to 0..255.
			int step = (int) ( distance * ( ( val - DataMin ) / ( DataMax - DataMin ) ) );
			int r = Math.Max( 0 , Math.Min( 255 , startColor.R + step * red / distance ) );
			int g = Math.Max( 0 , Math.Min( 255 , startColor.G + step * green / distance ) );
			int b = Math.Max( 0 , Math.Min( 255 , startColor.B + step * blue / distance ) );
			return Color.FromArgb( startColor.A , r , g , b );
		}
	}
}
