/*
 * Holds one constant: the base resource name for this namespace's strings.
 */
namespace Infragistics.UltraChart.Render
{
	internal class AssemblyRef
	{
		public const string BaseResourceName = "Infragistics.UltraChart.Render.Strings";
	}
}
