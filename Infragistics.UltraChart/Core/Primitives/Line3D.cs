using System;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Core.Util;

namespace Infragistics.UltraChart.Core.Primitives 
{
	/// <summary>
	/// Summary description for Line3D.
	/// </summary>
	[Serializable()]
	public class Line3D : PrimitiveShape
	{
		/// <summary> 
		/// Starting point
		/// </summary>
		public Vector3D p1;
		/// <summary> 
		/// Ending point
		/// </summary>
		public Vector3D p2;

		/// <summary> 
		/// Constructor
		/// </summary>
		public Line3D()
		{
			p1 = new Vector3D(0, 0, 0);
			p2 = new Vector3D(0, 0, 0);
			lineStyle = new LineStyle();

		}
		/// <summary>
		/// Minimum Constructor
		/// </summary>
		/// <param name="p1">start vertix</param>
		/// <param name="p2">end vertix</param>
		public Line3D(Vector3D p1, Vector3D p2)
		{
			this.p1 = p1;
			this.p2 = p2;
			lineStyle = new LineStyle();

		}
		/// <summary>
		/// Standard compliment Constructor
		/// </summary>
		/// <param name="p1">start vertix</param>
		/// <param name="p2">end vertix</param>
		/// <param name="lineStyle">lineStyle of the Line</param>
		public Line3D(Vector3D p1, Vector3D p2, LineStyle lineStyle) : base(lineStyle)
		{
			this.p1 = p1;
			this.p2 = p2;
		}


	}
}
