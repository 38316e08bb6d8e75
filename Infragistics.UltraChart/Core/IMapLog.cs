namespace Infragistics.UltraChart.Core
{
    /// <summary>
    /// interface exposed by classes supporting logarithmic scaling
    /// of their mapped values
    /// </summary>
    public interface IMapLog
    {
        /// <summary>
		/// When either X or Y axes are log scaled, this control which base
		/// is actually applied
		/// </summary>
		double LogBase { get; set; }
        /// <summary>
        /// Represents the minimum exponent value on either the X or Y axis
        /// </summary>
        double Exponent_min { get; set; }
        /// <summary>
        /// Represents the maximum exponent value on either the X or Y axis
        /// </summary>
        double Exponent_max { get; set; }
        /// <summary>
        /// Represents the range exponent value on either the X or Y axis
        /// </summary>
        double Exponent_Range { get; }
    }
}
