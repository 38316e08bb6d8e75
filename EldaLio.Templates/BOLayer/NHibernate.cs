using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using EldaLio.Framework;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Templates.CSharp;

namespace EldaLio.Templates.BOLayer
{
    using Utils = EldaLio.Framework.Utils;
    #region NHibernate
    /// <summary>
    /// Generators for NHibernate mapping files
    /// </summary>
    public class NHibernate
    {
        #region Public Properties
        /// <summary>
        /// The NH configuration file name
        /// </summary>
      public static string ConfigurationFileName
      {
         get
         {
            return Utils.Quote("hibernate.config");

         }
      }
        #endregion

        #region Public Methods
        /// <summary>
        /// Generates the Document Type Definition
        /// </summary>
        /// <returns></returns>
      public static string GenerateDocType()
      {
         return " <!DOCTYPE hibernate-mapping PUBLIC \"-//Hibernate/Hibernate Mapping DTD 2.0//EN\" \"http://hibernate.sourceforge.net/hibernate-mapping-2.0.dtd\"> ";
      }

      /// <summary>
      /// Retreives the datatype, fullname if the column if not
      /// nullable, as nullabletype if the column is nullable
      /// </summary>
      /// <param name="pColumn"></param>
      /// <returns></returns>
      public static string GetDataType(Column pColumn)
      {
         if (!pColumn.IsNullable.Value)
         {
            return pColumn.DotNetType.FullName;
         }
         else
         {
            return TypeUtils.GetTypeName(pColumn.DotNetNullableType);
         }
      }

      /// <summary>
      /// Returns a list of parameters that corresponds to the KeyColumns
      /// </summary>
      /// <param name="pKey"></param>
      /// <returns></returns>
      public static List<EldaLio.Framework.Templates.Parameter> GetKeyAsParameter(Key pKey)
      {
         if (pKey == null)
         {
            throw new System.ArgumentNullException("pKey");
         }

         List<EldaLio.Framework.Templates.Parameter> parameters = new List<EldaLio.Framework.Templates.Parameter>();

         foreach (Column column in pKey.GetColumns())
         {
            EldaLio.Framework.Templates.Parameter p = new EldaLio.Framework.Templates.Parameter(column);
            p.NetType = GetDataType(column);
            p.Name = GetParameterName(column);
            p.Help = column.GetHelp(true, true);
            parameters.Add(p);
         }
         return parameters;
      }

      /// <summary>
      /// Gets a parameter name for the name of the entity.
      /// </summary>
      /// <param name="pEntity">The entity to act upon </param>
      /// <returns></returns>
      public static string GetParameterName(Entity pEntity)
      {
         if (pEntity == null)
         {
            throw new System.ArgumentNullException("pEntity");
         }

         return GetParameterName(pEntity.Name);
      }


      /// <summary>
      /// Gets the name of the parameter
      /// </summary>
      /// <param name="pName">The name to transform to a parameter name</param>
      /// <param name="pList">Set to true if the name should be transformed for a list</param>
      /// <returns>The parameter name</returns>
      public static string GetParameterName(string pName, bool pList)
      {
         if (string.IsNullOrEmpty(pName))
         {
            throw new System.ArgumentNullException("pName");
         }
         if (pList)
         {
            return Utils.GetParameterName("List" + pName);
         }
         else
         {
            return Utils.GetParameterName(pName);
         }
      }

      /// <summary>
      /// Gets the name of the parameter
      /// </summary>
      /// <param name="pName">The name to transform to a parameter name</param>
      /// <returns>The parameter name</returns>
      public static string GetParameterName(string pName)
      {
         return NHibernate.GetParameterName(pName, false);
      }

      /// <summary>
      /// Returns the columns as parameters or fields in a comma seprated list
      /// </summary>
      /// <param name="pKey"></param>
      /// <param name="pGetType"></param>
      /// <returns></returns>
      public static string GetKeyAsCSL(Key pKey, GetAsType pGetType)
      {
         if (pKey == null)
         {
            throw new System.ArgumentNullException("pKey");
         }
         string result = string.Empty;
         int i = 0;
         foreach (KeyColumn column in pKey.Columns.GetSorted())
         {
            if (i > 0)
            {
               result += " , ";
            }
            if (pGetType == GetAsType.AsFields)
            {
               result += Utils.GetFieldName(column.Column.Name);
            }
            if (pGetType == GetAsType.AsParameters)
            {
               result += Utils.GetParameterName(column.Column.Name);
            }
            i++;
         }
         return result;
      }

