using System;
using System.Collections.Generic;

namespace EldaLio.Framework.Services
{
	/// <summary>
	/// Holds the services of the program, one instance a service interface. The program's start registers them.
	/// </summary>
	public class ServiceManager
	{
		private static readonly ServiceManager _services = new ServiceManager();
		private readonly Dictionary<Type, object> _table = new Dictionary<Type, object>();

		public static ServiceManager Services
		{
			get { return _services; }
		}

		/// <summary>Registers pService as the service of type T (replacing the one registered before).</summary>
		public void AddService<T>(T pService) where T : class
		{
			lock (_table)
			{
				_table[typeof(T)] = pService;
			}
		}

		/// <summary>The service of type T, or null when none is registered.</summary>
		public T GetService<T>() where T : class
		{
			object vService;
			lock (_table)
			{
				_table.TryGetValue(typeof(T), out vService);
			}
			return vService as T;
		}
	}
}
