/*
 * A drawable line segment between two public points. Without a style the constructor gives it a
 * new default LineStyle; otherwise the given style goes to the base class.
 */
using System;
using System.Drawing;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources;


namespace Infragistics.UltraChart.Core.Primitives
{
	[Serializable()]
	public class Line : PrimitiveShape
	{
		public Point		p1;
		public Point		p2;

		public Line(Point p1, Point p2) : base()
		{
			this.p1 = p1;
			this.p2 = p2;
			this.lineStyle = new LineStyle( );
		}

		public Line(Point p1, Point p2, LineStyle lineStyle) : base(lineStyle)
		{
			this.p1 = p1;
			this.p2 = p2;
		}
	}
}
