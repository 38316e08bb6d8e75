/*
 * Ruler for DateTime axes that uses tick counts as the numeric form and reads null as
 * DateTime.MinValue.
 */
using System;
using Infragistics.UltraChart.Shared.Styles;


namespace Infragistics.UltraChart.Core
{
	/// <summary>
	/// TimeRuler: specializes Ruler with tick and DateTime
	/// </summary>
	public class TimeRuler : RulerBase
	{
		public override object NullValue( object input )
		{
			if ( input == null )
			{
				return DateTime.MinValue;
			}
			return input;
		}
		/// <summary>
		/// Returns a TimeSpan, so WindowRange, TotalRange and Zero are TimeSpans, which NumericOf
		/// turns back into ticks.
		/// </summary>
		public override object Subtract( object subtractum , object subtractee )
		{
			return ((DateTime) this.NullValue( subtractum )).Subtract( (DateTime) this.NullValue( subtractee ) );
		}
		/// <summary>
		/// DateTime and TimeSpan give their ticks; Int64, Int32 and double are taken as ticks
		/// directly; any other type falls back to DateTime.MinValue.Ticks, which is 0.
		/// </summary>
		public override double NumericOf(object d_i)
		{
			long r = DateTime.MinValue.Ticks;
			object dateObject = this.NullValue( d_i );
			if ( dateObject is DateTime )
			{
				r = ( (DateTime) dateObject ).Ticks;
			}
			if ( dateObject is TimeSpan )
			{
				r = ( (TimeSpan ) dateObject ).Ticks;
			}
			if ( dateObject is Int64 )
			{
				r = (Int64) d_i;
			}
			if ( dateObject is Int32 )
			{
				r = (Int32) d_i;
			}
			if ( dateObject is double )
			{
				r = (Int64) (double) d_i;
			}
			return r;
		}

		public override object InverseNumericOf(double d_i)
		{
			DateTime r = DateTime.MinValue;
			// Treats the double as a tick count from DateTime.MinValue, truncating any fraction.
			return new DateTime ( ( r.Ticks ) + (Int64) d_i ) ;
		}
		public override RulerGenre Genre
		{
			get
			{
				return RulerGenre.Numeric;
			}
		}
		public override Type Type
		{
			get
			{
				return typeof( DateTime );
			}
		}


	}
}
