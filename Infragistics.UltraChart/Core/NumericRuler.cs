/*
 * Ruler for double axes whose numeric form is the value itself, with null read as 0.
 */
using System;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core
{
	public class NumericRuler : RulerBase
	{
		public override object NullValue( object input )
		{
			if ( input == null )
			{
				return (double) 0;
			}
			return input;
		}

		public override double NumericOf(object d_i)
		{
			// Goes through ToString and Double.Parse, so any value whose text parses under the
			// current culture is accepted.
			return Double.Parse( this.NullValue( d_i ).ToString() ) ;
		}

		public override object InverseNumericOf(double d_i)
		{
			return (object) d_i ;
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
				return typeof( double );
			}
		}


	}
}
