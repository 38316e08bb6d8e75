using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using EldaLio.Framework.Prj;
using Microsoft.Build.BuildEngine;
using Microsoft.Build.Framework;

namespace EldaLio.Framework.Compiler
{
	/// <summary>
	/// Where the .NET Framework (or Mono) keeps its build tools.
	/// </summary>
	public static class CompilerSrv
	{
		/// <summary>
		/// The directory holding a directory per framework version (with separator).
		/// </summary>
		public static string DotNETFrameworkInstallRoot
		{
			get
			{
				string runtime = RuntimeEnvironment.GetRuntimeDirectory().TrimEnd(Path.DirectorySeparatorChar);
				return Path.GetDirectoryName(runtime) + Path.DirectorySeparatorChar;
			}
		}

		/// <summary>
		/// The directory name (with separator) of the installed version starting with pVersion that has the C#
		/// build targets; the running framework's one when no such version is installed.
		/// </summary>
		public static string GetDotNetVersions(string pVersion)
		{
			foreach (string directory in Directory.GetDirectories(DotNETFrameworkInstallRoot, pVersion + "*"))
			{
				if (System.IO.File.Exists(Path.Combine(directory, "Microsoft.CSharp.targets")))
				{
					return Path.GetFileName(directory) + Path.DirectorySeparatorChar;
				}
			}
			return Path.GetFileName(RuntimeEnvironment.GetRuntimeDirectory().TrimEnd(Path.DirectorySeparatorChar)) + Path.DirectorySeparatorChar;
		}
	}

	/// <summary>
	/// Builds the &lt;project&gt;.csproj in the generation directory with the MSBuild engine of the framework.
	/// </summary>
	public class ProjectBuilder : IProjectBuilder, ILogger
	{
		private readonly BaseProject _project;
		private readonly List<BuildEventArgs> _buildResult = new List<BuildEventArgs>();

		public ProjectBuilder(BaseProject pProject)
		{
			if (pProject == null)
			{
				throw new ArgumentNullException("pProject");
			}
			_project = pProject;
		}

		public List<BuildEventArgs> BuildResult { get { return _buildResult; } }

		public string TargetDir { get { return Utils.NormalizePath(_project.GenerationDirectory); } }

		public void Dispose()
		{
		}

		public bool Compile()
		{
			_buildResult.Clear();
			string projectFile = Path.Combine(Utils.NormalizePath(_project.GenerationDirectory), _project.Name + ".csproj");
			Engine engine = new Engine(CompilerSrv.DotNETFrameworkInstallRoot + CompilerSrv.GetDotNetVersions("v2.0"));
			engine.RegisterLogger(this);
			try
			{
				return engine.BuildProjectFile(projectFile);
			}
			finally
			{
				engine.UnregisterAllLoggers();
			}
		}

		#region ILogger
		public LoggerVerbosity Verbosity { get; set; }
		public string Parameters { get; set; }

		public void Initialize(IEventSource pEventSource)
		{
			pEventSource.ErrorRaised += delegate(object sender, BuildErrorEventArgs e) { _buildResult.Add(e); };
			pEventSource.WarningRaised += delegate(object sender, BuildWarningEventArgs e) { _buildResult.Add(e); };
		}

		public void Shutdown()
		{
		}
		#endregion
	}
}

namespace EldaLio.Framework.Prj
{
	/// <summary>
	/// Compiles the generated files of a project.
	/// </summary>
	public interface IProjectBuilder : IDisposable
	{
		bool Compile();
		List<BuildEventArgs> BuildResult { get; }

		/// <summary>
		/// The directory the result goes to.
		/// </summary>
		string TargetDir { get; }
	}
}
