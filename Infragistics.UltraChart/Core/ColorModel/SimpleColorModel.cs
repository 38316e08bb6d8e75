using System;
using System.Drawing;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Resources;

namespace Infragistics.UltraChart.Core.ColorModel
{
	/// <summary>
	/// Base class for implementing IColorModel interface
	/// </summary>
	public class SimpleColorModel : IColorModel
	{

		protected static double scaleFactor = 0.7;

		/// <summary>
		/// Instance of ChartData to use
		/// </summary>
		protected IChartData data;
		/// <summary>
		/// Color to use as the beginning of the color scale
		/// </summary>
		protected Color colorStart = DefaultConstants.D_ColorStart;

		/// <summary>
		/// Color to use as the end of the color scale
		/// </summary>
		protected Color colorEnd = DefaultConstants.D_ColorEnd;

		/// <summary>
		/// Set of colors to use instead of a color scale.	If used, this
		/// palette will be applied starting with the first item of the
		/// first series and wrapping around again to the beginning of the
		/// set of colors.
		/// </summary>
		protected Color[] palette;

		/// <summary>
		/// Whether a color palette has been specified
		/// </summary>
		protected bool paletteGiven = false;

		/// <summary>
		/// Method to use for scaling the color across the chart
		/// </summary>
		protected ColorScaling colorScaling = DefaultConstants.D_ColorScaling;

		/// <summary>
		/// If true colors are converted to the grayscale equivolent
		/// </summary>
		protected bool grayModel = DefaultConstants.D_ColorGrayscale;

		/// <summary>
		/// Amount to multiple all colors by to cause a brightening greater than 1.0
		/// or a dimming if less than 1.0
		/// </summary>
		protected int Brightness;

		/// <summary>
		/// Controls the RGB and alpha value of colors
		/// </summary>
		protected int Contrast;

		/// <summary>
		/// Stores the fixed distance between the start and end colors in the scale
		/// </summary>
		protected int colorDistance = 441;

		/// <summary>
		/// true if there is something wrong with the distance buffer and it needs to be refreshed
		/// </summary>
		protected bool staleDistance = true;

		/// <summary>
		/// true if the palette should be rotated evenly
		///	false, the first dimension will use the entire
		/// palette and the last dimension will use the one
		/// last color and repeat along that dimension
		/// </summary>
		protected bool rotatePalette = true;

		/// <summary>
		/// The alpha value for all colors used by derived classes
		/// 255 is fully opaque
		/// 0 is totally transparent
		/// 128 is half transparent
		/// </summary>
		protected byte alphaValue = 200;

		/// <summary>
		/// true if colors are assigned by row, false if by column
		/// </summary>
		protected bool colorByRow = false;

		/// <summary>
		/// true if the color model is in wireframe mode
		/// </summary>
		protected bool wireframe = false;

		/// <summary>
		/// Initializes member variables and calls calculateDistance().
		/// The default constructor assumes there is a color scale to be used.
		/// </summary>
		public SimpleColorModel()
		{
			calculateDistance();
		}

		/// <summary>
		/// Creates a SimpleColorModel with the specified wireframe mode.
		/// </summary>
		/// <param name="wireframe">True to turn wireframe mode on</param>
		public SimpleColorModel(bool wireframe)
		{
			this.wireframe = wireframe;
		}

		/// <summary>
		/// Creates a SimpleColorModel using 2 colors, assuming a scale.
		/// </summary>
		/// <param name="colorStart">Starting value of the scale</param>
		/// <param name="colorEnd">Ending value of the scale</param>
		/// <param name="alpha">Alpha transparency value of the colors used</param>
		public SimpleColorModel(Color colorStart, Color colorEnd, byte alpha)
		{
			this.colorStart = colorStart;
			this.colorEnd = colorEnd;
			alphaValue = alpha;
		}

