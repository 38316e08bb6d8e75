using System.Drawing;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core.Primitives 
{
		/// <summary>
		/// Summary description for Symbol.
		/// </summary>
		public class Symbol : Primitive
		{
		/// <summary> 
		/// Location of the symbol on a chart
		/// </summary>
		public Point point;
		/// <summary> 
		/// Symbol icon to use on a chart
		/// </summary>
		public SymbolIcon icon = SymbolIcon.None;
		/// <summary> 
		/// Size of the symbol to use on a chart
		/// </summary>
		public SymbolIconSize iconSize = SymbolIconSize.XX_Small;
		/// <summary> 
		/// Fill color of the symbol
		/// </summary>
		public Color fillColor = Color.Red;

		/// <summary>
		///Mask Color
		/// </summary>
		public static readonly Color MaskColor = Color.Transparent;

		/// <summary>
		/// Constructor
		/// </summary>
		public Symbol() 
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="centerPoint">center of the symbol</param>
		/// <param name="icon">symbol icon to use</param>
		/// <param name="iconSize">size of the symbol</param>
		public Symbol(SymbolIcon icon, SymbolIconSize iconSize) : this(Point.Empty, icon, iconSize)
		{
		}

		public Symbol(Point centerPoint, SymbolIcon icon, SymbolIconSize iconSize)
		{
			point = centerPoint;
			this.icon = icon;
			this.iconSize = iconSize;
		}
	}
}
