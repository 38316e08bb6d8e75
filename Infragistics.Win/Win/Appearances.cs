using System;
using Infragistics.Shared;

namespace Infragistics.Win
{
	/// <summary>
	/// The shared appearances a component keeps, that its elements refer to.
	/// </summary>
	[Serializable]
	public class AppearancesCollection : SubObjectBase
	{
		[NonSerialized]
		private object owner;

		/// <summary>The component that owns the appearances.</summary>
		public object Owner { get { return this.owner; } }

		/// <summary>
		/// Hands the collection to its (new) owning component, e.g. after it was loaded from a layout.
		/// </summary>
		public void Initialize( object owner )
		{
			this.owner = owner;
		}
	}

	/// <summary>
	/// Holds the appearance an element is drawn with.
	/// </summary>
	[Serializable]
	public class AppearanceHolder : SubObjectBase
	{
		private object rootAppearance;

		/// <summary>The appearance held, or null.</summary>
		public object RootAppearance { get { return this.rootAppearance; } }

		/// <summary>Lets go of the appearance.</summary>
		public void Reset()
		{
			this.rootAppearance = null;
		}
	}
}

namespace Infragistics.Win.Serialization
{
	/// <summary>
	/// Binds the type names read from a saved layout to types: the type in the named assembly if it can be loaded,
	/// else the type of that name in an assembly of the same simple name that is loaded already.
	/// </summary>
	public class Binder : System.Runtime.Serialization.SerializationBinder
	{
		public override Type BindToType( string assemblyName, string typeName )
		{
			Type type = Type.GetType( string.Format( "{0}, {1}", typeName, assemblyName ) );

			if ( type != null || assemblyName == null )
				return type;

			string simpleName = assemblyName.Split( ',' )[0].Trim();

			foreach ( System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies() )
			{
				if ( assembly.GetName().Name == simpleName && ( type = assembly.GetType( typeName ) ) != null )
					return type;
			}

			return null;
		}
	}
}
