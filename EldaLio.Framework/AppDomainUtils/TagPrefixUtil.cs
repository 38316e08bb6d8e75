/*
 * Finds the tag prefix for a type's assembly, taking it from a TagPrefixAttribute when present and
 * otherwise from the last dotted part of the assembly's simple name. The answer is cached per
 * assembly full name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web.UI;
using System.Windows.Forms;

namespace AppDomainUtils
{
   public class TagPrefixUtil
   {
      static AppDomain tempDomain;
      static Dictionary<string, string> tagPrefixCacheByAssemblyName = new Dictionary<string, string>();

      public static string GetTagPrefix(Type pObjectType)
      {
         if (pObjectType == null) throw new ArgumentNullException("pObjectType");
         string prefix = GetTagPrefix(pObjectType.Assembly);
         return prefix;
      }

      private static string GetTagPrefix(Assembly pAssembly)
      {
         if (pAssembly == null) throw new ArgumentNullException("pAssembly");

         string fullName = pAssembly.FullName;
         if (tagPrefixCacheByAssemblyName.ContainsKey(fullName))
         {
            return tagPrefixCacheByAssemblyName[fullName];
         }

         string retVal;
         // If the assembly carries several such attributes, only the first one returned is used.
         object[] attributes = pAssembly.GetCustomAttributes(typeof(TagPrefixAttribute), true);
         if (attributes == null || attributes.Length == 0)
         {
            retVal = GetLastAssemblyNamePart(pAssembly.GetName().Name);
         }
         else
            retVal = (attributes[0] as TagPrefixAttribute).TagPrefix;

         // Keyed by full name, so two versions of one assembly are cached separately.
         tagPrefixCacheByAssemblyName.Add(fullName, retVal);

         return retVal;
      }




      private static string GetLastAssemblyNamePart(string pFullAssemblyName)
      {
         if (pFullAssemblyName == null) throw new ArgumentNullException("fullTypeName");

         int indexOf = pFullAssemblyName.LastIndexOf(".");
         if (indexOf == -1)
         {
            return pFullAssemblyName;
         }
         // "My.Web.Controls" yields "Controls"; a name ending in a dot yields an empty string.
         return pFullAssemblyName.Substring(indexOf + 1, pFullAssemblyName.Length - indexOf - 1);
      }
   }
}
