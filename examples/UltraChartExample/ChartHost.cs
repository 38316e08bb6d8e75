using System;
using System.Collections;
using System.Drawing;
using Infragistics.UltraChart.Core;
using Infragistics.UltraChart.Render;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Events;
using Infragistics.UltraChart.Shared.Styles;

namespace UltraChartExample
{
	/// <summary>
	/// A host for the chart core outside the licensed UltraChart control: it holds the appearance
	/// objects, drives ChartCore and paints its scene with ChartRender into a bitmap.
	/// </summary>
	public class ChartHost : IChartComponent
	{
		private Hashtable appearances = new Hashtable();
		private string[] userLayerIndex = null;
		public ChartCore Core;
		public ChartRender Render;

		public ChartHost()
		{
			ChartGridAppearance grid = new ChartGridAppearance(this);
			appearances[ChartAppearanceTypes.Grid] = grid;
			appearances[ChartAppearanceTypes.XAxis] = grid.X;
			appearances[ChartAppearanceTypes.YAxis] = grid.Y;
			appearances[ChartAppearanceTypes.ZAxis] = grid.Z;
			appearances[ChartAppearanceTypes.XAxisX2] = grid.X2;
			appearances[ChartAppearanceTypes.YAxisY2] = grid.Y2;
			appearances[ChartAppearanceTypes.ZAxisZ2] = grid.Z2;
			ColorAppearance color = new ColorAppearance(this);
			appearances[ChartAppearanceTypes.Color] = color;
			appearances[ChartAppearanceTypes.Skin] = color.Skin;
			appearances[ChartAppearanceTypes.Data] = new DataAppearance(this);
			appearances[ChartAppearanceTypes.Legend] = new LegendAppearance(this);
			appearances[ChartAppearanceTypes.Border] = new BorderAppearance(this);
			appearances[ChartAppearanceTypes.Stack] = new StackAppearance(this);
			appearances[ChartAppearanceTypes.View3D] = new View3DAppearance(this);
			appearances[ChartAppearanceTypes.Tooltips] = new WinTooltipAppearance(this);
			appearances[ChartAppearanceTypes.Drill] = new DrillDownAppearance(this);
			appearances[ChartAppearanceTypes.TitleTop] = new TitleAppearance(this, TitleLocation.Top, TextOrientation.Horizontal);
			appearances[ChartAppearanceTypes.TitleLeft] = new TitleAppearance(this, TitleLocation.Left, TextOrientation.VerticalLeftFacing);
			appearances[ChartAppearanceTypes.TitleRight] = new TitleAppearance(this, TitleLocation.Right, TextOrientation.VerticalRightFacing);
			appearances[ChartAppearanceTypes.TitleBottom] = new TitleAppearance(this, TitleLocation.Bottom, TextOrientation.Horizontal);
			appearances[ChartAppearanceTypes.ColumnChart] = new ColumnChartAppearance(this);
			appearances[ChartAppearanceTypes.ColumnChart3D] = new ColumnChart3DAppearance(this);
			appearances[ChartAppearanceTypes.BarChart] = new BarChartAppearance(this);
			appearances[ChartAppearanceTypes.BarChart3D] = new BarChart3DAppearance(this);
			appearances[ChartAppearanceTypes.LineChart] = new LineChartAppearance(this);
			appearances[ChartAppearanceTypes.AreaChart] = new AreaChartAppearance(this);
			appearances[ChartAppearanceTypes.SplineChart] = new SplineChartAppearance(this);
			appearances[ChartAppearanceTypes.SplineAreaChart] = new SplineAreaChartAppearance(this);
			appearances[ChartAppearanceTypes.PieChart] = new PieChartAppearance(this);
			appearances[ChartAppearanceTypes.DoughnutChart] = new DoughnutChartAppearance(this);
			appearances[ChartAppearanceTypes.ScatterChart] = new ScatterChartAppearance(this);
			appearances[ChartAppearanceTypes.BubbleChart] = new BubbleChartAppearance(this);
			appearances[ChartAppearanceTypes.RadarChart] = new RadarChartAppearance(this);
			appearances[ChartAppearanceTypes.HeatmapChart] = new HeatMapChartAppearance(this);
			appearances[ChartAppearanceTypes.CandleChart] = new CandleChartAppearance(this);
			appearances[ChartAppearanceTypes.ColumnLineChart] = new ColumnLineChartAppearance(this);
			appearances[ChartAppearanceTypes.ScatterLineChart] = new ScatterLineAppearance(this);

			Core = new ChartCore(this);
			Render = new ChartRender(this);
			Render.BackColor = Color.White;
		}

		public DataAppearance Data { get { return (DataAppearance)appearances[ChartAppearanceTypes.Data]; } }

		/// <summary>Binds the data source, lays out the chart and paints it into a new bitmap.</summary>
		public Bitmap Draw(ChartType type, object dataSource, int width, int height)
		{
			Core.ChartType = type;
			Data.DataSource = dataSource;
			Data.DataBind();
			Core.SetSize(width, height);
			Core.Dirty = true;
			Core.DrawChart();
			Render.RenderChart(Core.SceneGraph, width, height);
			return Render.GetImage();
		}

		public ChartAppearance GetChartAppearance(ChartAppearanceTypes appearanceType)
		{
			return (ChartAppearance)appearances[appearanceType];
		}

		public ChartType ChartType { get { return Core.ChartType; } }
		public bool IsDesignMode() { return false; }
		public string[] UserLayerIndex { get { return userLayerIndex; } set { userLayerIndex = value; } }
		/// <summary>The message the core reported for data it could not chart (the control raises InvalidDataReceived).</summary>
		public ChartDataInvalidEventArgs InvalidData;

		public void DataValidity(bool validity, ChartDataInvalidEventArgs invalidArgs)
		{
			if (!validity)
				InvalidData = invalidArgs;
		}

		public void Invalidate(CacheLevel cacheLevel)
		{
			if (Core != null)
				Core.Dirty = true;
		}

		public void OnAppearanceChanged() {}
		public void ResetDemoData() { Core.ResetDemoData(); }
		public void ResizeAll() { Core.ResizeAllLayers(); }
		public bool DataBindMe { get { return false; } set {} }
		public object GetProperty(string propName) { return null; }
		public object SetProperty(string propName, object newValue) { return null; }

		public ChartDataEventArgs GetChartInfoFromPoint(Point point)
		{
			return Core.GetChartInfoFromPrimitive(Core.Is3D ? Render.device3d.HitTest(point) : Core.GetChartPrimitiveFromPoint(point));
		}

		public object GetComponentInfo() { return null; }
		public void Subscribe(string evtName, EventHandler handler) {}
	}
}
