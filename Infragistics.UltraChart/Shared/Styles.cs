using System;
using System.Drawing;

namespace Infragistics.UltraChart.Shared.Styles
{
	/// <summary>
	/// Chart types. The files name one chart under several names (2D/3D spellings, the
	/// names of the grid layers); those names are aliases of one value, which is also the
	/// layer ID of the chart layer ("00" column, "03" line, "06" scatter).
	/// </summary>
	public enum ChartType
	{
		ColumnChart = 0, Column = ColumnChart,
		BarChart = 1,
		AreaChart = 2,
		LineChart = 3,
		PieChart = 4,
		BubbleChart = 5,
		ScatterChart = 6,
		DoughnutChart = 7,
		RadarChart = 8,
		HeatMapChart = 9, CustomChart = HeatMapChart,
		CandleChart = 10, CandlestickChart = CandleChart, VerticalCandleChart = CandleChart, HorizontalCandleChart = CandleChart,
		StepLineChart = 11, TimeScaleLineChart = StepLineChart, HighLowBar = StepLineChart,
		StepAreaChart = 12, TimeScaleChart = StepAreaChart, BandChart = StepAreaChart, HighLowArea = StepAreaChart,
		SplineChart = 13,
		SplineAreaChart = 14, FilledLineChart = SplineAreaChart,
		StackBarChart = 15, StackedBarChart = StackBarChart, HorizontalBarStackedChart = StackBarChart, HorizontalStackedBarChart = StackBarChart,
		StackColumnChart = 16, StackedColumnChart = StackColumnChart, VerticalBarStackedChart = StackColumnChart, VerticalStackedBarChart = StackColumnChart,
		ColumnLineChart = 17, Column3DLine = ColumnLineChart,
		ScatterLineChart = 18, Hybrid = ScatterLineChart,
		Column3DChart = 19, ColumnChart3D = Column3DChart, Column3D = Column3DChart, NDScatter = Column3DChart,
		Bar3DChart = 20, BarChart3D = Bar3DChart, Bar3D = Bar3DChart, Bar = Bar3DChart, StackBar = Bar3DChart,
		Line3DChart = 21, LineChart3D = Line3DChart, Line = Line3DChart, HLC = Line3DChart,
		Area3DChart = 22, AreaChart3D = Area3DChart, Area3D = Area3DChart, HLCClose = Area3DChart,
		Pie3DChart = 23, PieChart3D = Pie3DChart, Pie3D = Pie3DChart, Pie = Pie3DChart,
		Custom3DChart = 24, HeatMapChart3D = Custom3DChart, HeatMap3D = Custom3DChart, HeatMap3DChart = Custom3DChart, Heatmap = Custom3DChart, OpenClose = Custom3DChart,
		StackColumn3DChart = 25, StackColumn3D = StackColumn3DChart, NDScatterLine = StackColumn3DChart,
		StackBar3DChart = 26, StackBar3D = StackBar3DChart, StackBarLine = StackBar3DChart, ChartOfAccounts = StackBar3DChart,
		StackedAreaChart = 27,
		StackedLineChart = 28
	}

	/// <summary>Axis drawing style flags (combined into an int by the axes).</summary>
	public sealed class AxisStyle
	{
		private AxisStyle() {}

		public const int AxisLineVisible = 1;
		public const int MajorGridLineVisible = 2;
		public const int MinorGridLineVisible = 4;
		public const int MajorLabelVisible = 8;
		public const int MinorLabelVisible = 16;
		public const int MajorTickVisible = 32;
		public const int MinorTickVisible = 64;
		public const int OrientationHorizontal = 128;
		public const int OrientationVertical = 256;
		public const int DockingStyleTop = 512;
		public const int DockingStyleBottom = 1024;
		public const int DockingStyleLeft = 2048;
		public const int DockingStyleRight = 4096;
		public const int StripLineVisible = 8192;
		public const int TickStyleDataInterval = 16384;
		public const int TickStyleDataValue = 32768;
		public const int TickStylePercentage = 65536;
		public const int MathStyleLinear = 131072;
	}

	/// <summary>Direction of the scroll scene of a scrollable layout.</summary>
	public sealed class ScrollType
	{
		private ScrollType() {}

		public const int Horizontal = 0;
		public const int Vertical = 1;
	}

