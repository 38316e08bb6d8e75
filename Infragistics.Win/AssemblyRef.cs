/*
 * Holds name constants; the serialization binder uses BinderAssemblyName when reading its own
 * assembly's name throws a SecurityException.
 */
using System.Drawing.Design;
using System.Resources;

internal class AssemblyRef
{
    public const string BaseResourceName = "Infragistics.Win.UltraWinExplorerBar.strings";

    internal const string BinderAssemblyName = "Infragistics.Win.UltraWinExplorerBar.v4.3"; 



}
