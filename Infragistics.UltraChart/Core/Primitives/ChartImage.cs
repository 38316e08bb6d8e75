/*
 * Holds an image, its target rectangle and a fit style; the constructor sets only image and
 * bounds, leaving FitStyle at its default value.
 */
namespace Infragistics.UltraChart.Core.Primitives
{
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
    using Infragistics.UltraChart.Shared.Styles;

    /// <summary>
    /// Primitive that draws a bitmap image.
    /// </summary>
    public class ChartImage : Primitive
	{
		public Image     image;
		public Rectangle bounds;
		public ImageFitStyle FitStyle;
		
		public ChartImage(Image image, Rectangle rect)
		{
			this.image = image;
			bounds = rect;	
		}

	}
}
