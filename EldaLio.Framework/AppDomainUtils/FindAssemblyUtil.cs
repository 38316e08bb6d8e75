/*
 * Finds where an assembly lives from its fully qualified name by loading it reflection-only inside
 * a temporary domain that is unloaded afterwards. It also trims full names down to their leading
 * simple name. GetAssemblyPath loads the helper's own assembly into the new domain, creates a
 * proxy there and calls GetAssemblyPathInternal through it.
 */
using System;
using System.Linq;
using System.Reflection;

namespace AppDomainUtils
{
     public class FindAssemblyUtil : MarshalByRefObject
     {

          /// <summary>
          /// This is a static method that takes a FullyQualifiedName and finds its path on disk
          /// </summary>
          /// <param name="pFullyQualifiedAssemblyName"></param>
          /// <returns></returns>
          public static string GetAssemblyPath(string pFullyQualifiedAssemblyName) {
               if (string.IsNullOrEmpty(pFullyQualifiedAssemblyName)) throw new ArgumentNullException("pFullyQualifiedAssemblyName");


               AppDomain tempDomain = AppDomain.CreateDomain("tempDomain");
               Assembly ownerAssembly = typeof(FindAssemblyUtil).Assembly;
               try {
                    tempDomain.Load(ownerAssembly.GetName());
                    FindAssemblyUtil findAssemblyUtil = tempDomain.CreateInstanceAndUnwrap(ownerAssembly.FullName, typeof(FindAssemblyUtil).FullName) as FindAssemblyUtil;

                    return findAssemblyUtil.GetAssemblyPathInternal(pFullyQualifiedAssemblyName);
               } finally {
                    // Unloading discards the reflection-only load, so the lookup leaves nothing of
                    // the target assembly loaded in the calling domain.
                    AppDomain.Unload(tempDomain);
               }
          }

          public string GetAssemblyPathInternal(string pFullyQualifiedAssemblyName) {
               if (string.IsNullOrEmpty(pFullyQualifiedAssemblyName)) throw new ArgumentNullException("pFullyQualifiedAssemblyName");

               try {
                    Assembly assembly = Assembly.ReflectionOnlyLoad(pFullyQualifiedAssemblyName);
                    if (assembly == null) {
                         return null;
                    }

                    // CodeBase is a URI string in file: form rather than a plain path; any
                    // failure, such as the name not resolving, yields null instead.
                    return assembly.CodeBase;
               } catch (Exception) {
                    return null;
               }
          }


          public static string GetDisplayName(string pFullName) {
               if (string.IsNullOrEmpty(pFullName)) throw new ArgumentNullException("pDisplayName");
               if (!pFullName.Contains(",")) return pFullName;

               string[] stringWithinCommas = pFullName.Split(',');
               if (stringWithinCommas.Count() < 2)
                    throw new Exception("Error in fullname format");

               return stringWithinCommas[0];
          }
     }
}
