/*
 * Lists assemblies in the global assembly cache by scanning its folder for DLL files and reading
 * each one reflection-only. The constructor collects every DLL path under the cache folder once.
 * Browse and FindByName then filter that fixed list, skipping folders whose path contains GAC_64
 * or NativeImage, and turn each remaining file into an AssemblyInfo marked as in the GAC.
 * FindByName keeps exact display-name matches and picks the highest version through
 * AssemblyInfoCollection and its descending comparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;

namespace AppDomainUtils
{
   public class GACBrowser : MarshalByRefObject
   {
      AppDomain tempDomain;
      GACBrowser browser;
      FileInfo[] dllFiles;

   /// <summary>
   /// Unloads the temporary domain when the instance is collected; unload errors are swallowed so
   /// they do not escape the finalizer.
   /// </summary>
   ~GACBrowser()
   {
      if (tempDomain != null)
      {
         try
         {
            AppDomain.Unload(tempDomain);
         }
         catch (Exception)
         {
         }
         finally
         {
            tempDomain = null;
            browser = null;
         }
      }
   }
      
   public GACBrowser()
   {
      DirectoryInfo gacDirectory = GetGACDirectory();
      // The file list is fixed at construction, so assemblies added to the cache later are not
      // seen by this instance.
      dllFiles = gacDirectory.GetFiles("*.dll", SearchOption.AllDirectories);
   }

   /// <summary>
   ///  return a collection of all assemblies in the gac
   ///  this collection contains AssemblyInfo Types thats contain the display name, fullname and the path of the assembly.
   ///  This Method uses reflection only
   /// </summary>
   /// <returns></returns>
   public AssemblyInfoCollection Browse()
   {
      InitDomain();
      AssemblyInfoCollection gacAssemblies = new AssemblyInfoCollection();
      foreach (FileInfo dllFile in dllFiles)
      {
         // The "GAC_64" test is case-sensitive while the "NativeImage" test ignores case.
         if (dllFile.Directory.FullName.IndexOf("GAC_64") <= -1 && dllFile.Directory.FullName.IndexOf("NativeImage", StringComparison.InvariantCultureIgnoreCase) <= -1)
         {
            AssemblyInfo agacInfo = ReadAssemblyInfoInternal(dllFile);
            // Duplicates are detected with AssemblyInfo's own equality through List.Contains, a
            // linear scan for each file.
            if (agacInfo != null && !gacAssemblies.Contains(agacInfo))
            {
               gacAssemblies.Add(agacInfo);
            }
         }
      }

      return gacAssemblies;
   }

   private void InitDomain()
   {
      if (tempDomain == null)
      {
         tempDomain = AppDomain.CreateDomain("tempDomain");
         browser =
             (GACBrowser)tempDomain.CreateInstanceFromAndUnwrap(this.GetType().Assembly.CodeBase, this.GetType().FullName);
      }
   }

   /// <summary>
   /// this method returns the directory of the global assembly cache
   /// </summary>
   /// <returns></returns>
   private static DirectoryInfo GetGACDirectory()
   {
      string gacDirectory = Environment.GetEnvironmentVariable("windir");
      // Without windir, the folder is derived from the core library's location by going up two
      // directories and appending "gac".
      if (gacDirectory == null) return new DirectoryInfo(Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(typeof(object).Assembly.Location)), "gac"));

      DirectoryInfo windowsDirectoryInfo = new DirectoryInfo(gacDirectory);
      DirectoryInfo[] assemblyDirectory = windowsDirectoryInfo.GetDirectories("assembly", SearchOption.TopDirectoryOnly);

      // Zero or several matching folders are both treated as a missing cache.
      if (assemblyDirectory.Length != 1)
         throw new Exception("Could not locate the global assembly cache");

      return assemblyDirectory[0];
   }

   private AssemblyInfo ReadAssemblyInfoInternal(FileInfo pFileInfo)
   {
      if (pFileInfo == null) throw new ArgumentNullException("pFileInfo");

      if (!pFileInfo.Exists) return null;

      try
      {
         Assembly assembly = Assembly.ReflectionOnlyLoadFrom(pFileInfo.FullName);
         AssemblyName assemblyName = assembly.GetName();

         return new AssemblyInfo(assembly.FullName, assemblyName.Name, pFileInfo.FullName, assemblyName.Version, true);
      }
      catch (BadImageFormatException)
      {
         // Native DLLs in the cache are not managed assemblies and are skipped by returning null;
         // other load errors propagate to the caller.
         return null; ;
      }
   }

   public AssemblyInfo FindByName(string pAssemblyDisplayName)
   {
      if (string.IsNullOrEmpty(pAssemblyDisplayName)) throw new ArgumentNullException("pAssemblyDisplayName");

      AssemblyInfoCollection results = new AssemblyInfoCollection();

      foreach (FileInfo dllFile in dllFiles)
      {
         // The substring test on the full path is a cheap case-sensitive pre-filter. For example,
         // "System.Web" also admits System.Web.Extensions, which the exact, case-insensitive
         // display-name check below then rejects.
         if (dllFile.FullName.IndexOf(pAssemblyDisplayName) > -1 &&
             dllFile.Directory.FullName.IndexOf("GAC_64") <= -1 &&
             dllFile.Directory.FullName.IndexOf("NativeImage", StringComparison.InvariantCultureIgnoreCase) <= -1)
         {
            AssemblyInfo aAssembly = ReadAssemblyInfoInternal(dllFile);
            if (aAssembly != null)
            {
               if (aAssembly.DisplayName.Equals(pAssemblyDisplayName, StringComparison.InvariantCultureIgnoreCase))
               {
                  results.Add(aAssembly);
               }
            }
         }
      }

      return results.AssemblyWithMaxVersion;
   }
}


public class AssemblyInfoCollection : List<AssemblyInfo>
{
   public AssemblyInfoCollection()
   {
   }

   public AssemblyInfoCollection(IEnumerable<AssemblyInfo> pCollection): base(pCollection)
   {
   }

   public AssemblyInfo AssemblyWithMaxVersion
   {
      get
      {
         if (Count == 0)
            return null;

         AssemblyInfoCollection copy = new AssemblyInfoCollection(this);
         copy.Sort(new AssemblyInfoVersionComparer());

         return copy[0];
      }

   }

   public AssemblyInfo FindByDisplayName(string pAssemblyDisplayName)
   {
      foreach (AssemblyInfo aAssemblyInfo in this)
      {
         // Ordinal, case-sensitive comparison; the first match in list order wins.
         if (aAssemblyInfo.DisplayName.Equals(pAssemblyDisplayName))
            return aAssemblyInfo;

      }
      return null;
   }
}

public class AssemblyInfoVersionComparer : IComparer<AssemblyInfo>
{

   #region IComparer<AssemblyInfo> Members

   public int Compare(AssemblyInfo x, AssemblyInfo y)
   {
      // The operands are swapped so that Sort orders by descending version.
      return y.Version.CompareTo(x.Version);
   }


   #endregion
}
}
