using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace Infragistics.Shared
{
	/// <summary>
	/// Reads the localizable strings of the Infragistics.Win assembly (Strings.resx).
	/// </summary>
	public sealed class SR
	{
		private static ResourceManager resources = new ResourceManager( "Infragistics.Shared.Strings", typeof(SR).Assembly );

		private SR()
		{
		}

		/// <summary>
		/// Returns the resource string of the current UI culture, formatted with the arguments if any are given;
		/// the name itself when there is no such resource.
		/// </summary>
		public static string GetString( string name, params object[] args )
		{
			string value = resources.GetString( name, CultureInfo.CurrentUICulture );

			if ( value == null )
				return name;

			return args == null || args.Length == 0 ? value : string.Format( CultureInfo.CurrentCulture, value, args );
		}
	}

	/// <summary>
	/// A description read from the resources by its name.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		private bool localized;

		public LocalizedDescriptionAttribute( string name ) : base( name )
		{
		}

		public override string Description
		{
			get
			{
				if ( !this.localized )
				{
					this.localized = true;
					this.DescriptionValue = SR.GetString( base.Description );
				}

				return base.Description;
			}
		}
	}

	/// <summary>
	/// A category read from the resources by its name.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class LocalizedCategoryAttribute : CategoryAttribute
	{
		public LocalizedCategoryAttribute( string name ) : base( name )
		{
		}

		protected override string GetLocalizedString( string value )
		{
			return SR.GetString( value );
		}
	}
}
