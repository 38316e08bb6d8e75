using System.Drawing;
using Infragistics.UltraChart.Core.Util;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core.Primitives 
{
		/// <summary>
		/// Summary description for Polygon3D.
		/// </summary>
		public class Polygon3D : PrimitiveShape
		{
			/// <summary>
			/// Points to use when rendering the polygon
			/// </summary>
			public DataPoint3D[] dataPoints = null;
			/// <summary>
			/// Vertices used to create the polygon
			/// </summary>
		public Vector3D[] points = null;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="points">Points to render</param>
			public Polygon3D(DataPoint3D[] points)
			{
				this.dataPoints = points;
			}
			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="points">Points to render</param>
			public Polygon3D(Vector3D[] points)
			{
				this.points = points;
			}

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="points">Points to render</param>
			/// <param name="style">Styles to use</param>
			public Polygon3D(DataPoint3D[] points, LineStyle style) : base(style)
			{
				this.dataPoints = points;
			}

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="points">Points to render</param>
			/// <param name="style">Styles to use</param>
		public Polygon3D(Vector3D[] points, LineStyle style) : base(style)
		{
			this.points = points;
		}
		/// <summary>
		/// Returns a list of the primitives that the renderer implementations should use in the outer loop for rendering it this primitive.
		/// </summary>
		/// <returns></returns>
		public override System.Collections.IList GetPrimitives() 
			{
				return this.dataPoints;
			}
				/// <summary>
		/// Polygon3D specific hittest
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public override bool HitTest(System.Drawing.Point point)
		{
			return false;
		}
	}
}
