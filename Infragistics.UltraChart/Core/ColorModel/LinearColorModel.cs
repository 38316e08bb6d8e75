using System;
using System.Drawing;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core.ColorModel
{
	/// <summary>
	/// Implementation of IColorModel. Colors are selected based on a completely
	/// linear model that starts with the exact start color, ranging gradually
	/// to the exact end color.
	/// </summary>
	/// <remarks>
	/// The items in between are mixed with the intent to just gradually get
	/// darker right along the center line of the two colors, so that mid items
	/// don't simply fade out of clarity when using a similar start and end color,
	/// but get darker gradually.
	/// </remarks>
	public class LinearColorModel : SimpleColorModel
	{
		/// <summary>
		/// Constructor without param(Default).
		/// </summary>
		public LinearColorModel()
			:base()
		{
		}	

		/// <summary>
		/// Initializes a LinearColorModel using 2 colors, assuming a scale.
		/// </summary>
		/// <param name="start">Starting color to use</param>
		/// <param name="end">Ending color to use</param>
		/// <param name="alpha">The alpha value for this IColorModel. Assigned to all colors</param>
		public LinearColorModel(Color start, Color end, byte alpha)
			:base(start, end, alpha)
		{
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
			if(GetStartColor().Equals(GetEndColor()))
				return Color.FromArgb(alphaValue, GetStartColor());

			return getColor(row, column);
		}

		/// <summary>
		/// Gets the color at the specified row and column.
		/// </summary>
		/// <param name="row">Row index of the desired color</param>
		/// <param name="column">Column index of the desired color</param>
		/// <returns></returns>
		private Color getColor(int row, int column)
		{
			Color retValue = Color.Beige;
			if(paletteGiven && palette != null)
			{
				if(column < palette.Length)
					retValue = palette[column];
				if(rotatePalette)
				{
					retValue = palette[column % palette.Length];
				}
			}
			else
			{
				if(staleDistance)
					calculateDistance();

				//do straight linear ranges
				int seriesTotal;
				int trueIndex;
				int pointIndex;
				int pointTotal;

				if(colorByRow)
				{
					seriesTotal = data.GetRowCount();
					trueIndex = row;
					pointIndex = column;
					pointTotal = data.GetColumnCount();
				}
				else
				{
					seriesTotal = data.GetColumnCount();
					trueIndex = column;
					pointIndex = row;
					pointTotal = data.GetRowCount();
				}

				//special case will inf, when something went wrong
				if(colorDistance < 1)
					colorDistance = 1;

				int steps = Math.Max(seriesTotal - 1, 1);
				int r = colorStart.R + trueIndex * (colorEnd.R - colorStart.R) / steps;
				int g = colorStart.G + trueIndex * (colorEnd.G - colorStart.G) / steps;
				int b = colorStart.B + trueIndex * (colorEnd.B - colorStart.B) / steps;

				//correct any out of range values
				if(r < 0) r = 0;
				if(r > 255) r = 255;
				if(g < 0) g = 0;
				if(g > 255) g = 255;
				if(b < 0) b = 0;
				if(b > 255) b = 255;

				retValue = Color.FromArgb(alphaValue, r, g, b);
				Color color = ScaleColor(retValue, pointIndex, pointTotal);
				if(grayModel)
					return GetGrayscaleColor(color);
				return color;
			}

			return retValue;
		}
	}

	/// <summary>
	/// Used when data values are used to denote the coloring of the item,
	/// rather than the row and column like other ColorModel implementations.
	/// This is useful when coloring patterns need to show increasing or
	/// decreasing in value in the data.
	/// </summary>
	public class DataValueLinearColorModel : LinearColorModel
	{
		public DataValueLinearColorModel(Color start, Color end, byte alpha)
			:base(start, end, alpha)
		{
		}

		public override Color getFillColor(int row, int column, double dataValue)
		{
			double valueDelta = GetRangeMultiplier(dataValue, data.GetDataMin(), data.GetDataMax());

			Color color = Color.FromArgb(alphaValue, (int)this.GetDeltaR(valueDelta), (int)this.GetDeltaG(valueDelta), (int)this.GetDeltaB(valueDelta));
			if(grayModel)
				return GetGrayscaleColor(color);
			return color;
		}

		/// <summary>
		/// Determines the color's red value.
		/// </summary>
		/// <param name="valueDelta">Percent of the range</param>
		/// <returns>Int representing color's red value</returns>
		private byte GetDeltaR(double valueDelta)
		{
			return (byte)(colorEnd.R - valueDelta * (colorEnd.R - colorStart.R));
		}

		/// <summary>
		/// Determines the color's green value.
		/// </summary>
		/// <param name="valueDelta">Percent of the range</param>
		/// <returns>Int representing color's green value</returns>
		private byte GetDeltaG(double valueDelta)
		{
			return (byte)(colorEnd.G - valueDelta * (colorEnd.G - colorStart.G));
		}

		/// <summary>
		/// Determines the color's blue value.
		/// </summary>
		/// <param name="valueDelta">Percent of the range</param>
		/// <returns>Int representing color's blue value</returns>
		private byte GetDeltaB(double valueDelta)
		{
			return (byte)(colorEnd.B - valueDelta * (colorEnd.B - colorStart.B));
		}

		private double GetValueDelta(double dataValue)
		{
			double dmin = data.GetDataMin();
			double range = data.GetDataMax() - dmin;
			if (Math.Abs(range) < 1e-323) 
				return 0;
			else
				return (dataValue - dmin)/range;
		}
	}
}
