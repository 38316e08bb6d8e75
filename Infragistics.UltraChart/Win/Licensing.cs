using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinChart
{
	/// <summary>
	/// A component that holds the licence it was granted.
	/// </summary>
	public interface IUltraLicensedComponent
	{
		UltraLicense License { get; }
	}

	/// <summary>
	/// The licence granted for a saved licence key.
	/// </summary>
	public class UltraLicense : License
	{
		private string _LicenseKey;

		public UltraLicense(string pLicenseKey)
		{
			_LicenseKey = pLicenseKey;
		}

		public override string LicenseKey
		{
			get { return _LicenseKey; }
		}

		public override void Dispose()
		{
		}
	}

	/// <summary>
	/// Names the product whose licence key a licensed class needs.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class UltraWinChartLicenseAttribute : Attribute
	{
		private string _ProductName;

		public UltraWinChartLicenseAttribute(string pProductName)
		{
			_ProductName = pProductName;
		}

		public string ProductName
		{
			get { return _ProductName; }
		}
	}

	/// <summary>
	/// Grants a licence only for a key that the licence context has saved for the class
	/// (the key a licensed build embeds); without one it grants nothing. It makes no key.
	/// </summary>
	public class UltraLicenseProvider : LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			string key = context == null ? null : context.GetSavedLicenseKey(type, null);
			if (key != null && key.Length > 0)
				return new UltraLicense(key);

			if (allowExceptions)
				throw new LicenseException(type, instance, SR.GetString("SR_License", GetProductName(type)));
			return null;
		}

		private static string GetProductName(Type type)
		{
			object[] attributes = type.GetCustomAttributes(typeof(UltraWinChartLicenseAttribute), true);
			return attributes.Length > 0 ? ((UltraWinChartLicenseAttribute)attributes[0]).ProductName : type.Name;
		}
	}
}
