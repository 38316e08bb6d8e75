using System;
using System.Collections;
using System.Drawing;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Events;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Resources
{
	/// <summary>
	/// The host of a chart (the WinForms control): hands the appearance objects to the core and its layers.
	/// </summary>
	public interface IChartComponent
	{
		ChartAppearance GetChartAppearance(ChartAppearanceTypes appearanceType);
		ChartType ChartType { get; }
		bool IsDesignMode();
		string[] UserLayerIndex { get; set; }
		void DataValidity(bool validity, ChartDataInvalidEventArgs invalidArgs);
		void Invalidate(CacheLevel cacheLevel);
		void OnAppearanceChanged();
		void ResetDemoData();
		void ResizeAll();
		bool DataBindMe { get; set; }
		object GetProperty(string propName);
		object SetProperty(string propName, object newValue);
		ChartDataEventArgs GetChartInfoFromPoint(Point point);
		object GetComponentInfo();
		void Subscribe(string evtName, EventHandler handler);
	}

	/// <summary>
	/// A value that renders itself into a label, given the label environment.
	/// </summary>
	public interface IRenderLabel
	{
		string ToString(Hashtable environment);
	}

	/// <summary>
	/// Default values and the keys of the label environment (the &lt;KEY:format&gt; tags).
	/// </summary>
	public sealed class DefaultConstants
	{
		private DefaultConstants() {}

		public const char TagStart = '<';
		public const char TagEnd = '>';
		public const char FormatSeperater = ':';

		public const string ENV_DATA_VALUE = "DATA_VALUE";
		public const string ENV_DATA_VALUE_X = "DATA_VALUE_X";
		public const string ENV_DATA_VALUE_Y = "DATA_VALUE_Y";
		public const string ENV_DATA_VALUE_RADIUS = "DATA_VALUE_RADIUS";
		public const string ENV_DATA_VALUE_LEFT = "DATA_VALUE_LEFT";
		public const string ENV_DATA_VALUE_RIGHT = "DATA_VALUE_RIGHT";
		public const string ENV_DATA_VALUE_TOPLEFT = "DATA_VALUE_TOPLEFT";
		public const string ENV_DATA_VALUE_TOPRIGHT = "DATA_VALUE_TOPRIGHT";
		public const string ENV_DATA_VALUE_BOTTOMLEFT = "DATA_VALUE_BOTTOMLEFT";
		public const string ENV_DATA_VALUE_BOTTOMRIGHT = "DATA_VALUE_BOTTOMRIGHT";
		public const string ENV_DATA_VALUE_INNERLEFT = "DATA_VALUE_INNERLEFT";
		public const string ENV_DATA_VALUE_INNERRIGHT = "DATA_VALUE_INNERRIGHT";
		public const string ENV_DATA_VALUE_OUTERLEFT = "DATA_VALUE_OUTERLEFT";
		public const string ENV_DATA_VALUE_OUTERRIGHT = "DATA_VALUE_OUTERRIGHT";
		public const string ENV_DATA_VALUE_ACCUMULATED_ELEMENT = "DATA_VALUE_ACCUMULATED_ELEMENT";
		public const string ENV_DATA_ROW = "DATA_ROW";
		public const string ENV_DATA_COLUMN = "DATA_COLUMN";
		public const string ENV_ITEM_LABEL = "ITEM_LABEL";
		public const string ENV_SERIES_LABEL = "SERIES_LABEL";
		public const string ENV_PERCENT_VALUE = "PERCENT_VALUE";
		public const string ENV_TODAY_DATE = "TODAY_DATE";
		public const string ENV_TODAY_DATETIME = "TODAY_DATETIME";

		public const string D_AxisLabelFormatSet = "<ITEM_LABEL>";
		public const string D_AxisLabelFormatSeries = "<SERIES_LABEL>";
		public const string D_AxisLabelFormatLinear = "<DATA_VALUE:0.##>";

		public const ChartType D_ChartType = ChartType.ColumnChart;
		public const ImageFitStyle D_BackImageFitStyle = ImageFitStyle.Center;
		public const ColorScaling D_ColorScaling = ColorScaling.None;
		public const bool D_ColorGrayscale = false;
		public const bool D_LineChartHightLightLines = false;
		public const int D_PieChartDataColIndex = 0;
		public const int D_ScatterChartColumnX = 0;
		public const int D_ScatterChartColumnY = 1;
		public const int D_RandomSeed = 20043;
		public const float D_View3DScaleDelta = 5f;

		public static readonly Size D_ChartSize = new Size(400, 300);
		public static readonly Color D_TitleLayerBackgroundColor = Color.White;
		public static readonly Color D_ColorStart = Color.DarkGoldenrod;
		public static readonly Color D_ColorEnd = Color.Navy;
		public static readonly Color D_Grid3DXYPlaneColor = Color.LightGray;
		public static readonly Color D_Grid3DXZPlaneColor = Color.Gainsboro;
		public static readonly Color D_Grid3DYZPlaneColor = Color.WhiteSmoke;
		public static readonly Font D_AxisLabelFont = new Font(FontFamily.GenericSansSerif, 7f);
		public static readonly Font D_ChartTextFont = new Font(FontFamily.GenericSansSerif, 7f);
		public static readonly Font D_ChartErrorFont = new Font(FontFamily.GenericSansSerif, 12f);

		public static LabelStyle D_AxisXLabelStyle
		{
			get { return new LabelStyle(D_AxisLabelFont, Color.Black, false, false, false, StringAlignment.Center, StringAlignment.Near, TextOrientation.Horizontal); }
		}

		public static LabelStyle D_AxisYLabelStyle
		{
			get { return new LabelStyle(D_AxisLabelFont, Color.Black, false, false, false, StringAlignment.Far, StringAlignment.Center, TextOrientation.Horizontal); }
		}
	}

	/// <summary>
	/// Colour arithmetic and sorting used by the renderers and colour models.
	/// </summary>
	public sealed class MiscFunctions
	{
		private MiscFunctions() {}

		private static int Clamp(double pValue)
		{
			return (int)Math.Max(0, Math.Min(255, pValue));
		}

		/// <summary>Moves the colour towards white; the amount is a fraction, or a percentage when above 1.</summary>
		public static Color LightenColor(Color pColor, double pAmount)
		{
			double f = pAmount > 1 ? pAmount / 100.0 : pAmount;
			f = Math.Max(0, Math.Min(1, f));
			return Color.FromArgb(pColor.A, Clamp(pColor.R + (255 - pColor.R) * f), Clamp(pColor.G + (255 - pColor.G) * f), Clamp(pColor.B + (255 - pColor.B) * f));
		}

		/// <summary>Moves the colour towards black; the amount is a fraction, or a percentage when above 1.</summary>
		public static Color DarkenColor(Color pColor, double pAmount)
		{
			double f = pAmount > 1 ? pAmount / 100.0 : pAmount;
			f = Math.Max(0, Math.Min(1, f));
			return Color.FromArgb(pColor.A, Clamp(pColor.R * (1 - f)), Clamp(pColor.G * (1 - f)), Clamp(pColor.B * (1 - f)));
		}

		/// <summary>Adds the amount to each channel (negative darkens).</summary>
		public static Color BrightenColor(Color pColor, int pAmount)
		{
			return Color.FromArgb(pColor.A, Clamp(pColor.R + pAmount), Clamp(pColor.G + pAmount), Clamp(pColor.B + pAmount));
		}

		/// <summary>Indices of the values ordered from the largest to the smallest (farthest depth first).</summary>
		public static int[] GetSortedOrderFloat(float[] pValues)
		{
			int[] order = new int[pValues.Length];
			float[] keys = new float[pValues.Length];
			for (int i = 0; i < order.Length; i++)
			{
				order[i] = i;
				keys[i] = -pValues[i];
			}
			Array.Sort(keys, order);
			return order;
		}
	}

	/// <summary>
	/// A skin: images cut from one bitmap, used to paint chart elements.
	/// </summary>
	public abstract class ASkin
	{
		protected SkinElement[] _Elements = new SkinElement[0];

		public SkinElement[] Elements
		{
			get { return _Elements; }
		}

		/// <summary>Makes the colour transparent in every element image.</summary>
		public void MakeTransparent(Color pColor)
		{
			foreach (SkinElement se in _Elements)
			{
				if (se != null && se.Image is Bitmap)
					((Bitmap)se.Image).MakeTransparent(pColor);
			}
		}
	}

	/// <summary>
	/// The scroll bar skin: the bitmap is a row of ten square cells (track ends, thumbs, scale buttons),
	/// which are cut into the ten elements the scroll bar primitive paints with.
	/// </summary>
	public class ScrollBarSkin : ASkin
	{
		public ScrollBarSkin(Bitmap pBitmap)
		{
			_Elements = new SkinElement[10];
			int cell = pBitmap == null ? 0 : pBitmap.Width / 10;
			for (int i = 0; i < _Elements.Length; i++)
			{
				_Elements[i] = new SkinElement();
				if (cell > 0)
					_Elements[i].Image = pBitmap.Clone(new Rectangle(i * cell, 0, cell, pBitmap.Height), pBitmap.PixelFormat);
			}
		}
	}
}
