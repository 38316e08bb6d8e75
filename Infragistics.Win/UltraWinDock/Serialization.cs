using System;

namespace Infragistics.Win.UltraWinDock.Serialization
{
	/// <summary>
	/// Binds the types of a saved dock layout: names of any UltraWinDock assembly (an older version included) are
	/// bound to the assembly that holds UltraDockManager.
	/// </summary>
	public class Binder : Infragistics.Win.Serialization.Binder
	{
		public override Type BindToType( string assemblyName, string typeName )
		{
			if ( assemblyName != null && assemblyName.StartsWith( "Infragistics.Win.UltraWinDock" ) )
			{
				Type type = typeof(UltraDockManager).Assembly.GetType( typeName );

				if ( type != null )
					return type;
			}

			return base.BindToType( assemblyName, typeName );
		}
	}
}

namespace Infragistics.Win.UltraWinExplorerBar
{
	/// <summary>
	/// The ExplorerBar control is not part of this repository; this type marks the assembly that its saved layouts
	/// are bound to (see Serialization.Binder).
	/// </summary>
	public class UltraExplorerBar : System.Windows.Forms.Control
	{
	}
}
