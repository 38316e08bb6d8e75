/*
 * Provides the abstract base for a 3D chart axis layer. It keeps range, window, map and
 * logarithmic settings, and turns the axis appearance into drawing flags and styles. It then adds
 * the axis line, scrollbar, span lines and labels to a scene graph. RetrieveAppearanceProperties
 * loads the appearance chosen by GetAppearance into fields and into the drawingStyle bit set, and
 * both scene methods call it first. Value arithmetic and ordering go through NumericOf and
 * InverseNumericOf, and window bounds through CorrectWindowMinMax; derived axes override all
 * three. Static helpers place data values along a line or inside a 3D volume.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

using Infragistics.UltraChart.Core;
using Math = System.Math;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core.Layers
{
	public abstract class Axis3D : ChartLayer3D, IAdvanceAxis, IOperate, IComparer, IScrollScaleWindow, IMapWindow, IMapLog, IRangeType
	{

		/// <summary>
		/// Set to Custom only from the appearance in RetrieveAppearanceProperties; in that case the
		/// two bounds below are also copied into dataMin and dataMax.
		/// </summary>
		AxisRangeType mRangeType   = AxisRangeType.Automatic;
		double mRangeMin  = 0;
		double mRangeMax  = 0;


		public AxisRangeType RangeType
		{
			set
			{
				mRangeType = value;
			}
			get
			{
				return mRangeType;
			}
		}
		public double RangeMin
		{
			set
			{
				mRangeMin = value;
			}
			get
			{
				return mRangeMin;
			}
		}
		public double RangeMax
		{
			set
			{
				mRangeMax = value;
			}
			get
			{
				return mRangeMax;
			}
		}

		/// <summary>
		/// Plain difference of the stored bounds, so it is negative when RangeMin is above
		/// RangeMax; nothing here orders them.
		/// </summary>
		public double RangeRange
		{
			get
			{
				return mRangeMax - mRangeMin;
			}
		}

		private NumericAxisType m_RulerType = NumericAxisType.Linear;

		public NumericAxisType RulerType
		{
			set
			{
				m_RulerType = value;
			}
			get
			{
				return m_RulerType;
			}
		}

		/// <summary>
		/// Start at no scroll and scale 1; the Scroll and Scale setters store the new value and
		/// then call CorrectWindowMinMax so a derived axis can recompute its window from it.
		/// </summary>
		protected double m_Scroll = 0, m_Scale = 1;

		#region Wndow Properties

		public abstract double IntervalPercentageWindow
		{get;set;}
		public abstract double IntervalPercentageTotal
		{get;set;}
		public abstract void IntervalCountWindow(int n);
		public abstract void IntervalCountTotal(int n);
		public abstract void IntervalFit(double totalWidth, double itemWidth);

		#region WindowInterval
		public abstract object WindowInterval
		{get;set;}
		#endregion WindowInterval

		#region Minimum

		public abstract object Minimum
		{get;set;}

		#endregion Minimum

		#region Maximum
		public abstract object Maximum
		{get;set;}
		#endregion Maximum

		#region WindowMinimum

		public abstract object WindowMinimum
		{get;set;}

		#endregion WindowMinimum

		#region WindowMaximum

		public abstract object WindowMaximum
		{get;set;}

		#endregion WindowMaximum

		#region WindowRange
		public abstract object WindowRange
		{get;}
		#endregion WindowRange

		#region TotalRange
		public abstract object TotalRange
		{get;}
		#endregion TotalRange
		#endregion Window Properties

		/// <summary>
		/// Boxed as a double, so a caller unboxing it must cast to double, not int.
		/// </summary>
		public object Zero	{get{return 0d;}}

		public double Scroll
		{
			get{ return m_Scroll; }
			set
			{ 
				m_Scroll = value; 
				CorrectWindowMinMax();
			}
		}

		public double Scale
		{ 
			get{ return m_Scale; } 
			set
			{ 
				m_Scale = value;
				CorrectWindowMinMax();
			}
		}

		/// <summary>
		/// Empty here, so on the base class setting Scroll or Scale changes only the stored number.
		/// RetrieveAppearanceProperties also calls it before reading WindowMinimum and
		/// WindowMaximum.
		/// </summary>
		protected virtual void CorrectWindowMinMax()
		{
			
		}

		#region Map , NumericOf & Inverse
		
		public abstract double Map(object d_i);
		public abstract object MapInverse( double m_i );
		public abstract bool ItemVisible(object d_i);
        #endregion Map , NumericOf & Inverse

		/// <summary>
		/// Length of the mapped extent; negative if MapMinimum is set above MapMaximum.
		/// </summary>
		public double MapRange
		{
			get
			{
				return m_MapMaximum - m_MapMinimum;
			}
		}

		#region MapMinimum & MapMaximum

		double m_MapMinimum, m_MapMaximum;

		public double MapMinimum
		{
			set
			{
				m_MapMinimum = value;
			}
			get
			{
				return m_MapMinimum;
			}
		}

		public double MapMaximum
		{
			set
			{
				m_MapMaximum = value;
			}
			get
			{
				return m_MapMaximum;
			}
		}
		#endregion MapMiminum & MapMaximum


		#region Logarithmic Attributes
			double m_LogBase;
			double m_Exponent_min;
			double m_Exponent_max;
		#region LogBase
		public double LogBase
		{
			set
			{
				m_LogBase = value;
			}
			get
			{
				return m_LogBase;
			}
		}
		#endregion LogBase

		#region Exponent_min
		public double Exponent_min
		{
			set
			{
				m_Exponent_min = value;
			}
			get
			{
				return m_Exponent_min;
			}
		}
		#endregion Exponent_min

		#region Exponent_max
		public double Exponent_max
		{
			set
			{
				m_Exponent_max = value;
			}
			get
			{
				return m_Exponent_max;
			}
		}
		#endregion Exponent_max

		public double Exponent_Range
		{
			get
			{
				return m_Exponent_max - m_Exponent_min;
			}
		}

		#endregion Logarithmic Attributes


		#region operators

		#region Add
		/// <summary>
		/// Converts both operands to doubles with NumericOf, adds them and turns the sum back into
		/// an axis value with InverseNumericOf, so the result depends on how a derived axis
		/// overrides that pair. Subtract, Divide and Multiply follow the same path.
		/// </summary>
		public virtual object  Add(object addendum, object addendee)
		{
			return InverseNumericOf(NumericOf(addendum) + NumericOf(addendee));
		}
		#endregion Add

		#region Subtract
		public virtual object  Subtract(object subtractum, object subtractee)
		{
			return InverseNumericOf(NumericOf(subtractum) - NumericOf(subtractee));
		}
		#endregion Subtract
		#region Divide
		public virtual object  Divide(object dividend, object divsor)
		{
			// Double division, so a divisor whose NumericOf is zero gives Infinity or NaN rather
			// than an exception before InverseNumericOf runs.
			return InverseNumericOf( NumericOf(dividend) / NumericOf(divsor) );
		}
		#endregion Divide

		#region Multiply
		public virtual object  Multiply(object multiplicand, object multiplier)
		{
			return InverseNumericOf( NumericOf(multiplicand) * NumericOf(multiplier) );
		}
		#endregion Multiply

		#region Max
		/// <summary>
		/// Returns one of the original objects, not a converted value; on a tie the right operand
		/// wins, as in Min.
		/// </summary>
		public object Max(object left, object right)
		{
			return ( NumericOf(left) > NumericOf(right) ) ? left :right;
		}
		#endregion Max

		#region Min
		public object Min(object left, object right)
		{
			return (NumericOf (left) < NumericOf(right)) ? left : right;
		}
		#endregion

		#region NullValue
		public virtual object NullValue(object input)
		{
			return null;
		}
		
		#endregion NullValue

		#region NumericOf

		public virtual double NumericOf(object d_i)
		{
			return m_MapMinimum;
		}
		#endregion NumericOf

		#region InverseNumericOf
		public virtual object InverseNumericOf(double d_i)
		{
			return WindowMinimum;
		}
		#endregion InverseNumericOf

		#endregion operators

		#region IComparator Members

		/// <summary>
		/// Lets the axis serve as an IComparer that orders values by NumericOf; the second test
		/// evaluates NumericOf again, so it can run four times per call.
		/// </summary>
		public virtual int Compare(object obj1, object obj2)
		{
			if( NumericOf(obj1) < NumericOf(obj2))
				return -1;
			if( NumericOf(obj1) > NumericOf(obj2) )
				return 1;
			return 0;
		}

		#endregion

		#region Scrollbar

		/// <summary>
		/// Only settable; FillSceneGraphSB reads it together with the appearance's
		/// ScrollScale.Visible.
		/// </summary>
		private bool m_ShowScrollbar = false;
		public bool ShowScrollbar
		{
			set{
				m_ShowScrollbar = value;
			}
		}

		#endregion Scrollbar

		#region Render
		/// <summary>
		/// Appearance is reloaded first so drawingStyle reflects the current settings before any
		/// flag below is tested.
		/// </summary>
		public override void FillSceneGraph( SceneGraph scene )
		{
			RetrieveAppearanceProperties( );

			if ( ( this.drawingStyle & AxisStyle.AxisLineVisible ) > 0 )
			{
				Line3D line_i = new Line3D( this.startPoint, this.endPoint );
				line_i.lineStyle = this.lineStyle;
				line_i.drawColor = this.lineColor;
				line_i.PE.StrokeWidth = this.lineThickness;
				// set the path
				line_i.Path = this.Path;
				scene.Add( line_i );
			}

			// The tests run in sequence without else, so when several flags are set the later one
			// wins: horizontal beats vertical orientation, and bottom beats top, right and left
			// for alignment.
			if ( ( this.drawingStyle & AxisStyle.OrientationVertical ) > 0
				 )
			{
				this.labelStyle.Orientation = TextOrientation.VerticalLeftFacing;
			}
			if ( ( this.drawingStyle & AxisStyle.OrientationHorizontal ) > 0
				) 
			{
				this.labelStyle.Orientation = TextOrientation.Horizontal;
			}
			if ( ( this.drawingStyle & AxisStyle.DockingStyleLeft ) > 0
				) 
			{
				this.labelStyle.HorizontalAlign = StringAlignment.Far;
			}
			if ( ( this.drawingStyle & AxisStyle.DockingStyleRight ) > 0
				) 
			{
                this.labelStyle.HorizontalAlign = StringAlignment.Near;
                // Only right and top docking assign axisSpan; left and bottom leave whatever value
                // it already held.
                this.axisSpan = this.span_2;

			}
			if ( ( this.drawingStyle & AxisStyle.DockingStyleTop ) > 0
				) 
			{
                this.labelStyle.HorizontalAlign = StringAlignment.Far;
                this.axisSpan = this.span_2;
			}
			if ( ( this.drawingStyle & AxisStyle.DockingStyleBottom ) > 0
				) 
			{
                this.labelStyle.HorizontalAlign = StringAlignment.Near;
            }
		}

	    /// <summary>
	    /// Draws the scrollbar only when ShowScrollbar was set and the appearance shows the scroll
	    /// scale. It also widens spacer, which drawLabel adds to every label position.
	    /// </summary>
	    public void FillSceneGraphSB(SceneGraph scene)
		{
            this.RetrieveAppearanceProperties();

            AxisAppearance a = (AxisAppearance)this.GetAppearance();
            if (m_ShowScrollbar && a.ScrollScale.Visible)
            {
                // Extends spacer by the scrollbar width along its own direction so labels drawn
                // afterwards clear the bar; each call adds the width again. Example: spacer
                // (0,1,0) and width 10 give (0,11,0).
                Vector3D dir = new Vector3D(this.spacer);
                Vector3D spce = Vector3D.scale(a.ScrollScale.Width, dir.normalize());
                this.spacer = Vector3D.add(this.spacer, spce);
                ScrollBar sb = new ScrollBar(true);
                sb.Layer = this;

                sb.Path = this.Path + ".ScrollBar";

                sb.Thickness = a.ScrollScale.Width;
                sb.Enabled = true;
                // The bar works on a 0 to 1 range, and the appearance's Scroll and Scale are
                // passed into it unchanged.
                sb.Minimum = 0f;
                sb.Maximum = 1f;

                sb.Orientation = (this.drawingStyle & AxisStyle.OrientationVertical) > 0;

                sb.P1 = this.startPoint;
                sb.P2 = this.endPoint;

                // Width and Height take the two directions crosswise to the axis. X uses depth and
                // height, Y uses X and height, and Z uses X and depth. Any other axis number
                // leaves both unset.
                switch (this.axisNumber)
                {
                    case AxisNumber.X_Axis:
                        sb.Width = Vector3D.scale(a.ScrollScale.Width, Vector3D.ZDir);
                        sb.Height = Vector3D.scale(a.ScrollScale.Height, Vector3D.YDir);
                        break;
                    case AxisNumber.Y_Axis:
                        sb.Width = Vector3D.scale(a.ScrollScale.Width, Vector3D.XDir);
                        sb.Height = Vector3D.scale(a.ScrollScale.Height, Vector3D.YDir);
                        break;
                    case AxisNumber.Z_Axis:
                        sb.Width = Vector3D.scale(a.ScrollScale.Width, Vector3D.XDir);
                        sb.Height = Vector3D.scale(a.ScrollScale.Height, Vector3D.ZDir);
                        break;
                }
                sb.Scale = (float)a.ScrollScale.Scale;
                sb.Scroll = (float)a.ScrollScale.Scroll;
                sb.FillSceneGraph(scene);
            }

		}

		/// <summary>
		/// Draws one grid span line through p_i along spanPlane1, from spanStart1 units on the
		/// reversed side to spanEnd1 units forward, in the major grid line style. Example: plane
		/// (0,0,1), start 0, end 10 and p_i (5,0,0) give a line from (5,0,0) to (5,0,10).
		/// </summary>
		public void drawSpan( SceneGraph scene, Vector3D p_i )
		{
			// left side of the pair
			Vector3D span_plane_reversed_l = new Vector3D( this.spanPlane1 ).reverse();

			// getting the right triple
			Vector3D spanStart_final_l = Vector3D.add( p_i, Vector3D.scale( this.spanStart1, span_plane_reversed_l ) );
			Vector3D spanEnd_final_l = Vector3D.add( p_i, Vector3D.scale( this.spanEnd1, this.spanPlane1 ) );

			Line3D spanLine = new Line3D( spanStart_final_l, spanEnd_final_l );
			spanLine.PE.StrokeWidth = this.majorGridLineThickness;
			spanLine.lineStyle = this.majorGridLineStyle;
			spanLine.drawColor = this.majorGridLineColor;
			// set the path
			spanLine.Path = this.Path;
			scene.Add( spanLine );
		}
	

		/// <summary>
		/// Places Value.ToString() at p_i offset by spacer, using MajorLabelStyle rather than
		/// labelStyle; a null Value throws NullReferenceException.
		/// </summary>
		public void drawLabel( SceneGraph scene, Vector3D p_i, object Value )
		{
			Vector3D p1 = Vector3D.add( p_i, this.spacer );
			Text3D text = new Text3D( p1 , Value.ToString(), MajorLabelStyle);
			// set the path
			text.Path = this.Path;
            scene.Add(text);	
		}

		#endregion Render


		#region  3D functions

		/// <summary>
		/// Interpolates by the fraction (d_i - dataMin) / |dataMax - dataMin| applied to the
		/// absolute coordinate differences, so the point moves toward larger coordinates from
		/// startPoint whatever direction endPoint lies in. Example: start (0,0,0), end (10,0,-4),
		/// range 0 to 100 and d_i 25 give 0.25 and (2.5,0,1). Values outside the range are not
		/// clamped, and equal bounds give an infinite or NaN fraction.
		/// </summary>
		public static Vector3D AxisDataPointLinear3D(
			Vector3D startPoint,
			Vector3D endPoint,
			double dataMin,
			double dataMax,
			double d_i )
		{
			Vector3D v_o = new Vector3D();

			float percent = (float)((d_i - dataMin) / (Math.Abs(dataMax - dataMin) ));

			v_o.x = startPoint.x + Math.Abs( endPoint.x - startPoint.x) * percent;
			v_o.y = startPoint.y + Math.Abs( endPoint.y - startPoint.y) * percent;
			v_o.z = startPoint.z + Math.Abs( endPoint.z - startPoint.z) * percent;

			return v_o;
		}

        /// <summary>
        /// This function maps the data series point to 3d linear space.
        /// </summary>
		public static Vector3D DataTo3DLinearSpace(
			Vector3D volume,
			double YMin,
			double YMax,
			double YVal, // y index in the data series
			IChartData	data,
			int XCurr,
			int ZCurr )
		{
            // X and Z use the column and row indexes, matching the index range 0 to count minus
            // one against 0 to the volume extent, and Y uses YMin to YMax against volume.y. A
            // single column or row makes that index range zero wide.
            float x = (float)Axis.dataToDoubleLinear((double)0, (double)(data.GetColumnCount() - 1), 0, volume.x, XCurr);
            float y = (float)Axis.dataToDoubleLinear((double)YMin, (double)YMax, 0, volume.y, YVal);
            float z = (float)Axis.dataToDoubleLinear((double)0, (double)(data.GetRowCount() - 1), 0, volume.z, ZCurr);

			return new Vector3D(x,y,z);
		}
		
        /// <summary>
        /// This function maps the data series point to 3d linear space.
        /// </summary>
		public static Vector3D DataTo3DLinearSpace1(
			Vector3D volume,
			Vector3D DataVolMin,
			Vector3D DataVolMax,
			float d_x,
			float d_y,
			float d_z )
		{
            // Like DataTo3DLinearSpace, but each axis uses its own data bounds from DataVolMin and
            // DataVolMax against 0 to the matching volume extent.
            float x = (float)Axis.dataToDoubleLinear((double)DataVolMin.x, (double)DataVolMax.x, 0, volume.x, d_x);
            float y = (float)Axis.dataToDoubleLinear((double)DataVolMin.y, (double)DataVolMax.y, 0, volume.y, d_y);
            float z = (float)Axis.dataToDoubleLinear((double)DataVolMin.z, (double)DataVolMax.z, 0, volume.z, d_z);

			return new Vector3D( x,y,z );
		}

		#endregion  3D functions

		#region Common Axis Variables


		/// <summary>
		/// Static, so changing them affects every axis instance at once.
		/// </summary>
		static public int majorTickWidth = 5;
		static public int minorTickWidth = 2;

        // the 3D grid numbers its axes crosswise to the appearances (ThreeDGridLayer.ResetAxisLabelFormat): X_Axis takes Y's, Y_Axis X's
        private static ChartAppearanceTypes[] mapping = new ChartAppearanceTypes[]{ChartAppearanceTypes.AxisY, ChartAppearanceTypes.AxisX, ChartAppearanceTypes.AxisZ, ChartAppearanceTypes.AxisY2, ChartAppearanceTypes.AxisX2, ChartAppearanceTypes.AxisZ2};

		

		#region variables for the axis
		public bool stackIt           = false;
		public StackStyle stackStyle  = StackStyle.Value;


		public int ItemCount;
		public int InsetCount;
		public int InterSeriesSpacing = 0;

		public int InterBarSpacing = 0;

        public int inter_series_spacing = 0;

		public int interItemSpacing;

		public Vector3D startPoint = new Vector3D();
        public Vector3D endPoint = new Vector3D();
		public double dataMin;
		public double dataMax; 

		public float spanStart1 = 0;
		public float spanEnd1   = 0;
		/// <summary>
		/// Read by drawSpan: spanStart1 and spanEnd1 are distances along spanPlane1 on either side
		/// of the grid point.
		/// </summary>
		public Vector3D spanPlane1 = new Vector3D();


		public LabelStyle MajorLabelStyle = new LabelStyle();

		public LabelStyle labelStyle = new LabelStyle();
		public string labelFormat = "";

		public Vector3D spacer = Vector3D.YDir; // labels placement

		public object[] strLabels = null; //string buffer

		public LineStyle lineStyle = new LineStyle(); //line style for axis line
		public int lineThickness;
		public Color lineColor = Color.Black;


		public object[] labelArray = null; //String passed by DataToMap that will be displayed

		public LabelStyle seriesLabelStyle = new LabelStyle();
		public string itemLabelFormat = ""; // labels for the item
		public string seriesLabelFormat = ""; // labels for the series

		/// <summary>
		/// Bit set of AxisStyle flags, built by addStyle, removeStyle and setStyle and tested in
		/// FillSceneGraph and FillSceneGraphSB.
		/// </summary>
		public int drawingStyle;

		//major grid line attributes
		public LineStyle majorGridLineStyle = new LineStyle();
		public LineStyle minorGridLineStyle = new LineStyle();
		public Color majorGridLineColor = Color.Black;
		public Color minorGridLineColor = Color.Black;
		
		public int majorGridLineThickness = 1;
		public int minorGridLineThickness = 1;

		public double tickPercentage;
		public double tickInterval;
		//end major grid line attributes

		public DateTime startDate;
		public DateTime endDate;
		public TimeSpan DateInterval;

		public int DateSkipN;
		public int DateDataColumn;
		

		#endregion

		/// <summary>
		/// Indexes the mapping table in GetAppearance, so it selects which appearance this axis
		/// reads.
		/// </summary>
		protected AxisNumber axisNumber = AxisNumber.X_Axis;

		public Axis3D(Infragistics.UltraChart.Resources.IChartComponent component, ChartCore core, AxisNumber axisNumber) : base(component, core)
		{
			this.axisNumber = axisNumber;
		}

		public int span_1 = 0;
		public int span_2 = 0;
		public int axisSpan = 0;

		public Point axisLineStart = new Point( -1, -1 ), axisLineEnd = new Point( -1, -1 );

		#endregion Common Axis Variables

		#region Appearance retrieval
		protected int widthOrHeight = 0; //Extent

		/// <summary>
		/// Refreshes the stored extent from the appearance when there is one, so a value given to
		/// SetExtent is returned only while GetAppearance yields null.
		/// </summary>
		public int GetExtent()
		{
			AxisAppearance ap = (AxisAppearance)this.GetAppearance();
			if (ap != null)
			{
			this.widthOrHeight = ap.Extent;
			}
			return this.widthOrHeight;
		}

		public void SetExtent( int worh)
		{
			this.widthOrHeight = worh;
		}

		/// <summary>
		/// Copies the appearance into fields and drawingStyle bits; with no appearance nothing
		/// changes.
		/// </summary>
		protected virtual void RetrieveAppearanceProperties()
		{
		    AxisAppearance a = (AxisAppearance)this.GetAppearance();

			if (a != null)
			{	
			this.widthOrHeight = a.Extent;

			if ( a.Visible )
				addStyle( AxisStyle.AxisLineVisible );
			else
				removeStyle( AxisStyle.AxisLineVisible );

			this.lineThickness =a.LineThickness;
			this.lineColor = a.LineColor;
			this.lineStyle.EndStyle = a.LineEndCapStyle;
			this.lineStyle.DrawStyle = a.LineDrawStyle;
			
			//major gridline values
			this.setStyle( AxisStyle.MajorGridLineVisible, a.MajorGridLines.Visible );
			this.majorGridLineColor = Color.FromArgb( a.MajorGridLines.AlphaLevel, a.MajorGridLines.Color );
			this.majorGridLineStyle.DrawStyle = a.MajorGridLines.DrawStyle;
			this.majorGridLineThickness = a.MajorGridLines.Thickness;

			//minor gridline values
			this.setStyle( AxisStyle.MinorGridLineVisible, a.MinorGridLines.Visible );
			this.minorGridLineColor = Color.FromArgb( a.MinorGridLines.AlphaLevel, a.MinorGridLines.Color );
			this.minorGridLineStyle.DrawStyle = a.MinorGridLines.DrawStyle;
			this.minorGridLineThickness = a.MinorGridLines.Thickness;

			//labels
			this.labelStyle.Font = a.Labels.Font;
			this.labelStyle.FontColor = a.Labels.FontColor;
			this.itemLabelFormat = a.Labels.ItemFormatString;
			this.seriesLabelFormat = a.Labels.SeriesFormatString;
			this.seriesLabelStyle.Font = a.Labels.Font;
			this.seriesLabelStyle.FontColor = a.Labels.FontColor;
			this.setStyle( AxisStyle.MajorLabelVisible, a.Labels.Visible );
			this.setStyle( AxisStyle.MinorLabelVisible, a.Labels.Visible );

			//tickmarks
			this.tickInterval = a.TickmarkInterval;
            this.tickPercentage = a.TickmarkPercentage;
			// Only DataInterval and Percentage change the tick flags; any other style leaves the
			// existing tick bits untouched.
			switch (a.TickmarkStyle)
			{
				case AxisTickStyle.DataInterval:
					this.addStyle(AxisStyle.TickStyleDataInterval);
					this.removeStyle(AxisStyle.TickStyleDataValue);
					this.removeStyle(AxisStyle.TickStylePercentage);
					break;
				case AxisTickStyle.Percentage:
					this.addStyle(AxisStyle.TickStylePercentage);
					this.removeStyle(AxisStyle.TickStyleDataInterval);
					this.removeStyle(AxisStyle.TickStyleDataValue);
					break;
			}
			
			// A custom range sets dataMin and dataMax directly. Otherwise the window is corrected
			// first and its bounds are unboxed, which needs WindowMaximum and WindowMinimum to
			// hold boxed doubles or the cast throws InvalidCastException.
			if (a.RangeType == AxisRangeType.Custom)
			{
				mRangeType = AxisRangeType.Custom;
				mRangeMax = a.RangeMax;
				mRangeMin = a.RangeMin;
				this.dataMax = mRangeMax;
				this.dataMin = mRangeMin;
			}
			else{
				this.CorrectWindowMinMax();
				this.dataMax = ( double )this.WindowMaximum;
				this.dataMin = ( double )this.WindowMinimum;
            }

			// LogBase is copied only for logarithmic axes, so a linear axis keeps whatever base it
			// had before.
			if( a.NumericAxisType == NumericAxisType.Logarithmic )
			{
				this.LogBase = a.LogBase;
			}
			this.RulerType = a.NumericAxisType;

            this.MajorLabelStyle = a.Labels.LabelStyle;
			}
		}

		#endregion Appearance retrieval

		#region draw style methods

		/// <summary>
		/// Sets or clears just the given bits, leaving the rest of drawingStyle as it was.
		/// </summary>
		public void addStyle( int st)
		{
			this.drawingStyle |= st;
		}
		
		public void removeStyle( int st)
		{
			this.drawingStyle &= ~st;
		}

		/// <summary>
		/// Replaces the whole bit set, unlike the two-argument overload, which adds or removes only
		/// st.
		/// </summary>
		public void setStyle( int st )
		{
			this.drawingStyle = st;
		}
		public void setStyle( int st, bool set )
		{
			if ( set )
				this.addStyle(st);
			else
				this.removeStyle(st);
		}

		/// <summary>
		/// Stores the array itself through array covariance, so getLabels returns the same
		/// reference and storing a non-string element through it throws ArrayTypeMismatchException.
		/// </summary>
		public void setLabels( string[] list)
		{
			this.labelArray  = list;
		}

		public object[] getLabels()
		{
			return this.labelArray;
		}

		#endregion region draw style methods

		#region appearance

		/// <summary>
		/// Returns the chart appearance that belongs to this axis.
		/// </summary>
		public override ChartAppearance GetAppearance()
		{
			// The enum value is used directly as the array index, so an axis number outside 0 to 5
			// throws IndexOutOfRangeException.
			int m = (int)this.axisNumber;
		
			return this.component.GetChartAppearance( mapping[m] );
		}
	  #endregion appearance
	}
}
