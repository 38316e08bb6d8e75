using System;
using Infragistics.UltraChart.Core.Primitives;

namespace Infragistics.UltraChart.Core
{
    /// <summary>
    /// Looks up the primitive drawn for a data row and column, of the requested primitive type.
    /// </summary>
    public interface IProvidePrimitives
    {
        /// <summary>
        /// Gets the prmitive.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <param name="row">The row.</param>
        /// <param name="primitiveType">Type of the primitive.</param>
        /// <returns></returns>
        Primitive GetPrimitiveFromRowColumn(int row, int column, Type primitiveType);
    }
}
