/*
 * Contract for choosing chart colors: implementations take a row, column and data value and return
 * outline and fill colors, a fill pattern or a paint element, using a palette and data model that
 * can be set and read back.
 */
using System.Drawing;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;

namespace Infragistics.UltraChart.Core.ColorModel
{
	public interface IColorModel {

		Color getOutlineColor(int row, int column, double datavalue);
		Color getFillColor(int row, int column, double dataValue);
        int getFillPattern(int row, int column, double dataValue);
		byte GetAlpha();
		void ResetColorModel();
		void SetData(IChartData dataModel);
		IChartData GetData();
		void SetPalette(Color[] palette);
		Color[] GetPalette();
        PaintElement GetPE(int row, int column, double dataValue);
	}
}
