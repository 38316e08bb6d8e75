using System;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core
{
    /// <summary>
    /// Applicable and/or simulates the
    /// Interface for both Axis and Rulers
    /// </summary>
    public interface IRangeType
    {
        /// <summary>
        /// Very Important Concept
        /// Range is a concept involving
        /// returned range and is used for minimum, maximum
        /// in all the normal cases
        /// But if Rulers (or Axis) is Logarithmic
        /// then all the map operations and various other computations
        /// need to be in logspace. So on those instances
        /// we need to use Exponent_min and Exponent_max
        /// </summary>
        #region RangeType
        AxisRangeType RangeType
        {
            get;
            set;
        }
        #endregion
        #region RangeMin
        /// <summary>
        /// RangeMin and RangeMax are set separately. The interface does not require RangeMin to be
        /// below RangeMax.
        /// </summary>
        double RangeMin
        {
            get;
            set;
        }
        #endregion
        #region RangeMax
        double RangeMax
        {
            get;
            set;
        }
        #endregion
        #region RangeRange
        /// <summary>
        /// Typcially Max-min
        /// </summary>
        double RangeRange
        {
            // Read-only, so it follows RangeMin and RangeMax rather than being set on its own.
            get;
        }
        #endregion
    }
}
