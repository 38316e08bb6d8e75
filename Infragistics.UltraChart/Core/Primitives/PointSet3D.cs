using Infragistics.UltraChart.Core.Util;
using System.Collections;
using System.Drawing;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core.Primitives 
{
	/// <summary>
	/// Summary description for PointSet3D.
	/// </summary>
	public class PointSet3D : Symbol
	{

		/// <summary> 
		/// Default size of the icon.
		/// </summary>
		public const int IconSizeAuto = -1;

		/// <summary> 
		/// Points to use for the chart
		/// </summary>
		public DataPoint3D[] points;
		/// <summary> 
		/// Font to use when displaying data to the point
		/// </summary>
		public Font font;
		/// <summary> 
		/// Character to display at each point
		/// </summary>
		public char character;

		/// <summary>
		/// Specific constructor for a letter instead of a symbol
		/// </summary>
		/// <param name="points">points for the chart</param>
		/// <param name="font">font to draw with for each point</param>
		/// <param name="character">character to place at each location</param>
		public PointSet3D(DataPoint3D[] points, 
							Font	font, 
							char	character	)
		{
			// The points must be assigned before the hit test radius is computed, because that
			// step walks this array; a null array throws there.
			this.points		= points;
			this.font		= font;
			this.character	= character;

			this.ComputeHitTestRadius();
		}

		/// <summary> 
		/// Sets the radius (in pixels) of the points for hit testing purposes
		/// </summary>
		private void ComputeHitTestRadius()
		{
			int radius;
			if (this.icon == SymbolIcon.None)
			{
				// The radius is the larger of the character's rendered width and height, not half
				// of it; for example, 8 by 12 pixels gives 12.
				SizeF size = Platform.GetStringSizePixels(this.character.ToString(), this.font);
				radius = size.Width > size.Height ? (int)(size.Width) : (int)(size.Height);
			}
			else
				radius = ((int)this.iconSize) / 2;

			// Every point in the set gets the same radius; an empty array leaves nothing to set.
			foreach(DataPoint3D dp in this.points)
				dp.hitTestRadius = radius;
		}

		/// <summary>
		/// Standard constructor
		/// </summary>
		/// <param name="points">points for the chart</param>
		/// <param name="icon">symbol to use</param>
		/// <param name="iconSize">size of the symbol</param>
		public PointSet3D(DataPoint3D[] points, 
							SymbolIcon icon,
							SymbolIconSize iconSize)
							: base(icon, iconSize)
		{
			this.points		= points;

			this.ComputeHitTestRadius();
		}

		/// <summary>
		/// List of all interior primitives, used to be sharable by primitive renderers and the pfe
		/// </summary>
		/// <returns>List of all interior primitives</returns>
		public override IList GetPrimitives()
		{
			// Arrays implement IList, so this returns the points array itself, not a copy, or null
			// when no points were given.
			return this.points as IList;
		}
	}
}
