namespace Infragistics.UltraChart.Core
{
	/// <summary>
	/// Holds the base name used to look up this assembly's localized strings.
	/// </summary>
	internal class AssemblyRef
	{
		// To localize the resources, localize the strings in Strings.resx and build.
		public const string BaseResourceName = "Infragistics.UltraChart.Core.Strings";

		public AssemblyRef() {}
	}
}
