/*
 * Holds one polygon face as an index array with face and edge colors, edge width and a depth
 * value.
 */
using System.Drawing;

namespace Infragistics.UltraChart.Core.Primitives
{
	public class Face
	{
		public int[] index;
		public Color color;
		public Color edgeColor;
		public int edgeWidth;
		public float zdepth;

		/// <summary>
		/// Edge color falls back to the face color, and width defaults to one.
		/// </summary>
		public Face(int[] index,Color faceColor)
		{
			this.index = index;
			this.color = faceColor;
			this.edgeColor = faceColor;
			this.edgeWidth = 1;
		}
		
		public Face(int[] index,Color faceColor,Color edgeColor)
		{
			this.index = index;
			this.color = faceColor;
			this.edgeColor = edgeColor;
			this.edgeWidth = 1;
		}
		
		public Face(int[] index,Color faceColor,Color edgeColor,int edgeWidth)
		{
			this.index = index;
			this.color = faceColor;
			this.edgeColor = edgeColor;
			this.edgeWidth = edgeWidth;
		}
	}
}
