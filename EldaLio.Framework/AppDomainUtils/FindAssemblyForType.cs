using System;
using System.Reflection;
using System.IO;

namespace AppDomainUtils
{
     /// <summary>
     /// this class is used to find an assembly for a type, it is used when an assembly is not registered in the
     /// BIN or in the GAC
     /// </summary>
     public class FindAssemblyForType : MarshalByRefObject {
          /// <summary>
          /// This is a static method that takes a full type name and an assembly path and returns
          /// the name of the assembly if it contains the type
          /// </summary>
          /// <param name="pFullTypeName"></param>
          /// <param name="pAssemblyPath"></param>
          /// <returns></returns>
          public static string GetAssemblyNameForType(string pFullTypeName, string pAssemblyPath) {
               if (string.IsNullOrEmpty(pFullTypeName)) throw new ArgumentNullException("pFullTypeName");
               if (string.IsNullOrEmpty(pAssemblyPath)) throw new ArgumentNullException("pAssemblyPath");

               AppDomain tempDomain = AppDomain.CreateDomain("tempDomain");


               try {
                    Type type = typeof(FindAssemblyForType);
                    FindAssemblyForType findAssemblyForType = (FindAssemblyForType)tempDomain.CreateInstanceFromAndUnwrap(type.Assembly.Location, type.FullName);
                    return findAssemblyForType.GetAssemblyNameForTypeInternal(pFullTypeName, pAssemblyPath);
               } finally {
                    AppDomain.Unload(tempDomain);
               }
          }


          public string GetAssemblyNameForTypeInternal(string fullTypeName, string assemblyPath) {
               if (fullTypeName == null) throw new ArgumentNullException("fullTypeName");
               if (assemblyPath == null) throw new ArgumentNullException("assemblyPath");
               if (!File.Exists(assemblyPath)) throw new ArgumentOutOfRangeException("assemblyPath", "file does not exists: " + assemblyPath);


               Assembly loadedAssembly = IntelligentAssemblyLoading.Current.LoadAssemblyFrom(assemblyPath);

               Type loadedType = loadedAssembly.GetType(fullTypeName, false);
               if (loadedType != null) {
                    return loadedAssembly.GetName().Name;
               } else {
                    return null;
               }
          }
     }
}
