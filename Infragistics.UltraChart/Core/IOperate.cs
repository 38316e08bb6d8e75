using System.Collections;

namespace Infragistics.UltraChart.Core
{
    /// <summary>
    /// interface that exposes basic arithmetical operators as well as a
    /// comparison operator for an associated type
    /// </summary>
	public interface IOperate: IComparer
	{
		/// <summary>
		/// Operands and results are untyped objects, so callers must pass values of the type the
		/// implementation handles.
		/// </summary>
		object Add (object addendum, object addendee);
		object Subtract (object subtractum, object subtractee);
		object Divide (object dividend,  object divsor );
		object Multiply (object multiplicand, object multiplier);
        /// <summary>
        /// NumericOf and InverseNumericOf convert between an item and the double used for mapping.
        /// </summary>
        double NumericOf(object d_i);
        object InverseNumericOf(double d_i);

		object Max (object left, object right);
		object Min (object left, object right);
		object NullValue(object input);

	}
}
