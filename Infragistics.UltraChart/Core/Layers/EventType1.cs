namespace Infragistics.UltraChart.Core.Layers
{
    /// <summary>
    /// a type of event which provides some actionabe information about the object on which greater than actionable information
    /// </summary>
    public enum EventType1
    {
        /// <summary>
        /// Leading commas let entries be added or reordered without touching the previous line.
        /// </summary>
        MouseHover
        ,MouseOut
        ,ItemSelected
        ,Scroll
    }
}
