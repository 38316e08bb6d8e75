using System;
using System.IO;
using System.Text;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Services;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Templates.CSharp;

namespace EldaLio.Framework
{
	/// <summary>
	/// Naming of generated code and the template services.
	/// </summary>
	public static partial class Utils
	{
		public static IWorkBenchService WorkBenchService
		{
			get { return ServiceManager.Services.GetService<IWorkBenchService>(); }
		}

		public static ICodeService CodeService
		{
			get { return ServiceManager.Services.GetService<ICodeService>(); }
		}

		public static string Quote(this string pValue)
		{
			return "\"" + pValue + "\"";
		}

		/// <summary>
		/// A valid identifier: other characters become '_', a leading digit gets a '_' in front.
		/// </summary>
		public static string ValidNetID(string pName)
		{
			return Entity.TransformName(pName) ?? string.Empty;
		}

		public static string Capitalize(string pName)
		{
			return string.IsNullOrEmpty(pName) ? pName : char.ToUpperInvariant(pName[0]) + pName.Substring(1);
		}

		public static string GetPropertyName(string pName)
		{
			return Capitalize(ValidNetID(pName));
		}

		public static string GetClassName(string pName)
		{
			return GetPropertyName(pName);
		}

		public static string GetParameterName(string pName)
		{
			return "p" + GetPropertyName(pName);
		}

		/// <summary>
		/// The name of the field behind a property, as the ClassBuilderConfig sets it.
		/// </summary>
		public static string GetFieldName(this string pName)
		{
			ClassBuilderConfig config = ClassBuilderConfig.Current;
			string id = ValidNetID(pName);
			if (id.Length > 0)
			{
				switch (config.FieldCapitalization)
				{
					case ClassBuilderConfig.FieldCapitalizationEnum.OnlyFirstLetterToLower:
						id = char.ToLowerInvariant(id[0]) + id.Substring(1);
						break;
					case ClassBuilderConfig.FieldCapitalizationEnum.OnlyFirstLetterToUpper:
					case ClassBuilderConfig.FieldCapitalizationEnum.Capitalize:
						id = Capitalize(id);
						break;
				}
			}
			return config.FieldPrefix + id + config.FieldPostFix;
		}

		/// <summary>
		/// An expression that is true when the value is empty.
		/// </summary>
		public static string GetNullExpression(Type pType, string pExpression)
		{
			if (pType == typeof(string))
			{
				return string.Format("string.IsNullOrEmpty({0})", pExpression);
			}
			if (!pType.IsValueType || Nullable.GetUnderlyingType(pType) != null)
			{
				return pExpression + " == null";
			}
			return string.Format("{0}.Equals(default({1}))", pExpression, pType.FullName);
		}

		/// <summary>
		/// The C# expression that turns the string expression into a value of the type.
		/// </summary>
		public static string GetParseExpression(Type pType, string pExpression)
		{
			Type type = Nullable.GetUnderlyingType(pType) ?? pType;
			if (type == typeof(string))
			{
				return pExpression;
			}
			if (type == typeof(Guid))
			{
				return string.Format("new System.Guid({0})", pExpression);
			}
			if (type == typeof(byte[]))
			{
				return string.Format("System.Convert.FromBase64String({0})", pExpression);
			}
			if (type.IsEnum)
			{
				return string.Format("({0})System.Enum.Parse(typeof({0}), {1})", TypeUtils.GetTypeName(type), pExpression);
			}
			return string.Format("{0}.Parse({1})", TypeUtils.GetTypeName(type), pExpression);
		}

