namespace Infragistics.UltraChart.Core
{
    /// <summary>
    /// Contains methods and properties in relation to zoom and pan
    /// </summary>
    public interface IScrollScaleWindow
    {
		double Scroll
		{
			get;
			set;
		}

		double Scale
		{
			get;
			set;
		}

		object Minimum
		{
			get;
			set;
		}

		object Maximum
		{
			get;
			set;
		}

		/// <summary>
		/// TotalRange and WindowRange are read-only and follow the bounds set through the other
		/// properties.
		/// </summary>
		object TotalRange
		{
			get;
		}

		object WindowMinimum
		{
			get;
			set;
		}

		object WindowMaximum
		{
			get;
			set;
		}

		object WindowRange
		{
			get;
		}
	}
}
