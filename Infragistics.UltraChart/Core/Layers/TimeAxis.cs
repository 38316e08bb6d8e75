/*
 * Date-time axis that hands its range, window and pixel mapping to a TimeRuler and draws grid
 * lines, ticks and labels at chosen dates. FillSceneGraph resets both the total range and the
 * window to the earliest and latest date in data column 0 and copies scroll and scale into the
 * ruler. It then places marks either at fixed time steps (LogicalTime) or at every row's date.
 * ChalkIt draws one date's marks and maps through the ruler, so it depends on the range set first.
 */
namespace Infragistics.UltraChart.Core.Layers
{
	#region Using directives

	using System;
	using System.Drawing;

	using Infragistics.UltraChart.Resources;
	using Infragistics.UltraChart.Resources.Appearance;
	using Infragistics.UltraChart.Shared.Styles;
	using Infragistics.UltraChart.Core.Primitives;
	using Infragistics.UltraChart.Data;
	using Infragistics.UltraChart.Core.Util;

	#endregion Using directives

	public class TimeAxis : Axis
	{

		/// <summary>
		/// Holds all range and mapping state; the range, window and map members below only forward
		/// to it.
		/// </summary>
		private TimeRuler ruler = new TimeRuler();


		public TimeAxis(IChartComponent component, ChartCore chartcore, AxisNumber axisNumber) : base(component, chartcore, axisNumber) {}

		/// <summary>
		/// Interval settings have no effect on this axis: getters report zero and setters are
		/// ignored; spacing comes from the tickmark settings in FillSceneGraph instead.
		/// </summary>
		public override double IntervalPercentageWindow
		{
			get { return 0.0; }
			set { }
		}

		public override double IntervalPercentageTotal
		{
			get { return 0; }
			set { }
		}

			
		public override void IntervalCountWindow(int n) {}

		
		public override void IntervalCountTotal(int n) {}
			
		
		public override void IntervalFit(double totalWidth, double itemWidth) {}

		
		public override object WindowInterval
		{
			get	{ return 0;	}
			set	{ }
		}

		public override Shared.Styles.NumericAxisType RulerType
		{
			get { return ruler.RulerType; }
			set	{ ruler.RulerType = value; }
		}	
	
		public override object Minimum
		{
			get { return this.ruler.Minimum; }
			set { this.ruler.Minimum = value; }
		}

		public override object Maximum
		{
			get {return this.ruler.Maximum;}
			set {this.ruler.Maximum = value;}
		}

	
		public override double MapMinimum
		{
			get { return this.ruler.MapMinimum; }
			set { this.ruler.MapMinimum = value; }
		}

		public override double MapMaximum
		{
			get {return this.ruler.MapMaximum;}
			set {this.ruler.MapMaximum = value;}
		}

		public override object WindowMinimum
		{
			get { return ruler.WindowMinimum; }
			set { ruler.WindowMinimum = value; }
		}

		public override object WindowMaximum
		{
			get	{ return ruler.WindowMaximum; }
			set { ruler.WindowMaximum = value;	}
		}
		
		public override object WindowRange 
		{
			get { return this.ruler.WindowRange; }
		}

		public override object TotalRange 
		{
			get { return this.ruler.TotalRange; }
		}


		public override double Map(object d_i)
		{
			return this.ruler.Map(d_i);
		}

		public override object MapInverse(double m_i)
		{
			return this.ruler.MapInverse(m_i);
		}

		public override bool ItemVisible(object d_i)
		{
			return this.ruler.ItemVisible(d_i);
		}

		public override ChartAppearance GetAppearance()
		{
			// The axis number indexes mapping to pick this axis's appearance type.
			int n = (int)axisNumber;
			ChartAppearanceTypes ut = mapping[n];
			
			return this.component.GetChartAppearance(ut);
		}

		
		#region FillSceneGraph

