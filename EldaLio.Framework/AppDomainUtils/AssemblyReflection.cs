/*
 * Reads identity details of an assembly, either from a file or by partial name: full name, simple
 * name, escaped code base, version and GAC flag. For a file, the static GetAssemblyInfo builds a
 * setup rooted at the application's startup folder and creates a shared temporary domain on the
 * first call. It then creates an AssemblyReflection proxy inside that domain and calls GetInfo
 * through it, so the file is loaded there. The partial-name path asks GACInfo first and falls back
 * to loading by partial name in the current domain only when that returns null.
 */
using System;
using System.Linq;
using System.Reflection;
using System.IO;

using System.Windows.Forms;
using System.Security.Policy;


namespace AppDomainUtils
{
     /// <summary>
     /// This class is a helper class that is used to read reflection information from 
     /// assemblies
     /// </summary>
     public class AssemblyReflection : MarshalByRefObject
     {
          /// <summary>
          /// Created on the first file lookup and reused by every later one; nothing in this class
          /// unloads it, so assemblies loaded into it stay loaded.
          /// </summary>
          private static AppDomain _tempDomain;

          public static AssemblyInfo GetAssemblyInfo(string pAssemblyPath)
          {
               if (string.IsNullOrEmpty(pAssemblyPath))
                    throw new ArgumentNullException("assemblyPath");
               if (!File.Exists(pAssemblyPath))
                    throw new ArgumentException("assembly file does not exist");

               AppDomainSetup ads = new AppDomainSetup();

               // The setup is rebuilt on every call but only takes effect when the domain is first
               // created; later calls reuse the existing domain with the setup it got then.
               String relativeSearchPath = Application.StartupPath;

               ads.ApplicationBase = relativeSearchPath;
               ads.PrivateBinPathProbe = relativeSearchPath;
               ads.PrivateBinPath = relativeSearchPath;
               ads.DisallowBindingRedirects = true;

               if (_tempDomain == null)
               {
                    _tempDomain = AppDomain.CreateDomain("tempDomain", null, ads);
               }

               // The returned object is a proxy, because the class derives from
               // MarshalByRefObject, so GetInfo below runs inside the temporary domain.
               AssemblyReflection assemblyReflection = GetReferenceReflectionInstance(_tempDomain);
               AssemblyInfo assemblyInfo = assemblyReflection.GetInfo(pAssemblyPath);

               return assemblyInfo;
          }

          public AssemblyInfo GetInfo(string pAssemblyPath)
          {
               if (string.IsNullOrEmpty(pAssemblyPath)) throw new ArgumentNullException("pAssemblyPath");
              
               Assembly assembly = IntelligentAssemblyLoading.Current.LoadAssemblyFrom(pAssemblyPath);
               if (assembly == null)
               {
                    throw new ArgumentNullException("Assembly : [" + pAssemblyPath +
                                                    "] could not be loaded");
               }

               // Runs in whichever domain hosts this instance, so the values describe the assembly
               // as loaded in that domain.
               AssemblyInfo assemblyInfo = GetAssemblyInfo(assembly);
               return assemblyInfo;
          }

          public static AssemblyInfo GetAssemblyInfoForPartial(string pAssemblyPartialName)
          {
               if (string.IsNullOrEmpty(pAssemblyPartialName)) throw new ArgumentNullException("pAssemblyPartialName");
               if (!AssemblyUtils.IsPartialName(pAssemblyPartialName))
                    throw new ArgumentOutOfRangeException("pAssemblyPartialName should be a partial name and value=" +
                                                          pAssemblyPartialName);

               AssemblyInfo assemblyInfo = GACInfo.Current.FindByName(pAssemblyPartialName);
               if (assemblyInfo == null)
               {
                    // Fallback in the current domain; AssemblyUtils.LoadWithPartialName caches
                    // hits and throws its own ArgumentException when nothing is found.
                    Assembly ass = AssemblyUtils.LoadWithPartialName(pAssemblyPartialName);
                    if (ass != null)
                    {
                         assemblyInfo = new AssemblyInfo(ass);
                    }
               }

               if (assemblyInfo == null)
               {
                    throw new Exception("Assembly not Loaded. Reason Assembly not found. PartialName: " +
                                        pAssemblyPartialName);
               }
               return assemblyInfo;
          }

          private static AssemblyInfo GetAssemblyInfo(Assembly pAssembly)
          {
               if (pAssembly == null) throw new ArgumentNullException("pAssembly");
               AssemblyInfo info = new AssemblyInfo(
                   pAssembly.FullName,
                   pAssembly.GetName().Name,
                   pAssembly.EscapedCodeBase,
                   pAssembly.GetName().Version,
                   pAssembly.GlobalAssemblyCache);

               return info;
          }

          private static AssemblyReflection GetReferenceReflectionInstance(AppDomain pTempDomain)
          {
               if (pTempDomain == null)
                    throw new ArgumentNullException("pTempDomain");

               Type type = typeof(AssemblyReflection);
               return (AssemblyReflection)pTempDomain.CreateInstanceFromAndUnwrap(type.Assembly.Location, type.FullName);
          }
     }
}
