using System.Collections;

namespace Infragistics.UltraChart.Core
{
	/// <summary>
	/// used by SceneGraph to determine if one primitive needs to be rendered before another
	/// </summary>
	public class PrimitiveComparer : IComparer
	{
		#region IComparer Members

		/// <summary>
		/// Every pair compares equal, so sorting with this comparer imposes no order.
		/// </summary>
		public int Compare(object x, object y)
		{
			return 0;
		}
		#endregion
	}
}
