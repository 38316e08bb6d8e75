using System;
using System.Drawing;

namespace Infragistics.UltraChart.Shared.Styles
{
	/// <summary>
	/// Font, colour, alignment and orientation of a text primitive.
	/// </summary>
	[Serializable]
	public class LabelStyle
	{
		private Font _Font = new Font(FontFamily.GenericSansSerif, 7.8f);
		private Color _FontColor = Color.Black;
		private bool _WrapText = false;
		private bool _ClipText = true;
		private bool _FontSizeBestFit = false;
		private bool _Flip = false;
		private StringAlignment _HorizontalAlign = StringAlignment.Near;
		private StringAlignment _VerticalAlign = StringAlignment.Center;
		private TextOrientation _Orientation = TextOrientation.Horizontal;
		private int _RotationAngle = 0;
		private int _Dx = 0;
		private int _Dy = 0;

		public LabelStyle()
		{
		}

		public LabelStyle(Font pFont, Color pFontColor, bool pWrapText, bool pClipText, bool pFontSizeBestFit,
			StringAlignment pHorizontalAlign, StringAlignment pVerticalAlign, TextOrientation pOrientation)
		{
			_Font = pFont;
			_FontColor = pFontColor;
			_WrapText = pWrapText;
			_ClipText = pClipText;
			_FontSizeBestFit = pFontSizeBestFit;
			_HorizontalAlign = pHorizontalAlign;
			_VerticalAlign = pVerticalAlign;
			_Orientation = pOrientation;
		}

		public Font Font
		{
			get { return _Font; }
			set { _Font = value; }
		}

		public Color FontColor
		{
			get { return _FontColor; }
			set { _FontColor = value; }
		}

		public bool WrapText
		{
			get { return _WrapText; }
			set { _WrapText = value; }
		}

		public bool ClipText
		{
			get { return _ClipText; }
			set { _ClipText = value; }
		}

		public bool FontSizeBestFit
		{
			get { return _FontSizeBestFit; }
			set { _FontSizeBestFit = value; }
		}

		public bool Flip
		{
			get { return _Flip; }
			set { _Flip = value; }
		}

		public StringAlignment HorizontalAlign
		{
			get { return _HorizontalAlign; }
			set { _HorizontalAlign = value; }
		}

		public StringAlignment VerticalAlign
		{
			get { return _VerticalAlign; }
			set { _VerticalAlign = value; }
		}

		public TextOrientation Orientation
		{
			get { return _Orientation; }
			set { _Orientation = value; }
		}

		/// <summary>
		/// Counter-clockwise angle of the text in degrees: the custom angle, or the one the orientation implies.
		/// </summary>
		public int RotationAngle
		{
			get
			{
				switch (_Orientation)
				{
					case TextOrientation.VerticalLeftFacing:
						return 90;
					case TextOrientation.VerticalRightFacing:
						return -90;
					case TextOrientation.Custom:
						return _RotationAngle;
					default:
						return 0;
				}
			}
			set { _RotationAngle = value; }
		}

		public int Dx
		{
			get { return _Dx; }
			set { _Dx = value; }
		}

		public int Dy
		{
			get { return _Dy; }
			set { _Dy = value; }
		}
	}

	/// <summary>
	/// Dash style and end caps of a line.
	/// </summary>
	[Serializable]
	public class LineStyle
	{
		private LineCapStyle _StartStyle = LineCapStyle.NoAnchor;
		private LineCapStyle _EndStyle = LineCapStyle.NoAnchor;
		private LineDrawStyle _DrawStyle = LineDrawStyle.Solid;
		private bool _MidPointAnchors = false;

		public LineStyle()
		{
		}

		public LineStyle(LineCapStyle pStartStyle, LineCapStyle pEndStyle, LineDrawStyle pDrawStyle)
		{
			_StartStyle = pStartStyle;
			_EndStyle = pEndStyle;
			_DrawStyle = pDrawStyle;
		}

		/// <summary>
		/// A new solid line style (each caller gets its own instance, as callers change it).
		/// </summary>
		public static LineStyle Solid
		{
			get { return new LineStyle(); }
		}

		public LineCapStyle StartStyle
		{
			get { return _StartStyle; }
			set { _StartStyle = value; }
		}

		public LineCapStyle EndStyle
		{
			get { return _EndStyle; }
			set { _EndStyle = value; }
		}

		public LineDrawStyle DrawStyle
		{
			get { return _DrawStyle; }
			set { _DrawStyle = value; }
		}

		public bool MidPointAnchors
		{
			get { return _MidPointAnchors; }
			set { _MidPointAnchors = value; }
		}
	}
}

namespace Infragistics.UltraChart.Shared.Styles
{
	/// <summary>
	/// The default label templates of the axes of each chart type: value axes show the data value,
	/// category axes the item label.
	/// </summary>
	public class ChartAxisFormatSource
	{
		private static bool IsValueAxis(ChartType type, AxisNumber axis)
		{
			bool horizontal = axis == AxisNumber.X_Axis || axis == AxisNumber.X2_Axis;
			switch (type)
			{
				case ChartType.BarChart:
				case ChartType.StackBarChart:
					return horizontal;
				case ChartType.ScatterChart:
				case ChartType.BubbleChart:
					return true;
				case ChartType.ScatterLineChart:
					return axis != AxisNumber.X2_Axis;
				case ChartType.HeatMapChart:
					return false;
				default:
					return !horizontal;
			}
		}

		public string this[ChartType type, AxisNumber axis]
		{
			get { return IsValueAxis(type, axis) ? Infragistics.UltraChart.Resources.DefaultConstants.D_AxisLabelFormatLinear : Infragistics.UltraChart.Resources.DefaultConstants.D_AxisLabelFormatSet; }
		}

		/// <summary>Series (group) labels read across the axis they stand under.</summary>
		public static TextOrientation GroupLabelOrientation(ChartType type, AxisNumber axis)
		{
			return TextOrientation.Horizontal;
		}
	}
}
