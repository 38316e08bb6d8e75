using System;
using System.Drawing;
using System.Collections;

using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Core.Util;

namespace Infragistics.UltraChart.Core.Layers
{
	/// <summary>
	/// A class that implements the IChartLayer interface supported by UltraChart.
	/// This class manages the series of data points represented by the area chart type.
	/// It decides what kind of lines to render.  The results or data returned
	/// is a SceneGraph object that contains all the shape objects to render.
	/// It is then up to each UI Shell to render them at the lower level.
	/// </summary>
	public class AreaLayer : ChartLayer	
	{
		/// <summary>
		/// Adjusts the spline tension for rendering spline area chart types.
		/// </summary>
		protected float splineTension = 0;
		/// <summary>
		/// Specifies whether to flatten the bottom/base of the areas when rendering
		/// beyond the baseline for spline area chart types.
		/// </summary>
		protected bool flatBottom = false;
		/// <summary>
		/// Handles null values in the data source.
		/// </summary>
		protected NullHandling nullHandler = NullHandling.Zero;

		/// <summary>
		/// Constructor for the charting layer.
		/// </summary>
		/// <param name="component">Any component that can supply chart appearance information.</param>
		/// <param name="core">Reference to the ChartCore object.</param>
		public AreaLayer(IChartComponent component, ChartCore core) : base(component, core)
		{} // constructor

		/// <summary>
		/// Gets the charting appearance associated with this layer.
		/// </summary>
		/// <returns>An appropriate ChartAppearance object that ChartViewer.RenderControl()
		/// can take as a parameter.
		/// </returns>
		public override ChartAppearance GetAppearance()
		{
			return component.GetChartAppearance(ChartAppearanceTypes.Area);
		} // GetAppearance method

		/// <summary>
		/// Gets a string message that describes when 
		/// this chart layer detects invalid data.
		/// </summary>
		/// <returns>A string that describes what is wrong with a data set.</returns>
		public override string GetDataInvalidMessage()
		{
			return SR.GetString("SR_7");
		}
		
