using System;
using System.Drawing;

namespace Infragistics.UltraChart.Core.ColorModel
{
	/// <summary>
	/// Implementation of IColorModel. Uses a custom array of
	/// colors to supply the coloring information.
	/// </summary>
	public class CustomColorModel : SimpleColorModel
	{
		/// <summary>
		/// Array of system colors used to determine random colors
		/// </summary>
		protected Color[] customPalette;

		/// <summary>
		/// Contains newly randomized colors
		/// </summary>
		private Color[] randomizedPalette;

		private bool colorArrayRandom = false;
		private Random rnd = new Random();

		/// <summary>
		/// Initializes a CustomColorModel with a custom array of Colors.
		/// </summary>
		/// <param name="colorArray">Array of colors</param>
		/// <param name="random">true if palette needs to be randomized, otherwise false</param>
		/// <param name="alpha">The alpha value for this IColorModel. Assigned to all colors</param>
		public CustomColorModel(Color[] colorArray, bool random, byte alpha)
		{
			customPalette = (Color[]) colorArray.Clone();
			colorArrayRandom = random;
			alphaValue = alpha;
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
			if(customPalette == null || customPalette.Length < 1)
				return Color.White;

			int colorIndex, trueIndex, trueMax;
			if(colorByRow)
			{
				colorIndex = row % customPalette.Length;
				trueIndex = column;
				trueMax = data.GetColumnCount();
			}
			else
			{
				colorIndex = column % customPalette.Length;
				trueIndex = row;
				trueMax = data.GetRowCount();
			}

			Color retValue = Color.Blue;
			if(colorArrayRandom)
			{
				retValue = randomizedPalette[colorIndex];
			}
			else
			{
				retValue = customPalette[colorIndex];
			}
			Color color = ScaleColor(retValue, trueIndex, trueMax);
			if(grayModel)
				return GetGrayscaleColor(color);
			return Color.FromArgb((int) alphaValue, color);
		}

		/// <summary>
		/// Resets the CustomColorModel.
		/// </summary>
		public override void ResetColorModel()
		{
			rnd = new Random();
		}

		/// <summary>
		/// Initializes the custom color array with random colors.
		/// </summary>
		protected override void InitializeColors()
		{
			if(colorArrayRandom)
			{
				ResetColorModel();
				randomizedPalette = new Color[customPalette.Length];
				for(int i = 0; i < customPalette.Length; i++)
				{
					randomizedPalette[i] = customPalette[rnd.Next(customPalette.Length)];
				}
			}
		}
	}

	///<summary>
	///Implementation of IColorModel.  Used when data values are used to denote
	///the coloring of the item, rather than the row and column like other
	///ColorModel implementations.  This is useful when coloring patterns need to
	///show increasing or decreasing in value in the data.
	///</summary>
	public class DataValueCustomColorModel : CustomColorModel
	{
		public DataValueCustomColorModel(Color[] colorArray, bool random, byte alpha)
			:base(colorArray, random, alpha)
		{
			Array.Reverse(customPalette);
		}

		public override Color getFillColor(int row, int column, double dataValue)
		{
			if(dataValue < data.GetDataMin())
				return Color.FromArgb(alphaValue, customPalette[0]);
			else if(dataValue > data.GetDataMax())
				return Color.FromArgb(alphaValue, customPalette[customPalette.Length - 1]);

			double multiplier = GetRangeMultiplier(dataValue, data.GetDataMin(), data.GetDataMax());

			//protect from bad data
			if(Math.Abs(multiplier) < 1e-323)
				return Color.FromArgb(alphaValue, customPalette[0]);

			int colorIndex = (int) Math.Ceiling(multiplier * (double) customPalette.Length) - 1;
			Color color = Color.FromArgb(alphaValue, customPalette[colorIndex]);
			if(grayModel)
				return GetGrayscaleColor(color);
			return color;
		}

		public int CustomPaletteLength
		{
			get
			{
				return customPalette.Length;
			}
		}

		#region RangeIncrement
		private double GetRangeIncrement()
		{
			double max = data.GetDataMax();
			double min = data.GetDataMin();
			double range = max - min;
			return (range) / (double) customPalette.Length;
		}

		public double GetItemRangeBottomAt(int index)
		{
			return (data.GetDataMin() + GetRangeIncrement() * index);
		}

		public double GetItemRangeTopAt(int index)
		{
			return data.GetDataMax() - GetRangeIncrement() * (customPalette.Length - index - 1);
		}

		public Color GetFillColorAtIndex(int index)
		{
			Color color = Color.FromArgb(alphaValue, customPalette[CustomPaletteLength - 1 - index]);
			if(grayModel)
				return GetGrayscaleColor(color);
			return color;
		}
		#endregion //RangeIncrement
	}
}
