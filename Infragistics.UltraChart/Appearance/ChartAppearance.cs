using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Resources.Appearance
{
	/// <summary>
	/// Kinds of appearance the chart hands to its layers. The files ask for one appearance
	/// under several names; those names are aliases of one value.
	/// </summary>
	public enum ChartAppearanceTypes
	{
		XAxis, AxisX = XAxis, PrimaryXAxis = XAxis,
		YAxis, AxisY = YAxis, PrimaryYAxis = YAxis,
		ZAxis, AxisZ = ZAxis,
		XAxisX2, X2Axis = XAxisX2, XAxis2 = XAxisX2, AxisX2 = XAxisX2, SecondaryXAxis = XAxisX2,
		YAxisY2, Y2Axis = YAxisY2, YAxis2 = YAxisY2, AxisY2 = YAxisY2, SecondaryYAxis = YAxisY2,
		ZAxisZ2, Z2Axis = ZAxisZ2, ZAxis2 = ZAxisZ2, AxisZ2 = ZAxisZ2,
		AreaChart, Area = AreaChart,
		BarChart, ChartStyleBarChart = BarChart,
		BarChart3D,
		Border, BorderAppearance = Border,
		BubbleChart,
		CandleChart, Candle = CandleChart,
		Color, ColorModel = Color,
		ColumnChart, Column = ColumnChart,
		ColumnChart3D,
		ColumnLineChart, ColumnLine = ColumnLineChart,
		Data, DataAppearance = Data,
		DoughnutChart, DoughnutChartAppearance = DoughnutChart,
		Drill, DrillDowns = Drill,
		Grid, ThreeDGridFrame = Grid,
		HeatmapChart, Heatmap = HeatmapChart, HEATMAP = HeatmapChart,
		Legend,
		LineChart, Line = LineChart,
		PieChart, Pie = PieChart, PieChartAppearance = PieChart,
		RadarChart, Radar = RadarChart,
		ScatterChart, Scatter = ScatterChart,
		ScatterLineChart, ScatterLine = ScatterLineChart,
		Skin,
		SplineAreaChart,
		SplineChart,
		Stack, StackAppearance = Stack, Stacked = Stack,
		ThreeDChartArea,
		TitleBottom, TitleLeft, TitleRight, TitleTop,
		Tooltips, TooltipAppearance = Tooltips, WinTooltip = Tooltips,
		View3D,
		WaterfallChartAppearance
	}

	/// <summary>
	/// Base of everything the chart's appearance is made of.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class AppearanceBase
	{
	}

	/// <summary>
	/// An appearance object of a chart: settings that tell its host to redraw when they change.
	/// </summary>
	public class ChartAppearance : AppearanceBase
	{
		protected IChartComponent component;
		private bool noUpdate = false;

		public ChartAppearance()
		{
		}

		public ChartAppearance(IChartComponent component)
		{
			this.component = component;
		}

		public void SetComponent(IChartComponent component)
		{
			this.component = component;
		}

		/// <summary>While set, changes don't redraw the chart (the core adjusts settings while it draws).</summary>
		public void SetNoUpdate(bool noUpdate)
		{
			this.noUpdate = noUpdate;
		}

		public virtual bool ShouldSerialize()
		{
			return true;
		}

		/// <summary>Tells the host that a setting changed, so the chart is drawn anew.</summary>
		protected void OnChanged()
		{
			if (!noUpdate && component != null)
			{
				component.Invalidate(CacheLevel.OnlyChartBaseComponents);
				component.OnAppearanceChanged();
			}
		}
	}

	/// <summary>
	/// The appearance of one chart type.
	/// </summary>
	public class ChartTypeAppearance : ChartAppearance
	{
		private ChartTextCollection _ChartText = new ChartTextCollection();
		private NullHandling _NullHandling = NullHandling.Zero;

		public ChartTypeAppearance(IChartComponent component) : base(component)
		{
		}

		/// <summary>Texts written on the data items that they match.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartTextCollection ChartText
		{
			get { return _ChartText; }
		}

		public NullHandling NullHandling
		{
			get { return _NullHandling; }
			set { _NullHandling = value; OnChanged(); }
		}
	}

	/// <summary>
	/// Fill, stroke and image of a primitive, and the GDI+ brushes that paint them.
	/// </summary>
	public class PaintElement : AppearanceBase
	{
		/// <summary>The gradient that gives a raised look (light at the top).</summary>
		public const GradientStyle Raised = GradientStyle.Vertical;

		private PaintElementType _ElementType = PaintElementType.ColorFill;
		private Color _Fill = Color.Transparent;
		private Color _FillStopColor = Color.Transparent;
		private GradientStyle _FillGradientStyle = GradientStyle.None;
		private byte _FillOpacity = 255;
		private Image _FillImage = null;
		private ImageFitStyle _ImageFitStyle = ImageFitStyle.Wallpaper;
		private WrapMode _ImageWrapMode = WrapMode.Tile;
		private Color _Stroke = Color.Transparent;
		private byte _StrokeOpacity = 255;
		private int _StrokeWidth = 1;

		public PaintElementType ElementType { get { return _ElementType; } set { _ElementType = value; } }
		public Color Fill { get { return _Fill; } set { _Fill = value; } }
		public Color FillStopColor { get { return _FillStopColor; } set { _FillStopColor = value; } }
		public GradientStyle FillGradientStyle { get { return _FillGradientStyle; } set { _FillGradientStyle = value; } }
		public byte FillOpacity { get { return _FillOpacity; } set { _FillOpacity = value; } }
		public Image FillImage { get { return _FillImage; } set { _FillImage = value; } }
		public ImageFitStyle ImageFitStyle { get { return _ImageFitStyle; } set { _ImageFitStyle = value; } }
		public WrapMode ImageWrapMode { get { return _ImageWrapMode; } set { _ImageWrapMode = value; } }
		public Color Stroke { get { return _Stroke; } set { _Stroke = value; } }
		public byte StrokeOpacity { get { return _StrokeOpacity; } set { _StrokeOpacity = value; } }
		public int StrokeWidth { get { return _StrokeWidth; } set { _StrokeWidth = value; } }

		/// <summary>
		/// The brush that fills the bounds: the image (as a texture), a linear gradient from the fill
		/// to the stop colour (a darker fill when no stop colour is set), or the plain fill.
		/// </summary>
		public static Brush GetBrush(PaintElement pe, Rectangle bounds)
		{
			Color fill = Color.FromArgb(pe.FillOpacity * pe.Fill.A / 255, pe.Fill);
			if (pe.ElementType == PaintElementType.Image && pe.FillImage != null)
				return new TextureBrush(pe.FillImage, pe.ImageWrapMode);

			bool gradient = pe.ElementType == PaintElementType.Gradient ||
				pe.FillGradientStyle == GradientStyle.Horizontal || pe.FillGradientStyle == GradientStyle.Vertical;
			if (gradient && bounds.Width > 0 && bounds.Height > 0)
			{
				Color stop = pe.FillStopColor == Color.Transparent ? MiscFunctions.DarkenColor(fill, 0.4) : Color.FromArgb(pe.FillOpacity * pe.FillStopColor.A / 255, pe.FillStopColor);
				LinearGradientMode mode = pe.FillGradientStyle == GradientStyle.Horizontal ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical;
				return new LinearGradientBrush(bounds, fill, stop, mode);
			}
			return new SolidBrush(fill);
		}

		public static Brush GetBrush(PaintElement pe, GraphicsPath path)
		{
			RectangleF r = path.GetBounds();
			return GetBrush(pe, new Rectangle((int)r.X, (int)r.Y, (int)Math.Ceiling(r.Width), (int)Math.Ceiling(r.Height)));
		}

		/// <summary>
		/// The glare drawn over a shape: the highlight colour at the centre fading out to transparent.
		/// </summary>
		public static Brush GetHilightBrush(PaintElement pe, GraphicsPath path, Color hilight)
		{
			PathGradientBrush brush = new PathGradientBrush(path);
			brush.CenterColor = Color.FromArgb(160, hilight);
			brush.SurroundColors = new Color[] { Color.FromArgb(0, hilight) };
			return brush;
		}
	}

	/// <summary>
	/// Paint elements in order (a skin's elements).
	/// </summary>
	public class PaintElementCollection : CollectionBase
	{
		public PaintElement this[int index]
		{
			get { return (PaintElement)List[index]; }
		}

		public int Add(PaintElement pe)
		{
			return List.Add(pe);
		}
	}

	/// <summary>
	/// A text written on the data items of a row (and column) of a chart.
	/// </summary>
	public class ChartTextAppearance : ChartAppearance, IComparable
	{
		private int _Row = -1;
		private int _Column = -1;
		private bool _Visible = false;
		private Font _ChartTextFont = DefaultConstants.D_ChartTextFont;
		private Color _FontColor = Color.Black;
		private string _ItemFormatString = "<DATA_VALUE:00.##>";
		private StringAlignment _HorizontalAlign = StringAlignment.Center;
		private StringAlignment _VerticalAlign = StringAlignment.Center;
		private int _PositionFromRadius = 50;

		public ChartTextAppearance()
		{
		}

		public ChartTextAppearance(IChartComponent component, int row, int column, bool visible, Font font, Color fontColor,
			string itemFormatString, StringAlignment horizontalAlign, StringAlignment verticalAlign, int positionFromRadius)
			: base(component)
		{
			_Row = row;
			_Column = column;
			_Visible = visible;
			_ChartTextFont = font;
			_FontColor = fontColor;
			_ItemFormatString = itemFormatString;
			_HorizontalAlign = horizontalAlign;
			_VerticalAlign = verticalAlign;
			_PositionFromRadius = positionFromRadius;
		}

		/// <summary>The row written on; -1 for every row.</summary>
		public int Row { get { return _Row; } set { _Row = value; OnChanged(); } }
		/// <summary>The column written on; -1 for every column.</summary>
		public int Column { get { return _Column; } set { _Column = value; OnChanged(); } }
		public bool Visible { get { return _Visible; } set { _Visible = value; OnChanged(); } }
		public Font ChartTextFont { get { return _ChartTextFont; } set { _ChartTextFont = value; OnChanged(); } }
		public Color FontColor { get { return _FontColor; } set { _FontColor = value; OnChanged(); } }
		public string ItemFormatString { get { return _ItemFormatString; } set { _ItemFormatString = value; OnChanged(); } }
		public StringAlignment HorizontalAlign { get { return _HorizontalAlign; } set { _HorizontalAlign = value; OnChanged(); } }
		public StringAlignment VerticalAlign { get { return _VerticalAlign; } set { _VerticalAlign = value; OnChanged(); } }
		/// <summary>Where a pie text sits, in percent of the radius.</summary>
		public int PositionFromRadius { get { return _PositionFromRadius; } set { _PositionFromRadius = value; OnChanged(); } }

		public bool Match(int row, int column)
		{
			return (_Row == -1 || _Row == row) && (_Column == -1 || _Column == column);
		}

		public bool Match(int row, PCValue columns)
		{
			return _Row == -1 || _Row == row;
		}

		/// <summary>Texts sort by row, the order the bubble layer writes them in.</summary>
		public int CompareTo(object obj)
		{
			return _Row.CompareTo(((ChartTextAppearance)obj)._Row);
		}
	}

	public class ChartTextCollection : CollectionBase
	{
		public ChartTextAppearance this[int index]
		{
			get { return (ChartTextAppearance)List[index]; }
		}

		public int Add(ChartTextAppearance chartText)
		{
			return List.Add(chartText);
		}
	}
}
