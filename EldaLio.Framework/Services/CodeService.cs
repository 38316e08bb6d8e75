using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;

namespace EldaLio.Framework.Services
{
	/// <summary>
	/// Parses the generated code of a project with the C# parser of the code editor: the classes of the files that
	/// the project's templates write. A file is parsed again when it was written since (or after Reset). The parser
	/// runs on the calling thread, so WaitTillParserFinished has nothing to wait for.
	/// </summary>
	public class CodeService : ICodeService, ILogInformation
	{
		private readonly Dictionary<string, CompilationUnit> _units = new Dictionary<string, CompilationUnit>();
		private readonly Dictionary<string, DateTime> _parsedAt = new Dictionary<string, DateTime>();

		/// <summary>
		/// The class declarations of the project's generated files in the language ("CSharp").
		/// </summary>
		public ICollection GetProjectEldaLioTokens(BaseProject pProject, string pLanguage)
		{
			if (pProject == null)
			{
				throw new ArgumentNullException("pProject");
			}
			if (pLanguage != "CSharp")
			{
				throw new NotSupportedException("No parser for the language " + pLanguage);
			}
			ArrayList result = new ArrayList();
			foreach (string path in GetFiles(pProject))
			{
				DateTime written = System.IO.File.GetLastWriteTimeUtc(path);
				if (!_units.ContainsKey(path) || _parsedAt[path] != written)
				{
					_units[path] = CompilationUnit.ParseCSharp(path, System.IO.File.ReadAllText(path));
					_parsedAt[path] = written;
				}
				result.AddRange(_units[path].Types);
			}
			return result;
		}

		/// <summary>
		/// Forgets what was parsed of the project's files.
		/// </summary>
		public void Reset(BaseProject pProject)
		{
			foreach (string path in GetFiles(pProject))
			{
				_units.Remove(path);
				_parsedAt.Remove(path);
			}
		}

		/// <summary>
		/// Writes what was parsed of the project's files to the trace.
		/// </summary>
		public void dumpCodeServiceDebugInfo(BaseProject pProject)
		{
			Trace.WriteLine("Code service, project " + pProject.Name + ":");
			foreach (string path in GetFiles(pProject))
			{
				Trace.WriteLine(_units.ContainsKey(path) ? GetLog(path, _units[path], VerbosityLevel.Maximum) : path + ": not parsed");
			}
		}

		/// <summary>
		/// The parsed files: their syntax errors, and with more verbosity their number of classes and the classes.
		/// </summary>
		public string GetLogInformation(VerbosityLevel pLevel)
		{
			StringBuilder result = new StringBuilder();
			foreach (KeyValuePair<string, CompilationUnit> unit in _units)
			{
				string log = GetLog(unit.Key, unit.Value, pLevel);
				if (log.Length > 0)
				{
					result.AppendLine(log);
				}
			}
			return result.ToString();
		}

		private static string GetLog(string pPath, CompilationUnit pUnit, VerbosityLevel pLevel)
		{
			StringBuilder result = new StringBuilder();
			if (pLevel != VerbosityLevel.Minimum)
			{
				result.AppendLine(pPath + ": " + pUnit.Types.Count + " classes, " + pUnit.SyntaxErrors.Count + " errors");
			}
			foreach (string error in pUnit.SyntaxErrors)
			{
				result.AppendLine(error);
			}
			if (pLevel == VerbosityLevel.Maximum)
			{
				foreach (ClassDeclaration type in pUnit.Types)
				{
					result.AppendLine("  class " + type.FullName + " (" + type.Members.Count + " properties)");
				}
			}
			return result.ToString().TrimEnd();
		}

		/// <summary>
		/// The C# files that the project's templates write, those that are on disk.
		/// </summary>
		private static List<string> GetFiles(BaseProject pProject)
		{
			List<string> result = new List<string>();
			foreach (BaseTemplate template in pProject.GetAllTemplates(true))
			{
				foreach (Templates.File file in template.FilesToGenerate)
				{
					string path = Path.GetFullPath(file.GetFullPath(pProject.GenerationDirectory));
					if (string.Equals((file.FileExtension ?? string.Empty).TrimStart('.'), "cs", StringComparison.OrdinalIgnoreCase) && System.IO.File.Exists(path) && !result.Contains(path))
					{
						result.Add(path);
					}
				}
			}
			return result;
		}
	}
}
