/*
 * Looks up localized strings in the assembly's embedded resources, both directly and for designer
 * category and description attributes. Every lookup goes through one lazily created SR instance
 * that owns the ResourceManager, and the attributes pass their constructor string as the resource
 * key.
 */
using System; 
using System.Resources;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;

namespace Infragistics.UltraChart.Data
{
	#region SR class

	internal sealed class SR
	{
		private static SR	loader = null;
		private ResourceManager		resources = null;

		private SR()
		{
			String resourceFileName = 
				"Infragistics.UltraChart.Data." + "Strings";

			resources = new ResourceManager(
				resourceFileName, 
				this.GetType().Assembly);
		}
		
		private static SR GetLoader()
		{
			
			// The unlocked check skips the lock once the loader exists; the second check inside
			// the lock stops two threads that both saw null from each creating an instance.
			if (loader == null)
			{
				Type srType = typeof(SR);
				System.Threading.Monitor.Enter(srType);
				try
				{
					if (loader == null)
					{
						loader = new SR();
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(srType);
				}
			}
			return loader;
		}

		public static String GetString(String name)
		{
			return SR.GetString(null, name);
		}

		public static String GetString(String name, 	params object[] args)
		{
			return SR.GetString(null, name, args);
		}

		public static String GetString(CultureInfo culture, 	String name)
		{
			return SR.GetString(culture, name, null);
		}

		public static String GetString(CultureInfo culture, 	String name, params object[] args)
		{
			SR sys = SR.GetLoader();
			if (sys == null)
				return null;
			String res = sys.resources.GetString(name, culture);

			// Formatting is skipped when no arguments are passed, so a resource containing braces
			// is returned unchanged.
			if (args != null && args.Length > 0)
				return String.Format(res, args);
			else
				return res;
		}

	}

	#endregion

	#region CategoryAttribute Localize Class

	[AttributeUsage(AttributeTargets.All)]
	internal sealed class LocalizedCategoryAttribute : CategoryAttribute
	{
		public LocalizedCategoryAttribute(String category) : base(category) {}
			
		protected override String GetLocalizedString(String value)
		{
			return SR.GetString(value);
		}
	}
	#endregion
	
	#region Localized Description Atrribute Class

	[AttributeUsage(AttributeTargets.All)]
	internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		bool loaded = false;

		public LocalizedDescriptionAttribute(String description) : base(description){}
		
		public override String Description
		{
			get 
			{
				// The lookup runs only once; later reads return the already replaced
				// DescriptionValue.
				if ( !loaded )
				{
					loaded = true;
					DescriptionValue=SR.GetString(base.Description);
				}
				return base.Description;
			}
		}
	}
	#endregion
}
