/*
 * Holds an array of polygons that is set and read as a whole. Each SetPolygons call also marks the
 * bounding box field as stale.
 */
using System.Drawing;
using Infragistics.UltraChart.Resources;

namespace Infragistics.UltraChart.Core.Primitives
{
	public class PolygonSet : PrimitiveShape
	{
		private Polygon[] polygons;
		private Rectangle boundingBox;
		private bool staleBoundingBox;

		public void SetPolygons(Polygon[] polyArray)
		{
			this.polygons=polyArray;
			this.staleBoundingBox=true;
		}

		public Polygon[] GetPolygons()
		{
			return polygons;
		}
	}
}
