/*
 * Groups data points drawn with one shared symbol, either a font character or a built-in icon. On
 * construction it stamps each non-null point with a hit-test radius taken from that symbol.
 * GetPrimitives hands back the point array itself, not a copy.
 */
using System.Drawing;
using System.Collections;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Core.Util;
using Infragistics.UltraChart.Resources;


namespace Infragistics.UltraChart.Core.Primitives
{
	public class PointSet : Symbol
	{
		public const int IconSizeAuto=-1;
		public DataPoint[] points;
		public Font font;
		public char character;

		public PointSet (DataPoint[] points, Font font, char character)
		{
			this.points = points;
			this.font = font;
			this.character = character;
			ComputeHitTestRadius( );
		}

		public PointSet( DataPoint[] points, SymbolIcon icon, SymbolIconSize iconSize ) : base( icon, iconSize )
		{
			this.points = points;
			ComputeHitTestRadius( );
		}

		private void ComputeHitTestRadius( )
		{
			int radius;
			if ( this.icon == SymbolIcon.Custom )
			{
				// Use the single character to compute the radius.
				SizeF tmp = UltraChart.Core.Util.Platform.GetStringSizePixels( this.character.ToString( ), this.font );
				// Takes the larger side of the measured character, truncated; e.g. 9.6 by 14.2
				// pixels gives 14. The full size is used here, not half of it.
				radius = tmp.Width > tmp.Height ? (int)tmp.Width : (int)tmp.Height;
			}
			else
			{
				// Half the icon size's enum value, by integer division; e.g. 15 gives 7.
				radius = (int)this.iconSize / 2;
			}
				
			for ( int j = 0; j < this.points.Length; j++ )
				if(  points[j] != null )
					this.points[j].hitTestRadius = radius;
		}

		public override IList GetPrimitives()
		{
			return this.points;
		}
	}
}
