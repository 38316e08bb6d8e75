using Infragistics.UltraChart.Core;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Core.Layers;
using Infragistics.UltraChart.Shared.Styles;
using System.Drawing;

namespace Infragistics.UltraChart.Core.Primitives
{
	/// <summary>
	/// The Box class represents a rectangular volumetric marker spanned by two corner points.
	/// </summary>
	public class Box3D : PrimitiveShape
	{
		/// <summary>
		/// Opposite corners of the box; the constructors impose no order between them.
		/// </summary>
		public Vector3D p1;
		public Vector3D p2;
		
		// Use this boolean as a flag to tell the painters whether or not to do gravity
		// offset. This box was added for the gravity axis in polar chart.
		//
		public bool gravityBox = false;

		public Box3D(Vector3D p1,Vector3D p2,Color fillColor,Color drawColor)
		{
			this.p1 = p1;
			this.p2 = p2;

			this.fillColor = fillColor;
			this.drawColor = drawColor;
		}

		/// <summary>
		/// The outline uses the fill colour, so the edges blend into the fill.
		/// </summary>
		public Box3D(Vector3D p1,Vector3D p2,Color fillColor)
		{
			this.p1 = p1;
			this.p2 = p2;

			this.fillColor = fillColor;
			this.drawColor = fillColor;
		}
	}
}
