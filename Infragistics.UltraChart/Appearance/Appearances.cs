using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Shared.Events;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Resources.Appearance
{
	/// <summary>
	/// The data of the chart: its source and member, the columns left out, the row labels, the
	/// swap of rows and columns, zero alignment and a value filter. DataBind makes the chart read
	/// the source at its next drawing.
	/// </summary>
	public class DataAppearance : ChartAppearance
	{
		private object _DataSource = null;
		private string _DataMember = string.Empty;
		private bool _SwapRowsAndColumns = false;
		private bool _ZeroAligned = true;
		private bool _UseRowLabelsColumn = false;
		private int _RowLabelsColumn = -1;
		private bool _UseMinMax = false;
		private double _MinValue = 0.0;
		private double _MaxValue = 0.0;
		private string[] rowLabels = null;
		private string[] columnLabels = null;
		private bool dataBindCalled = false;
		private bool dirty = true;

		/// <summary>Column numbers (of the source) that are left out of the chart.</summary>
		public ArrayList excludedColumns = new ArrayList();
		/// <summary>Position in the parent table, for a relation of a data set.</summary>
		public CurrencyManager cm = null;
		/// <summary>The relation whose child rows are charted, when the member names one.</summary>
		public string relationName = null;

		public DataAppearance(IChartComponent component) : base(component)
		{
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object DataSource { get { return _DataSource; } set { _DataSource = value; SetDirty(true); } }
		public string DataMember { get { return _DataMember; } set { _DataMember = value; SetDirty(true); } }
		public bool SwapRowsAndColumns { get { return _SwapRowsAndColumns; } set { _SwapRowsAndColumns = value; SetDirty(true); } }
		public bool ZeroAligned { get { return _ZeroAligned; } set { _ZeroAligned = value; SetDirty(true); } }
		public bool UseRowLabelsColumn { get { return _UseRowLabelsColumn; } set { _UseRowLabelsColumn = value; SetDirty(true); } }
		public int RowLabelsColumn { get { return _RowLabelsColumn; } set { _RowLabelsColumn = value; SetDirty(true); } }
		/// <summary>When set, only values between MinValue and MaxValue are drawn.</summary>
		public bool UseMinMax { get { return _UseMinMax; } set { _UseMinMax = value; OnChanged(); } }
		public double MinValue { get { return _MinValue; } set { _MinValue = value; OnChanged(); } }
		public double MaxValue { get { return _MaxValue; } set { _MaxValue = value; OnChanged(); } }

		public string[] GetRowLabels() { return rowLabels; }
		public string[] GetColumnLabels() { return columnLabels; }

		public bool IsColumnExcluded(int column)
		{
			return excludedColumns.Contains(column);
		}

		public bool IsDirty() { return dirty; }

		public void SetDirty(bool dirty)
		{
			this.dirty = dirty;
			if (dirty)
				OnChanged();
		}

		public bool GetDataBindCalled() { return dataBindCalled; }
		public void SetDataBindCalled(bool called) { dataBindCalled = called; }

		/// <summary>
		/// Binds the chart to its data source; a member naming a relation ("Table.Relation") charts the
		/// child rows of the current parent row, found through the host control's binding context.
		/// </summary>
		public void DataBind()
		{
			cm = null;
			relationName = null;
			Control control = component as Control;
			if (_DataSource is System.Data.DataSet && _DataMember != null && _DataMember.IndexOf('.') > 0 && control != null && control.BindingContext != null)
			{
				int dot = _DataMember.LastIndexOf('.');
				cm = (CurrencyManager)control.BindingContext[_DataSource, _DataMember.Substring(0, dot)];
				relationName = _DataMember.Substring(dot + 1);
			}
			dataBindCalled = true;
			SetDirty(true);
		}

		/// <summary>Takes over the labels of newly bound data.</summary>
		public void InitializeAppearance(IChartData data)
		{
			dataBindCalled = true;
		}
	}

	public class LegendMargins : AppearanceBase
	{
		private int _Left = 5, _Right = 5, _Top = 5, _Bottom = 5;

		public int Left { get { return _Left; } set { _Left = value; } }
		public int Right { get { return _Right; } set { _Right = value; } }
		public int Top { get { return _Top; } set { _Top = value; } }
		public int Bottom { get { return _Bottom; } set { _Bottom = value; } }
	}

	/// <summary>The legend: where it stands, the share of the chart it takes, its text and box.</summary>
	public class LegendAppearance : ChartAppearance
	{
		private bool _Visible = false;
		private LegendLocation _Location = LegendLocation.Right;
		private int _SpanPercentage = 25;
		private Font _Font = DefaultConstants.D_AxisLabelFont;
		private Color _FontColor = Color.Black;
		private string _FormatString = "<ITEM_LABEL>";
		private Color _BackgroundColor = Color.FloralWhite;
		private Color _BorderColor = Color.Navy;
		private LineDrawStyle _BorderStyle = LineDrawStyle.Solid;
		private int _BorderThickness = 1;
		private byte _AlphaLevel = 150;
		private ChartTypeData _DataAssociation = ChartTypeData.CommonForBoth;
		private LegendMargins _Margins = new LegendMargins();

		public LegendAppearance(IChartComponent component) : base(component)
		{
		}

		public bool Visible { get { return _Visible; } set { _Visible = value; OnChanged(); } }
		public LegendLocation Location { get { return _Location; } set { _Location = value; OnChanged(); } }
		public int SpanPercentage { get { return _SpanPercentage; } set { _SpanPercentage = value; OnChanged(); } }
		public Font Font { get { return _Font; } set { _Font = value; OnChanged(); } }
		public Color FontColor { get { return _FontColor; } set { _FontColor = value; OnChanged(); } }
		public string FormatString { get { return _FormatString; } set { _FormatString = value; OnChanged(); } }
		public Color BackgroundColor { get { return _BackgroundColor; } set { _BackgroundColor = value; OnChanged(); } }
		public Color BorderColor { get { return _BorderColor; } set { _BorderColor = value; OnChanged(); } }
		public LineDrawStyle BorderStyle { get { return _BorderStyle; } set { _BorderStyle = value; OnChanged(); } }
		public int BorderThickness { get { return _BorderThickness; } set { _BorderThickness = value; OnChanged(); } }
		public byte AlphaLevel { get { return _AlphaLevel; } set { _AlphaLevel = value; OnChanged(); } }
		/// <summary>Which data of a combined chart the legend shows.</summary>
		public ChartTypeData DataAssociation { get { return _DataAssociation; } set { _DataAssociation = value; OnChanged(); } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public LegendMargins Margins { get { return _Margins; } }
	}

	/// <summary>A title at one side of the chart.</summary>
	public class TitleAppearance : ChartAppearance
	{
		private TitleLocation location;
		private bool _Visible = false;
		private string _Text = string.Empty;
		private int _Extent = 26;
		private Font _Font = new Font(FontFamily.GenericSansSerif, 9.75f);
		private Color _FontColor = Color.Black;
		private bool _FontSizeBestFit = false;
		private bool _WrapText = false;
		private StringAlignment _HorizontalAlign = StringAlignment.Near;
		private StringAlignment _VerticalAlign = StringAlignment.Center;
		private TextOrientation _Orientation;

		public TitleAppearance(IChartComponent component, TitleLocation location, TextOrientation orientation) : base(component)
		{
			this.location = location;
			_Orientation = orientation;
		}

		public void SetTitleLocation(TitleLocation location)
		{
			this.location = location;
		}

		public bool Visible { get { return _Visible; } set { _Visible = value; OnChanged(); } }
		public string Text { get { return _Text; } set { _Text = value; OnChanged(); } }
		/// <summary>Pixels the title takes at its side.</summary>
		public int Extent { get { return _Extent; } set { _Extent = value; OnChanged(); } }
		public Font Font { get { return _Font; } set { _Font = value; OnChanged(); } }
		public Color FontColor { get { return _FontColor; } set { _FontColor = value; OnChanged(); } }
		public bool FontSizeBestFit { get { return _FontSizeBestFit; } set { _FontSizeBestFit = value; OnChanged(); } }
		public bool WrapText { get { return _WrapText; } set { _WrapText = value; OnChanged(); } }
		public StringAlignment HorizontalAlign { get { return _HorizontalAlign; } set { _HorizontalAlign = value; OnChanged(); } }
		public StringAlignment VerticalAlign { get { return _VerticalAlign; } set { _VerticalAlign = value; OnChanged(); } }
		public TextOrientation Orientation { get { return _Orientation; } set { _Orientation = value; OnChanged(); } }
	}

	public class BorderAppearance : ChartAppearance
	{
		private Color _Color = Color.Black;
		private int _Thickness = 1;
		private LineDrawStyle _DrawStyle = LineDrawStyle.Solid;
		private int _CornerRadius = 0;
		private bool _Raised = false;

		public BorderAppearance(IChartComponent component) : base(component)
		{
		}

		public Color Color { get { return _Color; } set { _Color = value; OnChanged(); } }
		public int Thickness { get { return _Thickness; } set { _Thickness = value; OnChanged(); } }
		public LineDrawStyle DrawStyle { get { return _DrawStyle; } set { _DrawStyle = value; OnChanged(); } }
		public int CornerRadius { get { return _CornerRadius; } set { _CornerRadius = value; OnChanged(); } }
		public bool Raised { get { return _Raised; } set { _Raised = value; OnChanged(); } }
	}

	/// <summary>
	/// The colour model: its style, the colours it ranges over, its alpha, scaling and skin. A change
	/// makes the chart create a new colour model at its next drawing.
	/// </summary>
	public class ColorAppearance : ChartAppearance
	{
		private ColorModels _ModelStyle = ColorModels.Random;
		private Color _ColorBegin = DefaultConstants.D_ColorStart;
		private Color _ColorEnd = DefaultConstants.D_ColorEnd;
		private byte _AlphaLevel = 255;
		private Color[] _CustomPalette = new Color[0];
		private ColorScaling _Scaling = DefaultConstants.D_ColorScaling;
		private bool _Grayscale = DefaultConstants.D_ColorGrayscale;
		private SkinAppearance _Skin;
		private bool dirty = true;

		public ColorAppearance(IChartComponent component) : base(component)
		{
			_Skin = new SkinAppearance(component);
		}

		public ColorModels ModelStyle { get { return _ModelStyle; } set { _ModelStyle = value; SetDirty(true); } }
		public Color ColorBegin { get { return _ColorBegin; } set { _ColorBegin = value; SetDirty(true); } }
		public Color ColorEnd { get { return _ColorEnd; } set { _ColorEnd = value; SetDirty(true); } }
		public byte AlphaLevel { get { return _AlphaLevel; } set { _AlphaLevel = value; SetDirty(true); } }
		public Color[] CustomPalette { get { return _CustomPalette; } set { _CustomPalette = value; SetDirty(true); } }
		public ColorScaling Scaling { get { return _Scaling; } set { _Scaling = value; SetDirty(true); } }
		public bool Grayscale { get { return _Grayscale; } set { _Grayscale = value; SetDirty(true); } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SkinAppearance Skin { get { return _Skin; } }

		public bool IsDirty() { return dirty; }

		public void SetDirty(bool dirty)
		{
			this.dirty = dirty;
			if (dirty)
				OnChanged();
		}
	}

	/// <summary>The skin: paint elements that colour the chart items in turn (by row or by column).</summary>
	public class SkinAppearance : ChartAppearance
	{
		private bool _ApplyRowWise = false;
		private PaintElementCollection _PEs = new PaintElementCollection();

		public SkinAppearance(IChartComponent component) : base(component)
		{
		}

		public bool ApplyRowWise { get { return _ApplyRowWise; } set { _ApplyRowWise = value; OnChanged(); } }

		public PaintElementCollection GetElements()
		{
			return _PEs;
		}
	}

	public class StackAppearance : ChartAppearance
	{
		private StackStyle _StackStyle = StackStyle.Stacked;

		public StackAppearance(IChartComponent component) : base(component)
		{
		}

		public StackStyle StackStyle { get { return _StackStyle; } set { _StackStyle = value; OnChanged(); } }
	}

	/// <summary>Rotation (degrees) and scale (percent) of the 3D view.</summary>
	public class View3DAppearance : ChartAppearance
	{
		private float _XRotation = 150f;
		private float _YRotation = 30f;
		private float _ZRotation = 0f;
		private float _Scale = 60f;

		public View3DAppearance(IChartComponent component) : base(component)
		{
		}

		public float XRotation { get { return _XRotation; } set { _XRotation = value; OnChanged(); } }
		public float YRotation { get { return _YRotation; } set { _YRotation = value; OnChanged(); } }
		public float ZRotation { get { return _ZRotation; } set { _ZRotation = value; OnChanged(); } }
		public float Scale { get { return _Scale; } set { _Scale = value; OnChanged(); } }
	}

	/// <summary>The tooltips and the highlight of the data item under the mouse.</summary>
	public class WinTooltipAppearance : ChartAppearance
	{
		private TooltipDisplay _Display = TooltipDisplay.MouseMove;
		private string _FormatString = "<DATA_VALUE:00.##>";
		private Font _Font = DefaultConstants.D_AxisLabelFont;
		private Color _FontColor = Color.Black;
		private Color _BackColor = Color.LightYellow;
		private Color _BorderColor = Color.Black;
		private LineDrawStyle _BorderStyle = LineDrawStyle.Solid;
		private int _BorderThickness = 1;
		private byte _AlphaLevel = 255;
		private bool _HighlightDataPoint = true;
		private Color _HighlightFillColor = Color.Yellow;
		private Color _HighlightOutlineColor = Color.Black;
		private Infragistics.Win.UltraWinChart.TooltipOverflow _Overflow = Infragistics.Win.UltraWinChart.TooltipOverflow.Chart;
		private bool _UseControl = false;
		private Control _TooltipControl = null;
		private PaintElement _PE = new PaintElement();

		public WinTooltipAppearance(IChartComponent component) : base(component)
		{
		}

		public TooltipDisplay Display { get { return _Display; } set { _Display = value; OnChanged(); } }
		public string FormatString { get { return _FormatString; } set { _FormatString = value; OnChanged(); } }
		public Font Font { get { return _Font; } set { _Font = value; OnChanged(); } }
		public Color FontColor { get { return _FontColor; } set { _FontColor = value; OnChanged(); } }
		public Color BackColor { get { return _BackColor; } set { _BackColor = value; OnChanged(); } }
		public Color BorderColor { get { return _BorderColor; } set { _BorderColor = value; OnChanged(); } }
		public LineDrawStyle BorderStyle { get { return _BorderStyle; } set { _BorderStyle = value; OnChanged(); } }
		public int BorderThickness { get { return _BorderThickness; } set { _BorderThickness = value; OnChanged(); } }
		public byte AlphaLevel { get { return _AlphaLevel; } set { _AlphaLevel = value; OnChanged(); } }
		public bool HighlightDataPoint { get { return _HighlightDataPoint; } set { _HighlightDataPoint = value; OnChanged(); } }
		public Color HighlightFillColor { get { return _HighlightFillColor; } set { _HighlightFillColor = value; OnChanged(); } }
		public Color HighlightOutlineColor { get { return _HighlightOutlineColor; } set { _HighlightOutlineColor = value; OnChanged(); } }
		public Infragistics.Win.UltraWinChart.TooltipOverflow Overflow { get { return _Overflow; } set { _Overflow = value; } }
		/// <summary>When set, the tooltip control shows the item instead of a drawn tooltip.</summary>
		public bool UseControl { get { return _UseControl; } set { _UseControl = value; } }
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Control TooltipControl { get { return _TooltipControl; } set { _TooltipControl = value; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PaintElement PE { get { return _PE; } }
	}

	/// <summary>
	/// Drill-down: a click on a data item raises DrilledDown with the item and goes one level deeper;
	/// the drill layer then shows a button to go back.
	/// </summary>
	public class DrillDownAppearance : ChartAppearance
	{
		private bool _Enabled = false;
		private bool _ShowButton = true;
		private int _Depth = 0;

		public event DrillDownEventHandler DrilledDown;

		public DrillDownAppearance(IChartComponent component) : base(component)
		{
		}

		public bool Enabled { get { return _Enabled; } set { _Enabled = value; OnChanged(); } }
		public bool ShowButton { get { return _ShowButton; } set { _ShowButton = value; OnChanged(); } }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Depth { get { return _Depth; } set { _Depth = value; OnChanged(); } }

		/// <summary>
		/// Handles a click on a primitive: the drill layer's back button goes up a level, a data item
		/// goes down one.
		/// </summary>
		public void DrillDownHandler(string path, ChartDataEventArgs item)
		{
			if (path != null && path.StartsWith("Drill"))
			{
				if (_Depth > 0)
					Depth = _Depth - 1;
				return;
			}
			if (item == null)
				return;
			Depth = _Depth + 1;
			if (DrilledDown != null)
				DrilledDown(component, item);
		}
	}
}
