using System;
using Infragistics.Win.UltraWinExplorerBar;

namespace Infragistics.Win.UltraWinExplorerBar.Serialization
{
	/// <summary>
	/// A custom implementation of the <see cref="Infragistics.Win.Serialization.Binder"/> type used when deserializing streams.
	/// </summary>
	public class Binder : Infragistics.Win.Serialization.Binder
	{
		/// <summary>
		/// Converts the specified name into a <see cref="Type"/> instance.
		/// </summary>
		/// <param name="assemblyName">Name of the assembly the type is to be found. This parameter will be formatted<br />
		/// as the original assembly name with round and culture but will not be encoded.<br />
		/// If the original name cannot be resolved the name of the assembly containing <see cref="UltraExplorerBar"/> <br />
		/// will be used.</param>
		/// <param name="typeName">Name of the type to be found. This parameter has been fully encoded<br />
		/// with the full namespace used by the framework (i.e.: System.Drawing.Point).</param>
		/// <returns>Returns The <see cref="Type"/> for the specified name.</returns>
		public override Type BindToType( string assemblyName, string typeName )
		{
			// Do not handle any assemblies that do not contain the namespace Infragistics.
			// Return base.BindToType so that the original types are resolved (i.e.: System.Drawin.Point
			if ( assemblyName == null || false == assemblyName.StartsWith(@"Infragistics.Win.UltraWinExplorerBar") )
				return base.BindToType( assemblyName, typeName );

			Type returnValue = null;
			string originalAssemblyName = assemblyName;

			try
			{
				assemblyName = (typeof(UltraExplorerBar)).Assembly.FullName;
			}
			catch( System.Security.SecurityException )
			{
				// If we cannot resolve the assembly name seed the assembly with a known assembly
				assemblyName = AssemblyRef.BinderAssemblyName;
			}

			// Get the type from the assembly
			returnValue = Type.GetType( string.Format( @"{0}, {1}", typeName, assemblyName ) );

			// If not found let the base class resolve the type
			if ( returnValue == null )
				return base.BindToType( originalAssemblyName, typeName ); //Fallback to the base class

			return returnValue;
		}
	}

}
