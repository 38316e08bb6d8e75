/*
 * Draws one series as a step line against a date-time x axis, optionally filling the area under
 * it. FillSceneGraph maps the layer's outer bounds onto both axes and sets their ranges from the
 * data or from custom limits. It then turns each row of column 0 (dates) and column 1 (values)
 * into points, inserting an extra corner point wherever the value changes. It adds one polyline
 * and, when fillIn is set, a polygon closed down to the y-axis window minimum.
 */
#region Using directives

using System;
using System.Collections;

using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;

#endregion Using directives

namespace Infragistics.UltraChart.Core.Layers
{
	public class StepLineLayer : ChartLayer
	{
		#region Properties

		protected NullHandling nullHandler = NullHandling.Zero;

		// Whether the area under the step line is filled in.
		private bool fillIn = false;

		#endregion Properties

		// Constructors
		#region Constructors

		public StepLineLayer(IChartComponent component, ChartCore core) : 
			base(component, core) { }
		
		/// <summary>
		/// f selects the filled variant; it changes the invalid-data message, the chart type
		/// stamped on points and whether a polygon is added.
		/// </summary>
		public StepLineLayer(IChartComponent component, ChartCore core, bool f) :
			base(component, core) 
		{ 
			fillIn = f;
		}

		#endregion Constructors

		// Methods
		#region Methods

		#region GetAppearance

		public override ChartAppearance GetAppearance()
		{
			return
				component.GetChartAppearance(ChartAppearanceTypes.LineChart);
		}

		#endregion GetAppearance

		#region ValidateDataForChart

		protected override void ValidateDataForChart()
		{
			// Data is usable only with a date-time column 0, a numeric column 1, at least two
			// columns and at least one row, and with rows and columns not swapped.
			this.dataIsValid =
				this.data != null &&
				this.data.IsColumnDateTime(0) &&
				this.data.IsColumnNumeric(1) &&
				this.data.GetColumnCount() > 1 &&
				this.data.GetRowCount() > 0 &&
				!((DataAppearance)this.component.GetChartAppearance(ChartAppearanceTypes.Data)).SwapRowsAndColumns;
		}

		#endregion ValidateDataForChart

		#region GetDataInvalidMessage

		public override string GetDataInvalidMessage()
		{
			return SR.GetString(fillIn ? "SR_33" : "SR_32");

		}

		#endregion GetDataInvalidMessage

		#region FillSceneGraph

