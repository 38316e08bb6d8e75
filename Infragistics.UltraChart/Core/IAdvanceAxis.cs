/*
 * Joins the operator, range, log, comparer, zoom and window-mapping contracts into one axis type
 * that adds a ruler type and a zero value.
 */
using System.Collections;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core
{
    public interface IAdvanceAxis : IOperate, IRangeType, IMapLog, IComparer, IScrollScaleWindow,IMapWindow
    {

        NumericAxisType RulerType{get;set;}

        object Zero { get; }
    }
}