		/// <summary>
		/// The text that stands for "no value" of the type in a list of values: empty for a type that can be null, else
		/// what the generated business objects hold for none (the type's MinValue, as an unsaved key or a missing reference).
		/// </summary>
		public static string GetNullValue(Type pType)
		{
			if (!pType.IsValueType || Nullable.GetUnderlyingType(pType) != null)
			{
				return string.Empty;
			}
			System.Reflection.FieldInfo minValue = pType.GetField("MinValue", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
			return Convert.ToString(minValue != null ? minValue.GetValue(null) : Activator.CreateInstance(pType), System.Globalization.CultureInfo.InvariantCulture);
		}

		public static string GetNullValue(Column pColumn)
		{
			return pColumn.IsNullable.Value ? string.Empty : GetNullValue(pColumn.DotNetType);
		}

		public static string GetNullValue(IDataProperty pDataProperty)
		{
			return pDataProperty.Column != null ? GetNullValue(pDataProperty.Column) : GetNullValue(pDataProperty.PropertyType);
		}

		/// <summary>
		/// The value of the column's property (.Value of a nullable one).
		/// </summary>
		public static string GetValueExpression(Column pColumn)
		{
			string name = GetPropertyName(pColumn.Name);
			return pColumn.IsNullable.Value && pColumn.DotNetType.IsValueType ? name + ".Value" : name;
		}

		/// <summary>
		/// The cast of a value of pRelatedColumn to the type of pColumn, when they differ.
		/// </summary>
		public static string GetCast(Column pColumn, Column pRelatedColumn)
		{
			if (pColumn.DotNetType == pRelatedColumn.DotNetType && pColumn.IsNullable.Value == pRelatedColumn.IsNullable.Value)
			{
				return string.Empty;
			}
			Type type = pColumn.IsNullable.Value ? pColumn.DotNetNullableType : pColumn.DotNetType;
			return "(" + TypeUtils.GetTypeName(type) + ")";
		}

		/// <summary>
		/// The path with the separators of this system, ending with one for a directory given with one.
		/// </summary>
		public static string NormalizePath(string pPath)
		{
			return (pPath ?? string.Empty).Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
		}

		/// <summary>
		/// Creates the directory if it is missing; false when it can't be.
		/// </summary>
		public static bool CheckDirectory(string pDirectory)
		{
			try
			{
				Directory.CreateDirectory(NormalizePath(pDirectory));
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Creates the directory if it is missing (pCreate); false when it is not there afterwards.
		/// </summary>
		public static bool CheckDirectory(string pDirectory, bool pCreate)
		{
			if (pCreate)
			{
				return CheckDirectory(pDirectory);
			}
			return Directory.Exists(NormalizePath(pDirectory));
		}

		/// <summary>
		/// The directory path ending with a separator.
		/// </summary>
		public static string DirectoryCheck(string pDirectory)
		{
			string path = NormalizePath(pDirectory);
			return path.EndsWith(Path.DirectorySeparatorChar.ToString()) ? path : path + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// Copies a file unless the target is the same file (same size and time).
		/// </summary>
		public static void SmartCopy(string pSource, string pTarget)
		{
			string source = NormalizePath(pSource);
			string target = NormalizePath(pTarget);
			if (System.IO.File.Exists(target) && IsSameFile(source, target))
			{
				return;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(target)));
			System.IO.File.Copy(source, target, true);
		}

		/// <summary>
		/// True when both files have the same size and last write time.
		/// </summary>
		public static bool IsSameFile(string pFile1, string pFile2)
		{
			FileInfo file1 = new FileInfo(NormalizePath(pFile1));
			FileInfo file2 = new FileInfo(NormalizePath(pFile2));
			return file1.Exists && file2.Exists && file1.Length == file2.Length && file1.LastWriteTimeUtc == file2.LastWriteTimeUtc;
		}

		/// <summary>
		/// Copies a directory (pRecursive: with its sub-directories; pOverwrite: over the files there); a missing
		/// source copies nothing.
		/// </summary>
		public static void CopyDirectory(string pSource, string pTarget, bool pRecursive, bool pOverwrite)
		{
			string source = NormalizePath(pSource);
			string target = NormalizePath(pTarget);
			if (!Directory.Exists(source))
			{
				return;
			}
			Directory.CreateDirectory(target);
			foreach (string file in Directory.GetFiles(source))
			{
				string targetFile = Path.Combine(target, Path.GetFileName(file));
				if (pOverwrite || !System.IO.File.Exists(targetFile))
				{
					System.IO.File.Copy(file, targetFile, true);
				}
			}
			if (pRecursive)
			{
				foreach (string directory in Directory.GetDirectories(source))
				{
					CopyDirectory(directory, Path.Combine(target, Path.GetFileName(directory)), true, pOverwrite);
				}
			}
		}

		internal static string GetAccessibility(Accessibility pAccessibility)
		{
			return pAccessibility == Accessibility.ProtectedInternal ? "protected internal" : pAccessibility.ToString().ToLowerInvariant();
		}

		internal static Guid GetEntityID(object pEntity)
		{
			IEntity entity = pEntity as IEntity;
			return entity == null ? Guid.Empty : entity.ID;
		}

		internal static string GetEntityName(object pEntity)
		{
			IEntity entity = pEntity as IEntity;
			return entity == null ? Convert.ToString(pEntity) : entity.Name;
		}
	}

	/// <summary>
	/// Messages with format arguments.
	/// </summary>
	public static class MsgServiceExtensions
	{
		public static void ShowErrorFormatted(this IMsgService pService, string pFormat, string pCaption, params object[] pArgs)
		{
			pService.ShowError(string.Format(pFormat, pArgs), pCaption);
		}

		public static void ShowWarningFormatted(this IMsgService pService, string pFormat, string pCaption, params object[] pArgs)
		{
			pService.ShowWarning(pArgs.Length == 0 ? pFormat : string.Format(pFormat, pArgs), pCaption);
		}
	}

	/// <summary>
	/// Types by name, and names of types as C# writes them.
	/// </summary>
	public static class TypeUtils
	{
		public static Type GetType(string pTypeName)
		{
			string name = pTypeName.Trim();
			if (name.EndsWith("?"))
			{
				return typeof(Nullable<>).MakeGenericType(GetType(name.Substring(0, name.Length - 1)));
			}
			Type type = Type.GetType(name);
			if (type == null)
			{
				foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					type = assembly.GetType(name);
					if (type != null)
					{
						break;
					}
				}
			}
			if (type == null)
			{
				throw new Exception("Type not found: " + pTypeName);
			}
			return type;
		}

		/// <summary>
		/// True for the numeric types (and their nullable forms).
		/// </summary>
		public static bool IsNumber(Type pType)
		{
			Type type = Nullable.GetUnderlyingType(pType) ?? pType;
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Byte:
				case TypeCode.SByte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					return !type.IsEnum;
				default:
					return false;
			}
		}

		public static string GetTypeName(Type pType)
		{
			Type underlying = Nullable.GetUnderlyingType(pType);
			if (underlying != null)
			{
				return underlying.FullName + "?";
			}
			if (!pType.IsGenericType)
			{
				return pType.FullName;
			}
			StringBuilder name = new StringBuilder(pType.FullName.Substring(0, pType.FullName.IndexOf('`'))).Append('<');
			Type[] arguments = pType.GetGenericArguments();
			for (int i = 0; i < arguments.Length; i++)
			{
				name.Append(i > 0 ? ", " : string.Empty).Append(GetTypeName(arguments[i]));
			}
			return name.Append('>').ToString();
		}
	}