      /// <summary>
      /// Ensures a valid id, transforms all non alhanumeric characters in an _
      /// </summary>
      /// <param name="pValue">The string to transform</param>
      /// <returns>A string that can be used as an ID for NH</returns>
      public static string ValidID(string pValue)
      {
         if (System.CodeDom.Compiler.CodeGenerator.IsValidLanguageIndependentIdentifier(pValue))
         {
            return pValue;
         }

         string result = pValue;

         for (int i = 0; i < result.Length; i++)
         {
            if (!char.IsLetterOrDigit(result, i))
            {
               result = result.Replace(result[i], '_');
            }
         }
         //Final check
         if (!System.CodeDom.Compiler.CodeGenerator.IsValidLanguageIndependentIdentifier(result))
         {
            throw new System.Exception("NHibernate Template. The ID = " + pValue + " is not valid.");
         }
         return result;
      }

      /// <summary>
      /// Returns the Initial value to assign to a field if any or a custom value
      /// </summary>
      /// <param name="pColumn">The column</param>
      /// <returns>The initial value</returns>
      public static string GetInitValue(Column pColumn)
      {
         if (pColumn == null)
         {
            throw new System.ArgumentNullException("pColumn");
         }
         if (!string.IsNullOrEmpty(pColumn.InitialValue.Value))
         {
            return pColumn.InitialValue.Value;
         }
         if (pColumn.DotNetType.IsValueType)
         {
            return pColumn.DotNetType.FullName + ".MinValue";
         }
         else
         {
            return "null";
         }
      }

      /// <summary>
      /// Returns a naming convetion for field that can be recognized by NHibernate
      /// </summary>
      /// <returns></returns>
      public static string GetFieldAccess()
      {
         if (!string.IsNullOrEmpty(ClassBuilderConfig.Current.FieldPostFix))
         {
            throw new Exception("Invalid Naming Convention : NHibernate can not handle this type of naming convention and it's needed for AutoNumbered fields.");
         }
         bool hasPrefix = !string.IsNullOrEmpty(ClassBuilderConfig.Current.FieldPrefix);
         if (hasPrefix && ClassBuilderConfig.Current.FieldPrefix != "_")
         {
            throw new Exception("Invalid Naming Convention: NHibernate can not handle a custom prefix. Please configure the ClassBuilder to use '_' as a prefix for Fields (or remove the prefix) . This is needed for AutoNumbered fields only.");
         }
         switch (ClassBuilderConfig.Current.FieldCapitalization)
         {
            case ClassBuilderConfig.FieldCapitalizationEnum.None:
               return "nosetter.camelcase";
            case ClassBuilderConfig.FieldCapitalizationEnum.OnlyFirstLetterToLower:
               if (!hasPrefix)
               {
                  return "nosetter.camelcase";
               }
               else
               {
                  return "nosetter.camelcase-underscore";
               }
            case ClassBuilderConfig.FieldCapitalizationEnum.OnlyFirstLetterToUpper:
               if (!hasPrefix)
               {
                  return "nosetter.lowercase";
               }
               else
               {
                  return "nosetter.lowercase-underscore";
               }
            case ClassBuilderConfig.FieldCapitalizationEnum.Capitalize:
               if (!hasPrefix)
               {
                  throw new Exception("Invalid Naming Convention: NHibernate can not handle Capitalize without a _ as prefix (pascal naming). Please configure the ClassBuilder to use '_' as a prefix for Fields. This is needed for AutoNumbered fields only.");
               }
               else
               {
                  return "nosetter.pascalcase-underscore";
               }
            default:
               throw new Exception("Unknown Naming Convetion : " + ClassBuilderConfig.Current.FieldCapitalization);

         }
      }
      #endregion

      #region GetAs
      /// <summary>
      /// Defines what type of value to generate for a given key
      /// </summary>
      public enum GetAsType
      {
         /// <summary>
         /// The key to convert is a parameter
         /// </summary>
         AsParameters = 1,
         /// <summary>
         /// The key to convert is a field
         /// </summary>
         AsFields = 0
      }
      #endregion
   }

   #endregion
}
