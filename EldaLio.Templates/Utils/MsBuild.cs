/*
 * Produces the project's MSBuild project file and drives its compilation. Generate builds an
 * in-memory project through the BuildEngine API. It fills a property group, a compile item group
 * that also receives the assembly references, then resource and other-file groups, then the C#
 * targets import. It saves that to a temporary file and copies it line by line into the code block
 * of the generated csproj, adding named insertion points around tags. Output paths follow the
 * build mode in the MsBuildSymbols options, and Build and BuildSilent hand the whole project to a
 * ProjectBuilder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Xml.Schema;
using System.Xml.Serialization;

using EldaLio.Framework.Generic;
using EldaLio.Framework.Prj;
using static EldaLio.Framework.Utils;
using EldaLio.Framework.Compiler;
using EldaLio.Framework.Templates;



using Microsoft.Build;
using Microsoft.Build.BuildEngine;
using Microsoft.Build.Framework;

using File = EldaLio.Framework.Templates.File;
using Project = Microsoft.Build.BuildEngine.Project;

namespace EldaLio.Templates.Utils
{
	[TemplateAttribute("MsBuild", "Microsoft Build Template Wrapper", "Ms Build project file", SingleInstance = true, IsRequired = true, GroupName = "Project Settings", GroupIconResource = "EldaLio.Templates.Utils.Images.NameSpace.ico")]
	[Serializable()]
	public class MsBuild :BaseItemTemplate ,IBuildable
    {

		/// <summary>
		/// Handle of the generated ".csproj" file, registered in Generate and used as the target of
		/// its code block.
		/// </summary>
		private File _fMsBuild = null;
		
		private Engine _engine = null;
		
		/// <summary>
		/// In-memory project rebuilt on each Generate call; it is only a staging object, since its
		/// saved text is what ends up in the code block.
		/// </summary>
		private Project _MsBuildProject = null;
		
		/// <summary>
		/// Written verbatim into the generated file as the BuildDir property; output paths
		/// themselves come from GetOutputPath.
		/// </summary>
		private string _buildDir = @".\bin\";
		
		/// <summary>
		/// Leaves the engine unset; only the BaseItem constructor creates one, and Generate reads
		/// MsBuildEngine without a null check.
		/// </summary>
		public MsBuild()
        {

        }
		
		public MsBuild(BaseItem pItem)
			: base(pItem)
        {
            
			MsBuildEngine = new Engine();
			
		}
		#region Init - Shutdown

		protected override EldaLio.Framework.Templates.ISymbolObject CreateSymbolObject()
		{
			// Supplies the MsBuildSymbols instance that Options later casts back to.
			return new MsBuildSymbols(base.Symbols, this);
		}

		#endregion

		#region Properties

		public MsBuildSymbols Options
		{
			get
			{
				// The "as" cast yields null if the symbols object is of another type;
				// CreateSymbolObject ensures it is an MsBuildSymbols.
				return base.SymbolsObject as MsBuildSymbols;
			}
		}

		public Engine MsBuildEngine
		{
			get
			{
				return this._engine;
			}
			set
			{
				this._engine = value;
			}
		}
		#endregion

		/// <summary>
		/// The only check is that the generation directory exists; the recursion and
		/// full-validation flags do not change the result.
		/// </summary>
		public override ValidationResult Validate(bool pRecursive, bool pFullValidation)
		{
			ValidationResult r = new ValidationResult();

            
            if (Directory.Exists(Project.GenerationDirectory) == false)
            {
                r.AddError(this, "The Project Directory is not Valid. Please go to the Project Properties and set a valid / existing directory.");
            }

			return r;
		}
		
		#region Generation
		protected override void Generate()
		{
			base.Generate();
			// Nothing is emitted for an invalid item, so no csproj file is registered.
			if (!IsValid)
				return;
			this._fMsBuild = base.AddFile("MsBuild", this.Project.Name, "Ms Build XML Project File", "csproj", false);

			string tempProjectFile;

			CodeBlock lCodeBlock = this.CodeBlock.AddFile(_fMsBuild);

			// Picks the framework folder for version "v2.0" under the install root; the engine's
			// BinPath is what $(MSBuildBinPath) expands to in the import added below.
			string lClrPath = CompilerSrv.DotNETFrameworkInstallRoot + CompilerSrv.GetDotNetVersions("v2.0");
			
			if (!System.IO.Directory.Exists(lClrPath))
			{
				throw new Exception(".NET Framework Directory : " + lClrPath + " not found. Compilation Stopped");
			}
			
			this.MsBuildEngine.BinPath = lClrPath;
			
			this._MsBuildProject = this.MsBuildEngine.CreateNewProject();
			
			// The returned compile item group is reused so Reference items land in the same group
			// as the Compile items.
			BuildItemGroup lPropertyGroup = this.AddMainGroup(this._MsBuildProject);
			
			this.AddReferences(lPropertyGroup);
			
			this.AddResourceGroup(this._MsBuildProject);
			
			this.AddOthersGroup(this._MsBuildProject);
			
			// after the properties (Mono's engine puts the first group after it): the targets read OutputType
			this._MsBuildProject.AddNewImport(@"$(MSBuildBinPath)\Microsoft.CSharp.targets", null);
			
			// GenerationDirectory is concatenated directly, so it is expected to end with a
			// separator, e.g. "C:\Gen\" + "Shop" gives "C:\Gen\Shop.temp".
			tempProjectFile = this.Project.GenerationDirectory + this.Project.Name + ".temp";
			
			try
            {
				this._MsBuildProject.Save(tempProjectFile);
			} catch(DirectoryNotFoundException)
			{
				// On a missing directory the method stops here, leaving the registered csproj code
				// block with no lines.
				MsgService.ShowError("The generation directory:" + this.Project.GenerationDirectory + " does not exist, goto your project settings", "Generation Error");
				
				return;
			}
			
			StreamReader lStreamReader = new StreamReader(tempProjectFile);
			
			// Named items are added before the line for closing tags, so they sit just inside the
			// element, and after the line for the opening Project tag.
			while (!lStreamReader.EndOfStream)
			{
				string lLine = lStreamReader.ReadLine();
				
				if (lLine.IndexOf("</BuildItemGroup>") != -1)
				{
					lCodeBlock.AddItem("Before Close Itemgroup Tag", "Before Close Itemgroup Tag");
					
				}

				if (lLine.IndexOf("</PropertyGroup>") != -1)
				{
					lCodeBlock.AddItem("Before Close PropertyGroup Tag", "Before Close PropertyGroup Tag");
					
				}

				if (lLine.IndexOf("</Project>") != -1)
				{
					lCodeBlock.AddItem("Before Close Project Tag", "Before Close Project Tag");
					
				}
				
				lCodeBlock.Add(lLine);

				if (lLine.IndexOf("<Project") != -1)
				{
					lCodeBlock.AddItem("BuildAfterProjectTag", "After Project Tag");
				}
			}
			
			lStreamReader.Close();
			
			lStreamReader.Dispose();
		}

		private BuildItemGroup AddMainGroup(Project pProject)
		{
			if (pProject == null)
			{
				throw new ArgumentNullException("pProject");
			}

			BuildPropertyGroup lPropertyGroup;
			lPropertyGroup = pProject.AddNewPropertyGroup(false);
			// Properties are stored as text, so the option values are written with ToString.
			lPropertyGroup.AddNewProperty("BuildDir", this._buildDir);
			lPropertyGroup.AddNewProperty("AssemblyName", this.Project.Name);
			lPropertyGroup.AddNewProperty("Optimization", Options.Optimize.ToString());
			lPropertyGroup.AddNewProperty("Obfuscate", Options.Obfuscate.ToString());
			lPropertyGroup.AddNewProperty("RootNamespace", this.Project.ProjectTemplate.NameSpace);
			
			// Relative form, e.g. "bin\Debug\" in Debug mode.
			lPropertyGroup.AddNewProperty("OutputPath", GetOutputPath(true));
			lPropertyGroup.AddNewProperty("OutputType", "Library");
			// Debug mode gives full symbols with DEBUG;TRACE; any other mode gives pdbonly with
			// TRACE only.
			if (this.IsDebugMode)
			{
				lPropertyGroup.AddNewProperty("DebugType", "full");
				lPropertyGroup.AddNewProperty("DefineConstants", "DEBUG;TRACE");
			} else
			{
				lPropertyGroup.AddNewProperty("DebugType", "pdbonly");
				lPropertyGroup.AddNewProperty("DefineConstants", "TRACE");
			}
			
			BuildItemGroup lItemGroup = pProject.AddNewItemGroup();
			foreach (BaseItem lItem in Project.Items)
			{
				if (lItem.IsExcludedFromCompilation == false && lItem.IsValid == true)
				{
					foreach (File lFileToGenerate in lItem.ItemTemplate.FilesToGenerate)
					{
						// Only ".cs" files that ask to join the build become Compile items; others
						// are handled by AddOthersGroup.
						if (lFileToGenerate.FileExtension != "cs")
							continue;
						if (lFileToGenerate.AddFileToBuildProcess)
						{
							lItemGroup.AddNewItem("Compile", lFileToGenerate.GetRelativePath(Project.GenerationDirectory));
						}
					}
				}
			}

			
			
			return lItemGroup;
		}
		
		private BuildItemGroup AddResourceGroup(Project pProject)
		{
			if (pProject == null)
			{
				throw new ArgumentNullException("pProject");
			}

			BuildItemGroup lItemGroup = pProject.AddNewItemGroup();
			foreach (BaseItem lItem in Project.Items)
			{
				if (lItem.IsExcludedFromCompilation == false && lItem.IsValid == true)
				{
					foreach (File lFileToGenerate in lItem.ItemTemplate.FilesToGenerate)
					{
						// Only IsResource decides here; the extension and AddFileToBuildProcess
						// are not consulted, so one file can also appear as a None item.
						if (lFileToGenerate.IsResource)
						{
                                lItemGroup.AddNewItem("EmbeddedResource", lFileToGenerate.GetRelativePath(Project.GenerationDirectory));
						}
					}
				}
			}

			return lItemGroup;
		}
		
		private BuildItemGroup AddOthersGroup(Project pProject)
		{
            if (pProject == null)
			{
				throw new ArgumentNullException("pProject");
			}

		
			BuildItemGroup lItemGroup = pProject.AddNewItemGroup();
			foreach (BaseItem lItem in Project.Items)
			{
				if (lItem.IsExcludedFromCompilation == false && lItem.IsValid == true)
				{
					foreach (File lFileToGenerate in lItem.ItemTemplate.FilesToGenerate)
					{
						// The complement of AddMainGroup's filter: every non-".cs" file that asks
						// to join the build is listed as None.
						if (lFileToGenerate.FileExtension == "cs")
							continue;
						
						if (lFileToGenerate.AddFileToBuildProcess)
						{
							lItemGroup.AddNewItem("None", lFileToGenerate.GetRelativePath(Project.GenerationDirectory));
						}
					}
				}
			}
			
			return lItemGroup;
		}
		
		private void AddReferences(BuildItemGroup pGroup)
		{
			if (pGroup == null)
			{
				throw new ArgumentNullException("pGroup");
			}

			foreach (ProjectReference lRef in Project.References)
			{
				if (lRef.IsValid == false)
					continue;
				
				string lRefDisplayName;
				string lRefPath;
				// A path containing "GAC" (case-sensitive) is referenced by assembly name alone
				// with no HintPath; e.g. "C:\libs\Foo.dll" gives Include "Foo" with that full path
				// as HintPath.
				if (lRef.LocalPath.IndexOf("GAC") > -1)
				{
					lRefDisplayName = Path.GetFileNameWithoutExtension(lRef.LocalPath);
					lRefPath = string.Empty;
				} else
				{
					lRefDisplayName = Path.GetFileNameWithoutExtension(lRef.LocalPath);
					lRefPath = lRef.LocalPath;
				}

				BuildItem lItem = pGroup.AddNewItem("Reference", lRefDisplayName);
				if (string.IsNullOrEmpty(lRefPath) == false)
				{
					lItem.SetMetadata("HintPath", lRefPath);
					// SpecificVersion False lets the reference resolve to the file at HintPath
					// regardless of its version.
					lItem.SetMetadata("SpecificVersion", "False");
				}
			}
		}
		#endregion

		#region Build
		/// <summary>
		/// Returns the builder's collected build events, for callers that display messages.
		/// </summary>
		public List<BuildEventArgs> Build()
		{
			IProjectBuilder lBuilder = new ProjectBuilder(this.Project);
			
			lBuilder.Compile();
			
			return lBuilder.BuildResult;
		}

		public bool BuildSilent()
		{
			IProjectBuilder lBuilder = new ProjectBuilder(this.Project);

			// Returns only Compile's success flag, discarding the event list.
			return lBuilder.Compile();

		}

		#endregion

		#region build settings

		public string AssemblyPath
		{
			get
			{
				return NormalizePath(GetOutputPath(false));
			}
		}

		/// <summary>
		/// Debug gives "bin\Debug\", Release gives "bin\Release\", any other mode leaves "bin". The
		/// absolute form appends to the generation directory and the assembly name, e.g.
		/// "C:\Gen\bin\Debug\Shop.dll".
		/// </summary>
		private string GetOutputPath(bool pIsRelative)
		{
			string lPath = @"bin";

			if (Options.BuildMode == MsBuildSymbols.BuildModeEnum.Debug)
			{
				lPath += @"\Debug\";
			}
			if (Options.BuildMode == MsBuildSymbols.BuildModeEnum.Release)
			{
				lPath += @"\Release\";
			}
			
			if (pIsRelative == false)
			{
				lPath = this.Project.GenerationDirectory + lPath + AssemblyName;
			}

			return lPath;
		}

		public string AssemblyName
		{
			get
			{
				return this.Project.Name + ".dll";
			}
		}

		public bool IsDebugMode
		{
			get
			{
				return Options.BuildMode == MsBuildSymbols.BuildModeEnum.Debug;
			}
		}

		/// <summary>
		/// True only when the item is both included in generation and valid.
		/// </summary>
		public bool IsBuildEnabled
		{
			get
			{

				//
				// Is valid and this item is included in generation
				//
				if (this.IsIncludedInGeneration == false)
					return false;
				if (this.IsValid == false)
					return false;

				return true;
			}
		}
		#endregion
		
		#region Cleanup
		protected override void Disposing()
		{
			// Base cleanup runs first, then the references are dropped.
			base.Disposing();
			this._engine = null;

			this._fMsBuild = null;

			this._MsBuildProject = null;

		}
		#endregion
	}
}
