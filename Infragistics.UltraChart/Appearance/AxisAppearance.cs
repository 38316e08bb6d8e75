using System;
using System.ComponentModel;
using System.Drawing;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Resources.Appearance
{
	/// <summary>
	/// The axes of the chart's grid (X, Y, Z and the secondary X2, Y2, Z2) and the 3D grid's back colour.
	/// </summary>
	public class ChartGridAppearance : ChartAppearance
	{
		private AxisAppearance _X, _Y, _Z, _X2, _Y2, _Z2;
		private Color _BackColor = Color.WhiteSmoke;

		public ChartGridAppearance(IChartComponent component) : base(component)
		{
			_X = new AxisAppearance(component, AxisNumber.X_Axis);
			_Y = new AxisAppearance(component, AxisNumber.Y_Axis);
			_Z = new AxisAppearance(component, AxisNumber.Z_Axis);
			_X2 = new AxisAppearance(component, AxisNumber.X2_Axis);
			_Y2 = new AxisAppearance(component, AxisNumber.Y2_Axis);
			_Z2 = new AxisAppearance(component, AxisNumber.Z2_Axis);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AxisAppearance X { get { return _X; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AxisAppearance Y { get { return _Y; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AxisAppearance Z { get { return _Z; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AxisAppearance X2 { get { return _X2; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AxisAppearance Y2 { get { return _Y2; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AxisAppearance Z2 { get { return _Z2; } }

		public Color BackColor { get { return _BackColor; } set { _BackColor = value; OnChanged(); } }
	}

	/// <summary>
	/// One axis: its line, labels, grid lines, strip lines, range, tick marks and scroll bar.
	/// The secondary axes are hidden until shown.
	/// </summary>
	public class AxisAppearance : ChartAppearance
	{
		private bool _Visible;
		private int _Extent;
		private Color _LineColor = Color.Black;
		private int _LineThickness = 1;
		private LineDrawStyle _LineDrawStyle = LineDrawStyle.Solid;
		private LineCapStyle _LineEndCapStyle = LineCapStyle.NoAnchor;
		private NumericAxisType _NumericAxisType = NumericAxisType.Linear;
		private double _LogBase = 10.0;
		private AxisRangeType _RangeType = AxisRangeType.Automatic;
		private double _RangeMin = 0.0;
		private double _RangeMax = 100.0;
		private AxisTickStyle _TickmarkStyle = AxisTickStyle.Smart;
		private double _TickmarkInterval = 0.0;
		private double _TickmarkPercentage = 10.0;
		private AxisLabelAppearance _Labels;
		private GridLinesAppearance _MajorGridLines;
		private GridLinesAppearance _MinorGridLines;
		private StripLinesAppearance _StripLines;
		private ScrollScaleAppearance _ScrollScale;
		private TimeAxisAppearance _TimeAxisStyle;

		public AxisAppearance(IChartComponent component, AxisNumber axisNumber) : base(component)
		{
			bool secondary = axisNumber == AxisNumber.X2_Axis || axisNumber == AxisNumber.Y2_Axis || axisNumber == AxisNumber.Z2_Axis;
			bool horizontal = axisNumber == AxisNumber.X_Axis || axisNumber == AxisNumber.X2_Axis;
			_Visible = !secondary;
			_Extent = horizontal ? 40 : 60;
			_Labels = new AxisLabelAppearance(component, axisNumber);
			_MajorGridLines = new GridLinesAppearance(component, true, Color.Gainsboro);
			_MinorGridLines = new GridLinesAppearance(component, false, Color.WhiteSmoke);
			_StripLines = new StripLinesAppearance(component);
			_ScrollScale = new ScrollScaleAppearance(component);
			_TimeAxisStyle = new TimeAxisAppearance(component);
		}

		public bool Visible { get { return _Visible; } set { _Visible = value; OnChanged(); } }
		/// <summary>Pixels the axis and its labels take beside the plot area.</summary>
		public int Extent { get { return _Extent; } set { _Extent = value; OnChanged(); } }
		public Color LineColor { get { return _LineColor; } set { _LineColor = value; OnChanged(); } }
		public int LineThickness { get { return _LineThickness; } set { _LineThickness = value; OnChanged(); } }
		public LineDrawStyle LineDrawStyle { get { return _LineDrawStyle; } set { _LineDrawStyle = value; OnChanged(); } }
		public LineCapStyle LineEndCapStyle { get { return _LineEndCapStyle; } set { _LineEndCapStyle = value; OnChanged(); } }
		public NumericAxisType NumericAxisType { get { return _NumericAxisType; } set { _NumericAxisType = value; OnChanged(); } }
		public double LogBase { get { return _LogBase; } set { _LogBase = value; OnChanged(); } }
		public AxisRangeType RangeType { get { return _RangeType; } set { _RangeType = value; OnChanged(); } }
		public double RangeMin { get { return _RangeMin; } set { _RangeMin = value; OnChanged(); } }
		public double RangeMax { get { return _RangeMax; } set { _RangeMax = value; OnChanged(); } }
		public AxisTickStyle TickmarkStyle { get { return _TickmarkStyle; } set { _TickmarkStyle = value; OnChanged(); } }
		public double TickmarkInterval { get { return _TickmarkInterval; } set { _TickmarkInterval = value; OnChanged(); } }
		public double TickmarkPercentage { get { return _TickmarkPercentage; } set { _TickmarkPercentage = value; OnChanged(); } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AxisLabelAppearance Labels { get { return _Labels; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridLinesAppearance MajorGridLines { get { return _MajorGridLines; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridLinesAppearance MinorGridLines { get { return _MinorGridLines; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public StripLinesAppearance StripLines { get { return _StripLines; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ScrollScaleAppearance ScrollScale { get { return _ScrollScale; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TimeAxisAppearance TimeAxisStyle { get { return _TimeAxisStyle; } }
	}

	/// <summary>
	/// The labels of an axis: the item and series label templates and the label style.
	/// Labels sit beside their axis: under X, left of Y, above X2 and right of Y2.
	/// </summary>
	public class AxisLabelAppearance : ChartAppearance
	{
		private bool _Visible = true;
		private string _ItemFormatString = DefaultConstants.D_AxisLabelFormatSet;
		private string _SeriesFormatString = DefaultConstants.D_AxisLabelFormatSeries;
		private LabelStyle _LabelStyle = new LabelStyle();

		public AxisLabelAppearance(IChartComponent component, AxisNumber axisNumber) : base(component)
		{
			_LabelStyle.Font = DefaultConstants.D_AxisLabelFont;
			switch (axisNumber)
			{
				case AxisNumber.X_Axis:
				case AxisNumber.X2_Axis:
					// upright text centred on its item (a custom angle of 0 keeps these alignments)
					_LabelStyle.Orientation = TextOrientation.Custom;
					_LabelStyle.HorizontalAlign = StringAlignment.Center;
					_LabelStyle.VerticalAlign = axisNumber == AxisNumber.X_Axis ? StringAlignment.Near : StringAlignment.Far;
					break;
				case AxisNumber.Y2_Axis:
					_LabelStyle.HorizontalAlign = StringAlignment.Near;
					break;
				default:
					_LabelStyle.HorizontalAlign = StringAlignment.Far;
					break;
			}
		}

		public bool Visible { get { return _Visible; } set { _Visible = value; OnChanged(); } }
		public string ItemFormatString { get { return _ItemFormatString; } set { _ItemFormatString = value; OnChanged(); } }
		public string SeriesFormatString { get { return _SeriesFormatString; } set { _SeriesFormatString = value; OnChanged(); } }
		public Font Font { get { return _LabelStyle.Font; } set { _LabelStyle.Font = value; OnChanged(); } }
		public Color FontColor { get { return _LabelStyle.FontColor; } set { _LabelStyle.FontColor = value; OnChanged(); } }
		public TextOrientation Orientation { get { return _LabelStyle.Orientation; } set { _LabelStyle.Orientation = value; OnChanged(); } }

		[Browsable(false)]
		public LabelStyle LabelStyle { get { return _LabelStyle; } }
	}

	public class GridLinesAppearance : ChartAppearance
	{
		private bool _Visible;
		private Color _Color;
		private byte _AlphaLevel = 255;
		private LineDrawStyle _DrawStyle = LineDrawStyle.Solid;
		private int _Thickness = 1;

		public GridLinesAppearance(IChartComponent component, bool visible, Color color) : base(component)
		{
			_Visible = visible;
			_Color = color;
		}

		public bool Visible { get { return _Visible; } set { _Visible = value; OnChanged(); } }
		public Color Color { get { return _Color; } set { _Color = value; OnChanged(); } }
		public byte AlphaLevel { get { return _AlphaLevel; } set { _AlphaLevel = value; OnChanged(); } }
		public LineDrawStyle DrawStyle { get { return _DrawStyle; } set { _DrawStyle = value; OnChanged(); } }
		public int Thickness { get { return _Thickness; } set { _Thickness = value; OnChanged(); } }
	}

	/// <summary>Bands shaded across the plot area every few intervals of an axis.</summary>
	public class StripLinesAppearance : ChartAppearance
	{
		private bool _Visible = false;
		private int _Interval = 1;
		private PaintElement _PE = new PaintElement();

		public StripLinesAppearance(IChartComponent component) : base(component)
		{
			_PE.Fill = Color.FromArgb(40, Color.SteelBlue);
		}

		public bool Visible { get { return _Visible; } set { _Visible = value; OnChanged(); } }
		public int Interval { get { return _Interval; } set { _Interval = value; OnChanged(); } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PaintElement PE { get { return _PE; } }
	}

	/// <summary>The scroll bar of an axis: the shown part of its range (Scale) and where it is (Scroll).</summary>
	public class ScrollScaleAppearance : ChartAppearance
	{
		private bool _Visible = false;
		private double _Scale = 1.0;
		private double _Scroll = 0.0;
		private int _Width = 15;
		private int _Height = 15;

		public ScrollScaleAppearance(IChartComponent component) : base(component)
		{
		}

		public bool Visible { get { return _Visible; } set { _Visible = value; OnChanged(); } }
		public double Scale { get { return _Scale; } set { _Scale = value; OnChanged(); } }
		public double Scroll { get { return _Scroll; } set { _Scroll = value; OnChanged(); } }
		public int Width { get { return _Width; } set { _Width = value; OnChanged(); } }
		public int Height { get { return _Height; } set { _Height = value; OnChanged(); } }
	}

	/// <summary>How a time axis spaces its dates.</summary>
	public class TimeAxisAppearance : ChartAppearance
	{
		private RulerGenre _TimeAxisStyle = RulerGenre.Numeric;

		public TimeAxisAppearance(IChartComponent component) : base(component)
		{
		}

		public RulerGenre TimeAxisStyle { get { return _TimeAxisStyle; } set { _TimeAxisStyle = value; OnChanged(); } }
	}
}