	public enum AxisNumber { X_Axis = 0, Y_Axis = 1, Z_Axis = 2, X2_Axis = 3, X_Axis2 = X2_Axis, Y2_Axis = 4, Z2_Axis = 5 }

	public enum TextOrientation
	{
		Horizontal = 0, HorizontalLeftToRight = Horizontal, HorizontalOriented = Horizontal,
		VerticalLeftFacing = 1, VerticalLeftToRight = VerticalLeftFacing, UpFacing = VerticalLeftFacing,
		VerticalRightFacing = 2, VerticalRightToLeft = VerticalRightFacing, DownFacing = VerticalRightFacing,
		Custom = 3, UseRotationAngle = Custom, Rotated = Custom,
		TopLeftFacingDown = 4,
		TopRightFacingUp = 5,
		VerticalLeftFacingDown = 6,
		Towards = 7
	}

	public enum LineCapStyle { NoAnchor = 0, None = NoAnchor, Flat, Round, Square, Triangle, ArrowAnchor, DiamondAnchor, RoundAnchor, SquareAnchor }

	public enum LineDrawStyle { Solid, Dash, DashDot, DashDotDot, Dot }

	public enum LabelRenderLocation { None, AXIS, AxisMajorLabel = AXIS, XAxis_Labels = AXIS, Inside, OutsideEnd, Left, Legend, Title, toolTip }

	public enum ColorModels { Random, CustomRandom, LinearVariant, LinearRange, AutoMixed, CustomLinear, CustomWraparound, DataLinear, DataCustom, SkinModel, ColorSkin = SkinModel }

	/// <summary>Stacking: plain sums, or every stack scaled to the full height (100 %).</summary>
	public enum StackStyle
	{
		Stacked = 0, Value = Stacked, Overlay = Stacked, Parallel = Stacked, DepthwiseStacked = Stacked,
		FullStacked = 1, Full100 = FullStacked, Proportional = FullStacked, LineGraph = FullStacked
	}

	/// <summary>Symbol sizes in pixels (PointSet uses half the value as its hit radius).</summary>
	public enum SymbolIconSize { Default = -1, Dot = 3, XX_Small = 5, VS = 7, Small = 9, S = Small, Medium = 13, M = Medium, Large = 17 }

	public enum SymbolIcon { None, Automatic, Custom, Square, Circle, Diamond, UpTriangle, SquareFill, CircleFill, DiamondFill, UpTriangleFill }

	public enum NullHandling { Zero, DontPlot }

	public enum CacheLevel { OnlyChartBaseComponents, CachedBitmap, CachedBitmapWithAdornments, OnlyAdornmentAdjustments }

	public enum NumericAxisType { Linear, Logarithmic }

	public enum AxisRangeType { Automatic, Dynamic = Automatic, Custom }

	public enum AxisTickStyle { Smart, DataInterval, Percentage, PercentInterval = Percentage, PixelsPerTick }

	public enum GradientStyle { None, Horizontal, Vertical, PieGlare }

	public enum PaintElementType { ColorFill, Gradient, Image }

	public enum ImageFitStyle { Center, Wallpaper, Zoom }

	public enum SkinTile { Fill, Stretch, Scale }

	public enum LegendLocation { Right, Left, Top, Bottom }

	public enum TitleLocation { Top = 0, Left = 1, Right = 2, Bottom = 3 }

	public enum ChartSortType { None, Ascending, Descending }

	public enum ChartTypeData { CommonForBoth, SplitData, ColumnChart, LineChart, ScatterChart = ColumnChart }

	public enum ColorScaling { None, Brighten, Darken, RightLeft }

	public enum RulerGenre { Numeric, Category, LogicalTime }

	public enum TooltipDisplay { MouseMove, MouseMoveSnap, MouseClick, Never }

	public enum PieLabelFormat { None, Custom }

	public enum PCValue { AllRow }

	/// <summary>Image of a skin element and the way it fills its box.</summary>
	[Serializable]
	public class SkinElement
	{
		private Image _Image;
		private SkinTile _Tile = SkinTile.Scale;

		public Image Image
		{
			get { return _Image; }
			set { _Image = value; }
		}

		public SkinTile Tile
		{
			get { return _Tile; }
			set { _Tile = value; }
		}
	}
}