		/// <summary>
		/// Fills the given SceneGraph object with Primitive objects that are to be rendered
		/// by the UI Shell.
		/// </summary>
		/// <param name="scene">A container for all the Primitive objects that need to be
		/// rendered within the boundary of this axis.</param>
		public override void FillSceneGraph(SceneGraph scene)
		{
			base.FillSceneGraph(scene);

			AreaChartAppearance cAppearance = (AreaChartAppearance)GetAppearance();

			IAdvanceAxis xAxis = (IAdvanceAxis)Grid["X"];
			IAdvanceAxis yAxis = (IAdvanceAxis)Grid["Y"];

			// Y maps its minimum to the bottom edge so that larger values plot higher up.
			xAxis.MapMinimum = outerBounds.Left;
			xAxis.MapMaximum = outerBounds.Right;

			yAxis.MapMinimum = outerBounds.Bottom;
			yAxis.MapMaximum = outerBounds.Top;

			// Only Automatic and Custom set the Y range here. Other range types keep the axis
			// values already set.
			switch(yAxis.RangeType)
			{
				case AxisRangeType.Automatic:
					yAxis.Maximum = data.GetDataMax();
					yAxis.Minimum = data.GetDataMin();
					break;

				case AxisRangeType.Custom:
					yAxis.Maximum = yAxis.RangeMax;
					yAxis.Minimum = yAxis.RangeMin;
					break;
			} // switch

			nullHandler = cAppearance.NullHandling;

			double scaleMin = data.GetDataMin();
			double scaleMax = data.GetDataMax();

			Point p1 = outerBounds.Location;
			Point p2 = new Point(outerBounds.Right, outerBounds.Bottom);

			int rows = data.GetRowCount();
			int columns = data.GetColumnCount();

			// The starting fill alpha is capped at 150 so stacked areas stay see-through.
			int curAlpha = Math.Min((int)colorModel.getFillColor(0, 0, 0).A, 150);
			// Integer step by which fill alpha drops per row. For example, a start alpha of 150
			// over 4 rows gives (150 - 10) / 4 = 35. Any step of 10 or less is raised to 10.
			int alphaDelta = (curAlpha - 10) / rows;
			int minAlpha = 10;

			// Keep the alpha above this level!
			if (alphaDelta <= minAlpha)
			{
				alphaDelta = minAlpha;
			} // if

			// Plot atleast 2 points if there is only one
			int cols = columns == 1 ? 2 : columns;

			double row = 0;

			// Automatic X spans 0 to cols - 1, so one column still spans 0 to 1.
			if (xAxis.RangeType == AxisRangeType.Automatic)
			{
				xAxis.Maximum = cols - 1; // Plot according to number of columns.
				xAxis.Minimum = 0;
			} // if

			float prevVal = 0;
			object val = null;

			for (int i = 0; i < rows; i++)
			{
				prevVal = 0;
				val = null;

				ArrayList points = new ArrayList();
				ArrayList dataPoints = new ArrayList();

				for (int j = 0; j < columns; j++)
				{
					val = data.GetObjectValue(i, j);

					row = 0;
					if (val == null)
					{
						switch(nullHandler)
						{
							case NullHandling.DontPlot:
								// With DontPlot the cell adds no point at all, and prevVal keeps
								// the last plotted value for the next cell's previous value.
								continue;

							case NullHandling.Zero:
								row = 0;
								break;
						} // switch
					}
					else
					{
						row = data.GetValue(i, j);
					} // if

					object lastVal = null;
					if (j != 0)
					{
						lastVal = prevVal;
					} // if

					prevVal = (float)row;
					// This position is replaced by the axis mapping just below.
					DataPoint p = new DataPoint(Axis.dataToPointLinearPlane(0, columns - 1, scaleMin, scaleMax, p1, p2, j, row));

					dataPoints.Add(p);
					p.point.X = (int) xAxis.Map(j);
					p.point.Y = (int) yAxis.Map(row);

					p.Row = i;
					p.Column = j;
					p.Caps = PCaps.Both | PCaps.RoundShared;
					p.Chart = ChartCore.ChartType;
					p.Layer = this;
					object nextVal = null;
					if (j < columns - 1)
					{
						nextVal = data.GetValue(i, j + 1);
					} // if

					p.Value = new object[]{lastVal, row, nextVal};

					points.Add(p);

					// A single column is drawn as a flat segment from x = 0 to x = 1, so the area
					// has width. Both points drop their neighbour values.
					if (columns == 1)
					{
						DataPoint p3 = new DataPoint(Axis.dataToPointLinearPlane(0, columns, scaleMin, scaleMax, p1, p2, 1, row));
						dataPoints.Add(p3);
						p3.point.X = (int) xAxis.Map(1);
						p3.point.Y = (int) yAxis.Map(row);
						p3.Row = i;
						p3.Column = j;
						p3.Caps = PCaps.Both | PCaps.RoundShared;
						p.Value = new object[]{null, row, null};
						p3.Value = new object[]{null, row, null};
						p3.Chart = ChartCore.ChartType;
						p3.Layer = this;
						points.Add(p3);
					} // if

					for (int k = 0; k < cAppearance.ChartText.Count; k++)
					{
						if (cAppearance.ChartText[k].Match(i, j) && cAppearance.ChartText[k].Visible)
						{
							putText(p, scene, cAppearance.ChartText[k]);
						} // if
					} // for k...
				}

				LineStyle ls = new LineStyle(cAppearance.LineStartCapStyle, cAppearance.LineEndCapStyle, cAppearance.LineDrawStyle);
				ls.MidPointAnchors = cAppearance.MidPointAnchors;
				// The outline gets only the points visible on the X axis, while the filled polygon
				// uses every point.
				Polyline curve = new Polyline(LineLayer.giveOnlyVisiblePoints((DataPoint[])points.ToArray(typeof(DataPoint)), xAxis), ls);

				curve.PE.StrokeWidth = cAppearance.LineThickness;

				curve.PE.Stroke = colorModel.getFillColor(i, 0, 0);
				curve.drawColor = curve.PE.Stroke;

				curve.fillColor = Color.Empty;

				curve.lineStyle = new LineStyle(cAppearance.LineStartCapStyle, cAppearance.LineEndCapStyle, cAppearance.LineDrawStyle);
				curve.lineStyle.MidPointAnchors = cAppearance.MidPointAnchors;
				curve.splineTension = this.splineTension;

				curve.Path = Path;
				curve.Caps = PCaps.Both;
				curve.Chart = ChartCore.ChartType;
				curve.Layer = this;
				curve.Column = curve.Row = i;
				scene.Add(curve);

				// If the axis crosses the zero line,
				// then make sure the lower quadrant area
				// also has color..
				double y0 = 0;
				// A negative product means the data range crosses zero, so the area closes at 0
				// and colours the part below zero too. For example, min -5 and max 10 give -50, so
				// the base is 0; min 2 and max 10 give a base of 2.
				if ((scaleMin * scaleMax) < 0)
				{
					y0 = 0;
				}
				else
				{
					y0 = scaleMin;
				}

				// These two base points are appended after the curve points, from the last x back
				// to x = 0, so the polygon closes along the baseline in order.
				DataPoint q1 = new DataPoint(Axis.dataToPointLinearPlane(0, cols - 1, scaleMin, scaleMax, p1, p2, cols - 1, y0));
				dataPoints.Add(q1);
				q1.point.X = (int) xAxis.Map(cols - 1);
				q1.point.Y = (int) yAxis.Map(y0);
				DataPoint q2 = new DataPoint(Axis.dataToPointLinearPlane(0, columns - 1, scaleMin, scaleMax, p1, p2, 0, y0));
				dataPoints.Add(q2);
				q2.point.X = (int) xAxis.Map(0);
				q2.point.Y = (int) yAxis.Map(y0);

				Polygon poly = new Polygon((DataPoint[])dataPoints.ToArray(typeof(DataPoint)));
				poly.splineTension = this.splineTension;
				poly.PE.StrokeWidth = 1;
				poly.flatBottom = flatBottom;
				poly.Caps = PCaps.Both;
				poly.Chart = ChartCore.ChartType;
				poly.Layer = this;
				poly.Column = poly.Row = i;

				Color c = colorModel.getFillColor(i, 0, 0);
				c = Color.FromArgb(curAlpha, c.R, c.G, c.B);
				// Each later row is drawn more transparent, never below 10.
				curAlpha -= alphaDelta;
				if (curAlpha < minAlpha)
				{
					curAlpha = minAlpha;
				} // if

				poly.fillColor = c;
				poly.PE.Fill = c;
				poly.PE.FillOpacity = (byte)curAlpha;

				poly.Path = Path;
				scene.Add(poly);
			} // for i...
		} // FillSceneGraph method

		private void putText(DataPoint b1, SceneGraph scene, ChartTextAppearance chartTextAppearance)
		{
			string textVal = chartTextAppearance.ItemFormatString;

			// The data value is placed in the environment before keywords are replaced, so the
			// format string shows this point's own value (index 1 of Value).
			ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = ((object[])b1.Value)[1];
			string str = LabelFormatter.replaceKeywords(Core.Environment, textVal);

			SizeF size = Platform.GetStringSizePixels(str, chartTextAppearance.ChartTextFont);

			// Create a new font style
			LabelStyle cls = new LabelStyle();
			cls.Font = chartTextAppearance.ChartTextFont;
			cls.FontColor = chartTextAppearance.FontColor;
			cls.VerticalAlign = chartTextAppearance.VerticalAlign;
			cls.HorizontalAlign = chartTextAppearance.HorizontalAlign;
			Text t = new Text(b1.point, str, cls);

			scene.Add(t);
		}
	} // AreaLayer class
} // Infragistics.UltraChart.Core.Layers
