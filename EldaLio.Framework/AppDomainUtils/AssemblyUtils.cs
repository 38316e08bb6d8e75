/*
 * Static assembly helpers that load assemblies by name, path or partial name and check that an
 * assembly's whole reference graph can be loaded. They also map C# keyword type names to CLR names
 * and split assembly display names. ValidateAssembly walks references depth-first through
 * CreateAssembly, which turns any load failure into null. A shared visited list keeps that walk
 * from repeating names. Partial-name loads are kept in a static cache for the life of the process.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Security.Policy;
using System.Linq;

namespace AppDomainUtils
{
    public class AssemblyUtils
    {
        /// <summary>
        /// Keyed by the exact partial-name string with case-sensitive matching; only successful
        /// loads are stored, because a failed load throws before Add.
        /// </summary>
        private static Dictionary<string, Assembly> partialNameCache = new Dictionary<string, Assembly>();

        public static bool ValidateAssembly(Assembly pAssembly)
        {
            if (pAssembly == null) throw new ArgumentNullException("pObjAssembly");

            List<string> bindingInfo = new List<string>();
            // The list starts empty and collects every full name visited during the walk.
            return ValidateAssemblyNames(pAssembly.GetName(), ref bindingInfo);
        }


        private static bool ValidateAssemblyNames(AssemblyName pAssemblyName, ref List<string> pObjBindingInfo)
        {
            if (pAssemblyName == null) throw new ArgumentNullException("pAssemblyName");
            if (pObjBindingInfo == null) throw new ArgumentNullException("pObjBindingInfo");

            // A name already visited counts as valid, which ends the recursion on shared or
            // repeated references; its real outcome is decided by its first visit.
            if (pObjBindingInfo.Contains(pAssemblyName.FullName))
            {
                return true;
            }
            pObjBindingInfo.Add(pAssemblyName.FullName);

            // Loads into the current domain, so every assembly reached by validation stays loaded
            // there.
            Assembly assembly = CreateAssembly(pAssemblyName);
            if (assembly == null)
            {
                return false;
            }

            foreach (AssemblyName aAssemblyName in assembly.GetReferencedAssemblies())
            {
                // Depth-first: the first reference anywhere in the tree that fails to load makes
                // the whole result false and stops the walk.
                if (!ValidateAssemblyNames(aAssemblyName, ref pObjBindingInfo))
                {
                    return false;
                }
            }
            return true;
        }

        public static Assembly CreateAssembly(AssemblyName pAssemblyName)
        {
            if (pAssemblyName == null) throw new ArgumentNullException("pAssemblyName");
            // Every exception from the load, not only the two named ones, becomes a null result,
            // so callers only ever see an assembly or null.
            try
            {
                return Assembly.Load(pAssemblyName);
            }
            catch (BadImageFormatException)
            {
                //we expect to have a few of those
                //Assembly isn't what you would call .newable
                return null;
            }
            catch (System.IO.FileNotFoundException)
            {
                return null;
            }
            catch (Exception)
            {
                return null;
            }

        }

        public static Assembly LoadFrom(string pAssemblyPath)
        {
            if (string.IsNullOrEmpty(pAssemblyPath)) throw new ArgumentNullException("pAssemblyPath");

            return IntelligentAssemblyLoading.Current.LoadAssemblyFrom(pAssemblyPath);
        }



        public static Assembly LoadWithPartialName(string pPartialName)
        {
            if (string.IsNullOrEmpty(pPartialName))
            {
                throw new ArgumentNullException("assemblyName");
            }

            // Repeated calls with the same string return the cached assembly without calling
            // Assembly.LoadWithPartialName again.
            if (partialNameCache.ContainsKey(pPartialName))
            {
                return partialNameCache[pPartialName];
            }

            Assembly returnAssembly = Assembly.LoadWithPartialName(pPartialName);

            if (returnAssembly == null)
            {
                throw new ArgumentException(
                    "Assembly not found. PartialName=" + pPartialName);
            }

            partialNameCache.Add(pPartialName, returnAssembly);

            return returnAssembly;
        }


        /// <summary>
        /// Maps C# keyword aliases to CLR type names in place, e.g. "int" becomes "System.Int32"
        /// and "float" becomes "System.Single". Matching is case-sensitive, so "Int" or an already
        /// full name such as "System.Int32" is left unchanged, as are null and empty input.
        /// </summary>
        public static void ConvertPrimitiveTypes(ref string pTypeName)
        {
            if (string.IsNullOrEmpty(pTypeName)) return;
            switch (pTypeName)
            {
                case "bool":
                    pTypeName = "System.Boolean";
                    break;
                case "byte":
                    pTypeName = "System.Byte";
                    break;
                case "char":
                    pTypeName = "System.Char";
                    break;
                case "decimal":
                    pTypeName = "System.Decimal";
                    break;
                case "double":
                    pTypeName = "System.Double";
                    break;
                case "short":
                    pTypeName = "System.Int16";
                    break;
                case "int":
                    pTypeName = "System.Int32";
                    break;
                case "long":
                    pTypeName = "System.Int64";
                    break;
                case "object":
                    pTypeName = "System.Object";
                    break;
                case "sbyte":
                    pTypeName = "System.SByte";
                    break;
                case "float":
                    pTypeName = "System.Single";
                    break;
                case "string":
                    pTypeName = "System.String";
                    break;
                case "ushort":
                    pTypeName = "System.UInt16";
                    break;
                case "uint":
                    pTypeName = "System.UInt32";
                    break;
                case "ulong":
                    pTypeName = "System.UInt64";
                    break;
                case "void":
                    pTypeName = "System.Void";
                    break;
            }
        }

        public static string GetAssemblyLocation(Assembly pAssembly)
        {
            if (pAssembly == null) throw new ArgumentNullException("pAssembly");

            try
            {
                return pAssembly.Location;
            }
            catch (NotSupportedException)
            {
                // Dynamic assemblies throw NotSupportedException from Location, so a fixed marker
                // string is returned in place of a path.
                return " NO LOCATION (Dynamic Module)";
            }
        }

        public static bool IsPartialName(string pAssemblyName)
        {
            if (string.IsNullOrEmpty(pAssemblyName)) throw new ArgumentNullException("pAssemblyName");
            // A comma marks the start of version, culture or key fields, so a name without one is
            // treated as partial.
            return (!pAssemblyName.Contains(","));
        }

        public static string GetPartialName(string pAssemblyName)
        {


            if (string.IsNullOrEmpty(pAssemblyName)) throw new ArgumentNullException("pAssemblyName");
            if (IsPartialName(pAssemblyName)) throw new ArgumentOutOfRangeException("pAssemblyName is arelady a partial name --> this method should not be called");

            return pAssemblyName.Split(',')[0];
        }
    }
}
