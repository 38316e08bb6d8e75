using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using Infragistics.UltraChart.Core;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core.Layers
{
	public abstract class Axis : Layer, IAdvanceAxis, IOperate, IComparer, IScrollScaleWindow, IMapWindow, IMapLog, IRangeType
	{
		// =====================================================================
		//  Reference Variables

		internal bool delayAxisLineRender = false;

		// Ruler Type
		// Enables log mapping if desired
		private NumericAxisType m_RulerType = NumericAxisType.Linear;
		// scroll bar translation
		protected double m_Scroll = 0.0;
		// scroll bar scale
		protected double m_Scale = 1.0;

		// the minimum data in the map space overall
		private double m_MapMinimum = 0.0;
		// the maximum data in the map space overall
		private double m_MapMaximum = 1.0;

		// sets the log base for log10, x such that 10^x is the base
		private double m_LogBase = 10.0;
		// sets the log mapping minimum exponent, only adjustable directly in log mode
		private double m_Exponent_min = 0.0;
		// sets the log mapping maximum exponent, only adjustable directly in log mode
		private double m_Exponent_max = 0.0;

		// minimum and maximum type
		private AxisRangeType mRangeType = AxisRangeType.Automatic;
		
		// mimum of the range that is valid
		private double mRangeMin = 0.0;
		// maximum of the range that is valid
		private double mRangeMax = 100.0;

		/// <summary>
		/// Identifies which axis this is, used to look up its appearance.
		/// </summary>
		protected AxisNumber axisNumber = AxisNumber.X_Axis;

		/// <summary>
		/// Toggles visibility of axis, does not include labels.
		/// </summary>
		public bool lineVisible = false;

		/// <summary>
		/// Stacks the items in a series.
		/// </summary>
		public bool stackIt = false;

		/// <summary>
		/// Describes the style of a stack.
		/// </summary>
		public StackStyle stackStyle = StackStyle.Parallel;

		// toggles visibility of the scrollbar
		private bool m_ShowScrollbar = true;

		/// <summary>
		/// Describes the style of the line (end).
		/// </summary>
		public LineStyle lineStyle = LineStyle.Solid;

		/// <summary>
		/// Describes the thickness of the axis line.
		/// </summary>
		public int lineThickness = 1;

		/// <summary>
		/// Describes the color of the axis line.
		/// </summary>
		public Color lineColor = Color.Black;

		// =====================================================================
		//  Label Members

		/// <summary>
		/// The label array is used to store the text descriptions before they are mapped to the
		/// actual data.  This is necessary for axis that do not contain numeric data.
		/// </summary>
		public object[] labelArray = null;

		private LabelStyle m_MajorLabelStyle = null;

		private LabelStyle m_GroupLabelStyle = null;

		/// <summary>
		/// Describes the label format for an item label.
		/// </summary>
		public string itemLabelFormat = string.Empty;

		/// <summary>
		/// Describes the label format for a series label.
		/// </summary>
		public string seriesLabelFormat = string.Empty;

		// ==============================================================================
		// = Grid Lines =
		/// <summary>
		/// Defines the interseries spacing (BW_GROUP)
		/// </summary>
		public int interSeriesSpacing = 4;
		/// <summary>
		/// Will produce odd alignments; this describes the interitem spacing when in a group (BW_WTHIN)
		/// </summary>
		public int interItemSpacing = 1;

		/// <summary>
		/// Forwards the drawing display style.
		/// </summary>
		public int drawingStyle = 0;

		/// <summary>
		/// Describes the grid line style for the major lines.
		/// </summary>
		public LineStyle majorGridLineStyle = LineStyle.Solid;

		/// <summary>
		/// Describes the grid line style for the minor lines.
		/// </summary>
		public LineStyle minorGridLineStyle = LineStyle.Solid;

		/// <summary>
		/// Describes the grid line color for the major lines.
		/// </summary>
		public Color majorGridLineColor = Color.LightGray;

		/// <summary>
		/// Describes the grid line color for the minor lines.
		/// </summary>
		public Color minorGridLineColor = Color.LightGray;

		/// <summary>
		/// Describes the grid line thickness for the major lines.
		/// </summary>
		public int majorGridLineThickness = 2;

		/// <summary>
		/// Describes the grid line thickness for the minor lines.
		/// </summary>
		public int minorGridLineThickness = 1;

		// =========================================
		// = The Data Parameters
		// In inverse order of calculation
		// ------------------------------------

		/// <summary>
		/// Defines the intensity of the tick marks.  A ratio of this value divides the available width,
		/// rendering one tick mark for each division.
		/// </summary>
		public double tickPercentage = 1;

		/// <summary>
		/// Similar percentage but indicates the mark intervals.
		/// </summary>
		public double tickInterval = 1;

		/// <summary>
		/// Indicates the start date for using axis as a date axis.
		/// </summary>
		public DateTime startDate = DateTime.MinValue;

		/// <summary>
		/// Indicates the end date for using axis as a date axis.
		/// </summary>
		public DateTime endDate = DateTime.MinValue;

		/// <summary>
		/// When starting and ending dates are used, this value describes the interval across the axis.
		/// </summary>
		public TimeSpan DateInterval = new TimeSpan(1, 0, 0, 0);

		public int DateSkipN = 30;

		public int DateDataColumn = 1;

		public bool HorzVertLabelOffset;

		public int LabelDx;

		public int LabelDy;

		public int span_1;

		public int span_2;

		public int axisSpan;

		// =====================================================================
		// Values of the data extents
		// =====================================================================
		public double dataMin;
		public double dataMax;

		public Point startPoint;
		public Point endPoint;

		public Point axisLineStart;
		public Point axisLineEnd;

		// padding for within this axis, calculated internally (ex dist to left axis for vert axes)
		protected int widthOrHeight = 0;
		// =====================================================================

		/// <summary>
		/// Indicates whether or not the axes label display should be offset one half step.
		/// </summary>
		public bool mOffsetLabels = false;

		/// <summary>
		/// Enables or disables the resetting of the range based on this
		/// quick flag
		/// </summary>
		private bool shutoffRangeAssignment = false;


		public Axis(Infragistics.UltraChart.Resources.IChartComponent component, ChartCore core, AxisNumber axisNumber) : base(component, core)
		{
			this.axisNumber = axisNumber;
			this.m_MajorLabelStyle = new LabelStyle();
			this.m_GroupLabelStyle = new LabelStyle();
		}

		// =====================================================================
		//  Abstract Interface for Subclasses
		// =====================================================================

		public abstract double IntervalPercentageWindow { get; set; }

		public abstract double IntervalPercentageTotal { get; set; }

		public abstract void IntervalCountWindow(int n);

		public abstract void IntervalCountTotal(int n);

		public abstract void IntervalFit(double totalWidth, double itemWidth);

		public abstract object WindowInterval { get; set; }

		public abstract object Minimum { get; set; }

		public abstract object Maximum { get; set; }

		public abstract object WindowMinimum { get; set; }

		public abstract object WindowMaximum { get; set; }

		public abstract object WindowRange { get; }

		public abstract object TotalRange { get; }

		// =====================================================================

		public abstract double Map(object d_i);

		public abstract object MapInverse(double m_i);

		public abstract bool ItemVisible(object d_i);

		// =====================================================================

		/// <summary>
		/// Ruler type determines linear vs. log axis for mapping
		/// </summary>
		public virtual NumericAxisType RulerType
		{
			get { return m_RulerType; }
			set { m_RulerType = value; }
		}

		// =====================================================================

		/// <summary>
		/// Static, scroll variable represents the ammount to shift the axis in its entirety
		/// </summary>
		public double Scroll
		{
			get { return m_Scroll; }
			set { m_Scroll = value; CorrectWindowMinMax(); }
		}

		// =====================================================================

		/// <summary>
		/// Scale determines how much of the axis' total range is displayed at any time
		/// </summary>
		public double Scale
		{
			get { return m_Scale; }
			set { m_Scale = value; CorrectWindowMinMax(); }
		}


		protected virtual void CorrectWindowMinMax()
		{
		}


		// =====================================================================

		/// <summary>
		/// MapRange represents the span between the highest and lowest value in map space
		/// <para>Map space representes the continuous space of mapped data.</para>
		/// </summary>
		public double MapRange
		{
			get { return m_MapMaximum - m_MapMinimum; }
		}

		// =====================================================================

		/// <summary>
		/// MapMin
		/// </summary>
		public virtual double MapMinimum
		{
			get { return m_MapMinimum; }
			set { m_MapMinimum = value; }
		}

		// =====================================================================

		/// <summary>
		/// MapMax
		/// </summary>
		public virtual double MapMaximum
		{
			get { return m_MapMaximum; }
			set { m_MapMaximum = value; }
		}

		public double LogBase
		{
			get { return m_LogBase; }
			set { m_LogBase = value; }
		}

		public double Exponent_min
		{
			get { return m_Exponent_min; }
			set { m_Exponent_min = value; }
		}

		public double Exponent_max
		{
			get { return m_Exponent_max; }
			set { m_Exponent_max = value; }
		}

		public double Exponent_Range
		{
			get { return m_Exponent_max - m_Exponent_min; }
		}

		// =====================================================================

		/// <summary>
		/// MinimumType
		/// <para>Determines if the Total Range should be calculated.</para>
		/// </summary>
		public AxisRangeType RangeType
		{
			get { return mRangeType; }
			set { mRangeType = value; }
		}

		/// <summary>
		/// MinimumRange
		/// </summary>
		public double RangeMin
		{
			get { return mRangeMin; }
			set { mRangeMin = value; }
		}
		
		/// <summary>
		/// MaximumRange
		/// </summary>
		public double RangeMax
		{
			get { return mRangeMax; }
			set { mRangeMax = value; }
		}

		/// <summary>
		/// RangeRange
		/// </summary>
		public double RangeRange
		{
			get { return mRangeMax - mRangeMin; }
		}

		// =====================================================================

		public object Zero
		{
			get
			{
				if(m_RulerType == NumericAxisType.Logarithmic)
				{
					return double.Epsilon;
				}
				else
				{
					return (double)0;
				}
			}
		}

		// =====================================================================

		public virtual object Add(object addendum, object addendee)
		{
			return InverseNumericOf(NumericOf(addendum) + NumericOf(addendee));
		}

		public virtual object Subtract(object subtractum, object subtractee)
		{
			return InverseNumericOf(NumericOf(subtractum) - NumericOf(subtractee));
		}

		public virtual object Divide(object dividend, object divsor)
		{
			return InverseNumericOf(NumericOf(dividend) / NumericOf(divsor));
		}

		public virtual object Multiply(object multiplicand, object multiplier)
		{
			return InverseNumericOf(NumericOf(multiplicand) * NumericOf(multiplier));
		}

		/// <summary>
		/// Finds the maximal value
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public object Max(object left, object right)
		{
			if (NumericOf(left) > NumericOf(right))
			{
				return left;
			}
			else
			{
				return right;
			}
		}

		public object Min(object left, object right)
		{
			if (NumericOf(left) < NumericOf(right))
			{
				return left;
			}
			else
			{
				return right;
			}
		}

		public virtual object NullValue(object input)
		{
			return null;
		}

		// =====================================================================
		//  Inverse operator, only used for non-numeric S input type X to S output
		//  type X
		// =====================================================================

		public virtual double NumericOf(object d_i)
		{
			return MapMinimum;
		}

		public virtual object InverseNumericOf(double d_i)
		{
			return WindowMinimum;
		}


		public virtual int Compare(object obj1, object obj2)
		{
			if (NumericOf(obj1) < NumericOf(obj2))
			{
				return -1;
			}
			else if (NumericOf(obj1) > NumericOf(obj2))
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}

		// =====================================================================

		/// <summary>
		/// Toggles visibility of the scrollbar
		/// </summary>
		public bool ShowScrollbar
		{
			set
			{
				m_ShowScrollbar = value;
			}
		}

		// =====================================================================
		
		/// <summary>
		/// Contains the appearance mapping constants for the different axis numbers
		/// </summary>
		protected static ChartAppearanceTypes[] mapping = new ChartAppearanceTypes[]{
            ChartAppearanceTypes.XAxis, ChartAppearanceTypes.YAxis,
            ChartAppearanceTypes.ZAxis, ChartAppearanceTypes.X2Axis,
            ChartAppearanceTypes.Y2Axis, ChartAppearanceTypes.Z2Axis
		};

		
		public override ChartAppearance GetAppearance()
		{
			if (this.axisNumber == AxisNumber.X_Axis)
			{
				return this.component.GetChartAppearance(ChartAppearanceTypes.XAxis);
			}
			else if (this.axisNumber == AxisNumber.Y2_Axis)
			{
				return this.component.GetChartAppearance(ChartAppearanceTypes.Y2Axis);
			}
			else if (this.axisNumber == AxisNumber.X2_Axis)
			{
				return this.component.GetChartAppearance(ChartAppearanceTypes.X2Axis);
			}
			else
			{
				return this.component.GetChartAppearance(ChartAppearanceTypes.YAxis);
			}
		}

		/// <summary>
		/// Defines style for the MajorLabel axis label string
		/// </summary>
		public LabelStyle MajorLabelStyle
		{
			get { return m_MajorLabelStyle; }
			set 
			{ 
				m_MajorLabelStyle = value;
				FixTheAlignmentForHorizontalOrientation();
			}
		}

		/// <summary>
		/// Defines style for the Group label axis label string
		/// </summary>
		public LabelStyle GroupLabelStyle
		{
			get { return m_GroupLabelStyle; }
		}

		public int GetExtent()
		{
			AxisAppearance ap = (AxisAppearance)GetAppearance();
			if (ap != null)
			{
				this.widthOrHeight = ap.Extent;
			}

			return widthOrHeight;
		}
		

		public void SetExtent(int worh)
		{
			this.widthOrHeight = worh;
		}


		protected virtual void RetrieveAppearanceProperties()
		{
			// Obtain the appearances for the axis number
			AxisAppearance ap = (AxisAppearance)this.GetAppearance();

			if (ap == null)
			{
				return;
			}

			this.widthOrHeight = ap.Extent;

			if (ap.Visible)
			{
				this.addStyle(AxisStyle.AxisLineVisible);
			}
			else
			{
				this.removeStyle(AxisStyle.AxisLineVisible);
			}

			this.lineThickness = ap.LineThickness;
			this.lineColor = ap.LineColor;
			this.lineStyle.EndStyle = ap.LineEndCapStyle;
			this.lineStyle.DrawStyle = ap.LineDrawStyle;
				
			// Major Grid Lines ...
			this.setStyle(AxisStyle.MajorGridLineVisible, ap.MajorGridLines.Visible);
			this.majorGridLineColor = Color.FromArgb((int)ap.MajorGridLines.AlphaLevel,ap.MajorGridLines.Color);
			this.majorGridLineStyle.DrawStyle = ap.MajorGridLines.DrawStyle;
			this.majorGridLineThickness = ap.MajorGridLines.Thickness;
			
			// Minor Grid Lines ...
			this.setStyle(AxisStyle.MinorGridLineVisible, ap.MinorGridLines.Visible);
			this.minorGridLineColor = Color.FromArgb((int)ap.MinorGridLines.AlphaLevel,ap.MinorGridLines.Color);
			this.minorGridLineStyle.DrawStyle = ap.MinorGridLines.DrawStyle;
			this.minorGridLineThickness = ap.MinorGridLines.Thickness;

			// Labels

			this.itemLabelFormat = ap.Labels.ItemFormatString;
			this.seriesLabelFormat = ap.Labels.SeriesFormatString;
			
			this.GroupLabelStyle.Font = ap.Labels.Font;
			this.GroupLabelStyle.FontColor = ap.Labels.FontColor;

            this.setStyle(AxisStyle.MajorLabelVisible, ap.Labels.Visible);
			this.setStyle(AxisStyle.MinorLabelVisible, ap.Labels.Visible);


			// Ticks ...
			// Adjust position only
			this.tickInterval = ap.TickmarkInterval;
			this.tickPercentage = ap.TickmarkPercentage;
			switch(ap.TickmarkStyle)
			{
				case AxisTickStyle.DataInterval:
				{
					this.addStyle(AxisStyle.TickStyleDataInterval);
					this.removeStyle(AxisStyle.TickStyleDataValue | AxisStyle.TickStylePercentage);
					break;
				}
				case AxisTickStyle.PercentInterval:
				{
					this.addStyle(AxisStyle.TickStylePercentage);
					this.removeStyle(AxisStyle.TickStyleDataInterval | AxisStyle.TickStyleDataValue);
					break;
				}
			}
		}

		public void FillSceneGraphTime(SceneGraph scene)
		{
			this.shutoffRangeAssignment = true;

			this.WorkerFillSceneGraph(scene);

			this.shutoffRangeAssignment = false;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="scene">A reference to the destination SceneGraph</param>
		public override void FillSceneGraph(SceneGraph scene)
		{
			// Abort fill scroll axis of opposite directions for scrollable layout
			if (scene == ChartCore.ScrollScene)
			{
				if (ChartCore.ScrollType == ScrollType.Horizontal && axisNumber == AxisNumber.Y_Axis)
				{
					return;
				}
				if (ChartCore.ScrollType == ScrollType.Vertical && axisNumber == AxisNumber.X_Axis)
				{
					return;
				}
			}

			// Special Group Label Alignment
			m_GroupLabelStyle.HorizontalAlign = StringAlignment.Center;
			
			this.WorkerFillSceneGraph(scene);
		}

		private void FixTheAlignmentForHorizontalOrientation()
		{
			AxisNumber alx = axisNumber;
			switch(alx)
			{
				// X Axis
				case AxisNumber.X_Axis:
				{
					// Fix orientation
					switch(MajorLabelStyle.Orientation)
					{
						case TextOrientation.VerticalLeftFacing:
						{
							MajorLabelStyle.VerticalAlign = StringAlignment.Near;
							MajorLabelStyle.HorizontalAlign = StringAlignment.Center;
							break;
						}
						case TextOrientation.Horizontal:
						{
							MajorLabelStyle.VerticalAlign = StringAlignment.Center;
							MajorLabelStyle.HorizontalAlign = StringAlignment.Near;
							break;
						}
						case TextOrientation.VerticalRightFacing:
						{
							MajorLabelStyle.VerticalAlign = StringAlignment.Center;
							MajorLabelStyle.HorizontalAlign = StringAlignment.Near;
							break;
						}
					}
					break;
				}

				// X2 Axis
				case AxisNumber.X2_Axis:
				{
					// Fix orientation
					switch(MajorLabelStyle.Orientation)
					{
						case TextOrientation.VerticalLeftFacing:
						{
							MajorLabelStyle.VerticalAlign = StringAlignment.Far;
							MajorLabelStyle.HorizontalAlign = StringAlignment.Center;
							break;
						}
						case TextOrientation.Horizontal:
						{
							MajorLabelStyle.VerticalAlign = StringAlignment.Center;
							MajorLabelStyle.HorizontalAlign = StringAlignment.Far;
							break;
						}
						case TextOrientation.VerticalRightFacing:
						{
							MajorLabelStyle.VerticalAlign = StringAlignment.Center;
							MajorLabelStyle.HorizontalAlign = StringAlignment.Far;
							break;
						}
					}
					break;
				}
			}
		}

		internal void RenderAxisLine(SceneGraph scene, Point axisLineStart, Point axisLineEnd)
		{
			this.axisLineStart = axisLineStart;
			this.axisLineEnd = axisLineEnd;
			this.RenderAxisLine(scene);
		}

		private void RenderAxisLine(SceneGraph scene)
		{
			// Obtain the appearances for the axis number
			AxisAppearance ap = this.GetAppearance() as AxisAppearance;

			if(ap != null && !ap.Visible)
			{
				return;
			}

			if ((drawingStyle & AxisStyle.AxisLineVisible) > 0)
			{
				Line xAxisLine = new Line(axisLineStart, axisLineEnd);
				xAxisLine.lineStyle = this.lineStyle;
				xAxisLine.drawColor = this.lineColor;

				if (lineVisible)
				{
					xAxisLine.PE.StrokeWidth = this.lineThickness;
				}
				else
				{
					// For zero thickness, do not torment device with illegal width
					xAxisLine.PE.StrokeWidth = 0;
				}

				xAxisLine.Path = this.Path;
				scene.Add(xAxisLine);
			}

			this.delayAxisLineRender = false;
		}

		public void WorkerFillSceneGraph(SceneGraph scene)
		{
			// Do all work to be done always, then do more potentially wasted work!
			base.FillSceneGraph(scene);

			this.RetrieveAppearanceProperties();

            if(!this.delayAxisLineRender)
            {
                this.RenderAxisLine(scene);
            }

			// Obtain the appearances for the axis number
			AxisAppearance ap = (AxisAppearance)this.GetAppearance();

			// Save custom scroll stuff
			this.Scale = ap.ScrollScale.Scale;
			this.Scroll = ap.ScrollScale.Scroll;

			if(!this.shutoffRangeAssignment)
			{
				// Save custom range's stuff
				this.RangeType = ap.RangeType;
				this.RangeMax = ap.RangeMax;
				this.RangeMin = ap.RangeMin;

				switch(this.RangeType)
				{
					case AxisRangeType.Custom:
					{
						this.dataMax = ap.RangeMax;
						this.dataMin = ap.RangeMin;
						break;
					}
				}
			}

			this.RulerType = ap.NumericAxisType;
			
			this.LabelDx = 0;
			this.LabelDy = 0;
			switch(this.axisNumber)
			{
				case AxisNumber.X_Axis:
				{
					this.LabelDy = 4;
					break;
				}
				case AxisNumber.Y_Axis:
				{
					this.LabelDx = -4;
					break;
				}
				case AxisNumber.X2_Axis:
				{
					this.LabelDy = -4;
					break;
				}
				case AxisNumber.Y2_Axis:
				{
					this.LabelDx = 4;
					break;
				}
			}

			// Shift if scrollbar is used
            int xShift = 0, yShift = 0;
			if (this.mOffsetLabels || (this.m_ShowScrollbar && ap.ScrollScale.Visible))
			{
				switch(axisNumber)
				{
					case AxisNumber.X_Axis:
					{
						this.LabelDy += ap.ScrollScale.Width;
						break;
					}
					case AxisNumber.Y_Axis:
					{
                        xShift = this.LabelDx += -ap.ScrollScale.Width;
						break;
					}
					case AxisNumber.X2_Axis:
					{
                        yShift = this.LabelDy += -ap.ScrollScale.Width;
						break;
					}
					case AxisNumber.Y2_Axis:
					{
						this.LabelDx += ap.ScrollScale.Width;
						break;
					}
				}
			}

			if(m_ShowScrollbar && ap.Visible && ap.ScrollScale.Visible)
			{
				ScrollBar scrollBar = new ScrollBar(false);
				scrollBar.Layer = this;
				PaintElement pe1 = new PaintElement();
				pe1.Fill = Color.Black;
				scrollBar.ArrowPE = scrollBar.PlusPE = pe1;
				scrollBar.Path = this.Path + ".ScrollBar";
				scrollBar.Thickness = ap.ScrollScale.Width;
				scrollBar.Enabled = true;
				scrollBar.Minimum = 0.0f;
				scrollBar.Maximum = 1.0f;
				scrollBar.Orientation = ((drawingStyle & AxisStyle.OrientationVertical ) > 0 );

				scrollBar.P1 = new Vector3D(this.startPoint.X + xShift, this.startPoint.Y + yShift, 0f);
				scrollBar.P2 = new Vector3D(this.endPoint.X + xShift, this.endPoint.Y + yShift, 0f);

				scrollBar.Scale = (float)(this.Scale = ap.ScrollScale.Scale);
				scrollBar.Scroll = (float)(this.Scroll = ap.ScrollScale.Scroll);

				scrollBar.FillSceneGraph(scene);
			}

			this.ValidateDataForChart();

			if(!this.dataIsValid)
			{
				throw new Exception(SR.GetString("Exception_invalid_data_for_log"));
			}
		}

		/// <summary>
		/// Forcibly validates data for chart
		/// </summary>
		override protected void ValidateDataForChart()
		{
			if(RulerType == NumericAxisType.Logarithmic)
			{
				this.dataIsValid = dataMax > 0 && dataMin > 0;

				// Correct for custom range
				if(RangeType == AxisRangeType.Custom)
				{
					this.dataIsValid = RangeMax > 0 && RangeMin > 0;
				}
			}
			else
			{
				this.dataIsValid = true;
			}
		}

		/// <summary>
		/// Adds a style flag to the drawing style for an axis.
		/// </summary>
		/// <param name="st"></param>
		public void addStyle(int st)
		{
			this.drawingStyle = this.drawingStyle | st;
		}

		/// <summary>
		/// Removes a style flag from the drawing style for an axis.
		/// </summary>
		/// <param name="st"></param>
		public void removeStyle(int st)
		{
			this.drawingStyle = this.drawingStyle & (~st);
		}

		/// <summary>
		/// Directly sets the specified style for an axis.
		/// </summary>
		/// <param name="st"></param>
		public void setStyle(int st)
		{
			this.drawingStyle = st;
		}

		/// <summary>
		/// Sets the style flag based on the boolean supplied.
		/// </summary>
		/// <param name="st"></param>
		/// <param name="set"></param>
		public void setStyle(int st, bool set)
		{
			if (set)
			{
				this.addStyle(st);
			}
			else
			{
				this.removeStyle(st);
			}
		}

		public void setLabels(object[] list)
		{
			labelArray = list;
		}

		public object[] getLabels()
		{
			return labelArray;
		}

		public static int majorTickWidth = 5;

		public static int minorTickWidth = 2;


		// =====================================================================
		//  Static utility procedures which conform to the naming convention
		//   dataToXxxxXxxx where xxxx or Xxxx could be ANYTHING
		//  
		// =====================================================================

		public static Point dataToPointLinearPlane(double dataHorzMin, double dataHorzMax, double dataVertMin, double dataVertMax
			, Point leftTop, Point bottomRight, double d_h, double d_v)
		{
			Point pt = new Point();

			Point ltHorz = new Point(leftTop.X, bottomRight.Y);
			Point brHorz = bottomRight;

			Point ltVert = ltHorz;
			Point brVert = leftTop;

			pt.X = Axis.dataToPointLinearHorizontal(dataHorzMin, dataHorzMax, ltHorz, brHorz, d_h).X;
			pt.Y = Axis.dataToPointLinearVertical  (dataVertMin, dataVertMax, ltVert, brVert, d_v).Y;

			return pt;
		}

		/// <summary>
		/// Converts a vertical/horizontal value from data to log-log space represented in screen space
		/// </summary>
		/// <param name="logBase"></param>
		/// <param name="dataMin"></param>
		/// <param name="dataMax"></param>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <param name="d_i"></param>
		/// <returns></returns>
		public static double dataToLogVert(double logBase, double dataMin, double dataMax, Point p1, Point p2, double d_i)
		{
			double lg_dataMin = Math.Log(dataMin,logBase);
			double lg_dataMax = Math.Log(dataMax,logBase);
			double lg_data_delta = lg_dataMax - lg_dataMin;

			double lg_d_i = Math.Log(d_i,logBase);
			double lb = Math.Min(p1.Y, p2.Y) + Math.Abs(p2.Y - p1.Y)*((lg_d_i - lg_dataMin)/lg_data_delta);
			return lb;
		}

		/// <summary>
		/// Converts a vertical/horizontal value from data to log-log space represented in screen space
		/// </summary>
		/// <param name="logBase"></param>
		/// <param name="dataMin"></param>
		/// <param name="dataMax"></param>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <param name="d_i"></param>
		/// <returns></returns>
		public static double dataToLogHorz(double logBase, double dataMin, double dataMax, Point p1, Point p2, double d_i)
		{
			double lg_dataMin = Math.Log(dataMin,logBase);
			double lg_dataMax = Math.Log(dataMax,logBase);
			double lg_data_delta = lg_dataMax - lg_dataMin;

			double lg_d_i = Math.Log(d_i,logBase);
			double lb = Math.Min(p1.X, p2.X) + Math.Abs(p2.X - p1.X)*((lg_d_i - lg_dataMin)/lg_data_delta);
			return lb;
		}

		public static Point dataToPointLinearVertical(double dataMin, double dataMax, Point p1, Point p2, double d_i)
		{
			return new Point(
				p1.X,
				p1.Y - (int)(Math.Abs(p2.Y-p1.Y)*(d_i-dataMin)/Math.Abs(dataMax-dataMin)) 
				);
		}

		public static Point dataToPointLinearHorizontal(double dataMin, double dataMax, Point p1, Point p2, double d_i)
		{
			return new Point(
				p1.X + (int)(Math.Abs(p2.X-p1.X)*(d_i-dataMin)/Math.Abs(dataMax-dataMin)),
				p1.Y
				);
		}

		public static PointF dataToPointLinearPlaneF(double dataHorzMin, double dataHorzMax, double dataVertMin, double dataVertMax
			, Point leftTop, Point bottomRight, double d_h, double d_v)
		{
			PointF pt = new PointF();

			PointF ltHorz = new PointF(leftTop.X, bottomRight.Y);
			PointF brHorz = bottomRight;

			PointF ltVert = ltHorz;
			PointF brVert = leftTop;

			pt.X = Axis.dataToPointLinearHorizontalF(dataHorzMin, dataHorzMax, ltHorz, brHorz, d_h).X;
			pt.Y = Axis.dataToPointLinearVerticalF  (dataVertMin, dataVertMax, ltVert, brVert, d_v).Y;

			return pt;
		}
	
		public static PointF dataToPointLinearVerticalF(double dataMin, double dataMax, PointF p1, PointF p2, double d_i)
		{
			return new PointF(
				p1.X,
				p1.Y - (float)(Math.Abs(p2.Y-p1.Y)*(d_i-dataMin)/ Math.Abs(dataMax-dataMin))
				);
		}

		public static PointF dataToPointLinearHorizontalF(double dataMin, double dataMax, PointF p1, PointF p2, double d_i)
		{
			return new PointF(
				p1.X + (float)(Math.Abs(p2.X-p1.X)*(d_i-dataMin)/Math.Abs(dataMax-dataMin)),
				p1.Y
				);
		}

		public static double dataToDoubleLinear(double dataMin, double dataMax, double p1, double p2, double d_i)
		{
			return Math.Abs(p2-p1)*Math.Abs(d_i-dataMin)/Math.Abs(dataMax-dataMin);
		}

		public static Point angularToCartesian(Point center, double radius, double theta)
		{
			return new Point(
				center.X + (int)(radius*Math.Cos(theta)),
				center.Y + (int)(radius*Math.Sin(theta))
				);
		}

		public static Point angularToCartesianReverse(Point center, double radius, double theta)
		{
			return new Point(
				center.X + (int)(radius*Math.Sin(theta)),
				center.Y + (int)(radius*Math.Cos(theta))
				);
		}

		public static double dataToAngleLinear(double dataMin, double dataMax, double thetaMin, double thetaMax, double d_i)
		{
			return (thetaMax - thetaMin)*d_i/(dataMax - dataMin);
		}

		/// <summary>
		/// Directly sets the position of an item based upon the coordinates supplied.  This will
		/// intelligently assign the items within bar locations.
		/// </summary>
		/// <param name="itemCount">Total number of items displayed on the axis.</param>
		/// <param name="inSetCount">The number of items in each set (overall divided by sets equals item count).</param>
		/// <param name="interSeriesSpacing">The amount of space available between each series in pixels.</param>
		/// <param name="interBarSpacing">The amount of space available between each item in a series in pixels.</param>
		/// <param name="totalWidth">The total width of the axis.</param>
		/// <param name="item_i">The item number to calculate the position of.</param>
		/// <returns></returns>
		public static int setDataItemLinear(int itemCount, int inSetCount, int interSeriesSpacing, int interBarSpacing, int totalWidth, int item_i)
		{
			double itemWidth = setDataItemWidth(itemCount, inSetCount, interSeriesSpacing, interBarSpacing, totalWidth);

			// prevent division by zero for cases where no sets are defined (always assumed one exists)

			if (inSetCount == 0)
			{
				inSetCount = 1;
			}

			int inSetNumber = (int)Math.Floor((double)(item_i/inSetCount));
			double itemOffset = (interSeriesSpacing * inSetNumber + interBarSpacing * (inSetCount - 1) * inSetNumber + item_i) * itemWidth;
			int subSetNumber = item_i % inSetCount;
			double wiggle = itemWidth * interBarSpacing * subSetNumber;
			return (int)(itemOffset + wiggle);
		}


		public static int setDataSetLinear(int itemCount, int inSetCount, int interSeriesSpacing, int interBarSpacing, int totalWidth, int item_i)
		{
			double itemWidth = setDataItemWidth(itemCount, inSetCount, interSeriesSpacing, interBarSpacing, totalWidth);

			// prevent division by zero for cases where no sets are defined (always assumed one exists)

			if (inSetCount == 0) 
			{
				inSetCount = 1;
			}

			int inSetNumber		= (int)Math.Floor((double)(item_i/inSetCount));
			double itemOffset   = (interSeriesSpacing * inSetNumber + interBarSpacing * (inSetCount - 1) * inSetNumber + item_i) * itemWidth;
			return (int)(itemOffset);
		}

		public static double setDataItemWidth(int itemCount, int inSetCount, int interSeriesSpacing, int interBarSpacing, int totalWidth)
		{
			if (inSetCount == 0) 
			{
				inSetCount = 1;
			}

			double inSetItems = itemCount/inSetCount;

			double totalItemSpace = interSeriesSpacing*(inSetItems - 1) + interBarSpacing*(inSetCount - 1)*inSetItems + itemCount;
			if (totalItemSpace == 0) 
			{
				totalItemSpace = 1;
			}

			double itemWidth = (totalWidth/totalItemSpace);
			return itemWidth;
		}

		public static float dateDataDateLinear(DateTime startDate, DateTime endDate, float totalWidth, DateTime d_i)
		{
			long left   = startDate.Ticks;
			long right  = endDate.Ticks;
			long data   = d_i.Ticks;

			long delta	= right - left;
			if (delta == 0)
			{
				return 0;
			}

			return (data - left) * totalWidth / delta;
		}

		public static Color Data2ColorLinear(Color startColor, Color endColor, double DataMax, double DataMin, double val)
		{
			// If the max and min colors are the same or min == max, 
			//    return the color specified to avoid crash.
			if (startColor.Equals(endColor) || DataMax == DataMin) 
			{
				return startColor;
			}
			
			// distance between the two color points
			int distance = (int)System.Math.Floor(System.Math.Sqrt((endColor.R-startColor.R)*(endColor.R-startColor.R) + 
				(endColor.G-startColor.G)*(endColor.G-startColor.G) + 
				(endColor.B-startColor.B)*(endColor.B-startColor.B) ));

			if (distance == 0)
			{
				return startColor;
			}
			
			// normalize the range to 0-1
			double mapped = (val-DataMin)/(DataMax-DataMin);

			// Simple direction distance
			int dx = (int)(distance * mapped);

			int r = startColor.R + (dx * (endColor.R-startColor.R) / distance);
			int g = startColor.G + (dx * (endColor.G-startColor.G) / distance);
			int b = startColor.B + (dx * (endColor.B-startColor.B) / distance);

			r = ( r > 255 )?255:r;
			g = ( g > 255 )?255:g;
			b = ( b > 255 )?255:b;

			r = ( r < 0 )?0:r;
			g = ( g < 0 )?0:g;
			b = ( b < 0 )?0:b;

			Color c = Color.FromArgb(startColor.A,r,g,b);
			return c;
		}

	}
}