		public override void FillSceneGraph(SceneGraph scene)
		{
			int x_column = 0, y_column = 1;
			// Get the chart appearance.

			LineChartAppearance chartAppearance =
				(LineChartAppearance)this.GetAppearance();

			DataAppearance dataAppearance =
				(DataAppearance)this.component.GetChartAppearance(ChartAppearanceTypes.Data);
			double minV = dataAppearance.MinValue;
			double maxV = dataAppearance.MaxValue;
			bool isMinMax = dataAppearance.UseMinMax;

			// Get the two axis for this chart, x and y.
			IAdvanceAxis X = (IAdvanceAxis)this.Grid["X"];
			IAdvanceAxis Y = (IAdvanceAxis)this.Grid["Y"];
			X.MapMinimum = this.outerBounds.Left;
			X.MapMaximum = this.outerBounds.Right;
			// Y maps bottom to top so larger values land higher on screen, since screen y grows
			// downward.
			Y.MapMinimum = this.outerBounds.Bottom;
			Y.MapMaximum = this.outerBounds.Top;

			double minData = this.data.GetDataMinColumn(y_column);
			double maxData = this.data.GetDataMaxColumn(y_column);

			// Set the y-axis extent.
			AxisRangeType yart = Y.RangeType;
			// Automatic uses the value column's data range; Custom uses the axis's RangeMin and
			// RangeMax; any other range type leaves Y's limits as they are.
			switch (yart)
			{
				case AxisRangeType.Automatic:
					Y.Minimum = minData;
					Y.Maximum = maxData;
					break;
				case AxisRangeType.Custom:
					Y.Maximum = Y.RangeMax;
					Y.Minimum = Y.RangeMin;
					break;
			}
	
			// Initialize variables.
			DateTime minimum = DateTime.MaxValue;
			DateTime maximum = DateTime.MinValue;

			// Find out what the extents are for the x-axis.

			((IChartDataFilter)this.data).IncludeColumn(x_column, true);

			int i;
			// Scans every row for the earliest and latest date; if both sentinels survive there
			// were no rows, and nothing is drawn.
			for (i = 0; i < this.data.GetRowCount(); i++)
			{
				DateTime dt = (DateTime)this.data.GetObjectValue(i, x_column);
				if (dt.CompareTo(minimum) <= 0)
					minimum = dt;
				if (dt.CompareTo(maximum) >= 0)
					maximum = dt;
			}

			if (minimum == DateTime.MaxValue || maximum == DateTime.MinValue)
				return;

			// Set the x-axis.
			if (X.WindowMinimum == null && X.Minimum == null)
				X.WindowMinimum = X.Minimum = minimum;
			// Existing axis limits win: the data range is used only where neither the window nor
			// the total limit has been set.
			if (X.WindowMaximum == null && X.Maximum == null)
				X.WindowMaximum = X.Maximum = maximum;

			ArrayList points = new ArrayList();
			DateTime d_i_I = (DateTime)X.WindowMinimum;

			// d_I carries the last plotted value and prev its row; this starting value is never
			// compared, because the corner test also needs a point already added.
			double d_I = (double)Y.Minimum;

			int prev = 0;

			for (i = 0; i < this.data.GetRowCount(); i++)
			{
				DateTime d = (DateTime)this.data.GetObjectValue(i, x_column);
				object xo = this.data.GetObjectValue(i, y_column);
				double dy;
				// A null value is skipped only under DontPlot; otherwise it falls through to
				// GetValue like any other row.
				if (xo == null)
					switch (chartAppearance.NullHandling)
					{
						case NullHandling.DontPlot:
							continue;
					}
				dy = this.data.GetValue(i, y_column);

				bool drawIt = true;
				// With UseMinMax, values equal to MinValue or MaxValue are excluded too, since
				// both comparisons are strict; excluded rows also leave d_I and prev unchanged.
				if (isMinMax)
					drawIt = dy > minV && dy < maxV;

				if (drawIt)
				{

					// Create a new point object.

					if (dy != d_I && points.Count > 0)
					{
						DataPoint dp = new DataPoint((int)X.Map(d), (int)Y.Map(d_I));
						dp.Caps = (PCaps.Centers | PCaps.Lines);
						dp.Value = d_I;
						dp.Row = prev;
						dp.Column = y_column;
						dp.Chart = this.fillIn ? ChartType.BandChart : ChartType.LineChart;
						dp.Layer = this;
						points.Add(dp);
						dp = new DataPoint((int)X.Map(d), (int)Y.Map(dy));
						dp.Caps = (PCaps.Centers | PCaps.Lines);
						dp.Value = dy;
						dp.Row = i;
						dp.Column = y_column;
						dp.Chart = this.fillIn ? ChartType.BandChart : ChartType.LineChart;
						dp.Layer = this;
						points.Add(dp);
					}
					else
					{
						// Add the point to the point array.
						DataPoint dp = new DataPoint((int)X.Map(d), (int)Y.Map(dy));
						dp.Caps = (PCaps.Centers | PCaps.Lines);
						dp.Value = dy;
						dp.Row = i;
						dp.Column = y_column;
						dp.Chart = this.fillIn ? ChartType.BandChart : ChartType.LineChart;
						dp.Layer = this;
						points.Add(dp);
					}

					d_I = dy;
					prev = i;

				}

			}

			if (points.Count > 0)
			{

				// ToArray makes a separate array for the polyline, so points can still be extended
				// for the fill polygon below.
				DataPoint[] pts = (DataPoint[])points.ToArray(typeof(DataPoint));

				LineStyle style =
					new LineStyle(chartAppearance.StartStyle,
						chartAppearance.EndStyle, chartAppearance.DrawStyle);

				// Use the midpoint anchor flag from the chart's appearance object.
				style.MidPointAnchors = chartAppearance.MidPointAnchors;

				// Draw the polyline.
				Polyline poly =
					new Polyline(pts, style);

				poly.Chart = this.fillIn ? ChartType.BandChart : ChartType.LineChart;
				poly.PE.StrokeWidth = chartAppearance.Thickness;
				poly.drawColor = this.colorModel.getOutlineColor(0, y_column, 0);
				poly.fillColor = this.colorModel.getFillColor(0, y_column, 0);
				poly.lineStyle = new LineStyle(chartAppearance.StartStyle,
					chartAppearance.EndStyle, chartAppearance.DrawStyle);
				poly.lineStyle.MidPointAnchors = chartAppearance.MidPointAnchors;
				poly.Path = this.Path;
				poly.Caps = PCaps.Lines | PCaps.Fills | PCaps.Centers;
				poly.Chart = this.ChartCore.ChartType;
				poly.Layer = this;
				poly.HighLightLine = chartAppearance.HighLightLines;

				// This allows the host owner of the LinePrimitive to call 
				// the Hit function on all the elements within the Row/Column structures.
				poly.Column = -1;
				poly.Row = -1;
				scene.Add(poly);

				// The polygon traces the step points, drops from the last point to the y-axis
				// window minimum, then runs back to below the first point, closing the area under
				// the line.
				if (fillIn)
				{
					// create an elevated copy of the first and last points.
					DataPoint hi = (DataPoint)points[points.Count - 1];
					DataPoint lo = (DataPoint)points[0];

					// Make a copy of the high point in the y.
					DataPoint h2 = new DataPoint(hi.point);
					// Elevate to zero.
					h2.point.Y = (int)Y.Map(Y.WindowMinimum);
					h2.Layer = this;
					points.Add(h2);

					// Add two points for what will be the base of the box area polygon.
					DataPoint p = new DataPoint(lo.point);
					// Elevate to zero.
					p.point.Y = (int)Y.Map(Y.WindowMinimum);
					p.Layer = this;
					points.Add(p);

					// Get the point array.
					DataPoint[] pts2 = (DataPoint[])points.ToArray(typeof(DataPoint));

					// Filled in area under the line.
					Polygon p2 = new Polygon(pts2);
					p2.fillColor = this.colorModel.getFillColor(0, y_column, 0);
					p2.Path = this.Path;
					p2.Caps = (PCaps.Lines | PCaps.Fills | PCaps.Centers);
					p2.Chart = this.ChartCore.ChartType;
					p2.Layer = this;
					p2.Column = 0;
					p2.Row = 0;
					scene.Add(p2);
				}

				points.Clear();
			}
		}

		#endregion FillSceneGraph

		#region SetupDataFilter

		public override void SetupDataFilter()
		{
			base.SetupDataFilter();

			// filter is null only when data is null, since a cast to an incompatible type would
			// throw instead; the date column is then included on top of the base filter setup.
			IChartDataFilter filter = (IChartDataFilter)this.data;
			if (filter == null)
				return;
			// X-Axis
			filter.IncludeColumn(0, true);
		}

		#endregion SetupDataFilter

		#endregion Methods
	} // StepLineLayer
}
