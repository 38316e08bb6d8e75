/*
 * Holds a 3D point, icon shape, icon size and fill color for one symbol; fields default to a
 * square dot filled red, and the two-argument constructor places the symbol at the origin.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core.Primitives
{
	/// <summary>
    /// Primitive representing a symbol in 3d space.
    /// </summary>
	public class Symbol3D: Primitive
	{
				
		public Vector3D point;
		public SymbolIcon icon = SymbolIcon.Square; 		
		public SymbolIconSize iconSize = SymbolIconSize.Dot;		
		public Color fillColor = Color.Red;		

		public Symbol3D()
		{
		}

		public Symbol3D(Vector3D centerPoint, SymbolIcon icon,
			SymbolIconSize iconSize)
		{
      point = centerPoint;
      this.icon = icon;
      this.iconSize = iconSize;
		}

		public Symbol3D(SymbolIcon icon,
			SymbolIconSize iconSize)
		{
			point = new Vector3D(0.0F, 0.0F, 0.0F);
			this.icon = icon;
			this.iconSize = iconSize;
		}		
	}
}
