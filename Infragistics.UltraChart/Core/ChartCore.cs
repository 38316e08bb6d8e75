/*
 * Builds a chart's scene graph from a fixed stack of layers (border, title, legend, 2D or 3D grid,
 * chart, adornment, drill, skin) and keeps their data, color model, bounds and paths in step.
 * Assigning ChartType rebuilds the chart-data layer and the legend, then pushes the current data,
 * size and paths back into every layer. DrawChart first runs SetupDataModel, which turns the
 * component's data appearance into a ChartDataFilter held in `data`, then SetupColorModel, and
 * then fills the scene graph layer by layer, adding graphics-context clip changes between layers.
 * DrawChartWeb does the same work but splits the output into a fixed BaseScene and an enlarged
 * ScrollScene. Column/line and scatter/line charts use a second line layer in multipleLayers[0]
 * and per-series data in multipleData slots 0 and 1. When nothing is bound, or in design mode,
 * generated demo data or a surrogate table built from the bound schema supplies the values.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections;
using System.Data;

using Infragistics.UltraChart.Core.Layers;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Events;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core
{
	using Infragistics.UltraChart.Core.ColorModel;
	using Styles = Infragistics.UltraChart.Shared.Styles;

	/// <summary>
	/// Represents a chart
	/// 
	/// </summary>
	public class ChartCore : IDisposable
	{
		/// <summary>
		/// Disposes of resources used by this object.
		/// </summary>
		public void Dispose()
		{
			// Each resource is released and then nulled, so a second Dispose call skips what is
			// already gone.
			if (sceneGraph != null)
			{
				sceneGraph.Dispose();
				sceneGraph = null;
			}
			if (BaseScene != null)
			{
				BaseScene.Dispose();
				BaseScene = null;
			}
			if (ScrollScene != null)
			{
				ScrollScene.Dispose();
				ScrollScene = null;
			}
			if (layerHashTable != null)
			{
				layerHashTable.Clear();
				layerHashTable = null;
			}
			// Once these arrays are null, any later call that indexes them throws, such as the
			// ChartType setter or SetupDataModel, so the object can't be used after Dispose.
			multipleData = null;
			multipleLayers = null;
			if (labelHash != null)
			{
				labelHash.Clear();
				labelHash = null;
			}
			if (Environment != null)
			{
				Environment.Clear();
				Environment = null;
			}

		}

		//
		// streamlined fields
		//
		private bool dirty = true;
		/// <summary>
		/// DrawChart clears this scene graph and refills it on every redraw; hit testing and
		/// DrawInvalidChartImage also go through it.
		/// </summary>
		private SceneGraph sceneGraph;
		/// <summary>
		/// Holds the size from the last SetSize call. The ChartType setter reapplies it to the
		/// newly created layers, and DrawChartWeb overwrites it with the enlarged scroll size.
		/// </summary>
		private int componentWidth;
		private int componentHeight;
		/// <summary>
		/// SetupDataModel sets this to true at its start, and only the combination-chart setup
		/// methods reset it to false, when both series sources are bound; DrawChart reads it only
		/// for those chart types.
		/// </summary>
		private bool defaultNotRequired = false;
		/// <summary>
		/// The filtered data set that all layers share. Every assignment in this class wraps the
		/// source in a ChartDataFilter, which is why later code can cast it to IChartDataFilter.
		/// </summary>
		private Infragistics.UltraChart.Data.IChartData data = null;
		private Infragistics.UltraChart.Shared.Styles.ChartType chartType;
		/// <summary>
		/// The host supplies appearances, the design-mode flag, the user layer order and the
		/// DataValidity callback used by DrawInvalidChartImage.
		/// </summary>
		internal Infragistics.UltraChart.Resources.IChartComponent component;
		/// <summary>
		/// User layers keyed by name. Data, color model and bounds are copied into every entry, and
		/// each draw stores chartLayer in it under "Default", so that name can appear in the host's
		/// UserLayerIndex.
		/// </summary>
		private System.Collections.Hashtable layerHashTable = new System.Collections.Hashtable();
		/// <summary>
		/// Starts out null; it is assigned only through the LabelHash property, which also copies
		/// its entries into Environment.
		/// </summary>
		private System.Collections.Hashtable labelHash;

		//
		//core layers
		//
		private Infragistics.UltraChart.Core.Layers.BorderLayer borderLayer;
		private Infragistics.UltraChart.Core.Layers.TitleLayer titleLayer;
		private Infragistics.UltraChart.Core.Layers.DrillLayer drillLayer;
		private Infragistics.UltraChart.Core.Layers.GridLayer gridLayer;
		private Infragistics.UltraChart.Core.Layers.ChartLayer chartLayer;
		/// <summary>
		/// Shared name/value table that the layers can read. The constructor clears it and adds
		/// today's date, the current time and build strings; LabelHash adds its entries on top.
		/// </summary>
		public System.Collections.Hashtable Environment = new System.Collections.Hashtable();
		private Infragistics.UltraChart.Core.Layers.AdornmentLayer adornLayer;
		private Infragistics.UltraChart.Core.ColorModel.IColorModel colorModel;
		private Infragistics.UltraChart.Core.Layers.LegendLayer legendLayer;
		private Infragistics.UltraChart.Core.Layers.SkinLayer skinLayer;
		/// <summary>
		/// The text drawn when data binding was never performed. It is loaded from a resource key
		/// and is public, so the host can replace it.
		/// </summary>
		public string DataBindNotCalledMessage= SR.GetString("SR_18");

        //
		//multiple layers for multiple charts
		//
		private IChartData[] multipleData= new IChartData[3];
		/// <summary>
		/// For column/line and scatter/line charts, multipleLayers[0] holds the line layer drawn
		/// over chartLayer. multipleData[0] holds the column or scatter series and multipleData[1]
		/// the line series. The setter and SetupDataModel null every slot before refilling them.
		/// </summary>
		private ChartLayer[] multipleLayers= new ChartLayer[3];

		//
		//grid layers
		//
		public bool Is3D = false;
        /// <summary>
        /// Used in place of gridLayer whenever Is3D is true, for bounds, drawing and the grid
        /// handed to chartLayer.
        /// </summary>
        private Infragistics.UltraChart.Core.Layers.ThreeDGridLayer threeDGridLayer;

		/// <summary>
		/// Constructs a new instance of the <see cref="ChartCore"/> class.
		/// </summary>
		/// <param name="component">The chart component that hosts the chart</param>
		public ChartCore(IChartComponent component)
		{
			// The field is static, so the first ChartCore built in the process fills this sample
			// table and every later instance reuses it.
			if (surrogateTableData == null)
			{
				surrogateTableData = new Hashtable();
				DateTime now = DateTime.Now;

				// Each sample array has six entries, and CreateSurrogateDataSource reads only
				// indexes 0 to 4. Lookups there use the column's DataType.FullName, so the short
				// keys serve only as sources for the full-name aliases below.
				surrogateTableData["bool"] = new object[] { true, false, true, false, true, false };
				surrogateTableData["numeric"] = new object[] { 10, 20, 30, 40, 50, 60 };
				surrogateTableData["string"] = new object[] { "abc", "efg", "hij", "klm", "nmo", "pqr" };
				surrogateTableData["char"] = new object[] { 'a', 'b', 'c', 'd', 'e', 'f' };
				surrogateTableData["datetime"] = new object[] { now, now.AddDays(1), now.AddDays(2), now.AddDays(3), now.AddDays(4), now.AddDays(5) };
				// Each alias points to the same array instance as its short key, so all numeric
				// CLR and provider types get identical sample values.
				surrogateTableData["System.Boolean"] = surrogateTableData["bool"];
				surrogateTableData["System.Byte"] = surrogateTableData["numeric"];
				surrogateTableData["System.Char"] = surrogateTableData["char"];
				surrogateTableData["System.Data.OracleClient.OracleBoolean"] = surrogateTableData["bool"];
				surrogateTableData["System.Data.OracleClient.OracleDateTime"] = surrogateTableData["datetime"];
				surrogateTableData["System.Data.OracleClient.OracleNumber"] = surrogateTableData["numeric"];
				surrogateTableData["System.Data.OracleClient.OracleString"] = surrogateTableData["string"];
				surrogateTableData["System.Data.SqlTypes.SqlBoolean"] = surrogateTableData["bool"];
				surrogateTableData["System.Data.SqlTypes.SqlByte"] = surrogateTableData["numeric"];
				surrogateTableData["System.Data.SqlTypes.SqlDateTime"] = surrogateTableData["datetime"];
				surrogateTableData["System.Data.SqlTypes.SqlDecimal"] = surrogateTableData["numeric"];
				surrogateTableData["System.Data.SqlTypes.SqlDouble"] = surrogateTableData["numeric"];
				surrogateTableData["System.Data.SqlTypes.SqlInt16"] = surrogateTableData["numeric"];
				surrogateTableData["System.Data.SqlTypes.SqlInt32"] = surrogateTableData["numeric"];
				surrogateTableData["System.Data.SqlTypes.SqlInt64"] = surrogateTableData["numeric"];
				surrogateTableData["System.Data.SqlTypes.SqlSingle"] = surrogateTableData["numeric"];
				surrogateTableData["System.Data.SqlTypes.SqlString"] = surrogateTableData["string"];
				surrogateTableData["System.DateTime"] = surrogateTableData["datetime"];
				surrogateTableData["System.Decimal"] = surrogateTableData["numeric"];
				surrogateTableData["System.Double"] = surrogateTableData["numeric"];
				surrogateTableData["System.Int16"] = surrogateTableData["numeric"];
				surrogateTableData["System.Int32"] = surrogateTableData["numeric"];
				surrogateTableData["System.Int64"] = surrogateTableData["numeric"];
				surrogateTableData["System.SByte"] = surrogateTableData["numeric"];
				surrogateTableData["System.Single"] = surrogateTableData["numeric"];
				surrogateTableData["System.UInt16"] = surrogateTableData["numeric"];
				surrogateTableData["System.UInt32"] = surrogateTableData["numeric"];
				surrogateTableData["System.UInt64"] = surrogateTableData["numeric"];

			}

			// Environment is an instance field, so it is already empty here; the clear only
			// guarantees that construction starts from nothing.
			this.component = component;
			Environment.Clear();
			Environment[DefaultConstants.ENV_TODAY_DATE] = DateTime.Today;
			Environment[DefaultConstants.ENV_TODAY_DATETIME] = DateTime.Now;
			Environment["CORE_VERSION"] = "3.00.5000.24";
			string type="";
			type+="RELEASE ";
			type+="GAC_ABLE ";
			Environment["CORE_VERSION_TYPE"] = type;


			// The scene graph and color model must exist before the ChartType assignment below,
			// because the setter hands the color model to the new layers.
			sceneGraph = new SceneGraph();
			colorModel = new RandomColorModel();

			//initialize layers
			borderLayer = new BorderLayer(this.component, this);
			// All of these are created before ChartType is assigned, because the setter calls
			// SetDataIntoLayers, SetSize and SetPathInLayers, which use the title, legend, grid,
			// 3D grid, adornment, drill and border layers.
			titleLayer = new TitleLayer(this.component, this);
			adornLayer = new AdornmentLayer(this.component, this);
			gridLayer = new TwoDGridLayer(this.component, this);
			threeDGridLayer = new ThreeDGridLayer(this.component, this);
			drillLayer = new DrillLayer(this.component, this);
			skinLayer=new SkinLayer(this.component, this);

			//default chart type
			ChartType = ChartType.ColumnChart;
			gridLayer.SetChartType(ChartType.ColumnChart);

			// The setter has already regenerated demo data in design mode. This call also covers
			// runtime: CreateDemoData returns early there only when a DataSource is already bound,
			// and the result is then pushed into the layers.
			this.CreateDemoData();
			SetDataIntoLayers(ref data);

			// These are static texts, so every construction resets them from the resource strings.
			DataConstString.DataExcpText = SR.GetString("SR_26");
			DataConstString.DemoColLabel = SR.GetString("SR_24");
			DataConstString.DemoRowLabel = SR.GetString("SR_25");
		}

		public System.Collections.Hashtable LabelHash
		{
			get {return labelHash;}
			// Every key of the new table is copied into Environment, overwriting equal keys. Keys
			// from an earlier table stay in Environment, and assigning null leaves Environment
			// untouched.
			set
			{
				labelHash = value;
				if (labelHash != null)
				{
					System.Collections.IEnumerable keys = labelHash.Keys;
					foreach(Object key in keys)
						Environment[key] = labelHash[key];
				}
			}
		}

		/// <summary>
		/// Supplies the value passed to SimpleColorModel.SetColorByRow. It returns true for the
		/// listed line, area, pie, scatter, radar, spline, combination and most 3D types, and false
		/// for all others, for example 2D bar and column, the 2D stacked types, candle, step and
		/// custom.
		/// </summary>
		private bool GetColorByRowForChartType(ChartType type)
		{
			switch (type)
			{
				case Styles.ChartType.AreaChart:
				case Styles.ChartType.LineChart:
				case Styles.ChartType.PieChart:
				case Styles.ChartType.BubbleChart:
				case Styles.ChartType.ScatterChart:
				case Styles.ChartType.Bar3DChart:
				case Styles.ChartType.Column3DChart:
				case Styles.ChartType.Area3DChart:
				case Styles.ChartType.Line3DChart:
				case Styles.ChartType.Pie3DChart:
				case Styles.ChartType.StackColumn3DChart:
				case Styles.ChartType.StackBar3DChart:
				case Styles.ChartType.RadarChart:
				case Styles.ChartType.DoughnutChart:
				case Styles.ChartType.SplineChart:
				case Styles.ChartType.SplineAreaChart:
				case Styles.ChartType.ColumnLineChart:
				case Styles.ChartType.ScatterLineChart:
					return true;

				default:
					return false;
			}
		}

		/// <summary>
		/// Gets/sets chart type
		/// 
		/// </summary>
		public ChartType ChartType
		{
			get
			{
				return chartType;
			}

			set
			{
				// Keeping the previous type lets the axis format strings below be written only on
				// a real change of type, so assigning the same type again keeps format strings the
				// user has set.
				ChartType previousChartType = chartType;

				chartType = value;
				bool byRow = GetColorByRowForChartType(value);
				bool doesChartPrefersGridLayer = true;
				// The four axis appearances are fetched up front because several cases below, and
				// the Bar3D restore step above, rewrite their label format strings.
				AxisAppearance axisX = (AxisAppearance) component.GetChartAppearance(ChartAppearanceTypes.XAxis);
				AxisAppearance axisY = (AxisAppearance) component.GetChartAppearance(ChartAppearanceTypes.YAxis);
				AxisAppearance axisYAxis = (AxisAppearance) component.GetChartAppearance(ChartAppearanceTypes.Y2Axis);
				AxisAppearance axisZ = (AxisAppearance) component.GetChartAppearance(ChartAppearanceTypes.ZAxis);
				// the 3D bars number their values on Z (below); the other 3D charts label their series on it
				if (previousChartType == Styles.ChartType.Bar3DChart || previousChartType == Styles.ChartType.StackBar3DChart)
					axisZ.Labels.ItemFormatString = "<ITEM_LABEL>";
				// Any secondary line layer and per-series data from the previous type are
				// discarded; only the two combination cases below create a new multipleLayers[0].
				for (int i=0; i< multipleLayers.Length; i++) multipleLayers[i]= null;
				for (int i=0; i< multipleData.Length; i++) multipleData[i]= null;


				//first create charts, depending upon chart type
				switch (chartType)
				{
					case ChartType.AreaChart:
						chartLayer = new AreaLayer(component, this);
						legendLayer= new DiscreteColorLegendLayer(component, this);
						Is3D = false;
						break;

					case ChartType.BarChart:
						chartLayer = new BarLayer(component, this);
						legendLayer= new DiscreteColorLegendLayer(component, this);
						Is3D = false;
						break;

					case ChartType.ColumnChart:
						chartLayer = new ColumnLayer(component, this);
						legendLayer= new DiscreteColorLegendLayer(component, this);
						Is3D = false;
						break;

					// CustomChart is drawn by the heat-map layer with an icon legend, and
					// Custom3DChart by its 3D counterpart.
					case ChartType.CustomChart:
						chartLayer = new HeatMapLayer(component, this);
						legendLayer= new IconLegendLayer(component, this);
						Is3D = false;
						break;

					case ChartType.LineChart:
						chartLayer = new LineLayer(component, this);
						legendLayer= new DiscreteColorLegendLayer(component, this);
						Is3D = false;
						break;

					case ChartType.PieChart:
						chartLayer = new PieLayer(component, this);
						legendLayer= new DiscreteColorLegendLayer(component, this);
						// Pie, doughnut, radar and 3D pie set this to false, which hides the grid
						// layer further down; every other case keeps the grid visible.
						doesChartPrefersGridLayer = false;
						Is3D = false;
						break;

					case ChartType.DoughnutChart:
						chartLayer = new DoughnutLayer(component, this);
						legendLayer= new DiscreteColorLegendLayer(component, this);
						doesChartPrefersGridLayer = false;
						Is3D = false;
						break;

					case ChartType.SplineChart:
						chartLayer = new SplineLayer(component, this);
						legendLayer= new DiscreteColorLegendLayer(component, this);
						doesChartPrefersGridLayer = true;
						Is3D = false;
						break;

					case ChartType.SplineAreaChart:
						chartLayer = new SplineAreaLayer(component, this);
						legendLayer= new DiscreteColorLegendLayer(component, this);
						doesChartPrefersGridLayer = true;
						Is3D = false;
						break;

					case ChartType.RadarChart:
						chartLayer = new RadarLayer(component, this);
						legendLayer= new DiscreteColorLegendLayer(component, this);
						doesChartPrefersGridLayer = false;
						Is3D = false;
						break;

					case ChartType.BubbleChart:
						chartLayer= new BubbleLayer(component, this);
						legendLayer= new IconLegendLayer(component, this);
						Is3D = false;
						break;

					case ChartType.ScatterChart:
						chartLayer= new ScatterLayer(component, this);
						legendLayer= new IconLegendLayer(component, this);
						Is3D = false;
						break;

					case ChartType.Custom3DChart:
						chartLayer = new Heatmap3DLayer(component, this);
						legendLayer= new IconLegendLayer(component, this);
						Is3D = true;
						doesChartPrefersGridLayer = true;
						if (previousChartType != Styles.ChartType.Custom3DChart)
						{
							// Example: switching from Column3DChart to Custom3DChart sets X and Y
							// to item labels and Y2 to values with two decimals; assigning
							// Custom3DChart while already on it leaves all three unchanged.
							axisX.Labels.ItemFormatString = "<ITEM_LABEL>";
							axisY.Labels.ItemFormatString = "<ITEM_LABEL>";
							axisYAxis.Labels.ItemFormatString = "<DATA_VALUE:00.00>";
						}
						break;

					case ChartType.Bar3DChart:
						chartLayer = new Bar3DLayer(component, this);
						legendLayer= new DiscreteColorLegendLayer(component, this);
						Is3D = true;
						doesChartPrefersGridLayer = true;
						if (previousChartType != Styles.ChartType.Bar3DChart)
						{
							axisY.Labels.ItemFormatString = "<ITEM_LABEL>";
							axisX.Labels.ItemFormatString = "<ITEM_LABEL>";
							axisYAxis.Labels.ItemFormatString = "<ITEM_LABEL>";
							axisZ.Labels.ItemFormatString = "<DATA_VALUE:0.##>";
						}
						break;

					case ChartType.Line3DChart:
						chartLayer = new Line3DLayer(component, this);
						legendLayer= new DiscreteColorLegendLayer(component, this);
						Is3D = true;
						doesChartPrefersGridLayer = true;
						if (previousChartType != Styles.ChartType.Line3DChart)
						{
							axisX.Labels.ItemFormatString = "<ITEM_LABEL>";
							axisY.Labels.ItemFormatString = "<ITEM_LABEL>";
							axisYAxis.Labels.ItemFormatString = "<DATA_VALUE:00.00>";
						}
						break;

					case ChartType.Column3DChart:
						chartLayer = new Column3DLayer(component, this);
						legendLayer= new DiscreteColorLegendLayer(component, this);
						Is3D = true;
						doesChartPrefersGridLayer = true;
						if (previousChartType != Styles.ChartType.Column3DChart)
						{
							axisX.Labels.ItemFormatString = "<ITEM_LABEL>";
							axisY.Labels.ItemFormatString = "<ITEM_LABEL>";
							axisYAxis.Labels.ItemFormatString = "<DATA_VALUE:00.00>";
						}
						break;

					case ChartType.Pie3DChart:
						chartLayer = new Pie3DLayer(component, this);
						legendLayer= new DiscreteColorLegendLayer(component, this);
						Is3D = true;
						doesChartPrefersGridLayer = false;
						break;

					case ChartType.Area3DChart:
						chartLayer = new Area3DLayer(component, this);
						legendLayer= new DiscreteColorLegendLayer(component, this);
						Is3D = true;
						doesChartPrefersGridLayer = true;
						if (previousChartType != Styles.ChartType.Area3DChart)
						{
							axisX.Labels.ItemFormatString = "<ITEM_LABEL>";
							axisY.Labels.ItemFormatString = "<ITEM_LABEL>";
							axisYAxis.Labels.ItemFormatString = "<DATA_VALUE:00.00>";
						}
						break;

					case ChartType.CandleChart:
						chartLayer = new CandleLayer(component, this);
						legendLayer= new CandleLegendLayer(component, this);
						Is3D = false;
						break;

					case ChartType.StepLineChart:
						chartLayer = new StepLineLayer(component, this);
						legendLayer= new DiscreteColorLegendLayer(component, this);
						Is3D = false;
						break;

					case ChartType.StepAreaChart:
						// The step-area type reuses the step-line layer class, created with an
						// extra true argument.
						chartLayer = new StepLineLayer(component, this, true);
						legendLayer= new DiscreteColorLegendLayer(component, this);
						Is3D = false;
						break;

					case ChartType.StackBarChart:
						chartLayer = new BarLayer(component, this);
						legendLayer= new DiscreteColorLegendLayer(component, this);
						// Each stacked type reuses its plain layer class with Stacked set, so the
						// 2D and 3D stacked variants differ from the plain ones only by that flag.
						chartLayer.Stacked = true;
						Is3D = false;
						break;

					case ChartType.StackColumnChart:
						chartLayer = new ColumnLayer(component, this);
						chartLayer.Stacked = true;
						legendLayer= new DiscreteColorLegendLayer(component, this);
						Is3D = false;
						break;

					case ChartType.StackBar3DChart:
						chartLayer = new Bar3DLayer(component, this);
						chartLayer.Stacked = true;
						legendLayer= new DiscreteColorLegendLayer(component, this);
						Is3D = true;
						doesChartPrefersGridLayer = true;
						if (previousChartType != Styles.ChartType.StackBar3DChart)
						{
							axisY.Labels.ItemFormatString = "<ITEM_LABEL>";
							axisX.Labels.ItemFormatString = "<ITEM_LABEL>";
							axisYAxis.Labels.ItemFormatString = "<ITEM_LABEL>";
							axisZ.Labels.ItemFormatString = "<DATA_VALUE:0.##>";
						}
						break;

					case ChartType.StackColumn3DChart:
						chartLayer = new Column3DLayer(component, this);
						chartLayer.Stacked = true;
						legendLayer= new DiscreteColorLegendLayer(component, this);
						Is3D = true;
						doesChartPrefersGridLayer = true;
						if (previousChartType != Styles.ChartType.StackColumn3DChart)
						{
							axisX.Labels.ItemFormatString = "<ITEM_LABEL>";
							axisY.Labels.ItemFormatString = "<ITEM_LABEL>";
							axisYAxis.Labels.ItemFormatString = "<DATA_VALUE:00.00>";
						}

						break;

					case ChartType.ColumnLineChart:
						chartLayer = new ColumnLayer(component, this);
						// chartLayer draws the columns and multipleLayers[0] draws the line over
						// them; ResizeAllLayers and DrawChart both require this slot to be filled
						// for the two combination types.
						multipleLayers[0]= new LineLayer(component, this);
						legendLayer= new DiscreteColorLegendLayer(component, this);
						Is3D = false;
						break;

					case ChartType.ScatterLineChart:
						chartLayer = new ScatterLayer(component, this);
						multipleLayers[0]= new LineLayer(component, this);
						legendLayer= new IconLegendLayer(component, this);
						Is3D = false;
						break;

					// Any type not listed falls back to a column layer; the legend layer from the
					// previous type is kept as it was.
					default:
						chartLayer = new ColumnLayer(component, this);
						Is3D = false;
						break;
				}

				// The row/column coloring is pushed only when the current model is a
				// SimpleColorModel; SetupColorModel sets it again on each redraw when the color
				// appearance is dirty.
				if (colorModel is SimpleColorModel)
					((SimpleColorModel) colorModel).SetColorByRow(byRow);

				// Demo data is regenerated only in design mode, so at runtime the data set already
				// bound is kept when the chart type changes.
				if (component.IsDesignMode())
				{
					CreateDemoData();
				}
				// The new chart and legend layers get the current data before grid visibility,
				// color model, size and paths are applied below.
				SetDataIntoLayers(ref data);

				// Only the grid matching the dimensionality gets the new type and visibility; the
				// other grid keeps its old settings.
				if (Is3D)
				{
					threeDGridLayer.SetChartType(chartType);
					threeDGridLayer.SetVisible(doesChartPrefersGridLayer);
				}
				else
				{
					gridLayer.SetChartType(chartType);
					gridLayer.SetVisible(doesChartPrefersGridLayer);
				}

				chartLayer.SetColorModel(colorModel);

				// User layers in LayerHash receive the same color model instance as the chart
				// layer.
				if (layerHashTable != null)
					foreach(Object key in LayerHash.Keys)
						((ILayer) layerHashTable[key]).ChartColorModel = colorModel;

				if (ChartType == Styles.ChartType.ColumnLineChart ||
					ChartType == Styles.ChartType.ScatterLineChart)
					if (multipleLayers[0] != null)
						multipleLayers[0].SetColorModel(colorModel);
				
				legendLayer.SetColorModel(colorModel);
				legendLayer.SetChart(chartLayer);

				// Reapplies the stored size so that the freshly created chart and legend layers
				// get bounds; before the host's first SetSize call this is 0 by 0.
				SetSize(componentWidth, componentHeight);

				// Paths must be reassigned because chartLayer and legendLayer are new objects.
				SetPathInLayers();
			}
		}

		/// <summary>
		/// This is a hack which returns the IChartData that is used in ChartLayer
		/// for chart drawing. By this we can get the information about the chart, 
		/// based on a primitive that is created for that chart.
		/// </summary>
		/// 
		/// <returns>Returns a reference to the data currently
		/// held by the ChartLayer.
		/// </returns>
		public IChartData GetCurrentDataRef()
		{
			return data;
		}

		/// <summary>
		/// This returns the IChartData that is used in the ChartLayer for chart drawing in multiple
		/// chart case especially. This is basically used to return the IChartData set by user into ChartCore
		/// class.
		/// </summary>
		/// <returns></returns>
		public IChartData[] GetCurrentMultipleDataRef()
		{
			// Returns the array itself, so callers see later changes to its slots made by
			// SetupDataModel and the setter.
			return multipleData;
		}

		/// <summary>
		/// Returns the scene graph for this chart
		/// 
		/// </summary>
		public SceneGraph SceneGraph
		{
			get
			{
				return sceneGraph;
			}
		}

		/// <summary>
		/// Gets/sets dirty flag indicating whether chart needs to be
		/// redrawn whenever its demanded.
		/// </summary>
		public bool Dirty
		{
			get
			{
				return dirty;
			}

			set
			{
				dirty = value;
			}
		}

		/// <summary>
		/// Uses the title layer's inner area as the legend's outer bounds and lets the legend
		/// recalculate its inner bounds.
		/// </summary>
		private void SetDataIntoLegendForScatterLine(ChartTypeData chartTypeData)
		{
			SetDataIntoLegendForScatterLine(chartTypeData, titleLayer.GetInnerBounds(), true);
		}

		/// <summary>
		/// Unlike the column/line version, this builds a new legend layer on each call: an icon
		/// legend over the scatter layer or a discrete color legend over the line layer. Per-series
		/// branches are tried first, then CommonForBoth, then the shared data. Example: LineChart
		/// with multipleData[1] null reaches the later LineChart branch and shows the shared data
		/// through the line layer. Any other association leaves legendLayer unchanged.
		/// </summary>
		private void SetDataIntoLegendForScatterLine(ChartTypeData chartTypeData, Rectangle outerBounds, bool reCalculateBoundsAfter)
		{
			if (multipleData != null && multipleData[0] != null && chartTypeData == ChartTypeData.ScatterChart)
			{
				legendLayer= new IconLegendLayer(component, this);
				legendLayer.SetBounds(outerBounds, reCalculateBoundsAfter);
				legendLayer.SetColorModel(colorModel);
				legendLayer.SetChart(chartLayer);
				legendLayer.SetData(multipleData[0]);
			}
			else if (multipleData != null && multipleData[1] != null && chartTypeData == ChartTypeData.LineChart)
			{
				legendLayer= new DiscreteColorLegendLayer(component, this);
				legendLayer.SetBounds(outerBounds, reCalculateBoundsAfter);
				legendLayer.SetColorModel(colorModel);
				legendLayer.SetChart(multipleLayers[0]);
				legendLayer.SetData(multipleData[1]);
			}
			else if (chartTypeData == ChartTypeData.CommonForBoth)
			{
				// default is common for both.
				if (multipleData != null && multipleData[0] != null && multipleData[1] != null)
				{
					legendLayer= new IconLegendLayer(component, this);
					legendLayer.SetChart(chartLayer);
					legendLayer.SetData(multipleData[0]);
				}
				else if (multipleData != null && multipleData[0] != null)
				{
					legendLayer= new DiscreteColorLegendLayer(component, this);
					legendLayer.SetChart(multipleLayers[0]);
					legendLayer.SetData(data);
				}
				else
				{
					legendLayer= new IconLegendLayer(component, this);
					legendLayer.SetChart(chartLayer);
					legendLayer.SetData(data);
				}

				// In this branch the bounds and color model are applied after the data, once for
				// whichever legend was chosen above.
				legendLayer.SetBounds(outerBounds, reCalculateBoundsAfter);
				legendLayer.SetColorModel(colorModel);

			}
			else if (chartTypeData == ChartTypeData.LineChart)
			{
				legendLayer= new DiscreteColorLegendLayer(component, this);
				legendLayer.SetChart(multipleLayers[0]);
				legendLayer.SetData(data);
				legendLayer.SetBounds(outerBounds, reCalculateBoundsAfter);
				legendLayer.SetColorModel(colorModel);
			}
			else if (chartTypeData == ChartTypeData.ScatterChart)
			{
				legendLayer= new IconLegendLayer(component, this);
				legendLayer.SetChart(chartLayer);
				legendLayer.SetData(data);
				legendLayer.SetBounds(outerBounds, reCalculateBoundsAfter);
				legendLayer.SetColorModel(colorModel);
			}
		}

		/// <summary>
		/// Retargets the existing legend layer without replacing it. Column association uses slot 0
		/// with chartLayer, line association uses slot 1 with the line layer, and anything else, or
		/// a missing slot, falls back to chartLayer with the shared data.
		/// </summary>
		private void SetDataIntoLegendForColumnLine(ChartTypeData chartTypeData)
		{
			if (multipleData != null && multipleData[0] != null && chartTypeData == ChartTypeData.ColumnChart)
			{
				legendLayer.SetChart(chartLayer);
				legendLayer.SetData(multipleData[0]);
			}
			else if (multipleData != null && multipleData[1] != null && chartTypeData == ChartTypeData.LineChart)
			{
				legendLayer.SetChart(multipleLayers[0]);
				legendLayer.SetData(multipleData[1]);
			}
			else
			{
				// default is common for both.
				legendLayer.SetChart(chartLayer);
				legendLayer.SetData(data);
			}
		}

		/// <summary>
		/// Only the scatter/line path rebuilds the legend layer object; every other type goes
		/// through the column/line version.
		/// </summary>
		private void setDataIntoLegendForMultipleCharts(ChartTypeData chartTypeData)
		{
			if (ChartType == Styles.ChartType.ScatterLineChart)
                this.SetDataIntoLegendForScatterLine(chartTypeData);
			else
				this.SetDataIntoLegendForColumnLine(chartTypeData);
		}
		/// <summary>
		/// Associate data with the chart (all layers)
		/// 
		/// </summary>
		/// <param name="data">
		/// Data set to associate the chart with
		/// 
		/// </param>
		protected void SetDataIntoLayers(ref IChartData data)
		{
			// For the two combination types, chartLayer gets its data from the per-series setup
			// methods or from SetDataIntoMultipleLayersIfRequired*, so it is skipped here.
			if (Styles.ChartType.ColumnLineChart != ChartType && Styles.ChartType.ScatterLineChart != ChartType)
				chartLayer.SetData(data);
			if (layerHashTable != null)
				foreach(Object key in LayerHash.Keys)
					((ILayer) layerHashTable[key]).ChartData = data;

			// The legend's DataAssociation decides which series the legend shows when a
			// combination chart is active.
			LegendAppearance legendAppearance = (LegendAppearance) component.GetChartAppearance(ChartAppearanceTypes.Legend);
			ChartTypeData chartTypeData = legendAppearance.DataAssociation;
			if (Styles.ChartType.ColumnLineChart == ChartType || Styles.ChartType.ScatterLineChart == ChartType)
				setDataIntoLegendForMultipleCharts(chartTypeData); 
			else
				legendLayer.SetData(data);
			colorModel.SetData(data);
			// The 2D grid gets the shared data plus, for combination charts, the whole per-series
			// array as optional data; for other types the optional data is reset to null.
			gridLayer.SetData(data);
			if (Styles.ChartType.ColumnLineChart == ChartType || Styles.ChartType.ScatterLineChart == ChartType)
				gridLayer.SetOptionalData(multipleData);
			else 
				gridLayer.SetOptionalData(null);

			threeDGridLayer.SetData(data);
			// The adornment layer is emptied on every data change.
			adornLayer.Clear();
		}

		/// <summary>
		/// Gets the layer with which associated data with is rendered
		/// 
		/// </summary>
		/// 
		/// <returns>A <see cref="Infragistics.UltraChart.Core.Layers.ChartLayer"/> object
		/// encapsulating the current chart data layer
		/// </returns>
		public ChartLayer GetChartLayer()
		{
			return chartLayer;
		}

		/// <summary>
		/// Gets the title layer
		/// 
		/// </summary>
		/// <returns>The TitleLayer</returns>
		public TitleLayer GetTitleLayer()
		{
			return titleLayer;
		}

		/// <summary>
		/// Gets the drill-down layer
		/// </summary>
		/// 
		/// <returns>The DrillLayer</returns>
		public DrillLayer GetDrillLayer()
		{
			return drillLayer;
		}

		/// <summary>
		/// Gets the border layer
		/// 
		/// </summary>
		/// <returns>The BorderLayer</returns>
		public BorderLayer GetBorderLayer()
		{
			return borderLayer;
		}

		/// <summary>
		/// Gets the grid layer
		/// 
		/// </summary>
		/// <returns>The GridLayer</returns>
		public ILayer GetGridLayer()
		{
			// Callers get whichever grid is active, so the result flips type when ChartType moves
			// between 2D and 3D.
			if (Is3D)
				return threeDGridLayer;
			return gridLayer;
		}

		/// <summary>
		/// Returns the 3d grid layer
		/// 
		/// </summary>
		/// <returns>The 3d grid layer</returns>
		public ThreeDGridLayer GetGrid3DLayer()
		{
			return threeDGridLayer;
		}

		/// <summary>
		/// Gets the legend layer
		/// 
		/// </summary>
		/// <returns>The LegendLayer</returns>
		public LegendLayer GetLegendLayer()
		{
			return legendLayer;
		}

		/// <summary>
		/// Gets the adornment layer
		/// 
		/// </summary>
		/// <returns>returns the Adornment layer</returns>
		public AdornmentLayer GetAdornmentLayer()
		{
			return adornLayer;
		}

		/// <summary>
		/// Gets the color model for this chart
		/// 
		/// </summary>
		/// <returns>The current <see cref="Infragistics.UltraChart.Core.ColorModel.IColorModel"/> model
		/// object</returns>
		public IColorModel GetIColorModel()
		{
			return colorModel;
		}

		/// <summary>
		/// Stores the size and relays out every layer; ResizeAllLayers also sets dirty, so the next
		/// DrawChart rebuilds.
		/// </summary>
		public void SetSize(int width, int height)
		{
			componentWidth = width;
			componentHeight = height;
			ResizeAllLayers();
		}

		/// <summary>
		/// Each child's path extends its container's dotted path, for example the title's
		/// "Border.Title" extends the border's "Border".
		/// </summary>
		private void SetPathInLayers()
		{
			borderLayer.Path = "Border";
			titleLayer.Path = "Border.Title";
			legendLayer.Path = "Border.Title.Legend";
			drillLayer.Path = "Drill";
			if (Is3D)
			{
				threeDGridLayer.Path = "Border.Title.Grid3D";
				threeDGridLayer.Path += ".Chart";
				adornLayer.Path = threeDGridLayer.Path + ".Chart.Adorn";
			}
			else
			{
				gridLayer.Path = "Border.Title.Grid";
				chartLayer.Path = gridLayer.Path + ".Chart";
				adornLayer.Path = chartLayer.Path + ".Chart.Adorn";
			}
		}

		/// <summary>
		/// Nests the bounds: the border gets the full component rectangle, the title gets the
		/// border's inner area, a visible legend gets the title's inner area, and the active
		/// visible grid gets what remains. The chart, user, drill and adornment layers all share
		/// the final rectangle. Example: with the legend and grid hidden, the chart gets the
		/// title's inner bounds directly.
		/// </summary>
		public void ResizeAllLayers()
		{
			dirty = true;

			borderLayer.SetBounds(0, 0, componentWidth, componentHeight);

			// Each step reads the inner bounds after SetBounds, so the order of these calls fixes
			// how space is divided.
			Rectangle bounds = borderLayer.GetInnerBounds();
			titleLayer.SetBounds(bounds);

			bounds = titleLayer.GetInnerBounds();

			if (legendLayer.IsVisible())
			{
				legendLayer.SetBounds(bounds);
				bounds = legendLayer.GetInnerBounds();
			}

			// Only the grid matching Is3D takes its share of the space.
			if (Is3D)
			{
				if (threeDGridLayer.IsVisible())
				{
					threeDGridLayer.SetBounds(bounds);
					bounds = threeDGridLayer.GetInnerBounds();
				}
			}
			else
			{
				if (gridLayer.IsVisible())
				{
					gridLayer.SetBounds(bounds);
					bounds = gridLayer.GetInnerBounds();

					// SubChart 
					LegendAppearance legendAppearance = (LegendAppearance) component.GetChartAppearance(ChartAppearanceTypes.Legend);
					ChartTypeData chartTypeData = legendAppearance.DataAssociation;
					if (Styles.ChartType.ColumnLineChart == ChartType || Styles.ChartType.ScatterLineChart == ChartType)
						setDataIntoLegendForMultipleCharts(chartTypeData); 
					else
						legendLayer.SetData(data);
				}
			}

			// User layers get the same rectangle through OuterBound rather than SetBounds.
			chartLayer.SetBounds(bounds);
			if (layerHashTable != null)
				foreach(Object key in LayerHash.Keys)
					((ILayer) layerHashTable[key]).OuterBound = bounds;
			drillLayer.SetBounds(bounds);

			// Combination charts need multipleLayers[0] to exist here; the ChartType setter
			// creates it for both types.
			if (Styles.ChartType.ColumnLineChart == ChartType || Styles.ChartType.ScatterLineChart == ChartType)
				multipleLayers[0].SetBounds(bounds);

			adornLayer.SetBounds(bounds);
		} // ResizeAllLayers()

		/// <summary>
		/// Outside design mode it returns without touching `data` when a DataSource is bound; in
		/// design mode it always generates new values. rng has a fixed seed, so each new instance
		/// produces the same sequence of demo sets.
		/// </summary>
		protected void CreateDemoData()
		{
			if (component.IsDesignMode() == false)
			{
				DataAppearance dataApp = (DataAppearance) component.GetChartAppearance(ChartAppearanceTypes.Data);
				if (dataApp.DataSource != null)
					return;
			}

			IChartData rawData,raw1, raw2;
			raw1= raw2= null;

			switch (chartType)
			{
				case ChartType.StackBarChart:
				case ChartType.StackColumnChart:
				case ChartType.StackBar3DChart:
				case ChartType.StackColumn3DChart:
					// Next(100, 500) returns 100 to 499, because the upper bound of Random.Next is
					// exclusive.
					rawData= new ChartDemoData(3, 4, 1,
						rng.Next(100, 500), false);
					break;

				case ChartType.AreaChart:
				case ChartType.LineChart:
					rawData= new ChartDemoData(3, 4, 1,
						rng.Next(100, 500), false);
					break;

				case ChartType.BarChart:
				case ChartType.ColumnChart:
					rawData= new ChartDemoData(3, 4, 1,
						rng.Next(100, 500), false);
					break;

				case ChartType.ColumnLineChart:
				case ChartType.ScatterLineChart:
					rawData= new ChartDemoData(3, 4, 1,
						rng.Next(100, 500), false);

					raw1= new ChartDemoData(3, 4, 1,
						rng.Next(100, 500), false);

					raw2= new ChartDemoData(3, 4, 1,
						rng.Next(100, 500), false);
					break;

				case ChartType.RadarChart:
					rawData= new ChartDemoData(3, 5, 1,
						rng.Next(100, 500), false);
					break;

				case ChartType.CustomChart:
				case ChartType.Custom3DChart:
				case ChartType.Area3DChart:
				case ChartType.Bar3DChart:
				case ChartType.Column3DChart:
				case ChartType.Line3DChart:
				{
					// Next(5, 7) gives 5 or 6 rows and 5 or 6 columns.
					int rows=  rng.Next(5,7);
					int cols=  rng.Next(5,7);
					double [,] rawerData= new double[rows, cols];
					
					try
					{
						for (int r=0; r< rows; r++)
						{
							for (int c=0; c< cols; c++)
							{
								// value = |50·sin(2πr/m)·cos(2πc/m)| + 0.01, where m is the larger
								// dimension, so every value is above zero. Example with m = 6, r =
								// 1, c = 0: 50·0.866·1 + 0.01 = 43.31. Row 0 is 0.01 throughout.
								rawerData[r,c] = Math.Abs(50 * Math.Sin((double) r*2*Math.PI/Math.Max(rows,
									cols)) * Math.Cos((double) c*2*Math.PI/Math.Max(rows, cols))) + 0.01;
							}
						}
               
						rawData= new ArrayToChartAdapter(rawerData);
					}
					catch (Exception)
					{
						// If the surface can't be built, a 6 by 6 generated set is used instead.
						rawData= new ChartDemoData(6, 6, rng.Next(1, 99),
							rng.Next(100, 500), false);					
					}
					break;
					
				}

				case ChartType.PieChart:
				case ChartType.Pie3DChart:
					rawData= new ChartDemoData(
						5, 8, 100, 500, false);
					break;

				case ChartType.BubbleChart:
					rawData= new ChartDemoData(rng.Next(5,30), 5, 1, 100, false);
					break;

				case ChartType.ScatterChart:
				{
					// Columns hold 1 to 4, then r+1 to r+4, then |col0·50·sin(2π·col1/40)| + 0.01.
					// Example: r = 9 with col0 = 2 and col1 = 10 gives 2·50·sin(π/2) + 0.01 =
					// 100.01.
					double [,] scatterData= new double[150, 3];
					for (int r=0; r< 50; r++)
					{
						scatterData[r,0] = rng.Next(1, 5);
						scatterData[r,1] = rng.Next(r+1, r+5);
						scatterData[r,2] = Math.Abs(scatterData[r,0] * 50 * Math.Sin(scatterData[r,1]*2*Math.PI/40)) + 0.01;
					}
					rawData= new ArrayToChartAdapter(scatterData);
					break;
				}
					
				// The candle and both step types all use the candle demo set.
				case ChartType.CandleChart:
					rawData= new CandleChartDemoData();
					break;

				case ChartType.StepLineChart:
				case ChartType.StepAreaChart:
					rawData= new CandleChartDemoData();
					break;

				default:
					// The row count is 3 to 7 and the column count 3 to 14, since each upper bound
					// is exclusive.
					rawData= new ChartDemoData(rng.Next(3, 8), rng.Next(3, 15), rng.Next(1, 90),
						rng.Next(100, 500), false);
					break;
			}

			// The per-series slots are filled only for the combination types; other types leave
			// them as they were.
			data= new ChartDataFilter(rawData);
			if (raw1 != null)
				multipleData[0]= new ChartDataFilter(raw1);
			if (raw2 != null)
				multipleData[1]= new ChartDataFilter(raw2);
			
			
		}

        /// <summary>
		/// Regenerates the demo data and associates it with the layers.
		/// </summary>
		public void ResetDemoData()
		{
			// When a DataSource is bound outside design mode, CreateDemoData returns early and
			// only the existing data is pushed into the layers again.
			this.CreateDemoData();
			this.SetDataIntoLayers(ref this.data);
		}

		/// <summary>
		/// Rebuilds the scene graph when dirty. It sets up data, checks binding, hands the grid to
		/// the chart layers, clears, sets up color, then draws border, title, drill, grid, chart,
		/// user layers, the secondary line, legend and skin, adding clip contexts between them.
		/// Because dirty is cleared before any of this, an early error return also counts as drawn
		/// until Dirty or ResizeAllLayers sets it again.
		/// </summary>
		public void DrawChart()
		{
            if (!dirty)
			    return;
			
			dirty = false;

			SetupDataModel();

			//
			//check if data is indeed bound to the chart (control) and
			//if its in design mode or not.
			//if its not in the design mode and data bind is never called
			//its better NOT to go ahead with the rendering and let the
			//user know of such a situation.
			//
			DataAppearance dtApp= (DataAppearance) component.GetChartAppearance(ChartAppearanceTypes.Data);
			// The combination types are excluded here because they may bind per-series sources
			// instead; their check below also requires defaultNotRequired, which stays true unless
			// both series sources were bound.
			if (dtApp.GetDataBindCalled() == false && 
					component.IsDesignMode() == false  && ChartType!=ChartType.ColumnLineChart
				&& ChartType!=ChartType.ScatterLineChart)
			{
				sceneGraph.Clear();
				DrawInvalidChartImage(DataBindNotCalledMessage);
				return;
			}

			if (ChartType==ChartType.ColumnLineChart || ChartType==ChartType.ScatterLineChart)
				if (defaultNotRequired && dtApp.GetDataBindCalled() == false && 
					component.IsDesignMode() == false)
			{
					sceneGraph.Clear();
					DrawInvalidChartImage(DataBindNotCalledMessage);
					return;
			}

			// Every chart layer shares the grid object of the active grid layer; secondary layers
			// always get the 2D grid.
			if (Is3D)
				chartLayer.Grid = threeDGridLayer.Grid;
			else
				chartLayer.Grid = gridLayer.Grid;

			for (int i=0; i< multipleLayers.Length; i++)
				if (multipleLayers[i] != null)
					multipleLayers[i].Grid= gridLayer.Grid;

			// SetupColorModel must run after the clear, because it adds a wireframe epoch into
			// this scene graph.
			sceneGraph.Clear();

			SetupColorModel();

			GraphicsContext smoothModeContext = new GraphicsContext();
			smoothModeContext.SetRenderingMode(SmoothingMode.AntiAlias);
			sceneGraph.Add(smoothModeContext);
			GraphicsContext graphicsContext= new GraphicsContext();
			graphicsContext.ResetClip();
			sceneGraph.Add(graphicsContext);

			borderLayer.FillSceneGraph(sceneGraph);
			titleLayer.FillSceneGraph(sceneGraph);

			// Shrinks the title area by the legend strip on its docked side. Example: title inner
			// area (0,0,400,300) with a Top legend 50 high becomes Y 50, height 250. The result is
			// published as TitleLayerBounds.
			Rectangle titleLayerAdjustedBounds= titleLayer.GetInnerBounds();
			if (legendLayer.IsVisible())
			{
				LegendAppearance legAp = (LegendAppearance) component.GetChartAppearance(ChartAppearanceTypes.Legend);
				if (legAp.Location == Styles.LegendLocation.Bottom)
				{
					titleLayerAdjustedBounds.Height -= legendLayer.OuterBound.Height;
				}
				else if (legAp.Location == Styles.LegendLocation.Top)
				{
					titleLayerAdjustedBounds.Offset(0, legendLayer.OuterBound.Height);
					titleLayerAdjustedBounds.Height -= legendLayer.OuterBound.Height;
				}
				else if (legAp.Location == Styles.LegendLocation.Left)
				{
					titleLayerAdjustedBounds.Width -= legendLayer.OuterBound.Width;
				}
				else if (legAp.Location == Styles.LegendLocation.Right)
				{
					titleLayerAdjustedBounds.Offset(legendLayer.OuterBound.Width, 0);
					titleLayerAdjustedBounds.Width -= legendLayer.OuterBound.Width;
				}
			}
			TitleLayerBounds= titleLayerAdjustedBounds;

			drillLayer.FillSceneGraph(sceneGraph);

			// Grid and chart content is clipped to the title's inner area, so nothing drawn after
			// this point overlaps the border or title.
			graphicsContext = new GraphicsContext();
			graphicsContext.SetClipBounds(titleLayer.GetInnerBounds());
			sceneGraph.Add(graphicsContext);

			// Published for the host; it is read from the 2D grid even when the chart is 3D.
			GridLayerBounds = gridLayer.GetInnerBounds();

			// When the data doesn't suit the chart type, the whole scene is replaced by the
			// layer's error message in the else branch below.
			if (chartLayer.IsDataValidForChart())
			{
				sceneGraph.Add(Epoch.ObjectWiseDrawing());

				sceneGraph.Add(Epoch.GetTypeOf( EpochType.FaceCullingOn));
				Epoch dummy= Epoch.DrawShadow();
                sceneGraph.Add(dummy);

				if (Is3D)
				{
					// now clip the chart to the 3d grid
					graphicsContext = new GraphicsContext();
					if (threeDGridLayer.IsVisible())
					{
						threeDGridLayer.FillSceneGraph(sceneGraph);
					}
					chartLayer.FillSceneGraph(sceneGraph);
					graphicsContext = new GraphicsContext();
					graphicsContext.ResetClip();
					sceneGraph.Add(graphicsContext);
				}
				else
				{
					if (gridLayer.IsVisible())
					{
						gridLayer.FillSceneGraph(sceneGraph);
					}

					// to avoid plot-area clipping when lines-y1-y2 crossings are there in the grid region 
					if (ChartType != ChartType.PieChart && ChartType != ChartType.DoughnutChart
						&& ChartType != ChartType.RadarChart)
					{
						// now clip the chart to the grid
						// following lines will go just on top of the grid-region-clipping call
						graphicsContext = new GraphicsContext();
						graphicsContext.SetClipBounds(gridLayer.GetInnerBounds());
						sceneGraph.Add(graphicsContext);
					}

					// With a UserLayerIndex, chartLayer draws only if "Default" is listed, because
					// "Default" maps to chartLayer below. The list order is the draw order, names
					// not in LayerHash draw nothing, and a repeated name draws twice. Keys must be
					// strings, or the cast in the loop throws.
					string[] userLayers = new string[0];
					if (component.UserLayerIndex != null)
						userLayers = component.UserLayerIndex;
					if (component.UserLayerIndex == null)
						chartLayer.FillSceneGraph(sceneGraph);
					if (layerHashTable != null)
						layerHashTable["Default"] = chartLayer;

					for (int i = 0; i < userLayers.Length; i++)
					{
						System.Collections.IEnumerator keys = LayerHash.Keys.GetEnumerator();
						while(keys.MoveNext())
							if (((string) keys.Current).Equals(userLayers[i]))
								((ILayer) layerHashTable[keys.Current]).FillSceneGraph(sceneGraph);
					}
					// The line layer is filled after the primary layer, so its primitives come
					// later in the scene graph.
					if (Styles.ChartType.ColumnLineChart == ChartType || Styles.ChartType.ScatterLineChart == ChartType)
						multipleLayers[0].FillSceneGraph(sceneGraph);
				} //if it is 3d

				if (legendLayer.IsVisible())
				{
					// The split legend applies only to the column/line and scatter/line
					// combination charts; other chart types use the plain legend.
					LegendAppearance _legendAppearance = (LegendAppearance)legendLayer.GetAppearance();
					if ((Styles.ChartType.ColumnLineChart == ChartType || Styles.ChartType.ScatterLineChart == ChartType) 
						&& (_legendAppearance.DataAssociation == ChartTypeData.SplitData))
					{
						Rectangle bounds = legendLayer.GetOuterBounds();
						Rectangle firstBounds, secondBounds;

						// Example: a 300 by 60 legend at Bottom splits into two 150 by 60 halves
						// side by side, the second starting at X + 150; Left and Right legends
						// split top and bottom instead.
						if (_legendAppearance.Location == Styles.LegendLocation.Top ||
							_legendAppearance.Location == Styles.LegendLocation.Bottom)
						{
							firstBounds = new Rectangle(bounds.X, bounds.Y, bounds.Width/2, bounds.Height);
							secondBounds = new Rectangle(bounds.X + bounds.Width/2, bounds.Y, bounds.Width/2, bounds.Height);
						}
						else
						{
							firstBounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height/2);
							secondBounds = new Rectangle(bounds.X, bounds.Y + bounds.Height/2, bounds.Width, bounds.Height/2);
						}

						if (Styles.ChartType.ColumnLineChart == ChartType)
						{
							// The column/line path retargets one legend layer twice, while the
							// scatter/line path below builds a new legend for each half.
							legendLayer.SetBounds(firstBounds, false);
							graphicsContext = new GraphicsContext();
							graphicsContext.SetClipBounds(firstBounds);
							sceneGraph.Add(graphicsContext);
							SetDataIntoLegendForColumnLine(ChartTypeData.ColumnChart);
							legendLayer.FillSceneGraph(sceneGraph);

							legendLayer.SetBounds(secondBounds, false);
							graphicsContext = new GraphicsContext();
							graphicsContext.SetClipBounds(secondBounds);
							sceneGraph.Add(graphicsContext);
							SetDataIntoLegendForColumnLine(ChartTypeData.LineChart);
							legendLayer.FillSceneGraph(sceneGraph);
						}
						else if (Styles.ChartType.ScatterLineChart == ChartType)
						{
							graphicsContext = new GraphicsContext();
							graphicsContext.SetClipBounds(firstBounds);
							sceneGraph.Add(graphicsContext);
							SetDataIntoLegendForScatterLine(ChartTypeData.ScatterChart, firstBounds, false);
							legendLayer.FillSceneGraph(sceneGraph);

							legendLayer.SetBounds(secondBounds);
							graphicsContext = new GraphicsContext();
							graphicsContext.SetClipBounds(secondBounds);
							sceneGraph.Add(graphicsContext);
							SetDataIntoLegendForScatterLine(ChartTypeData.LineChart, secondBounds, false);
							legendLayer.FillSceneGraph(sceneGraph);
						}

						// Restores the full legend rectangle so that the next layout and draw
						// start from the unsplit area.
						legendLayer.SetBounds(bounds, false);
					}
					else
					{
						graphicsContext = new GraphicsContext();
						graphicsContext.SetClipBounds(legendLayer.GetOuterBounds());
						sceneGraph.Add(graphicsContext);
						legendLayer.FillSceneGraph(sceneGraph);
					}

					// The clip is reset before the skin layer draws.
					graphicsContext = new GraphicsContext();
					graphicsContext.ResetClip();
					sceneGraph.Add(graphicsContext);
				}


				// The skin layer is drawn only for 2D charts.
				if (!Is3D)
				{
					skinLayer.FillSceneGraph(sceneGraph);
				}
			}
			else
			{
				sceneGraph.Clear();
				DrawInvalidChartImage(chartLayer.GetDataInvalidMessage());
			}
		}

		/// <summary>
		/// Splits rendering into BaseScene (border, title, fixed grid parts, legend, skin) and
		/// ScrollScene (enlarged grid, chart, user layers, line layer, skin). It returns false when
		/// an error message was drawn instead. ScrollType 0 doubles the width, 1 the height and 2
		/// both; any other value keeps the size.
		/// </summary>
		public bool DrawChartWeb()
		{
			bool ok = true;
			if (!dirty)
				return true;
			
			dirty = false;

			SetupDataModel();

			//
			//check if data is indeed bound to the chart (control) and
			//if its in design mode or not.
			//if its not in the design mode and data bind is never called
			//its better NOT to go ahead with the rendering and let the
			//user know of such a situation.
			//
			DataAppearance dtApp= (DataAppearance) component.GetChartAppearance(ChartAppearanceTypes.Data);
			// Unlike DrawChart, this path doesn't return early for a non-combination chart; it
			// marks the result false and skips the rest.
			if (dtApp.GetDataBindCalled() == false && 
					component.IsDesignMode() == false && ChartType != ChartType.ColumnLineChart
				&& ChartType != ChartType.ScatterLineChart)
			{
				sceneGraph.Clear();
				DrawInvalidChartImage(DataBindNotCalledMessage);
				ok = false ;
			}
			else 
			{
				if (ChartType==ChartType.ColumnLineChart || ChartType==ChartType.ScatterLineChart)
					if (defaultNotRequired && dtApp.GetDataBindCalled() == false && 
						component.IsDesignMode() == false)
					{
						sceneGraph.Clear();
						DrawInvalidChartImage(DataBindNotCalledMessage);
						return false;
					}

				if (Is3D)
					chartLayer.Grid = threeDGridLayer.Grid;
				else
					chartLayer.Grid = gridLayer.Grid;

				for (int i = 0; i < multipleLayers.Length; i++)
					if (multipleLayers[i] != null)
						multipleLayers[i].Grid = gridLayer.Grid;

				// Both output scenes are emptied before refilling.
				BaseScene.Clear();
				ScrollScene.Clear();

				SetupColorModel();

				GraphicsContext smoothModeContext = new GraphicsContext();
				smoothModeContext.SetRenderingMode(SmoothingMode.AntiAlias);
				sceneGraph.Add(smoothModeContext);
				GraphicsContext graphicsContext= new GraphicsContext();
				graphicsContext.ResetClip();
				sceneGraph.Add(graphicsContext);
	
				borderLayer.FillSceneGraph(BaseScene);
				titleLayer.FillSceneGraph(BaseScene);
	
				if (chartLayer.IsDataValidForChart())
				{
					BaseScene.Add(Epoch.ObjectWiseDrawing());

					BaseScene.Add(Epoch.GetTypeOf( EpochType.FaceCullingOn));
					Epoch dummy= Epoch.DrawShadow();
					BaseScene.Add(dummy);


					if (gridLayer.IsVisible())
					{
						TwoDGridLayer TD = (gridLayer as TwoDGridLayer);
						if (TD!=null)
							TD.FillSceneGraph(BaseScene, ScrollType!=0 && ScrollType!=2, ScrollType!=1 && ScrollType!=2);
						else
							gridLayer.FillSceneGraph(BaseScene);
					}
	
					Rectangle titleLayerAdjustedBounds= titleLayer.GetInnerBounds();
					if (legendLayer.IsVisible())
					{
						LegendAppearance legAp = (LegendAppearance) component.GetChartAppearance(ChartAppearanceTypes.Legend);
						if (legAp.Location == Styles.LegendLocation.Bottom)
						{
							titleLayerAdjustedBounds.Height -= legendLayer.OuterBound.Height;
						}
						else if (legAp.Location == Styles.LegendLocation.Top)
						{
							titleLayerAdjustedBounds.Offset(0, legendLayer.OuterBound.Height);
							titleLayerAdjustedBounds.Height -= legendLayer.OuterBound.Height;
						}
						else if (legAp.Location == Styles.LegendLocation.Left)
						{
							titleLayerAdjustedBounds.Width -= legendLayer.OuterBound.Width;
						}
						else if (legAp.Location == Styles.LegendLocation.Right)
						{
							titleLayerAdjustedBounds.Offset(legendLayer.OuterBound.Width, 0);
							titleLayerAdjustedBounds.Width -= legendLayer.OuterBound.Width;
						}
					}
					TitleLayerBounds= titleLayerAdjustedBounds;
					GridLayerBounds = gridLayer.GetInnerBounds();

					gridLayer.mOffsetLabelsX=false;
					gridLayer.mOffsetLabelsY=false;
					newWidth = componentWidth;
					newHeight = componentHeight;
					// Example: a 400 by 300 component with ScrollType 0 is laid out at 800 by 300,
					// with the grid's X labels offset.
					switch(ScrollType)
					{
						case 0 : newWidth *= 2; gridLayer.mOffsetLabelsX =true ; break;
						case 1 : newHeight *= 2; gridLayer.mOffsetLabelsY =true ; break;
						case 2 : gridLayer.mOffsetLabelsX =true ; gridLayer.mOffsetLabelsY =true ;
							newWidth *= 2; newHeight *= 2; break;
					}
					// The title area is captured before the resize, so the legend below uses the
					// unscaled area.
					Rectangle tb = titleLayer.GetInnerBounds();
					// SetSize already calls ResizeAllLayers. After this, componentWidth and
					// componentHeight hold the enlarged size until the next SetSize.
					SetSize(newWidth, newHeight);
					ResizeAllLayers();
					ScrollGridLayerBounds = gridLayer.GetInnerBounds();
	
					if (gridLayer.IsVisible())
					{
						gridLayer.FillSceneGraph(ScrollScene);
					}
					// to avoid plot-area clipping when lines-y1-y2 crossings are there in the grid region 
					// now clip the chart to the grid
					// following lines will go just on top of the grid-region-clipping call
					graphicsContext = new GraphicsContext();
					graphicsContext.SetClipBounds(gridLayer.GetInnerBounds());
					ScrollScene.Add(graphicsContext);

					string[] userLayers = new string[0];
					if (component.UserLayerIndex != null)
						userLayers = component.UserLayerIndex;
					if (component.UserLayerIndex == null)
						chartLayer.FillSceneGraph(ScrollScene);
					
					if (legendLayer.IsVisible())
					{
						graphicsContext = new GraphicsContext();
						graphicsContext.SetClipBounds(tb);
						BaseScene.Add(graphicsContext);

						legendLayer.OuterBound= tb; // dont alter the legendlayer dimentions, because whatever is in the scroll scene could overwrite the legends
						
						legendLayer.FillSceneGraph(BaseScene);

						
						graphicsContext = new GraphicsContext();
						graphicsContext.ResetClip();
						BaseScene.Add(graphicsContext);
					}

					if (!Is3D)
					{
						// The skin is drawn into the main scene and BaseScene here, and into
						// ScrollScene further down.
						skinLayer.FillSceneGraph(sceneGraph);
						skinLayer.FillSceneGraph(BaseScene);
					}

					if (layerHashTable != null)
						layerHashTable["Default"] = chartLayer;
					for (int i = 0; i < userLayers.Length; i++)
					{
						System.Collections.IEnumerator keys = LayerHash.Keys.GetEnumerator();
						while(keys.MoveNext())
							if (((string) keys.Current).Equals(userLayers[i]))
								((ILayer) layerHashTable[keys.Current]).FillSceneGraph(ScrollScene);
					}
					if (Styles.ChartType.ColumnLineChart == ChartType || Styles.ChartType.ScatterLineChart == ChartType)
						multipleLayers[0].FillSceneGraph(ScrollScene);
					if (!Is3D)
					{
						skinLayer.FillSceneGraph(ScrollScene);
					}
					
				} 
				else
				{
					DrawInvalidChartImage(chartLayer.GetDataInvalidMessage());
					ok = false;
				}
			}
			return ok;
		}

		/// <summary>
		/// Chooses the LineData appearance from the column/line or scatter/line settings. Outside
		/// design mode, a bound source becomes a ChartDataFilter in slot 1, while an unbound one is
		/// marked as not bound. Zero alignment, swap and labels are then applied, and slot 1 goes
		/// to the line layer. SetupDataModel nulls the slots first, so in design mode the line
		/// layer receives null.
		/// </summary>
		private void setupDataModelLine()
		{
			DataAppearance dataApp = null ;

			if (ChartType == Styles.ChartType.ColumnLineChart)
				dataApp= (((ColumnLineChartAppearance) component.GetChartAppearance(ChartAppearanceTypes.ColumnLine)).LineData);
			else
				dataApp= (((ScatterLineAppearance) component.GetChartAppearance(ChartAppearanceTypes.ScatterLine)).LineData);

			if (component.IsDesignMode() == false)
			{
				if (dataApp.DataSource != null)
				{
					IChartData baseData= ChartDataAdapter.CreateAdapter(dataApp.DataSource,
						dataApp.DataMember, dataApp.cm, dataApp.relationName);

					ChartDataFilter localData = new ChartDataFilter(baseData);

					DataAppearance dataApp2 = null ;
					if (ChartType == Styles.ChartType.ColumnLineChart)
						dataApp2= (((ColumnLineChartAppearance) component.GetChartAppearance(ChartAppearanceTypes.ColumnLine)).LineData);
					else
						dataApp2= (((ScatterLineAppearance) component.GetChartAppearance(ChartAppearanceTypes.ScatterLine)).LineData);
					
					localData.SetSwapRowsAndColumns(dataApp2.SwapRowsAndColumns);
					localData.SetUseRowLabels(dataApp.UseRowLabelsColumn);
					localData.SetRowLabelsColumn(dataApp.RowLabelsColumn);
					
					this.multipleData[1]= localData;
					dataApp.InitializeAppearance(multipleData[1]);
				}
				else
				{
					dataApp.SetDataBindCalled(false);
				}
			}
			if (multipleData[1] != null)
			{
				((IChartDataFilter) multipleData[1]).SetZeroAlignment(dataApp.ZeroAligned);
				((IChartDataFilter) multipleData[1]).SetSwapRowsAndColumns(dataApp.SwapRowsAndColumns);
			}

			// The per-series setup methods each write zeroAlign; SetupDataModel writes it again
			// from the main Data appearance on the paths that reach its end.
			gridLayer.zeroAlign = dataApp.ZeroAligned;

			if (multipleData[1] != null && multipleData[1] is ChartDataFilter)
			{
				((ChartDataFilter) multipleData[1]).SetRowLabels(dataApp.GetRowLabels());
				((ChartDataFilter) multipleData[1]).SetColumnLabels(dataApp.GetColumnLabels());
			}

			// Clears the appearance's dirty flag once its settings have been applied.
			dataApp.SetDirty(false);

			multipleLayers[0].SetData(multipleData[1]);
		}
		/// <summary>
		/// Same pattern as the line version, for the column series: slot 0 is built from ColumnData
		/// and handed to chartLayer.
		/// </summary>
		private void setupDataModelColumn()
		{
			DataAppearance dataApp = (((ColumnLineChartAppearance) component.GetChartAppearance(ChartAppearanceTypes.ColumnLine)).ColumnData);
	
			if (component.IsDesignMode() == false)
			{
				if (dataApp.DataSource != null)
				{
					IChartData baseData= ChartDataAdapter.CreateAdapter(dataApp.DataSource,
						dataApp.DataMember, dataApp.cm, dataApp.relationName);

					ChartDataFilter localData = new ChartDataFilter(baseData);

					DataAppearance dataApp2 = (((ColumnLineChartAppearance) component.GetChartAppearance(ChartAppearanceTypes.ColumnLine)).ColumnData);
					localData.SetSwapRowsAndColumns(dataApp2.SwapRowsAndColumns);
					localData.SetUseRowLabels(dataApp.UseRowLabelsColumn);
					localData.SetRowLabelsColumn(dataApp.RowLabelsColumn);
					
					this.multipleData[0]= localData;
					dataApp.InitializeAppearance(multipleData[0]);
				}
				else
				{
					dataApp.SetDataBindCalled(false);
				}
			}
			if (multipleData[0] != null)
			{
				((IChartDataFilter) multipleData[0]).SetZeroAlignment(dataApp.ZeroAligned);
				((IChartDataFilter) multipleData[0]).SetSwapRowsAndColumns(dataApp.SwapRowsAndColumns);
			}

			gridLayer.zeroAlign = dataApp.ZeroAligned;

			if (multipleData[0] != null && multipleData[0] is ChartDataFilter)
			{
				((ChartDataFilter) multipleData[0]).SetRowLabels(dataApp.GetRowLabels());
				((ChartDataFilter) multipleData[0]).SetColumnLabels(dataApp.GetColumnLabels());
			}

			dataApp.SetDirty(false);

			chartLayer.SetData(multipleData[0]);
		}
		/// <summary>
		/// Same pattern for the scatter series: slot 0 is built from ScatterData and handed to
		/// chartLayer.
		/// </summary>
		private void setupDataModelScatter()
		{
			DataAppearance dataApp =(((ScatterLineAppearance) component.GetChartAppearance(ChartAppearanceTypes.ScatterLine)).ScatterData);
			
			if (component.IsDesignMode() == false)
			{
				if (dataApp.DataSource != null)
				{
					IChartData baseData= ChartDataAdapter.CreateAdapter(dataApp.DataSource,
						dataApp.DataMember, dataApp.cm, dataApp.relationName);

					ChartDataFilter localData = new ChartDataFilter(baseData);

					DataAppearance dataApp2 = (((ScatterLineAppearance) component.GetChartAppearance(ChartAppearanceTypes.ScatterLine)).ScatterData);
					localData.SetSwapRowsAndColumns(dataApp2.SwapRowsAndColumns);
					localData.SetUseRowLabels(dataApp.UseRowLabelsColumn);
					localData.SetRowLabelsColumn(dataApp.RowLabelsColumn);
					
					this.multipleData[0]= localData;
					dataApp.InitializeAppearance(multipleData[0]);
				}
				else
				{
					dataApp.SetDataBindCalled(false);
				}
			}
			if (multipleData[0] != null)
			{
				((IChartDataFilter) multipleData[0]).SetZeroAlignment(dataApp.ZeroAligned);
				((IChartDataFilter) multipleData[0]).SetSwapRowsAndColumns(dataApp.SwapRowsAndColumns);
			}

			gridLayer.zeroAlign = dataApp.ZeroAligned;

			if (multipleData[0] != null && multipleData[0] is ChartDataFilter)
			{
				((ChartDataFilter) multipleData[0]).SetRowLabels(dataApp.GetRowLabels());
				((ChartDataFilter) multipleData[0]).SetColumnLabels(dataApp.GetColumnLabels());
			}

			dataApp.SetDirty(false);

			chartLayer.SetData(multipleData[0]);
		}

		/// <summary>
		/// Sets up whichever series have a bound source. Only when both are bound does it point the
		/// legend at index 1 for a LineChart association (0 otherwise), clear defaultNotRequired
		/// and return true, which makes SetupDataModel skip the shared data path.
		/// </summary>
		private bool setupDataModelForColumnLine(ref DataAppearance dataAppColumn, ref DataAppearance dataAppLine)
		{
			dataAppColumn = (((ColumnLineChartAppearance) component.GetChartAppearance(ChartAppearanceTypes.ColumnLine)).ColumnData);
			dataAppLine = (((ColumnLineChartAppearance) component.GetChartAppearance(ChartAppearanceTypes.ColumnLine)).LineData );

			if (dataAppColumn != null && dataAppColumn.DataSource != null)
				this.setupDataModelColumn();

			if (dataAppLine != null && dataAppLine.DataSource != null)
				this.setupDataModelLine();

			if (dataAppLine != null && dataAppColumn != null &&
				dataAppColumn.DataSource != null && dataAppLine.DataSource != null)
			{
				int i= 0;
				LegendAppearance legendAppearance = (LegendAppearance) component.GetChartAppearance(ChartAppearanceTypes.Legend);
				ChartTypeData chartTypeData = legendAppearance.DataAssociation; 
				
				if (chartTypeData == ChartTypeData.LineChart)
					i++;
				legendLayer.SetChart(multipleLayers[i]);
				legendLayer.SetData(multipleData[i]);

				defaultNotRequired = false;
				return true;
			}

			return false;
		}
		/// <summary>
		/// As with column/line, it returns true only when both sources are bound; here the legend
		/// is rebuilt through setDataIntoLegendForMultipleCharts.
		/// </summary>
		private bool setupDataModelForScatterLine(ref DataAppearance dataAppScatter, ref DataAppearance dataAppLine)
		{
			dataAppScatter = (((ScatterLineAppearance) component.GetChartAppearance(ChartAppearanceTypes.ScatterLine)).ScatterData);
			dataAppLine = (((ScatterLineAppearance) component.GetChartAppearance(ChartAppearanceTypes.ScatterLine)).LineData );

			if (dataAppScatter != null && dataAppScatter.DataSource != null)
				this.setupDataModelScatter();

			if (dataAppLine != null && dataAppLine.DataSource != null)
				this.setupDataModelLine();

			if (dataAppLine != null && dataAppScatter != null &&
				dataAppScatter.DataSource != null && dataAppLine.DataSource != null)
			{
				int i= 0;
				LegendAppearance legendAppearance = (LegendAppearance) component.GetChartAppearance(ChartAppearanceTypes.Legend);
				ChartTypeData chartTypeData = legendAppearance.DataAssociation; 

				if (chartTypeData == ChartTypeData.LineChart)
					i++;

				setDataIntoLegendForMultipleCharts(chartTypeData);

				defaultNotRequired = false;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Builds a five-row table with the same column names and types as the bound DataTable, or
		/// as a DataSet's first table; dataMember only names the result. Cells come from
		/// surrogateTableData by type full name, and integer samples get 0 to 29 added. Example: an
		/// Int32 column in row 2 holds 30 plus Next(30), so 30 to 59. It returns null for other
		/// source kinds or tables with no columns.
		/// </summary>
		private object CreateSurrogateDataSource(object datasource, string dataMember, CurrencyManager cm, string relationName)
		{
			DataTable emptyTable = null;
			DataTable mimickTable = null;

			if (datasource is DataTable)
			{
				emptyTable = new DataTable(((DataTable) datasource).TableName);
				mimickTable = (DataTable) datasource;
			}
			else if (datasource is DataSet)
			{
				if (dataMember != null)
					emptyTable = new DataTable(dataMember);
				else
					emptyTable = new DataTable(((DataSet) datasource).Tables[0].TableName);

				mimickTable = ((DataSet) datasource).Tables[0];
			}

			if (emptyTable != null && mimickTable != null)
			{
				int colCount= mimickTable.Columns.Count;
				if (colCount > 0)
				{
					foreach (DataColumn dc in mimickTable.Columns)
						emptyTable.Columns.Add(dc.ColumnName, dc.DataType);

					for (int dr= 0; dr < 5; dr++)  // no of rows
					{
						object[] row = new object[colCount];

						for (int dc= 0; dc < row.Length; dc++)
						{
							DataColumn col= emptyTable.Columns[dc];
							object[] myData;
							// Columns whose type has no entry leave their cell null in the row
							// array.
							if ((myData= (object[]) surrogateTableData[col.DataType.FullName]) != null)
							{
								if (myData[dr] is int)
									row[dc] = (int) myData[dr] + rng.Next(30);
								else
									row[dc] = myData[dr];
							}
						}

						emptyTable.Rows.Add(row);
					}
				}
				else
				{
					emptyTable = null;
				}
			}

			return emptyTable;
		}

		/// <summary>
		/// Rebuilds the data model before each draw. Combination charts with both sources bound
		/// finish early. Otherwise, when the Data appearance is dirty, or always for combination
		/// types, `data` is rebuilt from a design-time surrogate, demo data or the bound source,
		/// then filtered and pushed into the layers.
		/// </summary>
		private void SetupDataModel()
		{
			//check if this is the first time project is opening and
			//default chart has been created.
			defaultNotRequired = true;
		
			int i;
			// Per-series slots are cleared on each draw, so a series whose source was removed
			// doesn't keep stale data; the setup methods refill the bound ones.
			for (i=0; i< multipleData.Length; i++) multipleData[i] = null;

			//check if data has changed
			DataAppearance dataApp= (DataAppearance) component.GetChartAppearance(ChartAppearanceTypes.Data);
			DataAppearance dataAppColumn = null ; DataAppearance dataAppLine= null;
			DataAppearance dataAppScatter = null ; 

			if (ChartType == Styles.ChartType.ColumnLineChart || Styles.ChartType.ScatterLineChart == ChartType)
			{
				if (ChartType == Styles.ChartType.ColumnLineChart)
				{
					if (setupDataModelForColumnLine(ref dataAppColumn, ref dataAppLine))
					{
						setDataIntoLegendForMultipleCharts(((LegendAppearance) component.GetChartAppearance(ChartAppearanceTypes.Legend)).DataAssociation);
						return;
					}
				}
				else
				{
					if (setupDataModelForScatterLine(ref dataAppScatter, ref dataAppLine))
					{
						setDataIntoLegendForMultipleCharts(((LegendAppearance) component.GetChartAppearance(ChartAppearanceTypes.Legend)).DataAssociation);
						return;
					}
				}
			}

			if (dataApp.IsDirty() || ChartType == Styles.ChartType.ColumnLineChart 
				|| Styles.ChartType.ScatterLineChart == ChartType)
			{
				// In design mode, the bound source is replaced by a five-row surrogate with the
				// same columns; if none can be built, demo data is used.
				if (component.IsDesignMode())
				{
					if (dataApp.DataSource != null)
					{
						object surrogateDataSource= CreateSurrogateDataSource(dataApp.DataSource,
							dataApp.DataMember, dataApp.cm, dataApp.relationName);
						if (surrogateDataSource == null)
						{
							CreateDemoData();
						}
						else
						{
							IChartData baseData = ChartDataAdapter.CreateAdapter(surrogateDataSource,
								dataApp.DataMember, dataApp.cm, 
								dataApp.relationName);
							ChartDataFilter dataFilterTemp = new ChartDataFilter(baseData);
							dataFilterTemp.SetSwapRowsAndColumns(dataApp.SwapRowsAndColumns);
							// The row-label column is applied only when it is between 0 and the
							// column count minus 1; for example, with 5 columns a value of 5 is
							// ignored.
							if (dataApp.RowLabelsColumn > -1 && 
								dataApp.RowLabelsColumn < baseData.GetColumnCount())
							{
								dataFilterTemp.SetUseRowLabels(dataApp.UseRowLabelsColumn);
								dataFilterTemp.SetRowLabelsColumn(dataApp.RowLabelsColumn);
							}
							this.data = dataFilterTemp;
						}
					}
					else
					{
						CreateDemoData();
					}

					// In design mode, the layers receive data here and again at the end of this
					// block.
					SetDataIntoLayers(ref this.data);
					
				}

				if (component.IsDesignMode() == false)
				{
					if (dataApp.DataSource != null)
					{
						IChartData baseData = ChartDataAdapter.CreateAdapter(dataApp.DataSource,
							dataApp.DataMember, dataApp.cm, 
							dataApp.relationName);
						ChartDataFilter dataFilterTemp = new ChartDataFilter(baseData);
						DataAppearance dataApp2 = (DataAppearance) component.GetChartAppearance(ChartAppearanceTypes.Data);
						dataFilterTemp.SetSwapRowsAndColumns(dataApp2.SwapRowsAndColumns);
						if (dataApp.RowLabelsColumn > -1 && 
							dataApp.RowLabelsColumn < baseData.GetColumnCount())
						{
							dataFilterTemp.SetUseRowLabels(dataApp.UseRowLabelsColumn);
							dataFilterTemp.SetRowLabelsColumn(dataApp.RowLabelsColumn);
						}
						this.data= dataFilterTemp;

						//call ondatainitialize callback for dataapp
						dataApp.InitializeAppearance(data);
					}
					else
					{
						// A missing source marks binding as not done, which DrawChart then reports
						// with DataBindNotCalledMessage for non-combination charts.
						dataApp.SetDataBindCalled(false);
					}
				}
				
				if (data != null)
				{
					((IChartDataFilter) data).SetZeroAlignment(dataApp.ZeroAligned);
					((IChartDataFilter) data).SetSwapRowsAndColumns(dataApp.SwapRowsAndColumns);
				}

				if (data != null && data is ChartDataFilter)
				{
					((ChartDataFilter) data).SetRowLabels(dataApp.GetRowLabels());
					((ChartDataFilter) data).SetColumnLabels(dataApp.GetColumnLabels());
				}

				dataApp.SetDirty(false);

				// When only one series source (or neither) is bound, the layer without its own
				// source draws the shared data.
				if (ChartType == Styles.ChartType.ColumnLineChart || ChartType == Styles.ChartType.ScatterLineChart )
				{
					if (ChartType == Styles.ChartType.ColumnLineChart)
						SetDataIntoMultipleLayersIfRequiredForColumnLine(ref dataAppColumn, ref dataAppLine);
					if (ChartType == Styles.ChartType.ScatterLineChart)
						SetDataIntoMultipleLayersIfRequiredForScatterLine(ref dataAppScatter, ref dataAppLine);

				}
				SetDataIntoLayers(ref data);
			}
			gridLayer.zeroAlign = dataApp.ZeroAligned;
		}

		/// <summary>
		/// Each layer whose own series has no DataSource falls back to the shared data.
		/// </summary>
		private void SetDataIntoMultipleLayersIfRequiredForColumnLine(ref DataAppearance dataAppColumn, ref DataAppearance dataAppLine)
		{
			if (dataAppColumn != null && dataAppColumn.DataSource == null)
				chartLayer.SetData(data);
			if (dataAppLine != null && dataAppLine.DataSource == null)
				multipleLayers[0].SetData(data);
		}
		/// <summary>
		/// Relies on setupDataModelForScatterLine having assigned both appearance references.
		/// </summary>
		private void SetDataIntoMultipleLayersIfRequiredForScatterLine(ref DataAppearance dataAppScatter, ref DataAppearance dataAppLine)
		{
			if (dataAppScatter.DataSource == null)
				chartLayer.SetData(data);
			if (dataAppLine.DataSource == null)
				multipleLayers[0].SetData(data);
		}

		/// <summary>
		/// Runs only when the Color appearance is dirty. It builds a model for the chosen style:
		/// Random uses only alpha, CustomRandom and LinearVariant also use the begin and end
		/// colors, and styles not listed leave the current model in place. The new model inherits
		/// the row setting and receives scaling and grayscale. It then goes to every layer, and a
		/// wireframe epoch is added to the scene graph.
		/// </summary>
		private void SetupColorModel()
		{
			ColorAppearance colorAppearance= (ColorAppearance) component.GetChartAppearance(ChartAppearanceTypes.Color);
			if (colorAppearance.IsDirty())
			{
				//create a new color model, each time the color model
				//has changed
				IColorModel localColorModel= null;
				switch (colorAppearance.ModelStyle)
				{
					case ColorModels.LinearRange:
						localColorModel= new LinearColorModel(colorAppearance.ColorBegin,
							colorAppearance.ColorEnd, colorAppearance.AlphaLevel);
						break;

					case ColorModels.Random:
					case ColorModels.CustomRandom:
					case ColorModels.LinearVariant:
						if (colorAppearance.ModelStyle == ColorModels.Random)
							localColorModel= new RandomColorModel(colorAppearance.AlphaLevel);
						else
							localColorModel= new RandomColorModel(colorAppearance.ColorBegin, colorAppearance.ColorEnd, colorAppearance.AlphaLevel);
						break;

					case ColorModels.AutoMixed:
						localColorModel= new SimpleColorModel(true);
						break;

					case ColorModels.CustomLinear:
					{
						localColorModel= new CustomColorModel(colorAppearance.CustomPalette, 
							false, colorAppearance.AlphaLevel);
						break;
					}
					case ColorModels.CustomWraparound:
					{
						localColorModel= new CustomColorModel(colorAppearance.CustomPalette, 
							true, colorAppearance.AlphaLevel);
						break;
					}
				
					case ColorModels.DataLinear:
					{
						localColorModel= new DataValueLinearColorModel(colorAppearance.ColorBegin,
							colorAppearance.ColorEnd, colorAppearance.AlphaLevel);
						break;
					}

					case ColorModels.DataCustom:
					{
						localColorModel= new DataValueCustomColorModel(colorAppearance.CustomPalette, 
							false, colorAppearance.AlphaLevel);
						break;
					}
					
				}

				// The row setting is written to the current model first, so the new model can copy
				// it through GetColorByRow below; CustomRandom takes it from the skin, other
				// styles from the chart type.
				if (colorAppearance.ModelStyle == ColorModels.CustomRandom)
					((SimpleColorModel) GetIColorModel()).SetColorByRow(colorAppearance.Skin.ApplyRowWise);
				else
					((SimpleColorModel) GetIColorModel()).SetColorByRow(GetColorByRowForChartType(ChartType));

				if (localColorModel != null)
				{
					((SimpleColorModel) localColorModel).SetColorByRow(((SimpleColorModel) GetIColorModel()).GetColorByRow());
					((SimpleColorModel) localColorModel).SetColorScaling(colorAppearance.Scaling);
					((SimpleColorModel) localColorModel).SetGrayscale(colorAppearance.Grayscale);
					colorModel = localColorModel;
					colorModel.SetData(data);
					chartLayer.SetColorModel(colorModel);

					if (layerHashTable != null)
						foreach(Object key in LayerHash.Keys)
							((ILayer) layerHashTable[key]).ChartColorModel = colorModel;
				
					if (Styles.ChartType.ColumnLineChart == ChartType || Styles.ChartType.ScatterLineChart == ChartType)
						multipleLayers[0].SetColorModel(colorModel);

					legendLayer.SetColorModel(colorModel);
				}

				colorAppearance.SetDirty(false);

				// Only AutoMixed turns wireframe on; every other style adds a wireframe-off
				// marker.
				if (colorAppearance.ModelStyle == ColorModels.AutoMixed)
					sceneGraph.Add(Epoch.GetTypeOf(EpochType.WireframeOn));
				else
					sceneGraph.Add(Epoch.GetTypeOf(EpochType.WireframeOff));
			}
		}

		/// <summary>
		/// Passes a red, wrapping, best-fit label style to the host through DataValidity, then
		/// draws e.Text with e.LabelStyle inside the border, so the host can change both in the
		/// event args. Callers clear the scene graph before calling.
		/// </summary>
		protected void DrawInvalidChartImage(string message)
		{
			Infragistics.UltraChart.Shared.Styles.LabelStyle ls = new Infragistics.UltraChart.Shared.Styles.LabelStyle();
			ls.Font = DefaultConstants.D_ChartErrorFont;
			ls.FontSizeBestFit = true;
			ls.FontColor = Color.Red;
			ls.WrapText = true;
			
			ChartDataInvalidEventArgs e = new ChartDataInvalidEventArgs (message, ls);

			component.DataValidity(false, e);			

			Text dummy= new Text(borderLayer.GetInnerBounds(), e.Text, e.LabelStyle);
			GraphicsContext graphicsContext= new GraphicsContext();
			graphicsContext.ResetClip();
			sceneGraph.Add(graphicsContext);
			borderLayer.FillSceneGraph(sceneGraph);
			sceneGraph.Add(dummy);
		}

		/// <summary>
		/// Primitives from layers with ID "00" or "06" map to slot 0; any other layer, or no layer,
		/// maps to slot 1. An empty slot yields null.
		/// </summary>
		public IChartData getProperDataForMultipleChart(Primitive prim)
		{
			ILayer layer= prim.Layer;
			if (layer != null)
			{
				if (layer.LayerID == "00" || layer.LayerID == "06")
					return (multipleData != null && multipleData[0] != null) ? multipleData[0] : null; 
			}
			return (multipleData != null && multipleData[1] != null) ? multipleData[1] : null; 
		}
		
		/// <summary>
		/// The X axis maps to slot 0 and every other axis to slot 1.
		/// </summary>
		public IChartData getProperDataForMultipleChart(AxisNumber axisNumber)
		{
			if (axisNumber == AxisNumber.X_Axis)
				return (multipleData != null && multipleData[0] != null) ? multipleData[0] : null;
			else
				return (multipleData != null && multipleData[1] != null) ? multipleData[1] : null; 
		}

		/// <summary>
		/// Maps an external (row = X, column = Y) pair to the filter's filtered indexes; `data`
		/// must be an IChartDataFilter.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public Point InternalRowAndColumn(Point externalRowAndColumn)
		{
			IChartDataFilter adp = (IChartDataFilter) data;
			return new Point(adp.GetFilteredRowNumber(externalRowAndColumn.X), adp.GetFilteredColumnNumber(externalRowAndColumn.Y));
		}
		
		/// <summary>
		/// This returns the chart related information from the primitive reference.
		/// </summary>
		/// <param name="prim">primitive object is unique w.r.t. each point on the chart(primitive-visual object)</param>
		/// <returns></returns>
		public ChartDataEventArgs GetChartInfoFromPrimitive(Primitive prim)
		{
			// Returns null for a null primitive or a -1 row or column. Indexes are mapped back to
			// real data positions through the filter, with row and column exchanged when swapping
			// is on. Value and labels are read at the primitive's own indexes from the matching
			// data set.
			if (prim == null)
				return null;

			if (prim.Row == -1 || prim.Column == -1)
				return null;

			IChartData baseData = null;
			int r= prim.Row;
			int c= prim.Column;

			string layerID = prim.Layer.LayerID;
			
			if (data != null)
			{
				IChartDataFilter df = (IChartDataFilter) data;
				if (Styles.ChartType.ColumnLineChart == ChartType || Styles.ChartType.ScatterLineChart == ChartType)
				{
					IChartData properData = this.getProperDataForMultipleChart(prim);
					if (properData != null)
						df = ((IChartDataFilter) properData);
				}

				if (df.GetSwapRowsAndColumns())
				{
					r = df.GetRealRowNumber(prim.Column);
					c = df.GetRealColumnNumber(prim.Row);
				}
				else
				{
					r = df.GetRealRowNumber(r);
					c = df.GetRealColumnNumber(c);
				}

				baseData = data;	
				if (Styles.ChartType.ColumnLineChart == ChartType || Styles.ChartType.ScatterLineChart == ChartType)
				{
					IChartData properData = this.getProperDataForMultipleChart(prim);
					if (properData != null)
						baseData= properData;
				}
			} // data != null

			double value = 0.0;
			object rowLabel= "";
			object columnLabel= "";

			// For pie charts, a row equal to the row count marks the extra "others" slice.
			// Example: with 5 rows, Row 5 takes its value from GetOthersValue and its row label
			// from OthersCategoryText.
			if ((chartLayer is PieLayer || chartLayer is Pie3DLayer) && prim.Row == baseData.GetRowCount())
			{
				PieChartAppearance app =
					(PieChartAppearance) chartLayer.GetAppearance();
				rowLabel= app.OthersCategoryText;
				if (chartLayer is PieLayer)
				{
					PieLayer pl = (PieLayer) chartLayer;
					value = ((PieLayer) chartLayer).GetOthersValue();
					columnLabel= baseData.GetColumnLabel(prim.Column);
				}
				else if (chartLayer is Pie3DLayer)
				{
					Pie3DLayer pl = (Pie3DLayer) chartLayer;
					value = ((Pie3DLayer) chartLayer).GetOthersValue();
					columnLabel= baseData.GetColumnLabel(prim.Column);
				}
			}
			else
			{
				value = baseData.GetValue(prim.Row, prim.Column);
				rowLabel= baseData.GetRowLabel(prim.Row);
				columnLabel= baseData.GetColumnLabel(prim.Column);
			}
			
			return new ChartDataEventArgs(r, c, value, layerID,
				rowLabel, columnLabel);
		}

		/// <summary>
		/// Gets/sets the layer collection object associated with this chart
		/// </summary>
		public System.Collections.Hashtable LayerHash
		{	
			get {return layerHashTable;}
			set {layerHashTable = value;}
		}

		/// <summary>
		/// Pushes the current data, color model and 2D grid into every user layer, then marks dirty
		/// and relays out; LayerHash must not be null here.
		/// </summary>
		public void Invalidate()
		{
			System.Collections.IEnumerable keys = LayerHash.Keys;
			foreach(Object key in keys)
			{
				((ILayer) layerHashTable[key]).ChartData = data;
				((ILayer) layerHashTable[key]).ChartColorModel = colorModel;
				((ILayer) layerHashTable[key]).Grid = gridLayer.Grid;
			}
			this.Dirty = true;
			ResizeAllLayers();
		}

		/// <summary>
		/// Hit testing uses the scene graph from the most recent draw.
		/// </summary>
		public Primitive GetChartPrimitiveFromPoint(Point point)
		{
			return this.sceneGraph.GetPrimitiveFromPoint(point);
		}

		public Primitive GetChartPrimitiveFromRowColumn(int row, int column)
		{
			return this.sceneGraph.GetPrimitiveFromRowColumn(row, column);
		}

		#region messy code

		/// <summary>
		/// Shared by all instances; the first constructor call fills it.
		/// </summary>
		private static System.Collections.Hashtable surrogateTableData = null;

		/// <summary>
		/// The enlarged layout size computed by DrawChartWeb.
		/// </summary>
		public int newWidth;

		public int newHeight;

		/// <summary>
		/// These bounds are refreshed during drawing for the host to read; ScrollGridLayerBounds is
		/// set only by DrawChartWeb.
		/// </summary>
		public System.Drawing.Rectangle GridLayerBounds;

		public System.Drawing.Rectangle ScrollGridLayerBounds;

		public System.Drawing.Rectangle TitleLayerBounds;

		#endregion

		/// <summary>
		/// The fixed seed makes each instance's demo data and surrogate offsets repeat the same
		/// sequence.
		/// </summary>
		private System.Random rng = new System.Random(DefaultConstants.D_RandomSeed);
		/// <summary>
		/// Filled only by DrawChartWeb and released by Dispose.
		/// </summary>
		public SceneGraph BaseScene = new SceneGraph();
		public SceneGraph ScrollScene = new SceneGraph();
		/// <summary>
		/// Selects the DrawChartWeb enlargement: 0 width, 1 height, 2 both.
		/// </summary>
		public int ScrollType = 0;

		private System.Drawing.Bitmap skinImage=null;
		/// <summary>
		/// Writes the static ScrollBar skin, so it affects every chart in the process. White is
		/// made transparent in the skin, and null clears it.
		/// </summary>
		public Bitmap SkinImage
		{
			set
			{
				if (value == null)
					Infragistics.UltraChart.Core.Primitives.ScrollBar.sbskin =null;
				else
				{
					Infragistics.UltraChart.Core.Primitives.ScrollBar.sbskin= new ScrollBarSkin(value);
					Infragistics.UltraChart.Core.Primitives.ScrollBar.sbskin.MakeTransparent(Color.White);
				}
				this.skinImage=value;
			}
			get {return skinImage;}
		}
	}
}
