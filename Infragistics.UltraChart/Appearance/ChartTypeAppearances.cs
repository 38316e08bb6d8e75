using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Resources.Appearance
{
	/// <summary>Columns of the 3D chart; the 2D column appearance adds the series spacing.</summary>
	public class ColumnChart3DAppearance : ChartTypeAppearance
	{
		private int _ColumnSpacing = 0;

		public ColumnChart3DAppearance(IChartComponent component) : base(component)
		{
		}

		/// <summary>Gap between the columns of a series, in column widths.</summary>
		public int ColumnSpacing { get { return _ColumnSpacing; } set { _ColumnSpacing = value; OnChanged(); } }
	}

	public class ColumnChartAppearance : ColumnChart3DAppearance
	{
		private int _SeriesSpacing = 1;

		public ColumnChartAppearance(IChartComponent component) : base(component)
		{
		}

		/// <summary>Gap between series, in column widths.</summary>
		public int SeriesSpacing { get { return _SeriesSpacing; } set { _SeriesSpacing = value; OnChanged(); } }
	}

	/// <summary>Bars of the 3D chart; the 2D bar appearance adds the series spacing.</summary>
	public class BarChart3DAppearance : ChartTypeAppearance
	{
		private int _BarSpacing = 0;

		public BarChart3DAppearance(IChartComponent component) : base(component)
		{
		}

		public int BarSpacing { get { return _BarSpacing; } set { _BarSpacing = value; OnChanged(); } }
	}

	public class BarChartAppearance : BarChart3DAppearance
	{
		private int _SeriesSpacing = 1;

		public BarChartAppearance(IChartComponent component) : base(component)
		{
		}

		public int SeriesSpacing { get { return _SeriesSpacing; } set { _SeriesSpacing = value; OnChanged(); } }
	}

	public class LineChartAppearance : ChartTypeAppearance
	{
		private int _Thickness = 2;
		private LineDrawStyle _DrawStyle = LineDrawStyle.Solid;
		private LineCapStyle _StartStyle = LineCapStyle.NoAnchor;
		private LineCapStyle _EndStyle = LineCapStyle.NoAnchor;
		private bool _MidPointAnchors = false;
		private bool _HighLightLines = DefaultConstants.D_LineChartHightLightLines;

		public LineChartAppearance(IChartComponent component) : base(component)
		{
		}

		public int Thickness { get { return _Thickness; } set { _Thickness = value; OnChanged(); } }
		public LineDrawStyle DrawStyle { get { return _DrawStyle; } set { _DrawStyle = value; OnChanged(); } }
		public LineCapStyle StartStyle { get { return _StartStyle; } set { _StartStyle = value; OnChanged(); } }
		public LineCapStyle EndStyle { get { return _EndStyle; } set { _EndStyle = value; OnChanged(); } }
		public bool MidPointAnchors { get { return _MidPointAnchors; } set { _MidPointAnchors = value; OnChanged(); } }
		public bool HighLightLines { get { return _HighLightLines; } set { _HighLightLines = value; OnChanged(); } }
	}

	public class SplineChartAppearance : LineChartAppearance
	{
		private float _SplineTension = 0.5f;

		public SplineChartAppearance(IChartComponent component) : base(component)
		{
		}

		public float SplineTension { get { return _SplineTension; } set { _SplineTension = value; OnChanged(); } }
	}

	public class AreaChartAppearance : ChartTypeAppearance
	{
		private int _LineThickness = 1;
		private LineDrawStyle _LineDrawStyle = LineDrawStyle.Solid;
		private LineCapStyle _LineStartCapStyle = LineCapStyle.NoAnchor;
		private LineCapStyle _LineEndCapStyle = LineCapStyle.NoAnchor;
		private bool _MidPointAnchors = false;

		public AreaChartAppearance(IChartComponent component) : base(component)
		{
		}

		public int LineThickness { get { return _LineThickness; } set { _LineThickness = value; OnChanged(); } }
		public LineDrawStyle LineDrawStyle { get { return _LineDrawStyle; } set { _LineDrawStyle = value; OnChanged(); } }
		public LineCapStyle LineStartCapStyle { get { return _LineStartCapStyle; } set { _LineStartCapStyle = value; OnChanged(); } }
		public LineCapStyle LineEndCapStyle { get { return _LineEndCapStyle; } set { _LineEndCapStyle = value; OnChanged(); } }
		public bool MidPointAnchors { get { return _MidPointAnchors; } set { _MidPointAnchors = value; OnChanged(); } }
	}

	public class SplineAreaChartAppearance : AreaChartAppearance
	{
		private float _SplineTension = 0.5f;

		public SplineAreaChartAppearance(IChartComponent component) : base(component)
		{
		}

		public float SplineTension { get { return _SplineTension; } set { _SplineTension = value; OnChanged(); } }
	}

	/// <summary>The labels written beside the pie slices, and their leader lines.</summary>
	public class PieLabelAppearance : ChartAppearance
	{
		private bool _Visible = true;
		private PieLabelFormat _Format = PieLabelFormat.Custom;
		private string _FormatString = "<ITEM_LABEL>";
		private Font _Font = DefaultConstants.D_AxisLabelFont;
		private Color _FontColor = Color.Black;
		private Color _FillColor = Color.Transparent;
		private Color _BorderColor = Color.Black;
		private LineDrawStyle _BorderDrawStyle = LineDrawStyle.Solid;
		private int _BorderThickness = 0;
		private bool _LeaderLinesVisible = true;
		private LineDrawStyle _LeaderDrawStyle = LineDrawStyle.Solid;
		private LineCapStyle _LeaderEndStyle = LineCapStyle.NoAnchor;
		private int _LeaderLineThickness = 1;

		public PieLabelAppearance(IChartComponent component) : base(component)
		{
		}

		public bool Visible { get { return _Visible; } set { _Visible = value; OnChanged(); } }
		public PieLabelFormat Format { get { return _Format; } set { _Format = value; OnChanged(); } }
		public string FormatString { get { return _FormatString; } set { _FormatString = value; OnChanged(); } }
		public Font Font { get { return _Font; } set { _Font = value; OnChanged(); } }
		public Color FontColor { get { return _FontColor; } set { _FontColor = value; OnChanged(); } }
		public Color FillColor { get { return _FillColor; } set { _FillColor = value; OnChanged(); } }
		public Color BorderColor { get { return _BorderColor; } set { _BorderColor = value; OnChanged(); } }
		public LineDrawStyle BorderDrawStyle { get { return _BorderDrawStyle; } set { _BorderDrawStyle = value; OnChanged(); } }
		public int BorderThickness { get { return _BorderThickness; } set { _BorderThickness = value; OnChanged(); } }
		public bool LeaderLinesVisible { get { return _LeaderLinesVisible; } set { _LeaderLinesVisible = value; OnChanged(); } }
		public LineDrawStyle LeaderDrawStyle { get { return _LeaderDrawStyle; } set { _LeaderDrawStyle = value; OnChanged(); } }
		public LineCapStyle LeaderEndStyle { get { return _LeaderEndStyle; } set { _LeaderEndStyle = value; OnChanged(); } }
		public int LeaderLineThickness { get { return _LeaderLineThickness; } set { _LeaderLineThickness = value; OnChanged(); } }
	}

	/// <summary>
	/// A pie: the data column, the start angle and radius, broken-out slices, and the "others" slice
	/// that gathers the slices below a percentage.
	/// </summary>
	public class PieChartAppearance : ChartTypeAppearance
	{
		private int _ColumnIndex = -1;
		private int _StartAngle = 0;
		private int _RadiusFactor = 90;
		private int _PieThickness = 20;
		private bool _BreakAllSlices = false;
		private bool _BreakAlternatingSlices = false;
		private bool _BreakOthersSlice = false;
		private int _BreakDistancePercentage = 10;
		private double _OthersCategoryPercent = 3.0;
		private string _OthersCategoryText = "Others";
		private ArrayList brokenSlices = new ArrayList();
		private PieLabelAppearance _Labels;

		public PieChartAppearance(IChartComponent component) : base(component)
		{
			_Labels = new PieLabelAppearance(component);
		}

		/// <summary>The data column the pie is drawn from; -1 for the first numeric column.</summary>
		public int ColumnIndex { get { return _ColumnIndex; } set { _ColumnIndex = value; OnChanged(); } }
		public int StartAngle { get { return _StartAngle; } set { _StartAngle = value; OnChanged(); } }
		/// <summary>Radius in percent of the room the pie has.</summary>
		public int RadiusFactor { get { return _RadiusFactor; } set { _RadiusFactor = value; OnChanged(); } }
		public int PieThickness { get { return _PieThickness; } set { _PieThickness = value; OnChanged(); } }
		public bool BreakAllSlices { get { return _BreakAllSlices; } set { _BreakAllSlices = value; OnChanged(); } }
		public bool BreakAlternatingSlices { get { return _BreakAlternatingSlices; } set { _BreakAlternatingSlices = value; OnChanged(); } }
		public bool BreakOthersSlice { get { return _BreakOthersSlice; } set { _BreakOthersSlice = value; OnChanged(); } }
		public int BreakDistancePercentage { get { return _BreakDistancePercentage; } set { _BreakDistancePercentage = value; OnChanged(); } }
		public double OthersCategoryPercent { get { return _OthersCategoryPercent; } set { _OthersCategoryPercent = value; OnChanged(); } }
		public string OthersCategoryText { get { return _OthersCategoryText; } set { _OthersCategoryText = value; OnChanged(); } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PieLabelAppearance Labels { get { return _Labels; } }

		/// <summary>Rows of the slices broken out one by one.</summary>
		public IList GetOnlyExplicitlyBrokenSlices()
		{
			return brokenSlices;
		}

		/// <summary>The core sets the column the pie is drawn from without redrawing.</summary>
		public void SetDataColumnIndex(int columnIndex)
		{
			_ColumnIndex = columnIndex;
		}
	}

	public class DoughnutChartAppearance : PieChartAppearance
	{
		private int _InnerRadius = 50;

		public DoughnutChartAppearance(IChartComponent component) : base(component)
		{
		}

		/// <summary>Radius of the hole, in percent of the radius.</summary>
		public int InnerRadius { get { return _InnerRadius; } set { _InnerRadius = value; OnChanged(); } }
	}

	/// <summary>The line through the points of a scatter series.</summary>
	public class ScatterLineStyleAppearance : ChartAppearance
	{
		private LineDrawStyle _DrawStyle = LineDrawStyle.Solid;
		private float _SplineTension = 0f;
		private int _Thickness = 1;

		public ScatterLineStyleAppearance(IChartComponent component) : base(component)
		{
		}

		public LineDrawStyle DrawStyle { get { return _DrawStyle; } set { _DrawStyle = value; OnChanged(); } }
		public float SplineTension { get { return _SplineTension; } set { _SplineTension = value; OnChanged(); } }
		public int Thickness { get { return _Thickness; } set { _Thickness = value; OnChanged(); } }
	}

	/// <summary>
	/// A scatter chart: the X and Y columns, the symbols (an icon or a character), grouping of the
	/// points by a column and the lines that connect them.
	/// </summary>
	public class ScatterChartAppearance : ChartTypeAppearance
	{
		private int _ColumnX = DefaultConstants.D_ScatterChartColumnX;
		private int _ColumnY = DefaultConstants.D_ScatterChartColumnY;
		private SymbolIcon _Icon = SymbolIcon.Automatic;
		private SymbolIconSize _IconSize = SymbolIconSize.Default;
		private char _Character = '*';
		private Font _CharacterFont = DefaultConstants.D_AxisLabelFont;
		private bool _ConnectWithLines = false;
		private bool _UseGroupByColumn = false;
		private int _GroupByColumn = -1;
		private ScatterLineStyleAppearance _LineAppearance;

		/// <summary>The X and Y columns in the filtered data, set by the layer that draws them.</summary>
		public int columnXVar = -1;
		public int columnYVar = -1;

		public ScatterChartAppearance(IChartComponent component) : base(component)
		{
			_LineAppearance = new ScatterLineStyleAppearance(component);
		}

		public int ColumnX { get { return _ColumnX; } set { _ColumnX = value; OnChanged(); } }
		public int ColumnY { get { return _ColumnY; } set { _ColumnY = value; OnChanged(); } }
		public SymbolIcon Icon { get { return _Icon; } set { _Icon = value; OnChanged(); } }
		public SymbolIconSize IconSize { get { return _IconSize; } set { _IconSize = value; OnChanged(); } }
		public char Character { get { return _Character; } set { _Character = value; OnChanged(); } }
		public Font CharacterFont { get { return _CharacterFont; } set { _CharacterFont = value; OnChanged(); } }
		public bool ConnectWithLines { get { return _ConnectWithLines; } set { _ConnectWithLines = value; OnChanged(); } }
		public bool UseGroupByColumn { get { return _UseGroupByColumn; } set { _UseGroupByColumn = value; OnChanged(); } }
		public int GroupByColumn { get { return _GroupByColumn; } set { _GroupByColumn = value; OnChanged(); } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ScatterLineStyleAppearance LineAppearance { get { return _LineAppearance; } }
	}

	/// <summary>A bubble chart: X, Y and radius (Z) columns, and the column whose value colours a bubble.</summary>
	public class BubbleChartAppearance : ChartTypeAppearance
	{
		private int _ColumnX = 0;
		private int _ColumnY = 1;
		private int _ColumnZ = 2;
		private int _ColorCueColumn = -1;

		public BubbleChartAppearance(IChartComponent component) : base(component)
		{
		}

		public int ColumnX { get { return _ColumnX; } set { _ColumnX = value; OnChanged(); } }
		public int ColumnY { get { return _ColumnY; } set { _ColumnY = value; OnChanged(); } }
		public int ColumnZ { get { return _ColumnZ; } set { _ColumnZ = value; OnChanged(); } }
		public int ColorCueColumn { get { return _ColorCueColumn; } set { _ColorCueColumn = value; OnChanged(); } }
	}

	public class RadarChartAppearance : ChartTypeAppearance
	{
		private bool _ColorFill = false;
		private int _LineThickness = 2;
		private LineDrawStyle _LineDrawStyle = LineDrawStyle.Solid;
		private LineCapStyle _LineEndCapStyle = LineCapStyle.NoAnchor;
		private bool _MidPointAnchors = false;
		private float _SplineTension = 0f;

		public RadarChartAppearance(IChartComponent component) : base(component)
		{
		}

		public bool ColorFill { get { return _ColorFill; } set { _ColorFill = value; OnChanged(); } }
		public int LineThickness { get { return _LineThickness; } set { _LineThickness = value; OnChanged(); } }
		public LineDrawStyle LineDrawStyle { get { return _LineDrawStyle; } set { _LineDrawStyle = value; OnChanged(); } }
		public LineCapStyle LineEndCapStyle { get { return _LineEndCapStyle; } set { _LineEndCapStyle = value; OnChanged(); } }
		public bool MidPointAnchors { get { return _MidPointAnchors; } set { _MidPointAnchors = value; OnChanged(); } }
		public float SplineTension { get { return _SplineTension; } set { _SplineTension = value; OnChanged(); } }
	}

	public class HeatMapChartAppearance : ChartTypeAppearance
	{
		private int _RenderQuality = 1;

		public HeatMapChartAppearance(IChartComponent component) : base(component)
		{
		}

		/// <summary>1 draws one cell per value; higher values smooth the 3D surface.</summary>
		public int RenderQuality { get { return _RenderQuality; } set { _RenderQuality = value; OnChanged(); } }
	}

	/// <summary>A candle chart: the candle parts and their colours.</summary>
	public class CandleChartAppearance : ChartTypeAppearance
	{
		private bool _HighLowVisible = true;
		private bool _OpenCloseVisible = true;
		private bool _VolumeVisible = true;
		private Color _PositiveRangeColor = Color.Green;
		private Color _NegativeRangeColor = Color.Red;
		private Color _VolumeColor = Color.SteelBlue;
		private Color _WickColor = Color.Black;
		private int _WickThickness = 1;

		public CandleChartAppearance(IChartComponent component) : base(component)
		{
		}

		public bool HighLowVisible { get { return _HighLowVisible; } set { _HighLowVisible = value; OnChanged(); } }
		public bool OpenCloseVisible { get { return _OpenCloseVisible; } set { _OpenCloseVisible = value; OnChanged(); } }
		public bool VolumeVisible { get { return _VolumeVisible; } set { _VolumeVisible = value; OnChanged(); } }
		public Color PositiveRangeColor { get { return _PositiveRangeColor; } set { _PositiveRangeColor = value; OnChanged(); } }
		public Color NegativeRangeColor { get { return _NegativeRangeColor; } set { _NegativeRangeColor = value; OnChanged(); } }
		public Color VolumeColor { get { return _VolumeColor; } set { _VolumeColor = value; OnChanged(); } }
		public Color WickColor { get { return _WickColor; } set { _WickColor = value; OnChanged(); } }
		public int WickThickness { get { return _WickThickness; } set { _WickThickness = value; OnChanged(); } }
	}

	/// <summary>Columns and a line in one chart, each with its own data (or the chart's data when unbound).</summary>
	public class ColumnLineChartAppearance : ChartTypeAppearance
	{
		private ColumnChartAppearance _Column;
		private LineChartAppearance _Line;
		private DataAppearance _ColumnData;
		private DataAppearance _LineData;

		public ColumnLineChartAppearance(IChartComponent component) : base(component)
		{
			_Column = new ColumnChartAppearance(component);
			_Line = new LineChartAppearance(component);
			_ColumnData = new DataAppearance(component);
			_LineData = new DataAppearance(component);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ColumnChartAppearance Column { get { return _Column; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public LineChartAppearance Line { get { return _Line; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataAppearance ColumnData { get { return _ColumnData; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataAppearance LineData { get { return _LineData; } }
	}

	/// <summary>Scatter points and a line in one chart, each with its own data (or the chart's data when unbound).</summary>
	public class ScatterLineAppearance : ChartTypeAppearance
	{
		private ScatterChartAppearance _Scatter;
		private LineChartAppearance _Line;
		private DataAppearance _ScatterData;
		private DataAppearance _LineData;

		public ScatterLineAppearance(IChartComponent component) : base(component)
		{
			_Scatter = new ScatterChartAppearance(component);
			_Line = new LineChartAppearance(component);
			_ScatterData = new DataAppearance(component);
			_LineData = new DataAppearance(component);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ScatterChartAppearance Scatter { get { return _Scatter; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public LineChartAppearance Line { get { return _Line; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataAppearance ScatterData { get { return _ScatterData; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataAppearance LineData { get { return _LineData; } }
	}
}
