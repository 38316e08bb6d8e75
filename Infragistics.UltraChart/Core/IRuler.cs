using System;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core
{
    /// <summary>
    /// Incharge of all ruler duttie
    /// including axis labels, tick marks etc.
    /// </summary>
    public interface IRuler:IAdvanceAxis
    {
        RulerGenre Genre
        {
            get;
        }
        /// <summary>
        /// This is System.Type. The property shares its name with the type.
        /// </summary>
        Type Type
        {
            get;
        }
    }
}
