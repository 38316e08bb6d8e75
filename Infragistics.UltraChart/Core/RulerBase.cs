/*
 * Base for axis rulers that turn boxed axis values into doubles and map them onto the interval
 * MapMinimum to MapMaximum, linearly across the visible window or logarithmically across the
 * internal range. Derived rulers supply NumericOf, InverseNumericOf and NullValue, and comparison,
 * arithmetic, window and range calculations all go through them. Setters keep paired state in
 * step: Scroll and Scale rebuild the window bounds, the window and full bounds recompute Scroll
 * and Scale, and the range, full bounds and LogBase recompute the log exponents.
 */
using System;
using System.Collections;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core
{
	/// <summary>
	/// All Rulers inherit from here
	/// </summary>
	public abstract class RulerBase : IRuler, IAdvanceAxis, IOperate, IComparer, IScrollScaleWindow, IMapWindow, IMapLog, IRangeType
	{
		#region Range Type

		/// <summary>
		/// Read only when RangeType is not Automatic, through InternalMin, InternalMax and
		/// InternalRange.
		/// </summary>
		private AxisRangeType mRangeType;
		private double mRangeMin;
		private double mRangeMax;

		// IAdvanceAxis 

		public AxisRangeType RangeType
		{
			get
			{
				return this.mRangeType;
			}
			set
			{
				this.mRangeType = value;
			}
		}

		public double RangeMin
		{
			get
			{
				return this.mRangeMin;
			}
			set
			{
				this.mRangeMin = value;
				// Setting RangeType alone does not recompute the exponents; they change on the
				// next RangeMin, RangeMax, LogBase, Minimum or Maximum assignment.
				this.CorrectLogRanges();
			}
		}
		public double RangeMax
		{
			get
			{
				return this.mRangeMax;
			}
			set
			{
				this.mRangeMax = value;
				this.CorrectLogRanges();
			}
		}
		public double RangeRange
		{
			get
			{
				return this.mRangeMax - this.mRangeMin ;
			}
		}
		#endregion Range Type

		#region LogBase

		private double m_LogBase=10;			// for log ruler						
		/// <summary>
		/// Exponents of the internal bounds in LogBase; 1..1000 in base 10 gives 0 and 3, and
		/// logmap interpolates between them.
		/// </summary>
		private double m_Exponent_min=-1;
		private double m_Exponent_max=1;

		public double LogBase
		{
			get
			{
				return this.m_LogBase;
			}
			set
			{
				this.m_LogBase = value;
				this.CorrectLogRanges();
			}
		}

		public double Exponent_min
		{
			get
			{
				return this.m_Exponent_min;
			}
			set
			{
				this.m_Exponent_min = value;
			}
		}

		public double Exponent_max
		{
			get
			{
				return this.m_Exponent_max;
			}
			set
			{
				this.m_Exponent_max = value;
			}
		}

		public double Exponent_Range
		{
			get
			{
				return this.m_Exponent_max - this.m_Exponent_min;
			}
		}
		#endregion LogBase

		#region Ruler Type
			
		private NumericAxisType m_RulerType;	//for assigning a linear or logarithmic type ruler

		public NumericAxisType RulerType
		{	
			get
			{
				return this.m_RulerType;
			}
			set
			{
				this.m_RulerType = value;
			}
		}
		#endregion Ruler Type

		#region Windowing								

		private double m_Scroll = 0;				// portion of timeline not visible from left 0 - 1 inclusive
		private double m_Scale = 1;				// portion of timeline to display in chart 0 - 1 exclusive
		private double m_MapMinimum = 0;	// lowest unit to show in chart
		private double m_MapMaximum = 1;	// highest unit to show in chart

		public double Scroll
		{
			get
			{
				return this.m_Scroll;
			}
			set
			{
				this.m_Scroll = value;
				this.CorrectWindowMinMax();
			}
		}

		public double Scale
		{
			get
			{
				return this.m_Scale;
			}
			set
			{
				this.m_Scale = value;
				this.CorrectWindowMinMax();
			}
		}

		public double MapRange
		{
			get
			{
				return this.m_MapMaximum - this.m_MapMinimum;
			}
		}

		public double MapMinimum
		{
			get
			{
				return this.m_MapMinimum;
			}
			set
			{
				this.m_MapMinimum =  value;
			}
		}
		public double MapMaximum
		{
			get
			{
				return  m_MapMaximum;
			}
			set
			{
				m_MapMaximum = value;
			}
		}
		public object Minimum
		{
			get
			{
				return m_Minimum;
			}
			set
			{
				m_Minimum = value;
				// Recomputes Scroll and Scale against the unchanged window, so a new Minimum
				// shifts Scroll rather than moving the window.
				this.CorrectScrollScale();
				this.CorrectLogRanges();
			}
		}
		public object Maximum
		{
			get
			{
				return m_Maximum;
			}
			set
			{
				m_Maximum = value;
				this.CorrectScrollScale();
				this.CorrectLogRanges();
			}
		}
		public object WindowMinimum
		{
			get
			{
				return m_WindowMinimum;
			}
			set
			{
				m_WindowMinimum = value;
				this.CorrectScrollScale();
			}
		}

		public object WindowMaximum
		{
			get
			{
				return m_WindowMaximum;
			}
			set
			{
				this.m_WindowMaximum = value;
				this.CorrectScrollScale();
			}
		}
		public object WindowRange
		{
			get
			{
				return this.Subtract( this.WindowMaximum , this.WindowMinimum );
			}
		}
		public object TotalRange
		{
			get
			{
				return  this.Subtract( this.Maximum , this.Minimum );
			}
		}
		/// <summary>
		/// A value minus itself gives the ruler's zero in its difference type: 0.0 for
		/// NumericRuler, a zero TimeSpan for TimeRuler.
		/// </summary>
		public object Zero
		{
			get
			{
				return  this.Subtract( this.Minimum , this.Minimum );
			}
		}
		/// <summary>
		/// Visible only inside both the window and the internal range, bounds included, judged by
		/// Compare on the numeric forms.
		/// </summary>
		public bool ItemVisible( object d_i )
		{
			int wmaxcom = this.Compare( this.WindowMaximum , d_i ) ;
			int wmincom = this.Compare( this.WindowMinimum , d_i );
			int minicom = this.Compare( this.InternalMax , d_i );
			int maxicom = this.Compare( this.InternalMin , d_i  );
			return wmaxcom > -1 && wmincom < 1 && minicom > -1 && maxicom < 1;
		}		

		/// <summary>
		/// Logarithmic rulers map by exponent over the internal range and ignore the window; all
		/// others map linearly over the window.
		/// </summary>
		public double Map(object d_i)
		{
			double retVal = this.MapMinimum;
			if(this.RulerType == NumericAxisType.Logarithmic)
				retVal = this.logmap( d_i );
			else
				retVal = this.linear( d_i );
			return retVal;
		}

		public object MapInverse(double d_i)
		{
			object r;
			if(this.RulerType == NumericAxisType.Logarithmic)
				r = this.logmapInverse( d_i );
			else
				r = this.linearInverse( d_i );
			return r;
		}

		private object linearInverse(double m_i)
		{
			// Inverse of linear: MapMinimum returns WindowMinimum and MapMaximum returns
			// WindowMaximum.
			return InverseNumericOf( 
				this.NumericOf(this.WindowMinimum) +
				( m_i - this.MapMinimum ) * ( this.NumericOf(this.WindowRange) ) / ( this.MapRange ) 
				);
		}
		
		private object logmapInverse(double d_i)
		{
			// Exponents 0..3 over map 0..1 turn position 0.5 into exponent 1.5, value 10^1.5,
			// about 31.6.
			double d_iExponent = Exponent_min + Exponent_Range * ((d_i - MapMinimum) / MapRange);
			return InverseNumericOf(Math.Pow(this.LogBase, d_iExponent));
		}

		private double linear(object d_i)
		{
			// Window 20..70 onto map 0..1 puts 45 at 0.5; values outside the window land outside
			// the map interval.
			return MapMinimum + MapRange * ( NumericOf( d_i )  - NumericOf( this.m_WindowMinimum ) ) / NumericOf( this.WindowRange );
		}

		private double logmap(object d_i)
		{
			double d_iDouble = this.NumericOf(d_i);
			// Values below Double.Epsilon, including zero and negatives, take exponent 1 and so
			// map where LogBase itself would.
			double d_iExponent = d_iDouble < Double.Epsilon ? 1 : Math.Log(Math.Abs(d_iDouble) , this.LogBase);
			return MapMinimum + MapRange * ((d_iExponent - Exponent_min)/Exponent_Range);
		}
		
		/// <summary>
		/// Scale is the window's share of the internal range, Scroll how far the window start sits
		/// into the leftover slack. Range 0..100 with window 20..70 gives Scale 0.5 and Scroll 20 /
		/// (100 * 0.5) = 0.4; a full-width window sets Scroll 0, avoiding division by zero slack.
		/// </summary>
		protected void CorrectScrollScale()
		{
			this.m_Scale = this.NumericOf( this.WindowRange ) / NumericOf( this.InternalRange );
			this.m_Scroll = this.m_Scale == 1 ? 0 : ( NumericOf( this.m_WindowMinimum ) - NumericOf( this.m_Minimum ) ) / ( NumericOf( this.InternalRange ) * ( 1 - this.m_Scale ));
		}

		/// <summary>
		/// Inverse of CorrectScrollScale: Scroll 0.4, Scale 0.5 over 0..100 rebuild the window as
		/// 20 to 70. Fields are written directly so the window setters do not call
		/// CorrectScrollScale back.
		/// </summary>
		protected void CorrectWindowMinMax()
		{
			this.m_WindowMinimum = this.Add(
				this.m_Minimum , 
				this.InverseNumericOf(  this.m_Scroll * ( 1 - this.m_Scale ) * NumericOf( this.InternalRange ) ) 
				);
			this.m_WindowMaximum = this.Add(
				this.m_WindowMinimum , 
				this.InverseNumericOf( this.m_Scale * NumericOf( this.InternalRange ) ) 
				);
		}

		protected void CorrectLogRanges()
		{
			this.Exponent_min = Math.Log( NumericOf( this.InternalMin ) , this.LogBase );
			this.Exponent_max = Math.Log( NumericOf( this.InternalMax ) , this.LogBase );
		}
			
		private object  m_WindowMinimum;		// lowest value inside chart.
		private object  m_WindowMaximum;		// highest value inside chart
		private object  m_Minimum;				// lowest value in chart
		private object  m_Maximum;				// highest value in chart

		
		/// <summary>
		/// Automatic ranges use the data bounds; any other RangeType uses RangeMin and RangeMax,
		/// boxed as double.
		/// </summary>
		private object InternalMax
		{
			get
			{
				if ( this.RangeType == AxisRangeType.Automatic )
				{
					return this.Maximum;
				}
				else
				{
					return this.RangeMax;
				}
			}
		}

		private object InternalMin
		{
			get
			{
				if ( this.RangeType == AxisRangeType.Automatic )
				{
					return this.Minimum;
				}
				else
				{
					return this.RangeMin;
				}
			}
		}

		private object InternalRange
		{
			get
			{
				if ( this.RangeType == AxisRangeType.Automatic )
				{
					return this.TotalRange;
				}
				else
				{
					return this.RangeRange;
				}
			}
		}

		#endregion Windowing

		#region IRuler
		public virtual RulerGenre Genre
		{
			get
			{
				return RulerGenre.Category;
			}
		}
		public virtual Type Type
		{
			get
			{
				return typeof( Object);
			}
		}
		/// <summary>
		/// Values with the same numeric form compare equal whatever their type.
		/// </summary>
		public virtual int Compare( object obj1 , object obj2 )
		{
			if ( this.NumericOf( obj1 ) < this.NumericOf( obj2 ) )
			{
				return -1;
			}
			if ( this.NumericOf( obj1 ) > this.NumericOf( obj2 ) )
			{
				return +1;
			}
			return 0;
		}
		#endregion IRuler

		#region IOperate
		/// <summary>
		/// Results are converted back through InverseNumericOf, so they take the ruler's value
		/// type, such as DateTime for TimeRuler.
		/// </summary>
		public virtual object Add( object addendum , object addendee )
		{
			return this.InverseNumericOf( this.NumericOf( addendum ) + this.NumericOf( addendee ) );
		}
		public virtual object Subtract( object subtractum , object subtractee )
		{
			return this.InverseNumericOf( this.NumericOf( subtractum ) - this.NumericOf( subtractee ) );
		}

		public virtual object Divide( object dividend , object divsor )
		{
			return this.InverseNumericOf( this.NumericOf( dividend ) / this.NumericOf( divsor ) );
		}
		public virtual object Multiply( object multiplicand , object multiplier )
		{
			return this.InverseNumericOf( this.NumericOf( multiplicand ) * this.NumericOf( multiplier ) );
		}

		/// <summary>
		/// On ties both Max and Min return right.
		/// </summary>
		public object Max( object left , object right )
		{
			if ( this.NumericOf( left ) > this.NumericOf( right ) )
			{
				return left;
			}
			return right;
		}
		public object Min( object left , object right )
		{
			if ( this.NumericOf( left ) < this.NumericOf( right ) )
			{
				return left;
			}
			return right;
		}
		/// <summary>
		/// Base returns null for every input; derived rulers substitute a typed default for null.
		/// </summary>
		public virtual object NullValue( object input )
		{
			return null;
		}
		#endregion IOperate

		#region INumericOf

		/// <summary>
		/// before attributing functionality to this base, derived grew in such as way, we might never use this.
		/// </summary>
		/// <param name="d_i"></param>
		/// <returns></returns>
		public virtual double NumericOf(object d_i)
		{
			return this.MapMinimum;
		}
		/// <summary>
		/// Base fallback; paired with NumericOf returning MapMinimum, it makes each IOperate method
		/// return WindowMinimum.
		/// </summary>
		public virtual object InverseNumericOf(double d_i)
		{
			return this.WindowMinimum;
		}		
		#endregion INumericOf

	}
}
