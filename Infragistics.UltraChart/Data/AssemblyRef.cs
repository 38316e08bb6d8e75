/*
 * Holds the constant base name of the string resource set for this namespace.
 */
namespace Infragistics.UltraChart.Data 
{
	internal class AssemblyRef
	{
		public const string BaseResourceName = "Infragistics.UltraChart.Data.Strings";     
	}
}
