using System;
using System.Drawing;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Core.Util;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core.Layers
{
	/// <summary>
	/// A 2D value axis: maps data values linearly (or logarithmically) onto its pixel span and draws
	/// its tick labels, grid lines and strip lines. With item labeling it counts rows or columns and
	/// labels them with the row or column labels (heat map).
	/// </summary>
	public class NumericAxis : Axis
	{
		private double m_WindowInterval;
		private double m_WindowMinimum;
		private double m_WindowMaximum = 1.0;
		private LinearAxisType axisType;

		public NumericAxis(IChartComponent component, ChartCore core, AxisNumber axisNumber, LinearAxisType labelAxisType)
			: base(component, core, axisNumber)
		{
			axisType = labelAxisType;
			if (axisType == LinearAxisType.NumericData)
				itemLabelFormat = DefaultConstants.D_AxisLabelFormatLinear;
			else
				itemLabelFormat = DefaultConstants.D_AxisLabelFormatSet;
		}

		#region Range and mapping

		public override object Minimum
		{
			get { return dataMin; }
			set
			{
				dataMin = double.Parse(value.ToString());
				CorrectWindowMinMax();
			}
		}

		public override object Maximum
		{
			get { return dataMax; }
			set
			{
				dataMax = double.Parse(value.ToString());
				CorrectWindowMinMax();
			}
		}

		public override object WindowMinimum
		{
			get { return m_WindowMinimum; }
			set
			{
				m_WindowMinimum = double.Parse(value.ToString());
				CorrectScrollScale();
			}
		}

		public override object WindowMaximum
		{
			get { return m_WindowMaximum; }
			set
			{
				m_WindowMaximum = double.Parse(value.ToString());
				CorrectScrollScale();
			}
		}

		public override object WindowInterval
		{
			get { return m_WindowInterval; }
			set
			{
				m_WindowInterval = Math.Min(double.Parse(value.ToString()), (double)WindowRange);
			}
		}

		public override object WindowRange
		{
			get { return m_WindowMaximum - m_WindowMinimum; }
		}

		public override object TotalRange
		{
			get { return dataMax - dataMin; }
		}

		public override double IntervalPercentageWindow
		{
			get { return m_WindowInterval * 100.0 / (double)WindowRange; }
			set { m_WindowInterval = value * (double)WindowRange / 100.0; }
		}

		public override double IntervalPercentageTotal
		{
			get { return m_WindowInterval * 100.0 / (double)TotalRange; }
			set { m_WindowInterval = value * (double)TotalRange / 100.0; }
		}

		public override void IntervalCountWindow(int n)
		{
			m_WindowInterval = (double)WindowRange / n;
		}

		public override void IntervalCountTotal(int n)
		{
			m_WindowInterval = (double)TotalRange / n;
		}

		public override void IntervalFit(double totalWidth, double itemWidth)
		{
			WindowInterval = (double)TotalRange * itemWidth / totalWidth;
		}

		private void CorrectScrollScale()
		{
			double total = (double)TotalRange;
			m_Scale = total == 0 ? 1.0 : (double)WindowRange / total;
			m_Scroll = m_Scale >= 1.0 ? 0.0 : (m_WindowMinimum - dataMin) / ((1 - m_Scale) * total);
			CorrectExponents();
		}

		protected override void CorrectWindowMinMax()
		{
			m_WindowMinimum = dataMin + m_Scroll * (1 - m_Scale) * (double)TotalRange;
			m_WindowMaximum = m_WindowMinimum + m_Scale * (double)TotalRange;
			CorrectExponents();
		}

		private void CorrectExponents()
		{
			if (RulerType == NumericAxisType.Logarithmic && m_WindowMinimum > 0 && m_WindowMaximum > 0)
			{
				Exponent_min = Math.Log(m_WindowMinimum, LogBase);
				Exponent_max = Math.Log(m_WindowMaximum, LogBase);
			}
		}

		public override double Map(object d_i)
		{
			double d = Convert.ToDouble(d_i);
			if (RulerType == NumericAxisType.Logarithmic && Exponent_Range != 0)
			{
				double expo = d <= 0 ? Exponent_min : Math.Log(d, LogBase);
				return MapMinimum + MapRange * (expo - Exponent_min) / Exponent_Range;
			}
			double range = (double)WindowRange;
			if (range == 0)
				return MapMinimum;
			return MapMinimum + MapRange * (d - m_WindowMinimum) / range;
		}

		public override object MapInverse(double m_i)
		{
			if (MapRange == 0)
				return m_WindowMinimum;
			double f = (m_i - MapMinimum) / MapRange;
			if (RulerType == NumericAxisType.Logarithmic && Exponent_Range != 0)
				return Math.Pow(LogBase, Exponent_min + f * Exponent_Range);
			return m_WindowMinimum + f * (double)WindowRange;
		}

		public override bool ItemVisible(object d_i)
		{
			double d = Convert.ToDouble(d_i);
			return d >= m_WindowMinimum && d <= m_WindowMaximum;
		}

		public override double NumericOf(object d_i)
		{
			return Convert.ToDouble(d_i);
		}

		public override object InverseNumericOf(double d_i)
		{
			return d_i;
		}

		#endregion

		#region Drawing

		/// <summary>
		/// The distance between tick marks: the appearance's data interval or percentage, one item
		/// for item labeling, or else a round step that leaves about 40 pixels between labels.
		/// </summary>
		private double GetTickStep()
		{
			double range = (double)WindowRange;
			if (axisType != LinearAxisType.NumericData)
				return 1.0;
			if ((drawingStyle & AxisStyle.TickStyleDataInterval) > 0 && tickInterval > 0)
				return tickInterval;
			if ((drawingStyle & AxisStyle.TickStylePercentage) > 0 && tickPercentage > 0)
				return range * tickPercentage / 100.0;
			if (range <= 0)
				return 1.0;

			double count = Math.Max(2.0, Math.Abs(MapRange) / 40.0);
			double raw = range / count;
			double magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw)));
			double step = magnitude;
			foreach (double m in new double[] { 1, 2, 5, 10 })
			{
				step = m * magnitude;
				if (step >= raw)
					break;
			}
			return step;
		}

		private double[] GetTickValues()
		{
			System.Collections.ArrayList values = new System.Collections.ArrayList();
			if (RulerType == NumericAxisType.Logarithmic && Exponent_Range != 0)
			{
				for (double e = Math.Ceiling(Exponent_min - 1e-9); e <= Exponent_max + 1e-9; e++)
					values.Add(Math.Pow(LogBase, e));
			}
			else
			{
				double step = GetTickStep();
				double first = Math.Ceiling(m_WindowMinimum / step - 1e-9) * step;
				for (double v = first; v <= m_WindowMaximum + step * 1e-6 && values.Count < 1000; v += step)
					values.Add(Math.Abs(v) < step * 1e-9 ? 0.0 : v);
			}
			return (double[])values.ToArray(typeof(double));
		}

		private string GetLabel(double value)
		{
			Core.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.AXIS;
			Core.Environment[DefaultConstants.ENV_DATA_VALUE] = value;
			int item = (int)Math.Round(value);
			if (axisType == LinearAxisType.ItemRowLabeling && data != null && item >= 0 && item < data.GetRowCount())
				Core.Environment[DefaultConstants.ENV_ITEM_LABEL] = data.GetRowLabel(item);
			else if (axisType == LinearAxisType.ItemColumnLabeling && data != null && item >= 0 && item < data.GetColumnCount())
				Core.Environment[DefaultConstants.ENV_ITEM_LABEL] = data.GetColumnLabel(item);
			return LabelFormatter.replaceKeywords(Core.Environment, itemLabelFormat);
		}

		private Line CreateGridLine(int pos, bool horizontal, LineStyle style, Color color, int thickness)
		{
			Line line = horizontal ? new Line(new Point(pos, span_1), new Point(pos, span_2)) : new Line(new Point(span_1, pos), new Point(span_2, pos));
			line.lineStyle = style;
			line.drawColor = color;
			line.PE.StrokeWidth = thickness;
			line.Path = Path;
			return line;
		}

		public override void FillSceneGraph(SceneGraph scene)
		{
			AxisAppearance axisAppearance = (AxisAppearance)GetAppearance();
			if (axisAppearance == null || !axisAppearance.Visible)
				return;

			MajorLabelStyle = axisAppearance.Labels.LabelStyle;
			LogBase = axisAppearance.LogBase;
			base.FillSceneGraph(scene);

			bool horizontal = (drawingStyle & AxisStyle.OrientationHorizontal) > 0;
			double[] ticks = GetTickValues();
			double step = ticks.Length > 1 ? ticks[1] - ticks[0] : GetTickStep();
			int stripInterval = Math.Max(1, axisAppearance.StripLines.Interval);

			for (int i = 0; i < ticks.Length; i++)
			{
				int pos = (int)Math.Round(Map(ticks[i]));

				if ((drawingStyle & AxisStyle.StripLineVisible) > 0 && (i / stripInterval) % 2 == 0 && i + 1 < ticks.Length)
				{
					int next = (int)Math.Round(Map(ticks[i + 1]));
					Box strip = horizontal
						? new Box(new Point(Math.Min(pos, next), span_1), Math.Abs(next - pos), span_2 - span_1)
						: new Box(new Point(span_1, Math.Min(pos, next)), span_2 - span_1, Math.Abs(next - pos));
					strip.PE = axisAppearance.StripLines.PE;
					strip.drawColor = strip.PE.Stroke;
					strip.Path = Path;
					scene.Add(strip);
				}

				if ((drawingStyle & AxisStyle.MajorGridLineVisible) > 0)
					scene.Add(CreateGridLine(pos, horizontal, majorGridLineStyle, majorGridLineColor, majorGridLineThickness));

				if ((drawingStyle & AxisStyle.MinorGridLineVisible) > 0 && RulerType == NumericAxisType.Linear && i + 1 < ticks.Length)
					scene.Add(CreateGridLine((int)Math.Round(Map(ticks[i] + step / 2)), horizontal, minorGridLineStyle, minorGridLineColor, minorGridLineThickness));

				if ((drawingStyle & AxisStyle.MajorTickVisible) > 0)
				{
					Line tick = horizontal
						? new Line(new Point(pos, startPoint.Y - 2), new Point(pos, startPoint.Y + 2))
						: new Line(new Point(startPoint.X - 2, pos), new Point(startPoint.X + 2, pos));
					tick.Path = Path;
					scene.Add(tick);
				}

				if ((drawingStyle & AxisStyle.MajorLabelVisible) > 0)
				{
					Point at = horizontal ? new Point(pos + LabelDx, startPoint.Y + LabelDy) : new Point(startPoint.X + LabelDx, pos + LabelDy);
					Text t = new Text(at, GetLabel(ticks[i]), MajorLabelStyle);
					t.Path = Path;
					scene.Add(t);
				}
			}
		}

		#endregion
	}
}