		/// <summary>
		/// Returns the color to be used for item at the specified row and column.
		/// </summary>
		/// <param name="row">Row index of the item</param>
		/// <param name="column">Column index of the item</param>
		/// <param name="datavalue"></param>
		/// <returns>color</returns>
		public virtual Color getOutlineColor(int row, int column, double datavalue)
		{
			return Color.FromArgb(alphaValue, Color.Black);
		}

		/// <summary>
		/// Returns the color to be used for the item at the specified row and column.
		/// </summary>
		/// <param name="row">Row index of the item</param>
		/// <param name="column">Column index of the item</param>
		/// <param name="dataValue">The data value at the specified row and column</param>
		/// <returns>Color that represents the display color for the specified row and column</returns>
		public virtual Color getFillColor(int row, int column, double dataValue)
		{
			if (wireframe)
				return Color.Transparent;
			return Color.White;
		}

		/// <summary>
		/// Returns the fill pattern to be used for item at the specified row and column.
		/// </summary>
		/// <param name="row">Row index of the item</param>
		/// <param name="column">Column index of the item</param>
		/// <param name="dataValue"></param>
		/// <returns></returns>
		public virtual int getFillPattern(int row, int column, double dataValue)
		{
			return 1;
		}

		/// <summary>
		/// Assigns a ChartData to be used with this color model.
		/// </summary>
		/// <param name="dat">ChartData to use</param>
		public void SetData(IChartData dat)
		{
			data = dat;
			InitializeColors();
		}

		/// <summary>
		/// Gets the ChartData in use.
		/// </summary>
		/// <returns>ChartData instance being used</returns>
		public IChartData GetData()
		{
			return data;
		}

		/// <summary>
		/// Assigns the array of Colors to use for this IColorModel.
		/// </summary>
		/// <param name="palette">Array of Colors to use</param>
		public void SetPalette(Color[] palette)
		{
			this.palette = palette;
			if(this.palette == null)
				paletteGiven = false;
			else
				paletteGiven = true;
		}

		/// <summary>
		/// Gets the Color palette in use by this IColorModel.
		/// </summary>
		/// <returns>Array of Colors being used</returns>
		public Color[] GetPalette()
		{
			return palette;
		}

		/// <summary>
		/// Gets the alpha transparency value being used by this IColorModel.
		/// </summary>
		/// <returns>Alpha transparency value that are used with all Colors</returns>
		public byte GetAlpha()
		{
			return alphaValue;
		}

		/// <summary>
		/// Gets the starting Color of the IColorModel's Color scale.
		/// </summary>
		/// <returns>Color of the start of the Color scale</returns>
		public Color GetStartColor()
		{
			return colorStart;
		}

		/// <summary>
		/// Gets the ending Color of the IColorModel's color scale.
		/// </summary>
		/// <returns>Color of the end of the Color scale</returns>
		public Color GetEndColor()
		{
			return colorEnd;
		}

		/// <summary>
		/// Gets the ColorScalings being used by this IColorModel.
		/// </summary>
		/// <returns>The ColorScaling of this IColorModel</returns>
		public ColorScaling GetColorScaling()
		{
			return colorScaling;
		}

		/// <summary>
		/// Sets the ColorScaling of this IColorModel.
		/// </summary>
		/// <param name="scaling">Desired ColorScaling</param>
		public void SetColorScaling(ColorScaling scaling)
		{
			colorScaling = scaling;
		}

		/// <summary>
		/// Reinitializes the IColorModel.  Useful only for
		/// certain implementations of the interface.
		/// </summary>
		public virtual void ResetColorModel()
		{}

		/// <summary>
		/// Initializes the color array associated with the IColorModel.
		/// </summary>
		protected virtual void InitializeColors()
		{}

		/// <summary>
		/// Sets whether the IColorModel should color by row.
		/// </summary>
		/// <param name="byRow">True to color by row, false to color by column</param>
		public virtual void SetColorByRow(bool byRow)
		{
			colorByRow = byRow;
		}

