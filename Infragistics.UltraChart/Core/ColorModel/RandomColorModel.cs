using System;
using System.Drawing;

namespace Infragistics.UltraChart.Core.ColorModel
{
	/// <summary>
	/// Implementation of IColorModel.  Colors are chosen randomly from particular
	/// color constraints.
	/// </summary>
	public class RandomColorModel : SimpleColorModel
	{//privates
		/// <summary>
		/// Number of colors the model will have available
		/// </summary>
		private static int MAX_RANDOM_COLORS = 255;

		private Random rnd = new Random();
		private Color []RNDcolorArray = new Color[MAX_RANDOM_COLORS];
		private bool linearColorPointsModel = false;
		 
		/// <summary>
		/// Constructor without param(Default).
		/// </summary>
		public RandomColorModel ()
			:base()
		{
		}

		/// <summary>
		/// Constructor with only alpha param, no color constraints.
		/// </summary>
		/// <param name="alpha">The alpha value for this IColorModel. Assigned to all colors</param>
		public RandomColorModel (byte alpha)
			:base()
		{
			alphaValue = alpha;
		}

		/// <summary>
		/// Initializes a RandomColorModel using 2 colors, creating a scale
		/// within which all random colors are derived.
		/// </summary>
		/// <param name="colorStart">Color scale starts at this color</param>
		/// <param name="colorEnd">Color scale end at this color</param>
		/// <param name="alpha">The alpha value for this IColorModel. Assigned to all colors</param>
		public RandomColorModel (Color colorStart, Color colorEnd, byte alpha)
			:base(colorStart, colorEnd, alpha)
		{
			linearColorPointsModel = true;
			colorDistance = (int) Math.Floor(Math.Sqrt((double) ((colorEnd.R - colorStart.R) * 
				(colorEnd.R - colorStart.R) + (colorEnd.G - colorStart.G) * (colorEnd.G - colorStart.G) +
				(colorEnd.B - colorStart.B) * (colorEnd.B - colorStart.B))));
			if(colorDistance == 0)
				colorDistance = 1;
		}

		/// <summary>
		/// Returns the color to be used for the outline at the specified row and column.
		/// </summary>
		/// <param name="row">Row index of the item</param>
		/// <param name="column">Column index of the item</param>
		/// <param name="datavalue"></param>
		/// <returns>Color of the outline</returns>
		public override Color getOutlineColor(int row, int column, double datavalue)
		{
			return Color.FromArgb(alphaValue, Color.Black);
		}

		/// <summary>
		/// Returns the color to be used for the fill (shape inside outline) at the
		/// specified row and column.
		/// </summary>
		/// <param name="row">Row index of the item</param>
		/// <param name="column">Column index of the item</param>
		/// <param name="dataValue">The data value at the specified row and column</param>
		/// <returns>Color of the fill</returns>
		public override Color getFillColor(int row, int column, double dataValue)
		{
			if(RNDcolorArray == null)
				return Color.Black;

			//the color preselected for this location
			int index, trueIndex, trueMax;
			if(colorByRow)
			{
				index = row % RNDcolorArray.Length;
				trueIndex = column;
				trueMax = data.GetColumnCount();
			}
			else
			{
				index = column % RNDcolorArray.Length;
				trueIndex = row;
				trueMax = data.GetRowCount();
			}

			Color c = RNDcolorArray[index];
			Color color = ScaleColor(c, (int) trueIndex, (int) trueMax);
			if(grayModel)
				return GetGrayscaleColor(color);
			return color;
		}

		/// <summary>
		/// Resets the RandomColorModel.
		/// </summary>
		public override void ResetColorModel()
		{
			InitializeColors();
		}
		//privates
		private Color getColorRandom()
		{
			return Color.FromArgb(alphaValue, rnd.Next(255), rnd.Next(255), rnd.Next(255));
		}

		private Color getRandomColorLinear()
		{
			int random_index = rnd.Next(colorDistance);
			int r = colorStart.R + (random_index) * (colorEnd.R - colorStart.R) / colorDistance;
			int g = colorStart.G + (random_index) * (colorEnd.G - colorStart.G) / colorDistance;
			int b = colorStart.B + (random_index) * (colorEnd.B - colorStart.B)/ colorDistance;

			return Color.FromArgb(alphaValue, r, g, b);
		}

		/// <summary>
		/// Fills the color array with random colors.
		/// </summary>
		protected override void InitializeColors()
		{
			if(data == null)
				return;

			for(int i = 0; i < MAX_RANDOM_COLORS; i++)
			{
				if(linearColorPointsModel)
				{
					RNDcolorArray[i] = getRandomColorLinear();
				}
				else
					RNDcolorArray[i] = getColorRandom();
			}
		}
	}
}