		public override void FillSceneGraph(SceneGraph scene)
		{
			FillSceneGraphTime(scene);


			AxisAppearance a =	
				(AxisAppearance)this.GetAppearance();
			TimeAxisAppearance t = a.TimeAxisStyle;
			
			// The FillSceneGraphTime call above runs even when the axis is hidden; only the marks
			// below are skipped.
			if (!a.Visible)
				return;

			int i;
			DateTime oldest = DateTime.MaxValue;
			DateTime current = DateTime.MinValue;
			int x_column = 0;

			// Set up the proper x-axis.
			((IChartDataFilter)data).IncludeColumn(x_column, true);

			for (i=0;i<data.GetRowCount();i++)
			{
				DateTime dt = (DateTime)data.GetObjectValue(i,x_column);
				if (dt.CompareTo(oldest) <= 0)
					oldest = dt;
				if (dt.CompareTo(current) >= 0)
					current = dt;
			}

			if (oldest == DateTime.MaxValue ||
				current == DateTime.MinValue)
				return;

			// Overwrites any range and window set earlier, so each fill shows the full date span
			// of the data.
			this.WindowMinimum = this.Minimum = oldest;
			this.WindowMaximum = this.Maximum = current;

			ScrollScaleAppearance sa = a.ScrollScale;
			this.ruler.Scroll = sa.Scroll;
			this.ruler.Scale = sa.Scale;
			
			this.MajorLabelStyle = a.Labels.LabelStyle;

			string majorFmt = a.Labels.ItemFormatString;

			DateTime k = (DateTime)this.WindowMinimum;
			if (t.TimeAxisStyle == RulerGenre.LogicalTime)
			{

				// Step size is a fraction of the window span. PixelsPerTick: span × interval /
				// pixel width, e.g. 10 days over 500 pixels with interval 50 gives 1 day.
				// Otherwise: span × percentage / 100, e.g. 10% of 10 days is 1 day.
				TimeSpan ts = ((DateTime)this.WindowMaximum).Subtract((DateTime)this.WindowMinimum);
				long total_span = 0;

				if (a.TickmarkStyle == AxisTickStyle.PixelsPerTick)
				{
					double pixels = Math.Abs(this.Map(this.WindowMaximum) - this.Map(this.WindowMinimum));
					if (pixels > 0)
						total_span = (long)Math.Round((double)ts.Ticks * a.TickmarkInterval / pixels);
				}
				else 
					total_span = (long)Math.Round((double)ts.Ticks * a.TickmarkPercentage/100.0);
					
				ts = new TimeSpan(total_span);

				// A zero step, from a zero span, zero pixel width or zero setting, draws no marks
				// and keeps the loop from running forever.
				if (total_span > 0)
				{

					while (k.CompareTo(this.WindowMaximum) <= 0)
					{
						this.ChalkIt(scene, k, majorFmt, a);
						k = k.Add(ts);
					}
				}
			} 

			else			
			{
				// Other time styles mark every row's date, repeated dates included; ChalkIt drops
				// those outside the visible window.
				for (i=0;i<this.data.GetRowCount();i++)
				{
					k = (DateTime)data.GetObjectValue(i,x_column);
					this.ChalkIt(scene, k, majorFmt, a);
				}

			}
		}

		#endregion FillSceneGraph


		#region ChalkIt
		public void ChalkIt(SceneGraph scene, DateTime item, string majorFmt, AxisAppearance app)
		{

			// key off of item and not major or minor.
			this.ChartCore.Environment["ITEM_LABEL"] = item;

			// ITEM_LABEL is set just above, before this check, so keywords in the label format
			// resolve to this date; hidden dates and axes without the horizontal orientation flag
			// then produce nothing.
			if (!this.ItemVisible(item))
				return;
			int x = (int)this.Map(item);

			if ((this.drawingStyle & AxisStyle.OrientationHorizontal) <= 0)
				return;

			Point startMe = new Point(0,0);

			startMe.X = x;
			// Marks are anchored 2 pixels above startPoint.Y: the tick runs from startPoint.Y - 5
			// to startPoint.Y + 6, and the label sits at startPoint.Y + LabelDy + 8, shifted by
			// LabelDx in x.
			startMe.Y = (this.startPoint.Y - 2);

			// grid
			if ((this.drawingStyle & AxisStyle.MajorGridLineVisible) > 0)
			{
				// The grid line spans span_1 to span_2 at the date's x.
				Point s = new Point(startMe.X, this.span_1);
				Point e = new Point(startMe.X, this.span_2);			
				Line grid = new Line(s,e);
				grid.lineStyle = this.majorGridLineStyle;

				grid.drawColor = this.majorGridLineColor;
				grid.PE.StrokeWidth = this.majorGridLineThickness;
				grid.Path = this.Path;

				scene.Add(grid);
			}

			//major tick
			if ((this.drawingStyle & AxisStyle.MajorTickVisible) > 0)
			{
				Point ts = new Point(startMe.X, startMe.Y - 3);
				Point te = new Point(startMe.X, startMe.Y + 8);

				Line majortick = new Line(ts,te);
				// The tick reuses the grid line style and thickness but takes its color from the
				// axis LineColor.
				majortick.lineStyle = this.majorGridLineStyle;

				majortick.drawColor = app.LineColor;
				majortick.PE.StrokeWidth = this.majorGridLineThickness;
				majortick.Path = this.Path;


				scene.Add(majortick);
			}

			//major label 
			if ((this.drawingStyle & AxisStyle.MajorLabelVisible) > 0)
			{
				Point labelLoc = new Point(startMe.X + this.LabelDx, startMe.Y + this.LabelDy + 10);
				Text fmtString = new Text(labelLoc, LabelFormatter.replaceKeywords(this.Core.Environment,majorFmt), this.MajorLabelStyle);
				fmtString.Path = this.Path;

				scene.Add(fmtString);
			}

		}
		#endregion ChalkIt

	} // TimeAxis

}
