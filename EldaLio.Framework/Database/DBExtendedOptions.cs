using System;
using System.Collections;

namespace EldaLio.Framework.Database
{
	/// <summary>
	/// The options of a data store's connection (server, database, schema, user...), kept by name.
	/// </summary>
	public class DBExtendedOptions
	{
		private readonly ExtendedProperties _extendedProperties = new ExtendedProperties();

		public ExtendedProperties ExtendedProperties
		{
			get { return _extendedProperties; }
		}

		/// <summary>The option's value, or pDefault when it isn't set.</summary>
		public T GetExtendedValue<T>(string pKey, T pDefault)
		{
			object vValue = _extendedProperties.Table[pKey];
			if (vValue == null)
				return pDefault;
			if (vValue is T)
				return (T)vValue;
			return (T)Convert.ChangeType(vValue, typeof(T));
		}
	}

	/// <summary>The named values of the extended options.</summary>
	public class ExtendedProperties
	{
		private readonly Hashtable _table = new Hashtable();

		public Hashtable Table
		{
			get { return _table; }
		}
	}
}
