/*
 * Converts data values into drawing positions. Each method takes a data range and a target (pixel
 * endpoints, a plane's corners, an angle range or two colors) and places one value within it. The
 * results come back as an integer Point, a PointF, a double, a float or a Color. The three Set
 * methods instead lay out grouped items from item counts, spacing and a total width.
 */
using System;
using System.Drawing;

namespace Infragistics.UltraChart.Core
{
    public interface IProvideMeasurements
    {
        
        
		Point DataToPointPlane(
			double DataHorzMin,	double DataHorzMax,
			double DataVertMin, double DataVertMax,
			Point leftTop, Point bottomRight,
			double d_h, double d_v);

		Point DataToPointVertical(
			double DataMin, double DataMax, Point p1, Point p2,
			double d_i);

		Point DataToPointHorizontal(
			double DataMin, double DataMax, Point p1, Point p2,
			double d_i);

        /// <summary>
        /// Returns a PointF, yet the plane's corners are still passed as integer Points.
        /// </summary>
        PointF DataToPointPlaneF(
            double DataHorzMin, double DataHorzMax,
            double DataVertMin, double DataVertMax,
            Point leftTop, Point bottomRight,
            double d_h, double d_v);

        PointF DataToPointVerticalF(
            double DataMin, double DataMax, PointF p1, PointF p2,
            double d_i);

        PointF DataToPointHorizontalF(
            double DataMin, double DataMax, PointF p1, PointF p2,
            double d_i);


        double DataToDouble(
            double DataMin, double DataMax, double p1, double p2,
            double d_i
            );


        Point angularToCartesian(
			Point center, double radius, double theta);
		Point angularToCartesianReverse(
			Point center, double radius, double theta);

		double DataToAngle(
			double DataMin, double DataMax,
			double thetaMin, double thetaMax, double d_i);

		/// <summary>
		/// SetDataItem and SetDataSet return an int for item_i, while SetDataItemWidth takes no
		/// index and returns one double width.
		/// </summary>
		int SetDataItem(int itemCount, int inSetCount,
			int interSeriesSpacing, int interBarSpacing,
			int totalWidth, int item_i);
		int SetDataSet(int itemCount, int inSetCount,
			int interSeriesSpacing, int interBarSpacing,
			int totalWidth, int item_i);
		double SetDataItemWidth(int itemCount, int inSetCount,
			int interSeriesSpacing, int interBarSpacing, int totalWidth);

		float DateDataDate(
			DateTime startDate, DateTime endDate,
			float totalWidth, DateTime d_i);

        /// <summary>
        /// Unlike the other methods, the range here is passed maximum first: DataMax comes before
        /// DataMin.
        /// </summary>
        Color Data2Color(Color startColor, Color endColor, double DataMax, double DataMin, double val);

	}
}
