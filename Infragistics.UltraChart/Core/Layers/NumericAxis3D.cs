/*
 * Implements a numeric axis for a 3D chart. It keeps a data range (dataMin/dataMax) and a visible
 * window over that range, stored as scroll and scale fractions. It maps values between data space
 * and pixel space, either linearly or by logarithm, and adds tick labels, marker spheres and grid
 * spans to a scene graph. Setting Minimum/Maximum rebuilds the window from the stored scroll and
 * scale, while setting WindowMinimum/WindowMaximum rebuilds scroll and scale from the window.
 * FillSceneGraph picks stacked or non-stacked drawing. Both compute a tick step, walk labels from
 * the lower bound, then place grid points at tenths of the range.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Resources;

using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Core.Util;

namespace Infragistics.UltraChart.Core.Layers
{
	public class NumericAxis3D : Axis3D
	{
		/// <summary>
		/// Spacing between intervals in data units, measured inside the visible window; the
		/// WindowInterval setter clamps it to WindowRange.
		/// </summary>
		private double m_WindowInterval;

		private double m_WindowMinimum;
		private double m_WindowMaximum;

		/// <summary>
		/// Tick step in data units, recomputed on every fill before the label loops read it.
		/// </summary>
		private double data_increment = 1.0;

		/// <summary>
		/// The constructor always sets this to NumericData; it decides the increment formula, zero
		/// alignment and label format.
		/// </summary>
		private LinearAxisType	axisType;

		public override Object Minimum
		{
			get { return dataMin; }
			set
			{
				// The value is parsed from its string form, so any object whose ToString parses as
				// a double is accepted; anything else throws FormatException. The window is then
				// rebuilt from the unchanged scroll and scale.
				dataMin = double.Parse( value.ToString() );	
				CorrectWindowMinMax();
			}
		}

		public override Object Maximum
		{
			get { return dataMax; }
			set
			{
				dataMax = double.Parse( value.ToString() );	
				CorrectWindowMinMax();
			}
		}

		public override Object WindowMinimum
		{
			get { return m_WindowMinimum; }
			set
			{
				// CorrectScrollScale derives new scroll and scale fractions from this window edge
				// and the current data range.
				m_WindowMinimum = double.Parse( value.ToString() );
				CorrectScrollScale();
			}
		}

		public override Object WindowMaximum
		{
			get { return m_WindowMaximum; }
			set
			{
				m_WindowMaximum = double.Parse( value.ToString() );
				CorrectScrollScale();
			}
		}

		public override Object WindowInterval
		{
			get { return m_WindowInterval; }
			set 
			{
				m_WindowInterval = double.Parse( value.ToString() ); 
				// An interval wider than the visible window is cut down to the window width.
				if ( m_WindowInterval > (double)WindowRange )
					m_WindowInterval = (double)WindowRange;
			}
		}

		public override Object WindowRange
		{
			get { return m_WindowMaximum - m_WindowMinimum; }
		}

		public override Object TotalRange
		{
			get { return dataMax - dataMin; }
		}
			
		public override double IntervalPercentageWindow
		{
			// For example, a window of 0..50 with an interval of 5 reads as 10 percent.
			get { return ( (double)m_WindowInterval ) * 100 / (double)WindowRange; }
			set { m_WindowInterval = value * (double)WindowRange / 100.0; }
		}

		public override double IntervalPercentageTotal
		{
			get { return ( m_WindowInterval ) * 100 / (double)TotalRange; }
			set { m_WindowInterval = value * (double)TotalRange / 100.0;}
		}

		public override void IntervalCountWindow(int n) { m_WindowInterval = (double)WindowRange / (double)n; }
		public override void IntervalCountTotal(int n)	{ m_WindowInterval = (double)TotalRange  / (double)n; }
		public override void IntervalFit(double totalWidth, double itemWidth)
		{
			// The interval is chosen so that one item of itemWidth pixels out of totalWidth spans
			// the same share of the data range. For example, range 100, item 20 of 400 pixels
			// gives 5. It goes through the WindowInterval setter, so it is still clamped.
			WindowInterval = (double)TotalRange * itemWidth / totalWidth;
		}

		private void CorrectScrollScale()
		{
			// Scale is the visible fraction of the total range. Scroll places the window start
			// within the leftover slack, from 0 to 1. For data 0..100 and window 20..70, scale is
			// 0.5 and scroll is 20/50 = 0.4. When the slack is zero, scroll is forced to 0 rather
			// than dividing by zero.
			m_Scale  = (double)WindowRange / (double)TotalRange;
			m_Scroll = ((1 - m_Scale) * (double)TotalRange == 0) ? 0 : ( m_WindowMinimum - dataMin ) / ( ( 1 - m_Scale ) * (double)TotalRange );
		}

		protected override void CorrectWindowMinMax()
		{
			// This is the inverse of CorrectScrollScale. For data 0..200 with scale 0.5 and scroll
			// 0.4, the minimum is 0 + 0.4*0.5*200 = 40 and the maximum is 40 + 100 = 140.
			m_WindowMinimum = dataMin + m_Scroll * ( 1 - m_Scale ) * (double)TotalRange;
			m_WindowMaximum = m_WindowMinimum + m_Scale * (double)TotalRange;
		}

		/// <summary> mapping from DataSpace double(Data) to MapSpace double(Pixels)
		/// 1D  nonlin/nonlog  y = g( ax + b)
		/// </summary>
		public override double Map(Object d_i)
		{ 			
			double d = double.Parse( d_i.ToString() );

			double m = this.m_WindowMinimum;

			// RulerType selects the mapping; the initial value of m is always overwritten.
			if(RulerType == NumericAxisType.Logarithmic) {
				m = logmap(d);
			} else {
				m = linear(d);
			}

			return m;
		}

		/// <summary>  not including any map offsets  </summary>
		private double linear(double d_i)
		{
			// Window minimum maps to MapMinimum and window maximum to MapMinimum + MapRange. For
			// window 0..100, MapMinimum 10 and MapRange 200, the value 25 maps to 60.
			return MapMinimum + MapRange * ( d_i - m_WindowMinimum ) / (double)WindowRange;
		}

		/// <summary>  not including any map offsets  </summary>
		private double logmap(double d_i)
		{ 			
			double result = 1.0;
			// Negative values use their absolute value, and zero is treated as exponent 1.0. The
			// exponent is then placed between Exponent_min and Exponent_min + Exponent_Range. With
			// base 10, Exponent_min 0 and range 3, the value 100 lands two thirds along MapRange.
			result = d_i == 0 ? 1.0 : Math.Log( Math.Abs( d_i ), (double)LogBase );
			return MapMinimum + MapRange * ( ( result - Exponent_min ) / Exponent_Range );
		}

		/// <summary> 1D inverse mapping </summary>
		public override object MapInverse( double d_i )
		{ 
			
			Object r;

			// Returns a boxed double from whichever inverse matches the mapping used by Map.
			if(RulerType == NumericAxisType.Logarithmic)
			{
				r = logmapInverse( d_i );
			}
			else
			{
				r = linearInverse( d_i );
			}

			return r;
		}
		
		private double linearInverse(double m_i)
		{
			// Undoes linear: with the example above, pixel 60 returns 25.
			return m_WindowMinimum + ( m_i - MapMinimum ) * (double)WindowRange / MapRange;
		}

		private double logmapInverse(double d_i)
		{ 			
			double result = 1.0;
			// Recovers the exponent from the pixel position, then raises LogBase to it, so the
			// result is always positive.
			result = Exponent_min + Exponent_Range * ( ( d_i - MapMinimum ) / MapRange );
			return Math.Pow( (double)LogBase, result );
		}

		public override bool ItemVisible( Object d_i )
		{
			double d = double.Parse( d_i.ToString() );
			// Both window edges count as visible.
			return ( d >= m_WindowMinimum ) && ( d <= m_WindowMaximum );
		}

		/// <summary> Constructs and initializes an axis </summary>
		public NumericAxis3D(IChartComponent component, ChartCore core, AxisNumber axisNumber)
			: base(component, core, axisNumber)
		{
			axisType = (LinearAxisType.NumericData);
			addStyle(AxisStyle.MathStyleLinear);
			if (this.axisNumber == AxisNumber.X_Axis)
			{ 
				labelStyle = DefaultConstants.D_AxisXLabelStyle;
			}
			else
			{
				labelStyle = DefaultConstants.D_AxisYLabelStyle;
			}

			if ((axisType == LinearAxisType.ItemRowLabeling) ||
				(axisType == LinearAxisType.ItemColumnLabeling))
			{
				// Because axisType was just set to NumericData, this branch is not taken here and
				// the linear format is used.
				itemLabelFormat = DefaultConstants.D_AxisLabelFormatSet;
			}
			else
			{
				itemLabelFormat = DefaultConstants.D_AxisLabelFormatLinear;
			}
		}


		#region DrawLinear
		
		public void FillSceneGraphNonStacked(SceneGraph scene)
		{
			// Base drawing runs first, before the range is read.
			base.FillSceneGraph(scene);

			// Equal bounds, for example both still zero, are replaced by the extents of the data.
			if (dataMin == dataMax)
			{
				dataMin = data.GetDataMin();
				dataMax = data.GetDataMax();
			}

			bool	hasRangeExtents = false;
			double  d_jleft = dataMin;
			double  d_jright = dataMax;

			if (this.RangeType == AxisRangeType.Custom)
			{
				hasRangeExtents = true;
				// A custom range can only widen the drawn span beyond the data, never narrow it.
				d_jleft = Math.Min(dataMin, this.RangeMin);
				d_jright = Math.Max(dataMax, this.RangeMax);
			}

			//get the increment ready
			if ((drawingStyle & AxisStyle.MathStyleLinear) > 0)
			{ 
				// Precedence: per-row or per-column item spacing, then a percentage of the span,
				// then an explicit tickInterval, otherwise a tenth of the span. For example, 20
				// percent of a 0..50 span gives 10.
				if (axisType == LinearAxisType.ItemRowLabeling) {
					data_increment = ((double)Math.Abs(d_jright - d_jleft)) / (data.GetRowCount() - 1);
				} else if (axisType == LinearAxisType.ItemColumnLabeling) {
					data_increment = ((double)Math.Abs(d_jright - d_jleft)) / (data.GetColumnCount() - 1);
				} else if ((drawingStyle & AxisStyle.TickStylePercentage) > 0) {
					data_increment = ((double)tickPercentage * Math.Abs(d_jright - d_jleft)) / 100.0;
				} else if (tickInterval != 0.0) {
					data_increment = tickInterval;
				} else {
					data_increment = (double)Math.Abs(d_jright - d_jleft) * 0.10;
				}
			}

			//check to see if we are starting from a zero
			double d_remainder = 0.0;
			// When the span crosses zero, the start is shifted so a tick falls on zero. For left
			// -23, right 40 and step 10, the remainder is 3, so ticks run -20, -10, 0, 10 and so
			// on.
			if ((axisType == LinearAxisType.NumericData) && (d_jleft * d_jright < 0))
			{ 
				d_remainder = System.Math.Abs( d_jleft ) % data_increment;
			}

			double d_j = d_jleft + d_remainder;
	        
			// A quarter-step slack past the right edge keeps the last tick from being lost to
			// rounding; right 40 with step 10 gives an end of 42.5.
			double mi_tickLength = (double)Math.Abs( data_increment / 4.0 );


			int rowstopper = 0;
			if ( ( ( drawingStyle & AxisStyle.OrientationVertical ) > 0 ) &&
				 ( ( drawingStyle & AxisStyle.AxisLineVisible    ) > 0 ) )
			{ 
				double d_jend = d_jright + mi_tickLength;
				while (d_j < d_jend)
				{ 
					//holding the x y positions
					
					Vector3D p_i = AxisDataPointLinear3D( this.startPoint, this.endPoint, 
						d_jleft, d_jright, (float)d_j);
					
					if ((drawingStyle & AxisStyle.MajorLabelVisible) > 0) { 

						// When labelArray has an entry at the integer part of d_j, that item label
						// is published; otherwise the numeric value is. replaceKeywords then reads
						// the environment, so these writes must come first.
						if ((labelArray != null) && ((int)d_j >= 0) && (labelArray.Length > (int)d_j)) {
							this.ChartCore.Environment[DefaultConstants.ENV_ITEM_LABEL] = labelArray[(int)d_j];
						} else {
							this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = d_j;
						}
						this.ChartCore.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.Left;
						this.drawLabel(scene, p_i, 
							Infragistics.UltraChart.Core.Util.LabelFormatter.replaceKeywords(this.Core.Environment, this.itemLabelFormat));
					}
						
					d_j += data_increment;
					rowstopper++;
				}//end while{}
			}//[endif drawOrientVert]

			// d_j is not reset here. When both orientation flags are set, the vertical loop has
			// already pushed it past this bound, so this loop adds no labels.
			if ( ( ( drawingStyle & AxisStyle.OrientationHorizontal ) > 0 ) &&
				 ( ( drawingStyle & AxisStyle.AxisLineVisible    ) > 0 ) )
			{ 
				while (d_j < (d_jright + mi_tickLength))
				{ 
					//holding the x y positions
					Vector3D p_i = AxisDataPointLinear3D( this.startPoint, this.endPoint, 
						d_jleft, d_jright, (float)d_j);

					if ((drawingStyle & AxisStyle.MajorLabelVisible) > 0) { 

						if ((labelArray != null) && ((int)d_j >= 0) && (labelArray.Length > (int)d_j)) {
							this.ChartCore.Environment[DefaultConstants.ENV_ITEM_LABEL] = labelArray[(int)d_j];
						} else {
							this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = d_j;
						}
						this.ChartCore.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.Left;
						this.drawLabel(scene, p_i, 
							Infragistics.UltraChart.Core.Util.LabelFormatter.replaceKeywords(this.Core.Environment, itemLabelFormat));
					}

					d_j += data_increment;
					rowstopper++;
				}//end while{}
			}//endif drawOrientHoriz

			double incr;
			double d_start;
			// With a custom range, grid points span the widened extent; otherwise they span the
			// data range.
			if (hasRangeExtents)
			{
				incr = (d_jright - d_jleft) * 0.1;
				d_start = d_jleft;
			}
			else
			{
				incr = (this.dataMax - this.dataMin) * 0.1;
				d_start = this.dataMin;
			}
			// Running to half a step past the end keeps the final grid point despite rounding.
			for (double d_i = d_start; d_i < d_jright + incr / 2.0; d_i += incr)
			{
				Vector3D g_i = AxisDataPointLinear3D( this.startPoint, this.endPoint, 
					d_jleft, d_jright, d_i);

				Color clr = Color.FromArgb( majorGridLineColor.A, 
					majorGridLineColor.R, 
					majorGridLineColor.G, 
					majorGridLineColor.B );

				if ( ( this.drawingStyle & AxisStyle.AxisLineVisible ) > 0 )
				{
					// A sphere of radius 2 marks each grid point on the axis line.
					Sphere s = new Sphere(g_i, 2, clr, clr);
					s.Path = this.Path;
					scene.Add(s);
				}

				if ( ( this.drawingStyle & AxisStyle.MajorGridLineVisible ) > 0 )
					this.drawSpan(scene, g_i);

			}			

		} // END void FillSceneGraphNonStacked()

        public override void FillSceneGraph(SceneGraph scene)
        {
            // stackIt selects which drawing routine fills the scene.
            if (this.stackIt)
                this.FillSceneGraphStacked(scene);
            else FillSceneGraphNonStacked(scene);
        }

		public void FillSceneGraphStacked(SceneGraph scene)
		{
			base.FillSceneGraph(scene);

			// Full100 forces 0..100 when all data is non-negative; any negative value gives
			// -100..0 instead.
			if (this.stackStyle == StackStyle.Full100)
			{
				if (data.GetDataMax() >= 0 && data.GetDataMin() >= 0)
				{
					dataMin = 0;
					dataMax = 100; 
				} 
				else
				{
					dataMin = -100;
					dataMax = 0;
				}
			}

			//get the increment ready
			if ((this.drawingStyle & AxisStyle.MathStyleLinear) > 0)
			{ 
				// Uses the same increment precedence as the non-stacked routine, but over
				// dataMin/dataMax only, with no custom range.
				if (this.axisType == LinearAxisType.ItemRowLabeling) {
					this.data_increment = ((double)Math.Abs(this.dataMax - this.dataMin)) / (data.GetRowCount() - 1);
				} else if (axisType == LinearAxisType.ItemColumnLabeling) {
					data_increment = ((double)Math.Abs(dataMax - dataMin)) / (data.GetColumnCount() - 1);
				} else if ((this.drawingStyle & AxisStyle.TickStylePercentage) > 0) {
					this.data_increment = ((double)this.tickPercentage * Math.Abs(this.dataMax - this.dataMin)) / 100.0;
				} else if (this.tickInterval != 0.0) {
					this.data_increment = this.tickInterval;
				} else {
					this.data_increment = (double)Math.Abs(this.dataMax - this.dataMin) * 0.10;
				}
			}

			double d_remainder = 0.0;
			if ((this.axisType == LinearAxisType.NumericData) && (dataMin * dataMax < 0))
			{ 
				// Aligns a tick on zero when the range crosses it, as in the non-stacked routine.
				d_remainder = System.Math.Abs( dataMin ) % data_increment;
			}

			double d_j = this.dataMin + d_remainder;
	        
			double mi_tickLength = (double)Math.Abs( data_increment / 4.0 );

			int rowstopper = 0;

			if ( ( ( drawingStyle & AxisStyle.OrientationVertical ) > 0 ) &&
				 ( ( drawingStyle & AxisStyle.AxisLineVisible    ) > 0 ) )
			{ 
				double d_jend = dataMax + mi_tickLength;
				while (d_j < d_jend)
				{ 
					Vector3D p_i = AxisDataPointLinear3D( this.startPoint, this.endPoint, 
						dataMin, dataMax, (float)d_j);
					
					if ((drawingStyle & AxisStyle.MajorLabelVisible) > 0) { 

						if ((labelArray != null) && ((int)d_j >= 0) && (labelArray.Length > (int)d_j)) {
							this.ChartCore.Environment[DefaultConstants.ENV_ITEM_LABEL] = labelArray[(int)d_j];
						} else {
							this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = d_j;
						}
						this.ChartCore.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.Left;
						this.drawLabel(scene, p_i, 
							Infragistics.UltraChart.Core.Util.LabelFormatter.replaceKeywords(this.Core.Environment, itemLabelFormat));
					}

					d_j += this.data_increment;
					rowstopper++;
				}//end while{}
			} //endif drawOrientVert

			if ( ( ( drawingStyle & AxisStyle.OrientationHorizontal ) > 0 ) &&
				 ( ( drawingStyle & AxisStyle.AxisLineVisible    ) > 0 ) )
			{  
				while (d_j < dataMax + mi_tickLength)
				{ 
					//holding the x y positions
					Vector3D p_i = AxisDataPointLinear3D( this.startPoint, this.endPoint, 
						dataMin, dataMax, (float)d_j);

					if ((drawingStyle & AxisStyle.MajorLabelVisible) > 0) { 

						if ((labelArray != null) && ((int)d_j >= 0) && (labelArray.Length > (int)d_j)) {
							this.ChartCore.Environment[DefaultConstants.ENV_ITEM_LABEL] = labelArray[(int)d_j];
						} else {
							this.ChartCore.Environment[DefaultConstants.ENV_DATA_VALUE] = d_j;
						}
						this.ChartCore.Environment["LABEL_RENDER_LOCATION"] = LabelRenderLocation.Left;
						this.drawLabel(scene, p_i, 
							Infragistics.UltraChart.Core.Util.LabelFormatter.replaceKeywords(this.Core.Environment, this.itemLabelFormat));
					}

					d_j += this.data_increment;
					rowstopper++;
				}//end while{}
			}//endif drawOrientHoriz

			// Grid points fall at tenths of the data range and are marked by spheres of radius 3.
			double incr = (double)(this.dataMax - this.dataMin) * 0.1f;
			for (double d_i = this.dataMin; d_i < this.dataMax + incr / 2.0; d_i += incr)
			{
				Vector3D g_i = AxisDataPointLinear3D( this.startPoint, this.endPoint, 
					dataMin, dataMax, d_i);

				Color clr = Color.FromArgb( majorGridLineColor.A, 
					majorGridLineColor.R, 
					majorGridLineColor.G, 
					majorGridLineColor.B );

				if ( ( this.drawingStyle & AxisStyle.AxisLineVisible ) > 0 )
				{
					Sphere s = new Sphere(g_i, 3, clr, clr);
					s.Path = this.Path;
					scene.Add(s);
				}

				if ( ( this.drawingStyle & AxisStyle.MajorGridLineVisible ) > 0 )
					this.drawSpan(scene, g_i);
			}			

		} // END void FillSceneGraphStacked()

		#endregion // END DrawLinear
	}
}
