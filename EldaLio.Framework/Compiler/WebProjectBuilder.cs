using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using EldaLio.Framework.Templates;
using Microsoft.Build.Framework;
using Microsoft.CSharp;

namespace EldaLio.Framework.Prj
{
	/// <summary>
	/// Pre-compiles a web site: the classes of its App_Code folder, against the assemblies of its bin folder and
	/// System.Web, into bin/App_Code.dll of the pre-compiled site (TargetDir, PrecompiledWeb/&lt;site folder&gt; beside the
	/// site, as Visual Studio publishes one), beside the site's assemblies; the compiler's errors and warnings are the
	/// build result. The site itself keeps compiling its App_Code folder (the same classes in its bin would be twice).
	/// </summary>
	public class WebProjectBuilder : IProjectBuilder
	{
		private readonly UIProject _project;
		private readonly List<BuildEventArgs> _buildResult = new List<BuildEventArgs>();

		public WebProjectBuilder(UIProject pProject)
		{
			if (pProject == null)
			{
				throw new ArgumentNullException("pProject");
			}
			_project = pProject;
		}

		public List<BuildEventArgs> BuildResult { get { return _buildResult; } }

		public string TargetDir
		{
			get { return Path.Combine(Path.Combine(Path.GetDirectoryName(SiteDir), "PrecompiledWeb"), Path.GetFileName(SiteDir)); }
		}

		private string SiteDir
		{
			get { return Utils.NormalizePath(_project.GenerationDirectory).TrimEnd(Path.DirectorySeparatorChar); }
		}

		public bool Compile()
		{
			_buildResult.Clear();
			string appCode = Path.Combine(SiteDir, "App_Code");
			string bin = Path.Combine(SiteDir, "bin");
			string targetBin = Path.Combine(TargetDir, "bin");
			Directory.CreateDirectory(bin);
			Utils.CopyDirectory(bin, targetBin, false, true);
			CompilerParameters parameters = new CompilerParameters();
			parameters.OutputAssembly = Path.Combine(targetBin, "App_Code.dll");
			parameters.ReferencedAssemblies.Add("System.dll");
			parameters.ReferencedAssemblies.Add("System.Data.dll");
			parameters.ReferencedAssemblies.Add("System.Xml.dll");
			parameters.ReferencedAssemblies.Add("System.Configuration.dll");
			parameters.ReferencedAssemblies.Add("System.Web.dll");
			////the membership and role providers' bases (forwarded there from System.Web)
			parameters.ReferencedAssemblies.Add("System.Web.ApplicationServices.dll");
			foreach (string assembly in Directory.GetFiles(bin, "*.dll"))
			{
				if (!string.Equals(Path.GetFileName(assembly), "App_Code.dll", StringComparison.OrdinalIgnoreCase))
				{
					parameters.ReferencedAssemblies.Add(assembly);
				}
			}
			string[] sources = Directory.Exists(appCode) ? Directory.GetFiles(appCode, "*.cs", SearchOption.AllDirectories) : new string[0];
			if (sources.Length == 0)
			{
				return true;
			}
			using (CSharpCodeProvider provider = new CSharpCodeProvider())
			{
				CompilerResults results = provider.CompileAssemblyFromFile(parameters, sources);
				foreach (CompilerError error in results.Errors)
				{
					if (error.IsWarning)
					{
						_buildResult.Add(new BuildWarningEventArgs(null, error.ErrorNumber, error.FileName, error.Line, error.Column, error.Line, error.Column, error.ErrorText, null, "WebProjectBuilder"));
					}
					else
					{
						_buildResult.Add(new BuildErrorEventArgs(null, error.ErrorNumber, error.FileName, error.Line, error.Column, error.Line, error.Column, error.ErrorText, null, "WebProjectBuilder"));
					}
				}
				return !results.Errors.HasErrors;
			}
		}

		public void Dispose()
		{
		}
	}

	/// <summary>
	/// A project of the generator (the base of every kind of project).
	/// </summary>
	public abstract class Project : Generic.Entity
	{
	}
}
