using System;
using System.Reflection;
using System.IO;
using System.Security.Policy;

namespace AppDomainUtils
{
	/// <summary>
	/// Class offert member functions for loading assemblys in an intelligent way.
	/// first time an assembly is loaded by the appdomain, which is using this class <b>Assembly.Load</b> must be used
	/// for all other Assemblys that were run using the same AppDomain this class must be used for 
	/// loading an assembly. this class solves the problem, that <b>Assembly.Load</b> can not load an assembly, whose
	/// name equals another one (version), even when its path differs from previous loaded assemblies
	/// 
	/// example:
	/// having 2 assemblys with version 1.0.1 and 1.0.2:
	/// 1) load 2 appdomains
	/// 2) inAppdomain 1) use Assembly.Load to load version 1.0.1
	/// 3) inAppdomain 2) use Assembly.LoadFrom("v1.0.2.exe") - this will cause an exception, because
	/// Assembly.Load thinks it has already loadd an assembly with same name
	/// 
	/// solving:
	/// 2) InAppDomain2 insteadof Assembly.Load use IntelligentAssemblyLoading.Current.LoadAssemblyFrom instead
	/// 
	/// the class derives from MarshalByRefObject and is used as a singleton
	/// </summary>
	public class IntelligentAssemblyLoading : System.MarshalByRefObject
	{
		AppDomain tempDomain;
		IntelligentAssemblyLoading assemblyLoadingProxy;

		private static IntelligentAssemblyLoading singleton;
		/// <summary>
		/// gets singleton object
		/// </summary>
		public static IntelligentAssemblyLoading Current
		{
			get
			{
				if (singleton == null)
				{
					singleton = new IntelligentAssemblyLoading();
				}
				return singleton;
			}
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		/// <summary>
		/// gets the internal temp domain for loading assemblys in
		/// </summary>
		public AppDomain TempDomain
		{
			get
			{
				return tempDomain;
			}
		}

		/// <summary>
		/// loads assembly given from pAssemblyPath, loads via proxy
		/// </summary>
		/// <exception cref="ArgumentNullException">thrown if pAssemblyPath is null or empty</exception>
		/// <exception cref="ArgumentOutOfRangeException">thrown if file is not existent</exception>
		/// <exception cref="Exception">thrown if assembly could not be reflected - VERY rarely, but possible case</exception>
		public System.Reflection.Assembly LoadAssemblyFrom(string pAssemblyPath)
		{
			if (string.IsNullOrEmpty(pAssemblyPath))
			{
				throw new ArgumentNullException("pAssemblyPath");
			}
			if (!System.IO.File.Exists(pAssemblyPath))
			{
				throw new ArgumentOutOfRangeException("file does not exists");
			}
			foreach(System.Reflection.Assembly tLoadedAssembly in System.AppDomain.CurrentDomain.GetAssemblies())
			{
                try
                {
				    if (tLoadedAssembly is System.Reflection.Emit.AssemblyBuilder)
				    {
					    continue;
				    }
				    if (tLoadedAssembly.Location.Equals(pAssemblyPath, StringComparison.InvariantCultureIgnoreCase))
				    {
					    return tLoadedAssembly;
				    }
                }
                catch (NotSupportedException)
                {
                }
			}
			LoadProxy();
			AssemblyInfo tInfo = System.Runtime.Remoting.RemotingServices.IsTransparentProxy(assemblyLoadingProxy)
				? GetAssemblyInfoInDomain(tempDomain, pAssemblyPath)
				: assemblyLoadingProxy.GetAssemblyInfo(pAssemblyPath);
			if (tInfo == null)
			{
				throw new Exception("could not reflect assembly with path " + pAssemblyPath);
			}
			foreach(System.Reflection.Assembly tLoadedAssembly in System.AppDomain.CurrentDomain.GetAssemblies())
			{
                try
                {
				    if (tLoadedAssembly is System.Reflection.Emit.AssemblyBuilder)
				    {
					    continue;
				    }
				    if (tLoadedAssembly.FullName.Equals(tInfo.FullyQualifiedName))
				    {
					    return tLoadedAssembly;
				    }
                }
                catch (NotSupportedException)
                {
                }
			}
			return System.Reflection.Assembly.LoadFrom(pAssemblyPath);
		}

		private void LoadProxy()
		{
			if (tempDomain == null)
			{
				if (System.AppDomain.CurrentDomain.FriendlyName == "tempDomain")
				{
					tempDomain = System.AppDomain.CurrentDomain;
				}
				else
				{
					tempDomain = System.AppDomain.CreateDomain("IntelligentAssemblyLoading");
				}

				try
				{
					assemblyLoadingProxy = (IntelligentAssemblyLoading)(tempDomain.CreateInstanceFromAndUnwrap(this.GetType().Assembly.Location, this.GetType().FullName));
				}
				catch
				{
					assemblyLoadingProxy = new IntelligentAssemblyLoading();
				}
			}
		}

		/// <summary>
		/// loads an assembly without reflecting.
		/// this method can only be used for assemblys that have not been loaded previously via Assembly.LoadFrom();
		/// Assembly.LoadFrom could hardly have been used at the time storing assembly information to database, 
		/// because the whole project will be copied to Temp Directory, so the next times, it does not find the assembly by the
		/// stored path further.
		/// if you only want to load assemblys reflected normally from assembly information use this method, it is faster and you don't
		/// have the limitation of using MarshalByRefObjects - well - if the assembly is still existent..
		/// </summary>
		/// <exception cref="ArgumentNullException">thrown if pFullyAssemblyName is null or empty</exception>
		public System.Reflection.Assembly LoadAssembly(string pFullyAssemblyName)
		{
			if (string.IsNullOrEmpty(pFullyAssemblyName))
			{
				throw new ArgumentNullException("pFullyAssemblyName");
			}
			foreach (System.Reflection.Assembly tAssembly in System.AppDomain.CurrentDomain.GetAssemblies())
			{
				if (tAssembly.FullName.Equals(pFullyAssemblyName))
				{
					return tAssembly;
				}
			}
			return System.Reflection.Assembly.Load(pFullyAssemblyName);
		}

		private static AssemblyInfo GetAssemblyInfoInDomain(AppDomain pDomain, string pAssemblyPath)
		{
			pDomain.SetData("IntelligentAssemblyLoading.Path", pAssemblyPath);
			pDomain.DoCallBack(new CrossAppDomainDelegate(GetAssemblyInfoCallback));
			return (AssemblyInfo)pDomain.GetData("IntelligentAssemblyLoading.Info");
		}

		private static void GetAssemblyInfoCallback()
		{
			AppDomain tDomain = System.AppDomain.CurrentDomain;
			tDomain.SetData("IntelligentAssemblyLoading.Info", Current.GetAssemblyInfo((string)tDomain.GetData("IntelligentAssemblyLoading.Path")));
		}

		private AssemblyInfo GetAssemblyInfo(string pAssemblyPath)
		{
			if (string.IsNullOrEmpty(pAssemblyPath))
			{
				throw new ArgumentNullException("pAssemblyPath");
			}
			if (!System.IO.File.Exists(pAssemblyPath))
			{
				throw new ArgumentOutOfRangeException("file does not exists");
			}
			System.Reflection.Assembly tAssembly = System.Reflection.Assembly.LoadFrom(pAssemblyPath);
			AssemblyInfo tInfo = new AssemblyInfo(tAssembly.FullName, tAssembly.GetName().Name, pAssemblyPath, tAssembly.GetName().Version, tAssembly.GlobalAssemblyCache);
			return tInfo;
		}
	}
}