	/// <summary>
	/// The parser of the code service failed.
	/// </summary>
	public class ParsingException : Exception
	{
		public ParsingException(string pMessage) : base(pMessage)
		{
		}
	}
}

namespace EldaLio.Framework.Templates.CSharp
{
	/// <summary>
	/// How the ClassBuilder names fields.
	/// </summary>
	public class ClassBuilderConfig
	{
		private static ClassBuilderConfig _current;

		public enum FieldCapitalizationEnum
		{
			None,
			OnlyFirstLetterToLower,
			OnlyFirstLetterToUpper,
			Capitalize
		}

		public static ClassBuilderConfig Current
		{
			get
			{
				if (_current == null)
				{
					_current = new ClassBuilderConfig();
				}
				return _current;
			}
		}

		private string _fieldPrefix = "_";
		private string _fieldPostFix = string.Empty;
		private FieldCapitalizationEnum _fieldCapitalization = FieldCapitalizationEnum.OnlyFirstLetterToLower;

		public string FieldPrefix { get { return _fieldPrefix; } set { _fieldPrefix = value; } }
		public string FieldPostFix { get { return _fieldPostFix; } set { _fieldPostFix = value; } }
		public FieldCapitalizationEnum FieldCapitalization { get { return _fieldCapitalization; } set { _fieldCapitalization = value; } }
	}
}

// Namespaces the template files import.
namespace EldaLio.Framework.Data { internal class NamespaceMarker { } }
namespace EldaLio.Framework.SourceParser { internal class NamespaceMarker { } }
namespace EldaLio.Framework.CodingGuidelines { internal class NamespaceMarker { } }
namespace EldaLio.Framework.Defaults { internal class NamespaceMarker { } }
namespace EldaLio.Framework.ExceptionHandling { internal class NamespaceMarker { } }
namespace EldaLio.Framework.Exceptions { internal class NamespaceMarker { } }
namespace EldaLio.Framework.Persistence { internal class NamespaceMarker { } }
