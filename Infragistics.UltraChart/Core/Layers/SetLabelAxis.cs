/*
 * Implements a category-style chart axis whose labels come from data rows and columns: grouped by
 * series, one continuous run of columns, or dates. The numeric part keeps a data range
 * (dataMin/dataMax) and a scrollable window inside it, described by m_Scroll and m_Scale, and maps
 * values to pixels linearly or logarithmically. Setting Minimum or Maximum rebuilds the window
 * from scroll and scale, and setting a window bound rebuilds scroll and scale, so the two views
 * stay consistent. FillSceneGraph chooses a stacked or non-stacked routine. Each one first sets
 * the map extents and maxima of the layer's X, X2 and Y grid axes from row and column counts and
 * column or bar spacing. It then walks groups and items, writing the current row, column and value
 * into ChartCore.Environment before each label format call, and adds labels, strip boxes, ticks
 * and grid lines to the scene.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Core.Util;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Data;

namespace Infragistics.UltraChart.Core.Layers
{
	public class SetLabelAxis : Axis
	{
		/// <summary>
		/// Interval in data units. Setting it through WindowInterval clamps it to WindowRange, but
		/// the percentage and count helpers below write it directly without that clamp.
		/// </summary>
		private double m_WindowInterval;
		private double m_WindowMinimum;
		private double m_WindowMaximum;
		/// <summary>
		/// Fixed at construction; it picks the default label formats and which layout branch the
		/// scene-graph routines follow.
		/// </summary>
		private SetLabelAxisType axisType;
		public int zeroLineSpan = 0;

		public override object Minimum
		{
			get
			{
				return dataMin;
			}
			set
			{
				// Parsing the value's string form accepts any numeric object or numeric string;
				// anything else throws FormatException. CorrectWindowMinMax then keeps the window
				// at the same relative scroll and scale inside the new range. For example, data
				// 0..10 with scroll 0.5 and scale 0.2 gives the window 4..6.
				dataMin = double.Parse(value.ToString());
				this.CorrectWindowMinMax();
			}
		}

		public override object Maximum
		{
			get
			{
				return dataMax;
			}
			set
			{
				// Same as Minimum: the window is recomputed from the stored scroll and scale, so
				// it follows the new upper bound.
				dataMax = double.Parse(value.ToString());
				this.CorrectWindowMinMax();
			}
		}

		public override object WindowMinimum
		{
			get
			{
				return m_WindowMinimum;
			}
			set
			{
				// Only this bound changes; the data range stays put and scroll and scale are
				// derived again from the new window. Setting both bounds recomputes twice, and the
				// second call sees the first bound's new value.
				m_WindowMinimum = double.Parse(value.ToString());
				this.CorrectScrollScale();
			}
		}

		public override object WindowMaximum
		{
			get
			{
				return m_WindowMaximum;
			}
			set
			{
				// Mirrors WindowMinimum: keeps the other bound and derives m_Scale and m_Scroll
				// again.
				m_WindowMaximum = double.Parse(value.ToString());
				this.CorrectScrollScale();
			}
		}

		public override object WindowInterval
		{
			get
			{
				return m_WindowInterval;
			}
			set
			{
				m_WindowInterval = double.Parse(value.ToString());
				// Clamps the interval so it is never wider than the visible window. For example, a
				// window of 4 units and a requested interval of 10 stores 4.
				if(m_WindowInterval > (double)WindowRange)
				{
					m_WindowInterval = (double)WindowRange;
				}
			}
		}

		public override object WindowRange
		{
			get
			{
				// Returned boxed as a double, which is why callers cast it with (double).
				return m_WindowMaximum - m_WindowMinimum;
			}
		}

		public override object TotalRange
		{
			get
			{
				return dataMax - dataMin;
			}
		}

		public override double IntervalPercentageWindow
		{
			get
			{
				// The interval as a percent of the visible window; an interval of 1 in a 4-unit
				// window gives 25. This is double division, so a zero-width window gives Infinity
				// or NaN instead of an exception.
				return m_WindowInterval * 100.0 / (double)WindowRange;
			}
			set
			{
				// Inverse of the getter: 25 percent of a 4-unit window stores an interval of 1.
				this.m_WindowInterval = value * (double)WindowRange / 100.0;
			}
		}

		public override double IntervalPercentageTotal
		{
			get
			{
				// Same as IntervalPercentageWindow, but measured against the full data range
				// rather than the window.
				return m_WindowInterval * 100.0 / (double)TotalRange;
			}
			set
			{
				this.m_WindowInterval = value * (double)TotalRange / 100.0;
			}
		}

		public override void IntervalCountWindow(int n)
		{
			// Splits the window into n equal steps, so a 10-unit window with n = 4 gives 2.5.
			// Dividing a double by n = 0 yields Infinity.
			m_WindowInterval = (double)WindowRange / n;
		}

		public override void IntervalCountTotal(int n)
		{
			// Splits the whole data range into n steps, whatever the window is.
			m_WindowInterval = (double)TotalRange / n;
		}

		public override void IntervalFit(double totalWidth, double itemWidth)
		{
			// Scales the data range by the item's share of the pixel width. For example, 100 units
			// with 20 px items on a 400 px axis gives 5. The value goes through the WindowInterval
			// setter, so it is clamped to WindowRange.
			this.WindowInterval = (double)TotalRange * itemWidth / totalWidth;
		}

		private void CorrectScrollScale()
		{
			// Scale is the fraction of the data range the window covers. Scroll is where the
			// window's minimum sits within the distance it can travel, (1 - scale) × total range.
			// For data 0..10 and window 4..6: scale = 0.2 and scroll = 4 / (0.8 × 10) = 0.5. When
			// scale is 1 the window cannot move, so scroll is forced to 0 instead of dividing by
			// zero.
			m_Scale = (double)WindowRange / (double)TotalRange;
			m_Scroll = (m_Scale == 1) ? 0 : (m_WindowMinimum - dataMin) / ((1 - m_Scale) * (double)TotalRange);
		}

		protected override void CorrectWindowMinMax()
		{
			// Inverse of CorrectScrollScale: the window minimum is placed scroll × (free travel)
			// past dataMin, and the maximum is scale × range beyond it. For example, 0 + 0.5 × 0.8
			// × 10 = 4 and 4 + 0.2 × 10 = 6.
			m_WindowMinimum = dataMin + m_Scroll * (1 - m_Scale) * (double)TotalRange;
			m_WindowMaximum = m_WindowMinimum + m_Scale * (double)TotalRange;
		}

		public override double Map(object d_i)
		{
			// Accepts any object whose string form parses as a double, the same rule the range
			// setters use.
			double d = double.Parse(d_i.ToString());

			Double result = m_WindowMinimum;
			// actual mapping occurs here!
			if(this.RulerType == NumericAxisType.Logarithmic) result = logmap(d);
			else result = linear(d);
			return result;
		}

		private double linear(double d_i)
		{
			// Maps the window onto the pixel span. For example, with MapMinimum 50, MapRange 400
			// and window 0..10, the value 5 maps to 50 + 400 × 5 / 10 = 250. Values outside the
			// window land outside the span because nothing is clamped.
			return MapMinimum + MapRange * (d_i - m_WindowMinimum) / (double)WindowRange;
		}

		private double logmap(double d_i)
		{
			// The logarithm uses the absolute value, so negative inputs map like their positives.
			// Zero has no logarithm and is given exponent 1 instead. For example, in base 10 the
			// value 100 has exponent 2 and is placed at (2 - Exponent_min) / Exponent_Range of the
			// span.
			double expo = (d_i == 0) ? 1 : Math.Log(Math.Abs(d_i), LogBase);
			return MapMinimum + MapRange * ((expo - Exponent_min) / Exponent_Range);
		}

		public override object MapInverse(double d_i)
		{
			object d = 0;
			if(this.RulerType == NumericAxisType.Logarithmic) d = logmapInverse(d_i);
			else d = linearInverse(d_i);
			return d;
		}

		private double linearInverse(double m_i)
		{
			// Exact inverse of linear: with the numbers above, pixel 250 gives back 5.
			return m_WindowMinimum + (m_i - MapMinimum) * (double)WindowRange / MapRange;
		}

		private double logmapInverse(double d_i)
		{
			double expo = Exponent_min + Exponent_Range * (d_i - MapMinimum) / MapRange;
			return Math.Pow(LogBase, expo);
		}

		public override bool ItemVisible(object d_i)
		{
			double d = double.Parse(d_i.ToString());
			// Both window ends count as visible.
			return d >= m_WindowMinimum && d <= m_WindowMaximum;
		}
        /// <summary>
        /// Constructor for the axis
        /// </summary>

		public SetLabelAxis(IChartComponent component,ChartCore core,AxisNumber axisNumber,SetLabelAxisType labelAxisType) : base(component,core,axisNumber)
		{
			//default labels.
			axisType = labelAxisType;
			// ContinuousData gets an empty series format, so its single group label renders no
			// text. The other types also get the default series format for their group labels.
			if(this.axisType == SetLabelAxisType.ContinuousData)
			{
				itemLabelFormat = DefaultConstants.D_AxisLabelFormatSet;
				seriesLabelFormat = "";
			}
			else
			{
				itemLabelFormat = DefaultConstants.D_AxisLabelFormatSet;
				seriesLabelFormat = DefaultConstants.D_AxisLabelFormatSeries;
			}
		}
        
		private void FillSceneGraphNonStackedAdvance(SceneGraph scene)
		{
			// Draws only what the base axis draws, without any of the set-label layout below.
			base.FillSceneGraph(scene);
		}
        /// <summary>
        /// Populates the scene graph with all the necessary primitives for rendering without stacking.
        /// </summary>

		private void FillSceneGraphNonStacked(SceneGraph scene)
		{
			// The base axis primitives are added first, so everything this method adds comes after
			// them in the scene. The method then sizes the shared grid axes, and only after that
			// computes item and group positions on those axes.
			base.FillSceneGraph(scene);
			// make sure x axis mapping minimums are taken cary of:
			Infragistics.UltraChart.Resources.Appearance.ColumnChartAppearance colAppearance = null;			
			Infragistics.UltraChart.Resources.Appearance.BarChartAppearance barAppearance = null;			
			// The grid axes are shared with the chart layer. Their MapMinimum, MapMaximum, Minimum
			// and Maximum are overwritten here on every fill, before any Map call below.
			IAdvanceAxis m_XGrid = (IAdvanceAxis)this.ChartCore.GetChartLayer().Grid["X"];
			int x1 = 0;
			int x2 = 0;
			int y1 = 0;
			int y2 = 0;
			// Only the primary X axis, and not for date data or stacked bar charts, sets up the X
			// grid. The grid maps from the layer's left edge to its right edge.
			if(this.ChartCore.ChartType != ChartType.StackBarChart && m_XGrid != null && this.axisNumber == AxisNumber.X_Axis && this.axisType != SetLabelAxisType.DateData)
			{
				m_XGrid.MapMinimum = ChartCore.GetChartLayer().OuterBound.Left; // mapping starts at left edge
				m_XGrid.MapMaximum = ChartCore.GetChartLayer().OuterBound.Right; // mapping ends at right

				// see if label is group by row
				if(this.axisType == SetLabelAxisType.GroupBySeries)
				{
					// One grid unit per data cell. For example, 3 rows × 4 columns gives a maximum
					// of 12.
					m_XGrid.Maximum = ChartCore.GetChartLayer().ChartData.GetColumnCount() * ChartCore.GetChartLayer().ChartData.GetRowCount();

					// correct gap for column chart
					if(this.ChartCore.ChartType == ChartType.ColumnChart || this.ChartCore.ChartType == ChartType.ColumnChart3D && this.axisNumber == AxisNumber.X_Axis)
					{
						try
						{
							colAppearance = (Infragistics.UltraChart.Resources.Appearance.ColumnChartAppearance)this.ChartCore.GetChartLayer().GetAppearance();
							x1 = (int)ChartCore.GetChartLayer().ChartData.GetRowCount();
							x2 = (int)ChartCore.GetChartLayer().ChartData.GetColumnCount();
							// Adds grid units for the gaps. For 3 rows, 4 columns, SeriesSpacing 1
							// and ColumnSpacing 1: 12 + 2 × 1 + 3 × 1 × 3 = 23. If the appearance
							// is not a column appearance, the cast throws, the maximum stays 12
							// and colAppearance stays null, which sends the later layout to the
							// no-spacing branch.
							m_XGrid.Maximum = x1 * x2 +
								(x1 - 1) * colAppearance.SeriesSpacing +
								(x2 - 1) * colAppearance.ColumnSpacing * x1;
						}
						catch(System.InvalidCastException){}
					}
				}
				else // or by index
				{
					// Indexed layout puts column k at grid value k, so 5 columns span 0..4.
					m_XGrid.Maximum = ChartCore.GetChartLayer().ChartData.GetColumnCount() - 1;
				}
				m_XGrid.Minimum = m_XGrid.Zero;
			}
			// The secondary X axis is sized the same way, but it prefers the data set that
			// ChartCore returns for this axis number and falls back to the layer's data when that
			// is null.
			IAdvanceAxis m_X2Grid = (IAdvanceAxis)this.ChartCore.GetChartLayer().Grid["X2"];
			if(m_X2Grid != null && this.axisNumber == AxisNumber.X_Axis2 && this.axisType != SetLabelAxisType.DateData)
			{
				m_X2Grid.MapMinimum = ChartCore.GetChartLayer().OuterBound.Left; // mapping starts at left edge
				m_X2Grid.MapMaximum = ChartCore.GetChartLayer().OuterBound.Right; // mapping ends at right
				
				// see if label is group by row
				if(this.axisType == SetLabelAxisType.GroupBySeries)
				{
					m_X2Grid.Maximum = ChartCore.GetChartLayer().ChartData.GetColumnCount() * ChartCore.GetChartLayer().ChartData.GetRowCount();
					if(this.ChartCore.getProperDataForMultipleChart(this.axisNumber) != null)
					{
						m_X2Grid.Maximum = this.ChartCore.getProperDataForMultipleChart(this.axisNumber).GetColumnCount() * this.ChartCore.getProperDataForMultipleChart(this.axisNumber).GetRowCount();
					}
				}
				else // or by index
				{
					m_X2Grid.Maximum = ChartCore.GetChartLayer().ChartData.GetColumnCount() - 1;
					if(this.ChartCore.getProperDataForMultipleChart(this.axisNumber) != null)
					{
						m_X2Grid.Maximum = this.ChartCore.getProperDataForMultipleChart(this.axisNumber).GetColumnCount() - 1;
					}
				}
				m_X2Grid.Minimum = m_X2Grid.Zero;
			}
			IAdvanceAxis m_X3Grid = (IAdvanceAxis)this.ChartCore.GetChartLayer().Grid["X"];
			// Date data on the primary X axis gets one grid unit per row. The date labels below
			// center each row between Map(i) and Map(i + 1).
			if(m_X3Grid != null && this.axisNumber == AxisNumber.X_Axis && this.axisType == SetLabelAxisType.DateData)
			{
				m_X3Grid.MapMinimum = ChartCore.GetChartLayer().OuterBound.Left; // mapping starts at left edge
				m_X3Grid.MapMaximum = ChartCore.GetChartLayer().OuterBound.Right; // mapping ends at right
				m_X3Grid.Maximum = ChartCore.GetChartLayer().ChartData.GetRowCount();
				m_X3Grid.Minimum = m_X3Grid.Zero;
			}

			IAdvanceAxis m_Y;
			// Any axis number other than Y_Axis uses the Y2 grid.
			if(this.axisNumber == AxisNumber.Y_Axis)
				m_Y = (IAdvanceAxis)this.ChartCore.GetChartLayer().Grid["Y"];
			else
				m_Y = (IAdvanceAxis)this.ChartCore.GetChartLayer().Grid["Y2"];
			// add back in for clustered columns
			if(this.ChartCore.ChartType != ChartType.DoughnutChart && m_Y != null)
			{
				m_Y.MapMinimum = ChartCore.GetChartLayer().OuterBound.Bottom; // mapping starts at bottom edge
				// Maps bottom to top, so larger grid values get smaller pixel y. This is why the
				// vertical range checks below test values between MapMaximum (top) and MapMinimum
				// (bottom).
				m_Y.MapMaximum = ChartCore.GetChartLayer().OuterBound.Top; // mapping ends at top
				// see if label is group by row
				if(this.axisType == SetLabelAxisType.GroupBySeries)
				{
					// correct gap for bar chart
					m_Y.Maximum = ChartCore.GetChartLayer().ChartData.GetColumnCount() * ChartCore.GetChartLayer().ChartData.GetRowCount();
					if(this.ChartCore.ChartType == ChartType.BarChart)
					{
						try
						{
							barAppearance = (Infragistics.UltraChart.Resources.Appearance.BarChartAppearance)this.ChartCore.GetChartLayer().GetAppearance();
							x1 = (int)ChartCore.GetChartLayer().ChartData.GetRowCount();
							x2 = (int)ChartCore.GetChartLayer().ChartData.GetColumnCount();
							// Same gap formula as the column chart, using BarSpacing in place of
							// ColumnSpacing.
							m_Y.Maximum = x1 * x2 +
								(x1 - 1) * barAppearance.SeriesSpacing +
								(x2 - 1) * barAppearance.BarSpacing * x1;
						}
						catch(System.InvalidCastException){}
					}
				}
				else // or by index
				{
					m_Y.Maximum = ChartCore.GetChartLayer().ChartData.GetColumnCount() - 1;
				}
				m_Y.Minimum = m_Y.Zero;
			}

			// A custom range overrides the data range through the setters, each of which also
			// moves the window. Maximum is set before Minimum.
			if(RangeType == AxisRangeType.Custom)
			{
				Maximum = RangeMax;
				Minimum = RangeMin;
			}

			Infragistics.UltraChart.Resources.Appearance.AxisAppearance axisAppearance = (Infragistics.UltraChart.Resources.Appearance.AxisAppearance)this.GetAppearance();
			if(axisAppearance == null)
				return;

			MajorLabelStyle = axisAppearance.Labels.LabelStyle;
			// The pixel length of the axis along its orientation. All item and group offsets below
			// are divided out of it.
			int labelSpacing = 0;
			if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
			{
				labelSpacing = this.endPoint.X - this.startPoint.X;
			}
			if((drawingStyle & AxisStyle.OrientationVertical) > 0)
			{
				labelSpacing = this.endPoint.Y - this.startPoint.Y;
			}
			int index = 0;
			// all labels are linearly spaced based on map mapmin and map max
			// first see how many labels are on the axis
			int numSpaces = 0;
			int actualLabelsVisible = 0;
			int b_index = 0;
			// Number of items drawn per group by the inner loop.
			int s_max = this.data.GetColumnCount();
			
			// ContinuousData is one group with columns - 1 gaps. GroupBySeries is one group per
			// row with one item per column. DateData is one group with rows - 1 gaps. The
			// single-group layouts drop item and series gaps.
			if(this.axisType == SetLabelAxisType.ContinuousData)
			{
				actualLabelsVisible = 1;
				numSpaces = data.GetColumnCount() - 1;
				this.interItemSpacing = 0;
				this.interSeriesSpacing = 0;
			}
			else if(this.axisType == SetLabelAxisType.GroupBySeries)
			{
				actualLabelsVisible = data.GetRowCount();
				numSpaces = data.GetColumnCount();
			}
			else if(this.axisType == SetLabelAxisType.DateData)
			{
				actualLabelsVisible = 1;
				numSpaces = data.GetRowCount() - 1;
				this.interItemSpacing = 0;
				this.interSeriesSpacing = 0;
			}
			if(this.axisType == SetLabelAxisType.GroupBySeries
				|| this.axisType == SetLabelAxisType.ContinuousData)
			{
				// seperator is between each group
				// start at one, seperators are not placed on left and right hand sides
				Point itemPosition = new Point(0,0);
				Point position = new Point(0,0);
				Point tieStart = new Point(0,0);
				// Total width in grid units. With column spacing this matches the grid maximum set
				// earlier: 12 + 2 + 9 = 23 for the 3 × 4 example.
				int totalSpace = actualLabelsVisible * numSpaces;
				double colWidth = 0;
				if(colAppearance != null)
				{
					totalSpace = totalSpace +
						(actualLabelsVisible - 1) * colAppearance.SeriesSpacing +
						(numSpaces - 1) * colAppearance.ColumnSpacing * actualLabelsVisible;
					// Both operands are int, so the pixels per unit are computed in integer
					// arithmetic. For example, 460 / 23 = 20, and ColumnSpacing 1 then gives a 20
					// px item gap.
					colWidth = labelSpacing / totalSpace;
					this.interItemSpacing = colAppearance.ColumnSpacing * (int)colWidth;
					this.interSeriesSpacing = colAppearance.SeriesSpacing * (int)colWidth;
				}
				else if(barAppearance != null)
				{
					totalSpace = totalSpace +
						(actualLabelsVisible - 1) * barAppearance.SeriesSpacing +
						(numSpaces - 1) * barAppearance.BarSpacing * actualLabelsVisible;
					// Same as the column case, using bar spacing.
					colWidth = labelSpacing / totalSpace;
					this.interItemSpacing = barAppearance.BarSpacing * (int)colWidth;
					this.interSeriesSpacing = barAppearance.SeriesSpacing * (int)colWidth;
				}
				else
				{
					// Without chart spacing the base helper divides the axis length among all
					// items, using the current gap settings.
					colWidth = Axis.setDataItemWidth(actualLabelsVisible * numSpaces,numSpaces,this.interSeriesSpacing,this.interItemSpacing,labelSpacing);
				}
				// interSeriesSpacing should always be greater than interItemSpacing
				if(this.interSeriesSpacing < this.interItemSpacing)
				{
					this.interSeriesSpacing = this.interItemSpacing;
				}
				string label;

				// Holds each group label so its offset can be adjusted after all items are
				// measured.
				Text[] groupLabels = new Text[actualLabelsVisible];
				int maxGrpLabSize = 0;
				bool draw = false;
				
				// Find the strip lines that are about to be drawn is they should be shaded.
				int stripMinor = 0;
				int stripLineCounter;
				if((drawingStyle & AxisStyle.StripLineVisible) != 0)
				{
					// stripMinor counts down once per group and a strip is due when it reaches 0.
					// Starting at Interval - 1 makes the first strip fall on group Interval - 1.
					// After a strip is drawn the counter is reset to Interval and decremented at
					// the end of the loop, so later strips come every Interval groups.
					stripLineCounter = axisAppearance.StripLines.Interval;
					stripMinor = stripLineCounter - 1;
				}
				else
				{
					stripLineCounter = 0;
					// With strip lines off, the counter starts too high to reach 0 during the
					// loop.
					stripMinor = System.Int32.MaxValue;
				}

				// draws strip lines and seperators, this will need to change, lines do not need to be drawn at edges.
				bool seriesSep = this.axisType == SetLabelAxisType.GroupBySeries;
				for(int i = 0 ; i < actualLabelsVisible ; i++)
				{
					index = i * numSpaces;
					// Start of group i plus half its width gives the pixel center of the group,
					// measured from the axis start.
					tieStart = new Point(Axis.setDataItemLinear(actualLabelsVisible * numSpaces,numSpaces,this.interSeriesSpacing,this.interItemSpacing,labelSpacing,index) + (int)(colWidth * (numSpaces / 2.0)),0);
					#region strip lines
					// Decide whether to render now using a ColorWrapAround mechanism. Start the wrap around loop from 0.
					this.ChartCore.Environment[DefaultConstants.ENV_DATA_ROW] = i; //Add the info about the current row to the env for styling.
					if(this.axisType == SetLabelAxisType.GroupBySeries && stripMinor == 0)
					{
						draw = !draw;
						// This block only runs for GroupBySeries, where seriesSep is true, so
						// every due group is drawn whatever the value of draw.
						if(draw || seriesSep)
						{
							// Draw the strip line now.
							int span = span_2 - span_1 - 2;
							int width=1;
							bool hasSeriesSpacing = false;
							
							if(span > 0)
							{
								Box hstrip = null;
								if((drawingStyle & AxisStyle.OrientationHorizontal) != 0)
								{
									if(colAppearance != null) 
									{
										width = (colAppearance.ColumnSpacing + 1);
										hasSeriesSpacing=colAppearance.SeriesSpacing>0;
									}

									// b_index is the number of gap units accumulated before this
									// group, so index + b_index is the group's first slot on the
									// grid. The strip covers numSpaces items, each widened by the
									// column spacing. When there is series spacing, the box is
									// pushed half a column left and made one column wider, so it
									// also covers the gaps.
									int stripX = (int)System.Math.Round(m_XGrid.Map(index + b_index));
									int stripXEnd = (int)System.Math.Round(m_XGrid.Map(index + numSpaces * width + b_index));
									int count=stripXEnd-stripX;
									hstrip = new Box(new Point((int)(stripX-(hasSeriesSpacing?colWidth/2:0)),span_1),count+(hasSeriesSpacing?(int)colWidth:0),span);
								}
								else if((drawingStyle & AxisStyle.OrientationVertical) != 0)
								{
									if(barAppearance != null)
									{
										width = (barAppearance.BarSpacing + 1);
										hasSeriesSpacing=barAppearance.SeriesSpacing>0;
									}
                                    
									int stripY = (int)System.Math.Round(m_Y.Map(index + b_index));

									int stripYEnd = (int)System.Math.Round(m_Y.Map(index + b_index + numSpaces * width));
									if(hasSeriesSpacing)
									{
										// The pixel height of half a grid unit near the middle of
										// the strip.
										int y_mid=(int)System.Math.Round(m_Y.Map(index + b_index + numSpaces*width/2));
										int y_mid_1=(int)System.Math.Round(m_Y.Map(index + b_index + numSpaces*width/2+1));
										int half=(y_mid-y_mid_1)/2;
										// With series spacing, half a unit is trimmed from each
										// end. The Y axis runs bottom to top, so stripY is the
										// larger value and count = stripY - stripYEnd is positive.
										stripY+=half;
										stripYEnd-=half;
									}
									int count=stripY-stripYEnd;
									hstrip = new Box(new Point(span_1,stripYEnd),span,count);
								}
								if(hstrip != null)
								{
									hstrip.PE = axisAppearance.StripLines.PE;
									hstrip.drawColor = hstrip.PE.Stroke;
									hstrip.Path = this.Path;
									scene.Add(hstrip);
								}
								// Reset the stripline interval to start the wrap around process again.
								stripMinor = stripLineCounter;
							}
						}
					}
					#endregion
                    
					if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
					{
						if((drawingStyle & AxisStyle.DockingStyleTop) > 0)
						{
							// Horizontal group labels sit 7 px outside the axis line: above it
							// when docked at the top, below it otherwise.
							position = new Point(this.startPoint.X + tieStart.X,this.startPoint.Y - 7); //subtract 7 to give it some space from the axis
						}
						else
						{
							position = new Point(this.startPoint.X + tieStart.X,this.startPoint.Y + 7); //ADD 7 to give it some space from the axis
						}
					}
					if((drawingStyle & AxisStyle.OrientationVertical) > 0)
					{
						position = new Point(this.startPoint.X + 2,this.startPoint.Y + tieStart.X); //ADD 2 to give it some space from the axis
					}

					#region group labels
					if((drawingStyle & AxisStyle.MajorLabelVisible) > 0)
					{
						object rowLabel = "";
						// The row label is exposed as the series label, and seriesLabelFormat is
						// expanded against it.
						rowLabel = data.GetRowLabel(i);
						this.ChartCore.Environment[DefaultConstants.ENV_SERIES_LABEL] = rowLabel;
						this.ChartCore.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.AXIS;
						label = LabelFormatter.replaceKeywords(this.Core.Environment,this.seriesLabelFormat);
						
						int majorLabelDx=position.X + LabelDx;
						int majorLabelDy=position.Y + LabelDy;
						
						if(this.axisType == SetLabelAxisType.GroupBySeries && (drawingStyle & AxisStyle.OrientationHorizontal) > 0)
						{
							
							if(colAppearance != null)
							{							
								// The group spans from its first slot to the end of its last item,
								// including its inner column gaps. In the 3 × 4 example with unit
								// spacing, group 1 has b_index 4 and spans Map(8) to Map(4 × 2 + 4
								// + 3) = Map(15); its label goes at the midpoint.
								x1 = (int)System.Math.Round(m_XGrid.Map(numSpaces * i + b_index));
								x2 = (int)System.Math.Round(m_XGrid.Map(numSpaces * (i + 1) + b_index + (numSpaces - 1) * colAppearance.ColumnSpacing));
							}
							else
							{
								x1 = (int)System.Math.Round(m_XGrid.Map(numSpaces * i + b_index));
								x2 = (int)System.Math.Round(m_XGrid.Map(numSpaces * (i + 1) + b_index));
							}

							majorLabelDx = (x1 + x2) / 2;
						}
						else if(this.axisType == SetLabelAxisType.GroupBySeries && (drawingStyle & AxisStyle.OrientationVertical) > 0)
						{
							if(barAppearance != null)
							{							
								y1 = (int)System.Math.Round(m_Y.Map(numSpaces * i + b_index));
								// Same span rule on the vertical grid, using bar spacing.
								y2 = (int)System.Math.Round(m_Y.Map(numSpaces * (i + 1) + b_index + (numSpaces - 1) * barAppearance.BarSpacing));
							}
							else
							{
								y1 = (int)System.Math.Round(m_Y.Map(numSpaces * i + b_index));
								y2 = (int)System.Math.Round(m_Y.Map(numSpaces * (i + 1) + b_index));
							}
							majorLabelDy = (y1 + y2) / 2;
						}
						
						Text t = new Text(new Point(majorLabelDx,majorLabelDy),label);
						t.labelStyle = this.GroupLabelStyle;
						// The array and the scene receive the same label, which is added only when
						// its center lies strictly inside the grid's pixel span.
						groupLabels[i] = t; // store text for drawing later on top of everything else
						t.Path = this.Path;

						if(this.axisType == SetLabelAxisType.GroupBySeries && (drawingStyle & AxisStyle.OrientationVertical) > 0	)
						{
							// On the vertical grid the top (MapMaximum) is the smaller pixel
							// value, so inside means between top and bottom.
							if(majorLabelDy > m_Y.MapMaximum && majorLabelDy < m_Y.MapMinimum)
							{
								scene.Add(t);
							}
						}
						else if(this.axisType == SetLabelAxisType.GroupBySeries && (drawingStyle & AxisStyle.OrientationHorizontal) > 0)
						{
							if(majorLabelDx < m_XGrid.MapMaximum && majorLabelDx > m_XGrid.MapMinimum)
							{
								scene.Add(t);
							}
						}
						else
						{
							scene.Add(t);
						}
					}
					#endregion

					#region items
					// One pass per column of this group. Each column sets its own index in the
					// environment before any label keyword is expanded.
					for(int col = 0 ; col < s_max ; col++)
					{
						this.ChartCore.Environment[DefaultConstants.ENV_DATA_COLUMN] = col;
						// Continuous data draws alternating bands. Each due point flips draw, and
						// only the flipped-on points add a box covering stripLineCounter columns.
						if(this.axisType == SetLabelAxisType.ContinuousData && stripMinor == 0)
						{
							draw = !draw;
							if(draw)
							{
								int span = span_2 - span_1 - 2;
								if(span > 0)
								{
									Box cstrip = null;
									if((drawingStyle & AxisStyle.OrientationHorizontal) != 0)
									{
										// The secondary X axis positions its bands on the X2 grid;
										// every other horizontal axis uses the primary X grid.
										IAdvanceAxis stripAxis = this.axisNumber == AxisNumber.X_Axis2 ? m_X2Grid : m_XGrid;
										int stripStart = (int)System.Math.Round(stripAxis.Map((double)col));
										int stripEnd = (int)System.Math.Round(stripAxis.Map((double)(col + stripLineCounter)));
										cstrip = new Box(new Point(stripStart,span_1),stripEnd - stripStart,span);
									}
									else if((drawingStyle & AxisStyle.OrientationVertical) != 0)
									{
										int stripStart = (int)System.Math.Round(m_Y.Map((double)col));
										int stripEnd = (int)System.Math.Round(m_Y.Map((double)(col + stripLineCounter)));
										cstrip = new Box(new Point(span_1,stripEnd),span,stripStart - stripEnd);
									}
									if(cstrip != null)
									{
										cstrip.PE = axisAppearance.StripLines.PE;
										cstrip.drawColor = cstrip.PE.Stroke;
										cstrip.Path = this.Path;
										scene.Add(cstrip);
									}
									stripMinor = stripLineCounter;
								}
							}
						}
						// The item's linear slot over all groups gives its pixel offset along the
						// axis; labelOffset optionally shifts it to the middle of the item.
						index = i * numSpaces + col;
						int itemOffset = Axis.setDataItemLinear(actualLabelsVisible * numSpaces,numSpaces,this.interSeriesSpacing,this.interItemSpacing,labelSpacing,index);
						int labelOffset = 0;
						if(HorzVertLabelOffset)
						{
							labelOffset = (int)Axis.setDataItemWidth(actualLabelsVisible * numSpaces,numSpaces,this.interSeriesSpacing,this.interItemSpacing,labelSpacing) / 2;
						}
						if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
						{
							itemPosition = new Point(this.startPoint.X + itemOffset + labelOffset,this.startPoint.Y);
						}
						if((drawingStyle & AxisStyle.OrientationVertical) > 0)
						{
							itemPosition = new Point(this.startPoint.X,this.startPoint.Y + itemOffset + labelOffset);
						}
						int itemLabelX = -1;
						int itemLabelY = -1;
						if((drawingStyle & AxisStyle.MajorLabelVisible) > 0)
						{
							// With percentage tick style, only columns that are whole multiples of
							// the tick interval get a label. For interval 2, columns 0, 2 and 4
							// are labeled. The tiny threshold turns a remainder into a true or
							// false test.
							if(axisAppearance.TickmarkStyle != AxisTickStyle.Percentage || !(col % System.Math.Abs(axisAppearance.TickmarkInterval) > 1e-323))
							{
								object columnLabel = data.GetColumnLabel(col);
								this.ChartCore.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.AXIS;
								this.ChartCore.Environment[DefaultConstants.ENV_ITEM_LABEL] = columnLabel;
								// Numeric cells pass their number to the formatter and other cells
								// pass their string form.
								this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = data.IsColumnNumeric(i,col) ? (object)data.GetValue(i,col) : data.GetStringValue(i,col);
								IChartDataFilter dataFilter = (IChartDataFilter)data;
								IChartData rawData = dataFilter.GetRawData();
								if(data.GetUseRowLabels())
								{
									int rowLabelsColumn = data.GetRowLabelsColumn();
									// When row labels come from a raw column that is neither
									// numeric nor string, that column's value is cast to DateTime
									// and replaces the data value. The cast throws if the value is
									// not a DateTime.
									if(rowLabelsColumn > -1 && !rawData.IsColumnNumeric(rowLabelsColumn) && !rawData.IsColumnString(rowLabelsColumn))
									{
										DateTime rowDate = (DateTime)rawData.GetObjectValue(i,rowLabelsColumn);
										this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = rowDate;
									}
								}
								label = LabelFormatter.replaceKeywords(this.Core.Environment,this.itemLabelFormat);
								// Tracks the largest label extent across the axis: height for
								// horizontal axes, width for vertical ones. Group labels are later
								// pushed past this so they clear the item labels.
								SizeF labelSize = Platform.GetLabelSizePixels(label,this.MajorLabelStyle);
								int labelExtent;
								if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
								{
									labelExtent = (int)labelSize.Height;
								}
								else
								{
									labelExtent = (int)labelSize.Width;
								}
								if(labelExtent > maxGrpLabSize)
								{
									maxGrpLabSize = labelExtent;
								}
								itemLabelX = itemPosition.X + LabelDx;
								itemLabelY = itemPosition.Y + LabelDy;
								if(this.axisType == SetLabelAxisType.GroupBySeries && (drawingStyle & AxisStyle.OrientationHorizontal) > 0)
								{
									// Item slot col + s_max × i + b_index, centered between its
									// two edges. In the 3 × 4 example, group 1 column 0 has
									// b_index 4 and sits between Map(8) and Map(9), matching the
									// group span computed above.
									x1 = (int)System.Math.Round(m_XGrid.Map((double)(col + s_max * i + b_index)));
									x2 = (int)System.Math.Round(m_XGrid.Map((double)(col + 1 + s_max * i + b_index)));
									itemLabelX = (x1 + x2) / 2;
								}
								if(this.axisType == SetLabelAxisType.GroupBySeries && (drawingStyle & AxisStyle.OrientationVertical) > 0)
								{
									y1 = (int)System.Math.Round(m_Y.Map((double)(col + s_max * i + b_index)));
									y2 = (int)System.Math.Round(m_Y.Map((double)(col + 1 + s_max * i + b_index)));
									itemLabelY = (y1 + y2) / 2;
								}
								// Continuous data puts each label directly at its column's grid
								// value, on X2 for the secondary axis. This is skipped when the
								// grid's range is zero.
								if(this.axisType == SetLabelAxisType.ContinuousData && (drawingStyle & AxisStyle.OrientationHorizontal) > 0 && System.Math.Abs((double)m_XGrid.Maximum - (double)m_XGrid.Minimum) > 1e-323)
								{
									if(this.axisNumber == AxisNumber.X_Axis2)
									{
										itemLabelX = (int)System.Math.Round(m_X2Grid.Map((double)col));
									}
									else
									{
										itemLabelX = (int)System.Math.Round(m_XGrid.Map((double)col));
									}
								}
								Text itemText = new Text(new Point(itemLabelX,itemLabelY),label);
								itemText.labelStyle = this.MajorLabelStyle;
								itemText.Path = this.Path;
								// Labels outside the grid's pixel span are dropped; horizontal
								// labels get a 1 px tolerance at each end.
								if(m_XGrid != null && itemLabelX - 1 < m_XGrid.MapMaximum && m_XGrid.MapMinimum < itemLabelX + 1 && (drawingStyle & AxisStyle.OrientationHorizontal) > 0)
								{
									scene.Add(itemText);
								}
								else if(m_Y != null && itemLabelY > m_Y.MapMaximum && m_Y.MapMinimum > itemLabelY && (drawingStyle & AxisStyle.OrientationVertical) > 0)
								{
									scene.Add(itemText);
								}
							}
						}

						#region minor tick marks
						if((drawingStyle & AxisStyle.MinorTickVisible) > 0)
						{
							Line minorTick = null;
							if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
							{
								// A 10 px minor tick, offset half a column past the item position.
								minorTick = new Line(new Point(itemPosition.X + (int)(colWidth / 2.0),itemPosition.Y - 5),
									new Point(itemPosition.X + (int)(colWidth / 2.0),itemPosition.Y + 5));
							}
							if((drawingStyle & AxisStyle.OrientationVertical) > 0)
							{
								minorTick = new Line(new Point(itemPosition.X - 5,itemPosition.Y + (int)(colWidth / 2.0)),
									new Point(itemPosition.X + 5,itemPosition.Y + (int)(colWidth / 2.0)));
							}
							if(minorTick != null)
							{
								minorTick.Path = this.Path;
								scene.Add(minorTick);
							}
						}
						#endregion

						#region minor grid lines
						if((drawingStyle & AxisStyle.MinorGridLineVisible) > 0)
						{
							Line mgrid = null;
							bool inRange = false;
							if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
							{
								// Uses the label coordinates above. They stay -1 when no label was
								// placed for this column, and inRange decides from that value
								// whether the line is added.
								mgrid = new Line(new Point(itemLabelX,this.span_1),
									new Point(itemLabelX,this.span_2));
								inRange = itemLabelX >= this.MapMinimum && itemLabelX <= this.MapMaximum;
							}
							if((drawingStyle & AxisStyle.OrientationVertical) > 0)
							{
								mgrid = new Line(new Point(this.span_1,itemLabelY),
									new Point(this.span_2,itemLabelY));
								inRange = itemLabelY <= this.MapMinimum && itemLabelY >= this.MapMaximum;
							}
							if(mgrid != null)
							{
								mgrid.lineStyle = this.minorGridLineStyle;
								mgrid.drawColor = this.minorGridLineColor;
								mgrid.PE.StrokeWidth = this.minorGridLineThickness;
								mgrid.Path = this.Path;
								if(inRange)
									scene.Add(mgrid);
							}
						}
						#endregion

						// Column spacing is added only between items, never after the last one, so
						// b_index counts exactly the inner gaps passed so far.
						if(col != s_max - 1)
						{
							if(colAppearance != null)
							{
								b_index += colAppearance.ColumnSpacing;
							}
							else if(barAppearance!=null)
							{
								b_index += barAppearance.BarSpacing;
							}
						}
					}
					#endregion
					
					#region tick marks
					if((drawingStyle &AxisStyle.MajorTickVisible) > 0)
					{
						Line trace = null;
						if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
						{
							// A short 4 px major tick at the group label position computed before
							// the item loop.
							trace = new Line(new Point(position.X,this.startPoint.Y - 2),
								new Point(position.X,this.startPoint.Y + 2));
						}
						if((drawingStyle & AxisStyle.OrientationVertical) > 0)
						{
							trace = new Line(new Point(this.startPoint.X - 2,position.Y),
								new Point(this.startPoint.X + 2,position.Y));
						}
						if(trace != null)
						{
							trace.Path = this.Path;
							scene.Add(trace);
						}
					}
					#endregion
					#region major grid lines				
					if((drawingStyle & AxisStyle.MajorGridLineVisible) > 0)
					{
						Line gridline = null; 
						bool gridInRange = false;
						if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
						{
							IAdvanceAxis gridAxis = this.axisNumber == AxisNumber.X_Axis2 ? m_X2Grid : m_XGrid;
							// index is this group's last item after the inner loop, and b_index
							// includes this group's gaps. index + b_index + 1 is therefore the end
							// of the group's last slot. For group 0 of the 3 × 4 example this is
							// Map(3 + 3 + 1) = Map(7).
							int gridX = (int)System.Math.Round(gridAxis.Map(index + b_index + 1));
							gridInRange = gridX >= this.MapMinimum && gridX <= this.MapMaximum;
							gridline = new Line(new Point(gridX ,this.span_1),
								new Point(gridX,this.span_2));
						}
						if((drawingStyle & AxisStyle.OrientationVertical) > 0)
						{
							int gridY = (int)System.Math.Round(m_Y.Map(index + b_index + 1));
							gridInRange = gridY <= this.MapMinimum && gridY >= this.MapMaximum;
							gridline = new Line(new Point(this.span_1,gridY),
								new Point(this.span_2,gridY));
						}
						gridline.lineStyle = this.majorGridLineStyle;
						gridline.drawColor = this.majorGridLineColor;
						gridline.PE.StrokeWidth = this.majorGridLineThickness;
						// Area and line charts get no major grid line per group.
						if(this.Core.ChartType != ChartType.AreaChart && this.Core.ChartType != ChartType.LineChart && gridline != null)
						{
							gridline.Path = this.Path;
							if(gridInRange)
								scene.Add(gridline);
						}
					}
					#endregion

					if(colAppearance != null)
					{
						// After a group, the series gap is added to b_index so the next group
						// starts past it. Group 1 of the example starts at 8.
						b_index += colAppearance.SeriesSpacing;
					}
					else if(barAppearance!=null)
					{
						b_index += barAppearance.SeriesSpacing;
					}
					// Moves the strip countdown one group forward.
					stripMinor--;
				}
				// needs to be drawn after all the tic marks, otherwise they are overwritten

				#region grouplabels
				if((drawingStyle & AxisStyle.MajorLabelVisible) > 0)
				{
					// The height of "M" plus 5 px, plus 10 percent. A 13 px font gives 18, then
					// 19. The largest item label extent also grows by 10 percent.
					int textSizeHeight=(int)Platform.GetStringSizePixels("M",this.MajorLabelStyle.Font).Height+5; //addtional 5 for space
					textSizeHeight=textSizeHeight+(int)(((double)textSizeHeight)*0.1); //addtional 10 % for space                                        
					maxGrpLabSize+=(int)(maxGrpLabSize*0.1); //addtional 10 % for space                                        
					// Continuous data has no group labels to move. Every array entry exists here,
					// because both this block and the loop that filled it require
					// MajorLabelVisible.
					if(this.axisType != SetLabelAxisType.ContinuousData)
					{
						for(int i = 0 ; i < actualLabelsVisible ; i++)
						{
							if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
							{
								groupLabels[i].labelStyle.HorizontalAlign = StringAlignment.Center;
								if((drawingStyle & AxisStyle.DockingStyleTop) > 0)
								{
									// Horizontal group labels are pushed past the item labels:
									// upward when docked at the top, downward otherwise.
									groupLabels[i].bounds.Y -=  maxGrpLabSize;
								}
								else
								{
									groupLabels[i].bounds.Y +=  maxGrpLabSize;
								}
							}
							if((drawingStyle & AxisStyle.OrientationVertical) > 0)
							{
								if((drawingStyle & AxisStyle.DockingStyleRight) > 0)
								{
									// Vertical group labels are pushed sideways past the item
									// labels plus one text height: right when docked right, left
									// otherwise.
									groupLabels[i].bounds.X +=  maxGrpLabSize + textSizeHeight;
								}
								else
								{
									groupLabels[i].bounds.X -=  maxGrpLabSize + textSizeHeight;
								}
								groupLabels[i].labelStyle.VerticalAlign = StringAlignment.Near;
							}
						}
						return;
					}
				}
				#endregion
			}
			else if(this.axisType == SetLabelAxisType.DateData)
			{
				Point position = new Point(0);
				string label;

				this.startPoint.X = this.startPoint.X - this.interItemSpacing;
				// draw the ticks and the grid lines
				TimeSpan LocalDateInterval = new TimeSpan(1,0,0,0);
				// With percentage tick style, the step is that percentage of the full date span;
				// 10 percent of 10 days is 1 day.
				if((drawingStyle & AxisStyle.TickStylePercentage) > 0)
				{
					LocalDateInterval = new TimeSpan((long)((((endDate.Ticks - startDate.Ticks) * (this.tickPercentage)) / 100.0)));
				}
				else
				{
					LocalDateInterval = DateInterval;
				}
				if(DateSkipN > 0)
				{
					// Skipping N dates multiplies the step by N + 1; a 1-day step with DateSkipN 2
					// becomes 3 days.
					LocalDateInterval = LocalDateInterval.Add(new TimeSpan(LocalDateInterval.Ticks*DateSkipN));
				}
				int Length1 = 0;
				if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
				{
					Length1 = this.outerBounds.Width;
				}
				if((drawingStyle & AxisStyle.OrientationVertical) > 0)
				{
					Length1 = this.outerBounds.Height;
				}
				int rowCount = data.GetRowCount();
				// Pixel width of one row slot when the axis length is split evenly among rows.
				int m1 = (int) Axis.setDataItemWidth(rowCount,1,0,0,Length1);
				// A date column means each row carries its own date, so labels, strips and grid
				// lines follow rows instead of a date stepping loop.
				if(this.DateDataColumn > -1)
				{
					bool draw = false;
					// Pixels per grid unit on the X grid. For example, 600 px over a 0..30 window
					// gives 20.
					double m = labelSpacing / ((double)m_XGrid.WindowMaximum - (double) m_XGrid.WindowMinimum);
					int prevIndex = 0;
					int prevIndex1 = 0;
					// Find the strip lines that are about to be drawn is they should be shaded.
					int stripMinor = 0;
					int stripLineCounter;
					if((drawingStyle & AxisStyle.StripLineVisible) != 0)
					{
						// Unlike the group layout, the countdown starts at Interval itself, so the
						// first strip falls on row Interval.
						stripMinor = axisAppearance.StripLines.Interval;
						stripLineCounter = stripMinor;
					}
					else
					{
						stripLineCounter = 0;
						stripMinor = System.Int32.MaxValue;
					}
					bool isFirst = false;
					for(int i = 0 ; i < rowCount ; i++)
					{
						if(stripMinor == 0)
						{
							// Update the point for the x-axis. Also update the y-coordinate because that shall be used later to calculate the width of the box
							// that has to be drawn for the strip.
							position.X = (int)System.Math.Round(m_XGrid.Map(i));
							position.Y = outerBounds.Top;
							draw = !draw;
							if(draw || isFirst)
							{
								// Draw the strip line now.
								Box dstrip = null;
								if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
								{
									int stripLength = span_2 - span_1 - 2;
									// Width covers the rows since the previous due row, at m
									// pixels each. The box starts half a unit left of the row and,
									// on the last row or the first due row, gets an extra half
									// unit of width.
									int length = (int)((isFirst ? m : (i - prevIndex) * m));
									if(stripLength > 0)
									{
										if(i + 1 == rowCount)
										{
											dstrip = new Box(new Point((int)(position.X - m/2),span_1),(int)(length + m/2),stripLength);
										}
										else if(i == stripLineCounter)
										{
											dstrip = new Box(new Point((int)(position.X - m/2),span_1),(int)(length + m/2),stripLength);
										}
										else
										{
											dstrip = new Box(new Point((int)(position.X - m/2),span_1),length+1,stripLength);
										}
									}
								}
								if(dstrip != null)
								{
									dstrip.PE = axisAppearance.StripLines.PE;
									dstrip.drawColor = dstrip.PE.Stroke;
									dstrip.Path = this.Path;
									scene.Add(dstrip);
								}
							}
							// Reset the stripline interval to start the wrapping process again.
							stripMinor = stripLineCounter;
							// Remembers where this strip ended so the next one measures its width
							// from here.
							prevIndex = i;
						}
						// Draw the X-axis labels for the strip line now.
						if(prevIndex1 == 0)
						{
							// The date column's cell is cast to DateTime; the cast throws for any
							// other value type.
							DateTime date = (DateTime)data.GetObjectValue(i,this.DateDataColumn);
							int center = Axis.setDataItemLinear(rowCount,1,0,0,Length1,i) + m1 / 2;
							int startSpan = 0;
							int endSpan = 0;
							if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
							{
								position = Infragistics.UltraChart.Core.Layers.Axis.dataToPointLinearHorizontal(0,outerBounds.Width,startPoint,endPoint,center);
								// The grid line reaches from the start to the end of the layer's Y
								// numeric axis line, which requires the grid layer to be a
								// TwoDGridLayer.
								NumericAxis ax = (NumericAxis)((TwoDGridLayer)this.Core.GetGridLayer()).Y;
								startSpan = ax.axisLineStart.Y;
								endSpan = ax.axisLineEnd.Y;
							}
							if((drawingStyle & AxisStyle.OrientationVertical) > 0)
							{
								position = Infragistics.UltraChart.Core.Layers.Axis.dataToPointLinearVertical(0,outerBounds.Height,startPoint,endPoint,center);
							}
							if((drawingStyle & AxisStyle.MajorLabelVisible) > 0)
							{
								this.ChartCore.Environment[DefaultConstants.ENV_ITEM_LABEL] = date;
								this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = date;
								this.ChartCore.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.AXIS;
								label = LabelFormatter.replaceKeywords(this.Core.Environment,this.itemLabelFormat);
								int labelSize = (int)Platform.GetStringSizePixels(label,this.MajorLabelStyle.Font).Width;
								// widthOrHeight keeps the widest date label seen so far.
								if(labelSize > widthOrHeight) widthOrHeight = labelSize;
					
								// Draw the X-axis label for the strip now.
								int startVal = (int)System.Math.Round(m_X3Grid.Map((double)i));
								int endVal = (int)System.Math.Round(m_X3Grid.Map((double)(i+1)));
								int diff= (endVal - startVal)/2;
								// Centers the label between the pixel edges of row i and row i + 1
								// on the row-per-unit grid set up earlier.
								int px = (int)System.Math.Round(m_X3Grid.Map((double)i)) + diff;
								Text t = new Text(new Point(px, position.Y + LabelDy),label);
								t.labelStyle = this.MajorLabelStyle;
								t.Path = this.Path;
								// Drops labels outside the grid's pixel span, with a 1 px
								// tolerance at each end.
								if(px - 1 < m_X3Grid.MapMaximum &&   m_X3Grid.MapMinimum < px + 1)
								{
									scene.Add(t);
								}
							}
							if((drawingStyle & AxisStyle.MajorTickVisible) > 0)
							{
								Line l1 = null;
								if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
								{
									l1 = new Line(new Point(position.X,this.startPoint.Y - 2),
										new Point(position.X,this.startPoint.Y + 2));
								}
								if((drawingStyle & AxisStyle.OrientationVertical) > 0)
								{
									l1 = new Line(new Point(this.startPoint.X - 2,position.Y),
										new Point(this.startPoint.X + 2,position.Y));
								}
								if(l1 != null)
								{
									l1.Path = this.Path;
									scene.Add(l1);
								}
							}
					
							if((drawingStyle & AxisStyle.MajorGridLineVisible) > 0)
							{
								Line l1 = null;
								bool isValid = false;

								if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
								{
									// The grid line sits at the start of row i's slot, while the
									// label sits at its center.
									int gridX = (int)System.Math.Round(m_X3Grid.Map((double)i));
								
									isValid = gridX >= this.MapMinimum && gridX <= this.MapMaximum;
									l1 = new Line(new Point(gridX ,startSpan),
										new Point(gridX,endSpan));
								}
								if((drawingStyle & AxisStyle.OrientationVertical) > 0)
								{
									int gridY = (int)System.Math.Round(m_Y.Map(index));
									isValid = gridY >= this.MapMinimum && gridY <= this.MapMaximum;
									l1 = new Line(new Point(this.span_1,gridY),
										new Point(this.span_2,gridY));

								}
								l1.lineStyle = this.majorGridLineStyle;
								l1.drawColor = this.majorGridLineColor;
								l1.PE.StrokeWidth = this.majorGridLineThickness;
								if(l1 != null)
								{
									l1.Path = this.Path;
									if(isValid)
									{	
										scene.Add(l1);
									}
								}
							}
							// Resets the skip counter; the decrement below brings it to 0 again
							// DateSkipN + 1 rows later.
							prevIndex1 = DateSkipN + 1;
						}
						stripMinor--;
						prevIndex1--;
						
					}
			
				}
				else
				{
					DateTime currDateTime = startDate;
					// Without a date column, the loop steps from startDate to endDate inclusive.
					// LocalDateInterval must be positive for the loop to reach endDate.
					while(currDateTime.CompareTo(endDate) <= 0)
					{
						// Get the x-position of this particular time on the axle.
						float relativeValue = Axis.dateDataDateLinear(startDate,endDate,Length1,currDateTime);

						if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
						{
							position = Infragistics.UltraChart.Core.Layers.Axis.dataToPointLinearHorizontal(0,outerBounds.Width,startPoint,endPoint,relativeValue);
						}
						if((drawingStyle & AxisStyle.OrientationVertical) > 0)
						{
							position = Infragistics.UltraChart.Core.Layers.Axis.dataToPointLinearVertical(0,outerBounds.Height,startPoint,endPoint,relativeValue);
						}
						if((drawingStyle & AxisStyle.MajorLabelVisible) > 0)
						{
							this.ChartCore.Environment[DefaultConstants.ENV_ITEM_LABEL] = currDateTime;
							this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = currDateTime;
							this.ChartCore.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.AXIS;
							label = LabelFormatter.replaceKeywords(this.Core.Environment,this.itemLabelFormat);
							int labelSize = (int)Platform.GetStringSizePixels(label,this.MajorLabelStyle.Font).Width;
							if(labelSize > widthOrHeight) widthOrHeight = labelSize;
							Text t = new Text(new Point(position.X + LabelDx,position.Y + LabelDy),label);
							t.labelStyle = this.MajorLabelStyle;
							t.Path = this.Path;
							scene.Add(t);
						}
						if((drawingStyle & AxisStyle.MajorTickVisible) > 0)
						{
							Line l1 = null;
							if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
							{
								// The tick is drawn 5 px right of the label position.
								l1 = new Line(new Point(position.X+5,position.Y-5),
									new Point(position.X+5,position.Y+5));
							}
							if((drawingStyle & AxisStyle.OrientationVertical) > 0)
							{
								l1 = new Line(new Point(position.X-5,position.Y+5),
									new Point(position.X+5,position.Y+5));
							}
							if(l1 != null)
							{
								l1.Path = this.Path;
								scene.Add(l1);
							}
						}
					
						if((drawingStyle & AxisStyle.MajorGridLineVisible) > 0)
						{
							int x = 0;
							int y = 0;
							Line l1 = null;
							if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
							{
								// The grid line uses the same 5 px offset as the tick above, so
								// the two line up.
								x = position.X+5;
								l1 = new Line(new Point(x ,this.span_1),
									new Point(x,this.span_2));
							}
							if((drawingStyle & AxisStyle.OrientationVertical) > 0)
							{
								y = position.Y+5;
								l1 = new Line(new Point(this.span_1,y),
									new Point(this.span_2,y));

							}
							l1.lineStyle = this.majorGridLineStyle;
							l1.drawColor = this.majorGridLineColor;
							l1.PE.StrokeWidth = this.majorGridLineThickness;
							if(l1 != null)
							{
								scene.Add(l1);
							}
						}
						currDateTime = currDateTime.Add(LocalDateInterval);
					}
				}
			}
		}

		public override void FillSceneGraph(SceneGraph scene)
		{
			// Nothing is drawn when there is no axis appearance or the axis is hidden. The label
			// style is copied from the appearance before either routine runs.
			Infragistics.UltraChart.Resources.Appearance.AxisAppearance axisAppearance = (Infragistics.UltraChart.Resources.Appearance.AxisAppearance)this.GetAppearance();
			if(axisAppearance == null)
				return;

			if(!axisAppearance.Visible)
				return;

			this.MajorLabelStyle = axisAppearance.Labels.LabelStyle;
			// stackIt picks the layout: stacked charts treat each row as one slot, and non-stacked
			// charts give every cell its own slot.
			if(this.stackIt)
			{
				this.FillSceneGraphStacked(scene);
			}
			else
			{
				this.FillSceneGraphNonStacked(scene);
			}
		}
        /// <summary>
        /// Populates the scene with primitives for rendering, stacking the data.
        /// </summary>

		private void FillSceneGraphStacked(SceneGraph scene)
		{
			// Same structure as the non-stacked routine, but a group takes one grid slot rather
			// than one per column, and gaps come only between groups.
			base.FillSceneGraph(scene);
			Infragistics.UltraChart.Resources.Appearance.AxisAppearance axisAppearance = (Infragistics.UltraChart.Resources.Appearance.AxisAppearance)this.GetAppearance();
			// make sure x axis mapping minimums are taken cary of:
			IAdvanceAxis m_XGrid = (IAdvanceAxis)this.ChartCore.GetChartLayer().Grid["X"];
			Infragistics.UltraChart.Resources.Appearance.ColumnChartAppearance colAppearance = null;			
			Infragistics.UltraChart.Resources.Appearance.BarChartAppearance barAppearance = null;			
			int x1 = 0;
			int x2 = 0;
			// Unlike the non-stacked routine, this sets up the X grid for any axis number and for
			// date data too, except on stacked bar charts.
			if(this.ChartCore.ChartType != ChartType.StackBarChart && m_XGrid != null)
			{
				m_XGrid.MapMinimum = ChartCore.GetChartLayer().OuterBound.Left; // mapping starts at left edge
				m_XGrid.MapMaximum = ChartCore.GetChartLayer().OuterBound.Right; // mapping ends at right

				// see if label is group by row
				if(this.axisType == SetLabelAxisType.GroupBySeries)
				{
					m_XGrid.Maximum = ChartCore.GetChartLayer().ChartData.GetColumnCount();
					// correct gap for column chart
					if(this.ChartCore.ChartType == ChartType.StackColumnChart)
					{
						try
						{
							colAppearance = (Infragistics.UltraChart.Resources.Appearance.ColumnChartAppearance)this.ChartCore.GetChartLayer().GetAppearance();
							x1 = (int)ChartCore.GetChartLayer().ChartData.GetRowCount();
							// One slot per row plus a gap between rows. For example, 3 rows with
							// ColumnSpacing 1 gives 3 + 2 = 5, so rows sit at 0, 2 and 4.
							m_XGrid.Maximum = x1 + (x1 - 1) * colAppearance.ColumnSpacing;
						}
						catch(System.InvalidCastException){}
					}
				}
				else // or by index
				{
					m_XGrid.Maximum = ChartCore.GetChartLayer().ChartData.GetColumnCount() - 1;
				}
				m_XGrid.Minimum = 0;
			}
			// make sure mapping minimums are taken cary of, here as bar chart is flipped Y becomes X and X becomes Y:
			IAdvanceAxis m_Y = (IAdvanceAxis)this.ChartCore.GetChartLayer().Grid["Y"];
			if(m_Y != null)
			{
				m_Y.MapMinimum = ChartCore.GetChartLayer().OuterBound.Bottom; // mapping starts at bottom edge
				m_Y.MapMaximum = ChartCore.GetChartLayer().OuterBound.Top; // mapping ends at top
				
				// see if label is group by row
				if(this.axisType == SetLabelAxisType.GroupBySeries)
				{
					m_Y.Maximum = ChartCore.GetChartLayer().ChartData.GetColumnCount();
					// correct gap for bar chart
					if(this.ChartCore.ChartType == ChartType.StackBarChart)
					{
						try
						{
							barAppearance = (Infragistics.UltraChart.Resources.Appearance.BarChartAppearance)this.ChartCore.GetChartLayer().GetAppearance();
							x1 = (int)ChartCore.GetChartLayer().ChartData.GetRowCount();
							// Same slot-and-gap count as the column case, using BarSpacing.
							m_Y.Maximum = x1 + (x1 - 1) * barAppearance.BarSpacing;
						}
						catch(System.InvalidCastException){}
					}
				}
				else // or by index
				{
					m_Y.Maximum = ChartCore.GetChartLayer().ChartData.GetColumnCount() - 1;
				}
				m_Y.Minimum = 0;
			}
			// The grid axes are configured even when there is no appearance; only the drawing
			// below is skipped.
			if(axisAppearance == null)
				return;
			
			
			// all labels are linearly spaced based on map mapmin and map max
			// first see how many labels are on the axis
			int labelSpacing = 0;
			if((drawingStyle &AxisStyle.OrientationHorizontal) > 0)
			{
				labelSpacing = this.endPoint.X - this.startPoint.X;
				// Horizontal stacked axes draw their group labels rotated to vertical text.
				this.GroupLabelStyle.Orientation = TextOrientation.VerticalLeftFacing;
			}
			if((drawingStyle &AxisStyle.OrientationVertical) > 0)
			{
				labelSpacing = this.endPoint.Y - this.startPoint.Y;
			}
			int index = 0;
			int actualLabelsVisible = 0;
			int numSpaces = 0;
			if(this.axisType == SetLabelAxisType.ContinuousData)
			{
				actualLabelsVisible = 1;
				numSpaces = data.GetColumnCount() - 1;
				this.interItemSpacing = 0;
				this.interSeriesSpacing = 0;
			}
			else if(this.axisType == SetLabelAxisType.GroupBySeries)
			{
				actualLabelsVisible = data.GetRowCount();
				numSpaces = data.GetColumnCount();
			}
			else if(this.axisType == SetLabelAxisType.DateData)
			{
				actualLabelsVisible = 1;
				numSpaces = data.GetRowCount() - 1;
				this.interItemSpacing = 0;
				this.interSeriesSpacing = 0;
			}
			if(this.axisType == SetLabelAxisType.GroupBySeries
				|| this.axisType == SetLabelAxisType.ContinuousData)
			{
				// seperator is between each group
				// start at one, seperators are not placed on left and right hand sides
				Point position = new Point(0,0);
				Point tieStart = new Point(0,0);
				int b_index = 0;
				int totalSpace = actualLabelsVisible * numSpaces;
				double colWidth = 0;
				if(colAppearance != null)
				{
					// Only gaps between groups are counted, and items inside a group get no gap.
					// The pixels per unit are again computed in integer arithmetic.
					totalSpace = totalSpace +
						(actualLabelsVisible - 1) * colAppearance.ColumnSpacing;
					colWidth = labelSpacing / totalSpace;
					this.interItemSpacing = 0;
					this.interSeriesSpacing = colAppearance.ColumnSpacing * (int)colWidth;
				}
				else if(barAppearance != null)
				{
					totalSpace = totalSpace +
						(actualLabelsVisible - 1) * barAppearance.BarSpacing;
					colWidth = labelSpacing / totalSpace;
					this.interItemSpacing = 0;
					this.interSeriesSpacing = barAppearance.BarSpacing * (int)colWidth;
				}
				else
				{
					colWidth = Axis.setDataItemWidth(actualLabelsVisible * numSpaces,numSpaces,this.interSeriesSpacing,this.interItemSpacing,labelSpacing);
				}
				// interSeriesSpacing should always be greater than interItemSpacing
				if(this.interSeriesSpacing < this.interItemSpacing)
				{
					this.interSeriesSpacing = this.interItemSpacing;
				}
				string label;
				
				Text[] groupLabels = new Text[actualLabelsVisible];
				int maxGrpLabSize = 0;
				for(int i = 0 ; i < actualLabelsVisible ; i++)
				{
					index = i * numSpaces;
					// Pixel center of group i, measured from the axis start, used for the label
					// position and tick.
					tieStart = new Point(Axis.setDataItemLinear(actualLabelsVisible * numSpaces,numSpaces,this.interSeriesSpacing,this.interItemSpacing,labelSpacing,index) + (int)(colWidth * numSpaces / 2.0),0);
					if((drawingStyle &AxisStyle.OrientationHorizontal) >0 )
					{
						// Labels go 7 px below the axis, or 2 px above it when the axis is docked
						// at the top.
						position = new Point(this.startPoint.X + tieStart.X,this.startPoint.Y + 7); //ADD 7 to give it some space from the axis
						if((drawingStyle & AxisStyle.DockingStyleTop) > 0)
						{
							position = new Point(this.startPoint.X + tieStart.X,this.startPoint.Y - 2); //subtract 2 to give it some space from the axis
						}

					}
					if((drawingStyle & AxisStyle.OrientationVertical) >0)
					{
						if((drawingStyle & AxisStyle.DockingStyleRight) >0)
						{
							// When docked on the right, the label is placed span_2 beyond the axis
							// start.
							position = new Point(this.startPoint.X + span_2,this.startPoint.Y + tieStart.X);
						}
						else
						{
							position = new Point(this.startPoint.X + 2,this.startPoint.Y + tieStart.X); //ADD 2 to give it some space from the axis
						}
					}
					if((drawingStyle & AxisStyle.MajorLabelVisible) > 0)
					{
						object temp1="";
						if((drawingStyle & AxisStyle.OrientationVertical) >0 )
						{
							// Vertical axes take the row labels in reverse order, so group i shows
							// the label of row count - 1 - i.
							temp1=data.GetRowLabel(actualLabelsVisible - i - 1);
						}
						else 
						{
							temp1=data.GetRowLabel(i);
						}
						
						
						
						this.ChartCore.Environment[DefaultConstants.ENV_SERIES_LABEL] = temp1;
						this.ChartCore.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.AXIS;

						label = LabelFormatter.replaceKeywords(this.Core.Environment,this.seriesLabelFormat);
						int majorLabelDx = position.X + LabelDx;
						int majorLabelDy= position.Y + LabelDy;

						if(this.axisType == SetLabelAxisType.GroupBySeries && (drawingStyle & AxisStyle.OrientationHorizontal) > 0)
						{
							// Group i sits in the single slot i + b_index. With unit spacing, row
							// 2 has b_index 2 and is centered between Map(4) and Map(5).
							x1 = (int)System.Math.Round(m_XGrid.Map((double)(i + b_index)));
							x2 = (int)System.Math.Round(m_XGrid.Map((double)(i + b_index + 1)));
							majorLabelDx = (x1 + x2) / 2;
						}
						if(this.axisType == SetLabelAxisType.GroupBySeries && (drawingStyle & AxisStyle.OrientationVertical) > 0)
						{
							x1 = (int)System.Math.Round(m_Y.Map((double)(i + b_index)));
							x2 = (int)System.Math.Round(m_Y.Map((double)(i + b_index + 1)));
							majorLabelDy = (x1 + x2) / 2;
						}
						
							
						Text t = new Text(new Point(majorLabelDx,majorLabelDy),label);
						t.labelStyle = this.GroupLabelStyle;
						if((drawingStyle & AxisStyle.DockingStyleTop) > 0)
						{
							// Top-docked labels align to the far edge, so their text grows away
							// from the plot.
							t.labelStyle.VerticalAlign = StringAlignment.Far;							
						}
						
						groupLabels[i] = t; // store text for drawing later on top of everything else
						t.Path = this.Path;
						// As in the non-stacked routine, grouped labels are added only when their
						// center lies inside the grid's pixel span.
						if(this.axisType == SetLabelAxisType.GroupBySeries && (drawingStyle & AxisStyle.OrientationVertical) > 0	)
						{
							if(majorLabelDy > m_Y.MapMaximum && majorLabelDy < m_Y.MapMinimum)
							{
								scene.Add(t);
							}
						}
						else if(this.axisType == SetLabelAxisType.GroupBySeries && (drawingStyle & AxisStyle.OrientationHorizontal) > 0)
						{
							if(majorLabelDx < m_XGrid.MapMaximum && majorLabelDx > m_XGrid.MapMinimum)
							{
								scene.Add(t);
							}
						}
						else
						{
							scene.Add(t);
						}
						
					}
					#region tick marks
					if((drawingStyle &AxisStyle.MajorTickVisible) > 0)
					{
						Line trace = null;
						if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
						{
							trace = new Line(new Point(position.X,this.startPoint.Y - 2),
								new Point(position.X,this.startPoint.Y + 2));
						}
						if((drawingStyle & AxisStyle.OrientationVertical) > 0)
						{
							trace = new Line(new Point(this.startPoint.X - 2,position.Y),
								new Point(this.startPoint.X + 2,position.Y));
						}
						if(trace != null)
						{
							trace.Path = this.Path;
							scene.Add(trace);
						}
					}
					#endregion
					#region major grid lines
					if((drawingStyle & AxisStyle.MajorGridLineVisible) > 0)
					{
						Line gridline = null; 
						int y2 = 0;
						if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
						{
							// The major grid line goes at grid value i without adding b_index.
							x2 = (int)System.Math.Round(m_XGrid.Map(i));
							gridline = new Line(new Point(x2 ,this.span_1),
								new Point(x2,this.span_2));
						}
						if((drawingStyle & AxisStyle.OrientationVertical) > 0)
						{
							y2 = (int)System.Math.Round(m_Y.Map(i));
							gridline = new Line(new Point(this.span_1,y2),
								new Point(this.span_2,y2));
						}
						gridline.lineStyle = this.majorGridLineStyle;
						gridline.drawColor = this.majorGridLineColor;
						gridline.PE.StrokeWidth = this.majorGridLineThickness;
						if(gridline != null)
						{
							gridline.Path = this.Path;
							scene.Add(gridline);
						}
					}
					#endregion

					#region minor grid lines
					if((drawingStyle & AxisStyle.MinorGridLineVisible) > 0)
					{
						Line mgrid = null; 
						bool isValid = false;
						if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
						{
							// Minor grid lines sit half a unit past i, between two consecutive
							// grid values.
							int x = (int)System.Math.Round(m_XGrid.Map(i + 0.5));
							isValid = x >= this.MapMinimum && x <= this.MapMaximum;
							mgrid = new Line(new Point(x ,this.span_1),
								new Point(x,this.span_2));
						}
						if((drawingStyle & AxisStyle.OrientationVertical) > 0)
						{
							int y = (int)System.Math.Round(m_Y.Map(i + 0.5));
							isValid = y <= this.MapMinimum && y >= this.MapMaximum;
							mgrid = new Line(new Point(this.span_1,y),
								new Point(this.span_2,y));
						}
						mgrid.lineStyle = this.minorGridLineStyle;
						mgrid.drawColor = this.minorGridLineColor;
						mgrid.PE.StrokeWidth = this.minorGridLineThickness;
						if(mgrid != null)
						{
							mgrid.Path = this.Path;
							if(isValid)
							{
								scene.Add(mgrid);
							}
						}
					}
					#endregion
					
					// The gap is added only between groups, matching the (rows - 1) gap count used
					// for the grid maximum.
					if(i != actualLabelsVisible - 1)
					{
						if(colAppearance != null)
						{
							b_index += colAppearance.ColumnSpacing;
						}
						else if(barAppearance!=null)
						{
							b_index += barAppearance.BarSpacing;
						}
					}
				}
				// needs to be drawn after all the tic marks, otherwise they are overwritten
				#region grouplabels
				if((drawingStyle & AxisStyle.MajorLabelVisible) > 0)
				{
					// maxGrpLabSize is not increased in this method. The shifts below therefore
					// come only from the text height for vertical axes and are zero for horizontal
					// ones.
					int textSizeWidth = (int)Platform.GetStringSizePixels("M",this.MajorLabelStyle.Font).Height + 5;//additional size
					textSizeWidth=textSizeWidth+(int)(((double)textSizeWidth)*0.1); //addittional 10%
					maxGrpLabSize+=(int)(maxGrpLabSize*0.1);
					if(this.axisType != SetLabelAxisType.ContinuousData)
					{
						for(int i = 0 ; i < actualLabelsVisible ; i++)
						{
							if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
							{
								groupLabels[i].bounds.Y +=  maxGrpLabSize;
								groupLabels[i].labelStyle.HorizontalAlign = StringAlignment.Center;
							}
							if((drawingStyle & AxisStyle.OrientationVertical) > 0)
							{
								groupLabels[i].bounds.X -=  maxGrpLabSize + textSizeWidth;
								groupLabels[i].labelStyle.VerticalAlign = StringAlignment.Near;
							}
						}
						return;
					}
				}
				#endregion
			}
			else if(this.axisType == SetLabelAxisType.DateData)
			{
				Point position = new Point(0);
				string label;

				// hack to get first point to show up on DateTime Axis
                this.startPoint.X = this.startPoint.X - this.interItemSpacing;
				// draw the ticks and the grid lines
				TimeSpan LocalDateInterval = new TimeSpan(1,0,0,0);
				if((drawingStyle & AxisStyle.TickStylePercentage) > 0)
				{
					LocalDateInterval = new TimeSpan((long)((((endDate.Ticks - startDate.Ticks) * (this.tickPercentage)) / 100.0)));
				}
				else
				{
					LocalDateInterval = DateInterval;
				}
				if(DateSkipN > 0)
				{
					LocalDateInterval = LocalDateInterval.Add(new TimeSpan(LocalDateInterval.Ticks*DateSkipN));
				}
				if(DateDataColumn > -1)
				{
					// Steps over rows by 1 + DateSkipN, so skipped rows get no label, tick or grid
					// line.
					for(int i = 0 ; i < data.GetRowCount() ; i+=(1 + DateSkipN))
					{
						// If the Date is present --> get the datetime and plot it on the axis.
						DateTime datetime = (DateTime)data.GetObjectValue(i,DateDataColumn);
						int LocalLength = 0;
						if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
						{
							LocalLength = this.outerBounds.Width;
						}
						if((drawingStyle & AxisStyle.OrientationVertical) > 0)
						{
							LocalLength = this.outerBounds.Height;
						}
						int temp1 = Axis.setDataItemLinear(data.GetRowCount(),1,0,0,LocalLength,i);
						int m1 = (int)Axis.setDataItemWidth(data.GetRowCount(),1,0,0,LocalLength);
						// Start of row i's slot plus half a slot gives the pixel offset of its
						// center along the axis.
						temp1 = temp1 + m1/2;
						if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
						{
							position = Infragistics.UltraChart.Core.Layers.Axis.dataToPointLinearHorizontal(0,outerBounds.Width,startPoint,endPoint,temp1);
						}
						if((drawingStyle & AxisStyle.OrientationVertical) > 0)
						{
							position = Infragistics.UltraChart.Core.Layers.Axis.dataToPointLinearVertical(0,outerBounds.Height,startPoint,endPoint,temp1);
						}
						if((drawingStyle & AxisStyle.MajorLabelVisible) > 0)
						{
							this.ChartCore.Environment[DefaultConstants.ENV_ITEM_LABEL] = datetime;
							this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = datetime;
							this.ChartCore.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.AXIS;
							label = LabelFormatter.replaceKeywords(this.Core.Environment,this.itemLabelFormat);
							int labelSize = (int)Platform.GetStringSizePixels(label,this.MajorLabelStyle.Font).Width;
							// widthOrHeight keeps the widest date label seen so far.
							if(labelSize > widthOrHeight) widthOrHeight = labelSize;
														
							Text t = new Text(new Point(position.X + LabelDx,position.Y + LabelDy),label);
							t.labelStyle = this.MajorLabelStyle;
							t.Path = this.Path;
							scene.Add(t);
						}
						if((drawingStyle & AxisStyle.MajorTickVisible) > 0)
						{
							Line l1 = null;
							if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
							{
								l1 = new Line(new Point(position.X,this.startPoint.Y - 2),
									new Point(position.X,this.startPoint.Y + 2));
							}
							if((drawingStyle & AxisStyle.OrientationVertical) > 0)
							{
								l1 = new Line(new Point(this.startPoint.X - 2,position.Y),
									new Point(this.startPoint.X + 2,position.Y));
							}
							if(l1 != null)
							{
								l1.Path = this.Path;
								scene.Add(l1);
							}
						}
					
						if((drawingStyle & AxisStyle.MajorGridLineVisible) > 0)
						{
							Line l1 = null;
							bool isValid = false;

							if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
							{
								int x = (int)System.Math.Round(m_XGrid.Map(index));
								// Horizontal lines are kept inside this axis's map range; vertical
								// ones are tested with the range reversed, because pixel y grows
								// downward.
								isValid = x >= this.MapMinimum && x <= this.MapMaximum;
								l1 = new Line(new Point(x ,this.span_1),
									new Point(x,this.span_2));
							}
							if((drawingStyle & AxisStyle.OrientationVertical) > 0)
							{
								int x = (int)System.Math.Round(m_Y.Map(index));
								isValid = x <= this.MapMinimum && x >= this.MapMaximum;
								l1 = new Line(new Point(this.span_1,x),
									new Point(this.span_2,x));

							}
							l1.lineStyle = this.majorGridLineStyle;
							l1.drawColor = this.majorGridLineColor;
							l1.PE.StrokeWidth = this.majorGridLineThickness;
							if(l1 != null)
							{
								l1.Path = this.Path;
								if(isValid)
								{
									scene.Add(l1);
								}
							}
						}
					}
				}
				else
				{
					DateTime currDateTime = startDate;
					
					// Without a date column, the loop steps from startDate to endDate inclusive by
					// LocalDateInterval, which must be positive for the loop to end.
					while(currDateTime.CompareTo(endDate) <= 0)
					{
						// Get the x-position of this particular time on the axle.
						int LocalLength = 0;
						if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
						{
							LocalLength = this.outerBounds.Width;
						}
						if((drawingStyle & AxisStyle.OrientationVertical) > 0)
						{
							LocalLength = this.outerBounds.Height;
						}
						// The date's offset along the axis length, in proportion to where it falls
						// between startDate and endDate.
						float relativeValue = Axis.dateDataDateLinear(startDate,endDate,LocalLength,currDateTime);

						if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
						{
							position = Infragistics.UltraChart.Core.Layers.Axis.dataToPointLinearHorizontal(0,outerBounds.Width,startPoint,endPoint,relativeValue);
						}
						if((drawingStyle & AxisStyle.OrientationVertical) > 0)
						{
							position = Infragistics.UltraChart.Core.Layers.Axis.dataToPointLinearVertical(0,outerBounds.Height,startPoint,endPoint,relativeValue);
						}
						if((drawingStyle & AxisStyle.MajorLabelVisible) > 0)
						{
							this.ChartCore.Environment[DefaultConstants.ENV_ITEM_LABEL] = currDateTime;
							this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = currDateTime;
							this.ChartCore.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.AXIS;

							label = LabelFormatter.replaceKeywords(this.Core.Environment,this.itemLabelFormat);
							int labelSize = (int)Platform.GetStringSizePixels(label,this.MajorLabelStyle.Font).Width;
							if(labelSize > widthOrHeight) widthOrHeight = labelSize;

							Text t = new Text(new Point(position.X + LabelDx,position.Y + LabelDy),label);
							t.labelStyle = this.MajorLabelStyle;
							t.Path = this.Path;
							scene.Add(t);
						}
						if((drawingStyle & AxisStyle.MajorTickVisible) > 0)
						{
							Line l1 = null;
							if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
							{
								// The tick is drawn 5 px right of the label position, as in the
								// non-stacked routine.
								l1 = new Line(new Point(position.X+5,position.Y-5),
									new Point(position.X+5,position.Y+5));
							}
							if((drawingStyle & AxisStyle.OrientationVertical) > 0)
							{
								l1 = new Line(new Point(position.X-5,position.Y+5),
									new Point(position.X+5,position.Y+5));
							}
							if(l1 != null)
							{
								l1.Path = this.Path;
								scene.Add(l1);
							}
						
						}
					
						if((drawingStyle & AxisStyle.MajorGridLineVisible) > 0)
						{
							int x = 0;
							int y = 0;
							Line l1 = null;
							bool isValid = false;
							if((drawingStyle & AxisStyle.OrientationHorizontal) > 0)
							{
								// The grid position comes from the X grid plus the same 5 px
								// offset used by the tick, and the line is kept only inside this
								// axis's map range.
								x = (int)System.Math.Round(m_XGrid.Map(index))+5;
								isValid = x >= this.MapMinimum && x <= this.MapMaximum;
								l1 = new Line(new Point(x ,this.span_1),
									new Point(x,this.span_2));
							}
							if((drawingStyle & AxisStyle.OrientationVertical) > 0)
							{
								y = (int)System.Math.Round(m_Y.Map(index))+5;
								isValid = y <= this.MapMinimum && y >= this.MapMaximum;
								l1 = new Line(new Point(this.span_1,y),
									new Point(this.span_2,y));

							}
							l1.lineStyle = this.majorGridLineStyle;
							l1.drawColor = this.majorGridLineColor;
							l1.PE.StrokeWidth = this.majorGridLineThickness;
							if(l1 != null)
							{
								l1.Path = this.Path;
								if(isValid)
								{
									scene.Add(l1);
								}
							}
						}
						// Advances by the step, which already includes any skip factor.
						currDateTime = currDateTime.Add(LocalDateInterval);
					}
				}
			}
		}
	}
}
