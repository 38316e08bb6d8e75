using Infragistics.UltraChart.Core.Util;
using System.Collections;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core.Primitives 
{
		/// <summary>
		/// Summary description for Polyline3D.
		/// </summary>
		public class Polyline3D : PrimitiveShape
		{
			/// <summary>
			/// Points used to create this Polyline
			/// </summary>
			public DataPoint3D[] points;
			/// <summary>
			/// Polyline Constructor
			/// </summary>
			/// <param name="points">points for the polyline</param>
			public Polyline3D(DataPoint3D[] points)
			{
				this.points	= points;
			}

			/// <summary>
			/// Polyline Constructor
			/// </summary>
			/// <param name="points">points for the polyline</param>
			/// <param name="style">styles to use for the polyline</param>
			public Polyline3D(DataPoint3D[] points, LineStyle style) : base(style)
			{
				this.points	= points;
			}
			/// <summary>
			/// Returns a list of the primitives that the renderer implementations should use in the outer loop for rendering it this primitive.
			/// </summary>
			/// <returns></returns>
			public override System.Collections.IList GetPrimitives() 
			{
				return this.points as IList;
			}
		}
	}