		/// <summary>
		/// Gets whether IColorModel is coloring by row or column.
		/// </summary>
		/// <returns>Boolean value of true if colored by row and false if colored by column</returns>
		public virtual bool GetColorByRow()
		{
			return colorByRow;
		}

		/// <summary>
		/// Activates grayscale mode.  When in grayscale mode all colors will be
		/// converted to the equivolent grayscale color.
		/// </summary>
		/// <param name="gray">True to activate grayscale mode</param>
		public virtual void SetGrayscale(bool gray)
		{
			grayModel = gray;
		}

		/// <summary>
		/// Gets whether color model is in grayscale mode.
		/// In grayscale mode all colors are converted to the equivolent grayscale color.
		/// </summary>
		/// <returns>True if in grayscale mode</returns>
		public virtual bool GetGrayscale()
		{
			return grayModel;
		}

		/// <summary>
		/// Calculates the color distance between the starting color and ending color
		/// of the color scale.
		/// </summary>
		protected void calculateDistance()
		{
			colorDistance = (int) Math.Floor(Math.Sqrt((double) ((colorEnd.R - colorStart.R) * (colorEnd.R - colorStart.R) +
				(colorEnd.G - colorStart.G) * (colorEnd.G - colorStart.G) + (colorEnd.B - colorStart.B) *
				(colorEnd.B - colorStart.B))));
			staleDistance = false;
		}

		/// <summary>
		/// Scales the parameter color by the current ColorScaling.
		/// </summary>
		/// <param name="color">Color that needs adjustment</param>
		/// <param name="itemNumber">Item number of color that needs adjustment</param>
		/// <param name="totalCount">Total number of possible items</param>
		/// <returns>A new Color with modified ColorScaling properties of the original</returns>
		protected Color ScaleColor(Color color, int itemNumber, int totalCount)
		{
			if(colorScaling == ColorScaling.None)
				return color;

			double factor = (double) itemNumber / (double) totalCount * scaleFactor;
			Color result = color;
			switch(colorScaling)
			{
				case ColorScaling.Brighten :
					result = MiscFunctions.LightenColor(color, factor);
					break;

				case ColorScaling.Darken :
					result = MiscFunctions.DarkenColor(color, factor);
					break;

				case ColorScaling.RightLeft :
					if(itemNumber % 2 == 0)
					{
						factor = (double) 0 / (double) totalCount * scaleFactor;
						result = MiscFunctions.LightenColor(color, factor);
						break;
					}
					else
					{
						factor = (double)(2)/ (double) totalCount * scaleFactor;
						result = MiscFunctions.DarkenColor(color, factor);
						break;
					}
			}
			return result;
		}

		/// <summary>
		/// Converts the specified color to the equivolent grayscale color.
		/// </summary>
		/// <param name="color">Color that should be converted</param>
		/// <returns>Converted color</returns>
		protected Color GetGrayscaleColor (Color color)
		{
			int avg = (color.R + color.G + color.B) / 3;
			return Color.FromArgb(color.A, avg, avg, avg);
		}
		

		/// <summary>
		/// Sets whether the IColorModel is in wireframe mode.
		/// </summary>
		/// <param name="wire">True to turn wireframe mode on, False to turn it off</param>
		protected void SetWireframe(bool wire)
		{
			wireframe = wire;
		}

		/// <summary>
		/// Gets whether the IColorModel is in wireframe mode.
		/// </summary>
		/// <returns>True if wireframe mode is on, False if off</returns>
		protected bool GetWireframe()
		{
			return wireframe;
		}


		protected double GetRangeMultiplier(double dataValue, double dataMax, double dataMin)
		{
			double diff = dataMax - dataMin;
			if (Math.Abs(diff) < 1e-323) 
				return 0;
			else
				return (dataValue - dataMin) / diff;
		}

		#region IColorModel
		public void Init(ColorAppearance colorApp)
		{
		}

		public PaintElement GetPE(int row, int column, double dataValue)
		{
			PaintElement pe = new PaintElement();
			return pe;
		}

		#endregion
	}
}
