/*
 * Discovers which assemblies a given assembly references, loading them inside a temporary domain
 * that is unloaded in a finally block. The path overload walks references recursively and matches
 * each one by simple name against DLL files in the source assembly's own folder. It returns their
 * full paths, so references resolved only elsewhere, such as from the GAC, are not found. The
 * AssemblyInfo overload returns only direct references, loaded by normal binding. It copies each
 * result into a new AssemblyInfo before the domain is unloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;

namespace AppDomainUtils
{
     /// <summary>
     /// This class helps in finding the referenced file names from a given assembly
     /// file name. It also discovers referenced files in those referenced files.
     /// &lt;b&gt;Use it if the referenced files are in the BIN folder.&lt;/b&gt;
     /// The GAC referenced asssemblies are not discovered.
     /// </summary>
     public class ReferenceDiscovery : MarshalByRefObject {
          public static List<string> GetReferencedFiles(string pAssemblyPath) {
               if (string.IsNullOrEmpty(pAssemblyPath)) throw new ArgumentNullException("pAssemblyPath");
               if (!File.Exists(pAssemblyPath)) throw new ArgumentException("pAssemblyPath");

               AppDomain tempDomain = null;
               List<string> results = null;
               try {
                    tempDomain = AppDomain.CreateDomain("tempDomain");
                    // Because the class derives from MarshalByRefObject this is a proxy, and
                    // GetReferenced runs inside the temporary domain.
                    ReferenceDiscovery refDisc =
                        tempDomain.CreateInstanceFromAndUnwrap(typeof(ReferenceDiscovery).Assembly.Location,
                        typeof(ReferenceDiscovery).FullName) as ReferenceDiscovery;

                    results = refDisc.GetReferenced(pAssemblyPath);

               } finally {
                    AppDomain.Unload(tempDomain);
               }

               return results;
          }

          public static AssemblyInfoCollection GetReferencedFiles(AssemblyInfo pAssemblyInfo) {
               if (pAssemblyInfo == null) throw new ArgumentNullException("pAssemblyInfo");
               if (!File.Exists(pAssemblyInfo.Path)) throw new ArgumentOutOfRangeException("Assembly does not exist");

               AppDomain tempDomain = null;
               try {
                    tempDomain = AppDomain.CreateDomain("tempDomain");
                    ReferenceDiscovery refDisc = (ReferenceDiscovery)
                        tempDomain.CreateInstanceFromAndUnwrap(typeof(ReferenceDiscovery).Assembly.Location,
                        typeof(ReferenceDiscovery).FullName);

                    string assemblyPath = pAssemblyInfo.Path;
                    // A GAC entry is passed by its fully qualified name, so GetReferencedInternal,
                    // finding no file at that string, loads it with Assembly.Load.
                    if (pAssemblyInfo.InGac) {
                         assemblyPath = pAssemblyInfo.FullyQualifiedName;
                    }

                    AssemblyInfo[] results = refDisc.GetReferencedInternal(assemblyPath);

                    AssemblyInfoCollection assemblyInfoCollection = new AssemblyInfoCollection();
                    foreach (AssemblyInfo aResult in results) {
                         // Each result is rebuilt with the copy constructor while the temporary
                         // domain is still alive, since the finally block unloads it right after.
                         AssemblyInfo agacAssemlyInfo = new AssemblyInfo(aResult);
                         assemblyInfoCollection.Add(agacAssemlyInfo);
                    }

                    return assemblyInfoCollection;


               } finally {
                    AppDomain.Unload(tempDomain);
               }
          }

          public AssemblyInfo[] GetReferencedInternal(string pPath) {
               if (string.IsNullOrEmpty(pPath)) throw new ArgumentNullException("pPath");

               AssemblyInfoCollection aAssemblyInfoCollection = new AssemblyInfoCollection();
               try {
                    // An existing file is loaded by path; any other string is treated as an
                    // assembly name.
                    Assembly source = File.Exists(pPath) ? Assembly.LoadFrom(pPath) : Assembly.Load(pPath);
                    foreach (AssemblyName refAsmName in source.GetReferencedAssemblies()) {
                         // Only one level of references is listed. The try spans the whole loop,
                         // so the first reference that fails to load ends the scan: if the third
                         // of five fails, the first two are returned.
                         Assembly aAssembly = Assembly.Load(refAsmName);
                         AssemblyInfo dependent = new AssemblyInfo(aAssembly);
                         aAssemblyInfoCollection.Add(dependent);
                    }

               } catch { }

               return aAssemblyInfoCollection.ToArray();
          }

          public List<string> GetReferenced(string pAssemblyPath) {
               if (string.IsNullOrEmpty(pAssemblyPath)) throw new ArgumentNullException("pAssemblyPath");
               if (!File.Exists(pAssemblyPath)) throw new ArgumentOutOfRangeException("Assembly [" + pAssemblyPath + " does not exist");


               List<string> referencedFiles = new List<string>();

               AddReferencedFiles(pAssemblyPath, referencedFiles);

               return referencedFiles;
          }

          private void AddReferencedFiles(string pFileName, List<string> pReferencedFiles) {
               if (pReferencedFiles == null) throw new ArgumentNullException("pReferencedFiles");
               if (string.IsNullOrEmpty(pFileName)) throw new ArgumentNullException("pFileName");
               if (!File.Exists(pFileName)) throw new ArgumentOutOfRangeException("File [" + pFileName + " does not exist");

               // A full load, not reflection-only, made in whatever domain hosts this instance.
               Assembly source = Assembly.LoadFrom(pFileName);
               string fileDir = Path.GetDirectoryName(pFileName);
               DirectoryInfo sourceDirInfo = new DirectoryInfo(fileDir);

               foreach (AssemblyName refAsmName in source.GetReferencedAssemblies()) {
                    // Every DLL in the folder is reflection-only loaded once per reference, so the
                    // work grows with references times files at each level of recursion.
                    foreach (FileInfo dependentFile in sourceDirInfo.GetFiles("*.dll", SearchOption.TopDirectoryOnly)) {
                         try {
                              Assembly dependent = Assembly.ReflectionOnlyLoadFrom(dependentFile.FullName);
                              // Matching uses the simple name only, so a file holding a different
                              // version of the referenced assembly still matches.
                              if (dependent.GetName().Name.Equals(refAsmName.Name)) { // the file of that name (binding redirects)
                                   //we assume no circular references are in the implementation
                                   if (!pReferencedFiles.Contains(dependentFile.FullName)) {
                                        // Because of the Contains check, each file is added and
                                        // descended into at most once, which also keeps the
                                        // recursion from revisiting a file already listed.
                                        pReferencedFiles.Add(dependentFile.FullName);
                                        AddReferencedFiles(dependentFile.FullName, pReferencedFiles);
                                   }

                              }
                         } catch { }
                    }
               }
          }
     }
}
