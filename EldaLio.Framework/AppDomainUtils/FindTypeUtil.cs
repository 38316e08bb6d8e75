using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

namespace AppDomainUtils
{
    /// <summary>
    /// This class should be used instead of the class <code>ApplciationDomain</code> to find a type 
    /// in an assembly, because <code>ApplicationDomain</code> has 2 disadvantages
    /// 
    /// 1. The <code>ApplicationDomain.Load</code> can only load Assemblies that are either in the BIN or the GAC,
    ///    Besides, the assembly name must be a fullName
    /// 
    /// 2. If you need to unload an assembly, you cannot because Assemblies are never unloaded unless
    ///     the domain is destroyed, that is why we create a temporary domain and destroy it after
    ///     the operation of finding the type is finished
    /// </summary>
    public class FindTypeUtil : MarshalByRefObject
    {
        private static Dictionary<string,Type> _findTypeCache = new Dictionary<string,Type>();
        private static Dictionary<string, bool> _containsTypeCache = new Dictionary<string, bool>();
         private static AppDomain _tempDomain = null;

          public static Type FindType(string pAssemblyPath, string pFullTypeName)
          {
               if (string.IsNullOrEmpty(pAssemblyPath)) throw new ArgumentNullException("pAssemblyPath");
               if (string.IsNullOrEmpty(pFullTypeName)) throw new ArgumentNullException("pFullTypeName");

               string cacheKey = pAssemblyPath + pFullTypeName;
               if (_findTypeCache.ContainsKey(cacheKey)) {
                    return _findTypeCache[cacheKey];
               }
               InitDomain();

               Type type = typeof(FindTypeUtil);
               AssemblyName ownerAssemblyName = type.Assembly.GetName();

               _tempDomain.Load(ownerAssemblyName);
               FindTypeUtil findTypeUtil = (FindTypeUtil)_tempDomain.CreateInstanceAndUnwrap(type.Assembly.FullName, type.FullName);
               bool contains = findTypeUtil.FindTypeInternal(pAssemblyPath, pFullTypeName);

               if (contains) {
                    Assembly assembly = IntelligentAssemblyLoading.Current.LoadAssemblyFrom(pAssemblyPath);
                    Type loadedType = assembly.GetType(pFullTypeName, true);
                    _findTypeCache.Add(cacheKey, loadedType);
                    return loadedType;
               }
               return null;
          }

        public bool FindTypeInternal(string pAssemblyPath, string pFullTypeName)
        {
            if (string.IsNullOrEmpty(pFullTypeName)) throw new ArgumentNullException("pFullTypeName");
            if (string.IsNullOrEmpty(pAssemblyPath)) throw new ArgumentNullException("pAssemblyPath");
            if (!File.Exists(pAssemblyPath)) throw new ArgumentException("The Assembly " + pAssemblyPath + " was not found.");

            Assembly assembly = IntelligentAssemblyLoading.Current.LoadAssemblyFrom(pAssemblyPath);
            if (assembly != null)
            {
                 Type type = assembly.GetType(pFullTypeName);
                 if (type == null) {
                      return false;
                 }
                 return true;
            }
            return false;
        }


        public static bool ContainsType(string pPath, string pName)
        {
            if (string.IsNullOrEmpty(pPath)) throw new ArgumentNullException("pPath");
            if (string.IsNullOrEmpty(pName)) throw new ArgumentNullException("pName");
            if (!File.Exists(pPath)) throw new ArgumentException("The Assembly " + pPath + " was not found.");

            string cacheKey = pPath + pName;
            if (_containsTypeCache.ContainsKey(cacheKey))
            {
                return _containsTypeCache[cacheKey];
            }
            InitDomain();

            Type type = typeof (FindTypeUtil);
            FindTypeUtil findTypeUtil = (FindTypeUtil) _tempDomain.CreateInstanceFromAndUnwrap(type.Assembly.Location, type.FullName);
            bool contains = findTypeUtil.FindTypeInternal(pPath, pName);

            _containsTypeCache.Add(cacheKey, contains);

            return contains;
        }

        private static void InitDomain()
        {
            if (_tempDomain == null)
            {
                _tempDomain = AppDomain.CreateDomain("tempDomain");
            }
        }

    }
}
