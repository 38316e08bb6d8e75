using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;

namespace EldaLio.Framework.Services
{
	/// <summary>
	/// The work bench of the framework: builds projects, shows the options of a template in a property grid
	/// and opens or saves repositories with the file dialogs.
	/// </summary>
	public class WorkBenchService : IWorkBenchService
	{
		private readonly IProjectService _projectService;

		public WorkBenchService(IProjectService pProjectService)
		{
			_projectService = pProjectService;
		}

		private readonly IEntityManager _entityManager = new EntityManager();

		public event EventHandler<CodeBlockEventArgs> CodeBlockNavigated;

		/// <summary>Raised by ShowDesigner: the host shows the designer of the entity (the sender).</summary>
		public event EventHandler DesignerRequested;

		public IEntityManager EntityManager { get { return _entityManager; } }

		public void ShowDesigner(object pEntity)
		{
			if (pEntity == null)
			{
				throw new ArgumentNullException("pEntity");
			}
			if (DesignerRequested != null)
			{
				DesignerRequested(pEntity, EventArgs.Empty);
			}
		}

		public IProjectService ProjectService { get { return _projectService; } }

		public BuildReport Build(BaseProject pProject, bool pForce)
		{
			if (pForce)
			{
				foreach (BaseItem item in pProject.Items)
				{
					item.NeedsRegeneration = GenerationUpdateStatus.Yes;
				}
			}
			BuildReport report = ProjectGenerator.Generate(pProject, null, true);
			IBuildable buildItem = pProject.GetBuildItem();
			if (buildItem != null && buildItem.IsBuildEnabled)
			{
				report.BuildResult.AddRange(buildItem.Build());
				report.Compiled = !report.BuildResult.Exists(delegate(Microsoft.Build.Framework.BuildEventArgs e) { return e is Microsoft.Build.Framework.BuildErrorEventArgs; });
			}
			return report;
		}

		public UserControl GetDynamicTemplateUI(ISymbolObject pSymbolObject, BaseTemplate pTemplate)
		{
			UserControl control = new UserControl();
			PropertyGrid grid = new PropertyGrid();
			grid.Dock = DockStyle.Fill;
			grid.SelectedObject = pSymbolObject;
			control.Controls.Add(grid);
			control.Text = pTemplate == null ? string.Empty : pTemplate.Name;
			return control;
		}

		public void NavigateToCodeBlock(CodeBlock pCodeBlock)
		{
			if (CodeBlockNavigated != null)
			{
				CodeBlockNavigated(this, new CodeBlockEventArgs(pCodeBlock));
			}
		}

		public void SaveDbRepository(DbRepository pRepository)
		{
			string fileName = pRepository.FileLocation;
			if (string.IsNullOrEmpty(fileName))
			{
				using (SaveFileDialog dialog = new SaveFileDialog())
				{
					dialog.Filter = "Database repository (*.gwdb)|*.gwdb";
					if (dialog.ShowDialog() != DialogResult.OK)
					{
						return;
					}
					fileName = dialog.FileName;
				}
			}
			_projectService.SaveDbRepository(pRepository, fileName);
		}

		public void SaveProject(BaseProject pProject)
		{
			string fileName = pProject.FileName;
			if (string.IsNullOrEmpty(fileName))
			{
				using (SaveFileDialog dialog = new SaveFileDialog())
				{
					dialog.Filter = "EldaLio project (*.gwapp)|*.gwapp";
					if (dialog.ShowDialog() != DialogResult.OK)
					{
						return;
					}
					fileName = dialog.FileName;
				}
			}
			_projectService.SaveProject(pProject, fileName);
		}

		public DbRepository OpenDbRepository()
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = "Database repository (*.gwdb)|*.gwdb";
				return dialog.ShowDialog() == DialogResult.OK ? _projectService.LoadDbRepository(dialog.FileName) : null;
			}
		}
	}

	/// <summary>
	/// Makes entities with their parent: a data store of a repository.
	/// </summary>
	public class EntityManager : IEntityManager
	{
		public object CreateEntitySilent(Type pEntityType, object pParent)
		{
			if (pEntityType == null)
			{
				throw new ArgumentNullException("pEntityType");
			}
			object entity = Activator.CreateInstance(pEntityType);
			DbRepository repository = pParent as DbRepository;
			DataStore dataStore = entity as DataStore;
			if (repository != null && dataStore != null)
			{
				dataStore.Name = "DataStore" + (repository.DataStores.Count + 1);
				repository.DataStores.Add(dataStore);
			}
			return entity;
		}
	}

	public class CodeBlockEventArgs : EventArgs
	{
		public CodeBlockEventArgs(CodeBlock pCodeBlock)
		{
			CodeBlock = pCodeBlock;
		}

		public CodeBlock CodeBlock { get; private set; }
	}

	/// <summary>
	/// Keeps the open projects and repositories; saves a project as XML (.gwapp): its templates' symbols, items,
	/// extensions, global options, references and the file of its repository.
	/// </summary>
	public class ProjectService : IProjectService
	{
		private readonly List<DbRepository> _dbRepositories = new List<DbRepository>();
		private readonly List<BaseProject> _projects = new List<BaseProject>();
		private readonly XmlSerializer _symbolSerializer = new XmlSerializer(typeof(SymbolCollection));

		public IEnumerable<DbRepository> DbRepositories { get { return _dbRepositories; } }
		public IEnumerable<BaseProject> Projects { get { return _projects; } }

		public event ProjectEventHandler ProjectBeforeClosed;

		public void CloseProject(BaseProject pProject)
		{
			if (ProjectBeforeClosed != null)
			{
				ProjectBeforeClosed(this, new ProjectEventArgs(pProject));
			}
			_projects.Remove(pProject);
		}

		public DbRepository CreateNewDbRepository()
		{
			DbRepository repository = new DbRepository("DbRepository" + (_dbRepositories.Count + 1));
			_dbRepositories.Add(repository);
			return repository;
		}

		public void SaveDbRepository(DbRepository pRepository, string pFileName)
		{
			pRepository.Save(pFileName);
			if (!_dbRepositories.Contains(pRepository))
			{
				_dbRepositories.Add(pRepository);
			}
		}

		public DbRepository LoadDbRepository(string pFileName)
		{
			string fullName = Path.GetFullPath(pFileName);
			DbRepository repository = _dbRepositories.Find(delegate(DbRepository r) { return r.FileLocation != null && Path.GetFullPath(r.FileLocation) == fullName; });
			if (repository == null)
			{
				repository = DbRepository.Load(fullName);
				_dbRepositories.Add(repository);
			}
			return repository;
		}

		/// <summary>
		/// A new project of the kind its template is made for, with the template and the items it requires.
		/// </summary>
		public BaseProject CreateNewProject(TplInfo[] pChainInfo)
		{
			if (pChainInfo == null || pChainInfo.Length == 0)
			{
				throw new ArgumentNullException("pChainInfo");
			}
			TplInfo info = pChainInfo[0];
			BaseProject project = (BaseProject)Activator.CreateInstance(TemplateFactory.Current.GetOwnerType(info));
			project.Name = info.DefaultName;
			project.CreateProjectTemplate(info);
			_projects.Add(project);
			return project;
		}

		#region Save
		public void SaveProject(BaseProject pProject, string pFileName)
		{
			string directory = Path.GetDirectoryName(Path.GetFullPath(pFileName));
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			using (XmlWriter writer = XmlWriter.Create(pFileName, settings))
			{
				writer.WriteStartElement("Project");
				writer.WriteAttributeString("Type", pProject.GetType().FullName);
				writer.WriteAttributeString("Name", pProject.Name);
				writer.WriteAttributeString("GenerationDirectory", pProject.GenerationDirectory ?? string.Empty);
				DbProject dbProject = pProject as DbProject;
				if (dbProject != null && dbProject.DbRepository != null)
				{
					if (!dbProject.DbRepository.IsSaved)
					{
						SaveDbRepository(dbProject.DbRepository, Path.Combine(directory, Path.GetFileNameWithoutExtension(pFileName) + ".gwdb"));
					}
					writer.WriteAttributeString("DbRepository", GetRelativePath(directory, dbProject.DbRepository.FileLocation));
				}
				foreach (GlobalTemplateInstance global in pProject.GlobalTemplateSymbols)
				{
					writer.WriteStartElement("Global");
					writer.WriteAttributeString("Template", global.TplInfo.Name);
					writer.WriteAttributeString("SymbolsType", global.SymbolObject.GetType().AssemblyQualifiedName);
					_symbolSerializer.Serialize(writer, global.Symbols);
					writer.WriteEndElement();
				}
				foreach (BaseTemplate template in pProject.Templates)
				{
					WriteTemplate(writer, template == pProject.ProjectTemplate ? "ProjectTemplate" : "Extension", template);
				}
				foreach (ProjectReference reference in pProject.References)
				{
					writer.WriteStartElement("Reference");
					writer.WriteAttributeString("Name", reference.Name);
					writer.WriteAttributeString("LocalPath", reference.LocalPath);
					writer.WriteAttributeString("CopyLocal", reference.CopyLocal.ToString());
					writer.WriteEndElement();
				}
				foreach (BaseItem item in pProject.Items)
				{
					writer.WriteStartElement("Item");
					writer.WriteAttributeString("Name", item.Name);
					writer.WriteAttributeString("ID", item.ID.ToString());
					writer.WriteAttributeString("ExcludedFromGeneration", item.IsExcludedFromGeneration.ToString());
					writer.WriteAttributeString("ExcludedFromCompilation", item.IsExcludedFromCompilation.ToString());
					WriteTemplate(writer, "ItemTemplate", item.ItemTemplate);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			pProject.FileName = pFileName;
		}

		private void WriteTemplate(XmlWriter pWriter, string pElement, BaseTemplate pTemplate)
		{
			pWriter.WriteStartElement(pElement);
			pWriter.WriteAttributeString("Type", pTemplate.GetType().FullName);
			pWriter.WriteAttributeString("ID", pTemplate.ID.ToString());
			if (pTemplate.HasOwnName && (pTemplate.Item == null || pTemplate.Item.ItemTemplate != pTemplate))
			{
				pWriter.WriteAttributeString("Name", pTemplate.Name);
			}
			_symbolSerializer.Serialize(pWriter, pTemplate.Symbols);
			foreach (BaseTemplate child in pTemplate.Templates)
			{
				WriteTemplate(pWriter, "Template", child);
			}
			pWriter.WriteEndElement();
		}

		private static string GetRelativePath(string pDirectory, string pFileName)
		{
			string full = Path.GetFullPath(pFileName);
			string directory = pDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return full.StartsWith(directory) ? full.Substring(directory.Length) : full;
		}
		#endregion

		#region Load
		public BaseProject LoadProject(string pFileName)
		{
			string directory = Path.GetDirectoryName(Path.GetFullPath(pFileName));
			XmlDocument document = new XmlDocument();
			document.Load(pFileName);
			XmlElement root = document.DocumentElement;
			Type projectType = typeof(BaseProject).Assembly.GetType(root.GetAttribute("Type"), true);
			BaseProject project = (BaseProject)Activator.CreateInstance(projectType);
			project.IsLoading = true;
			try
			{
				project.Name = root.GetAttribute("Name");
				project.GenerationDirectory = root.GetAttribute("GenerationDirectory");
				if (root.HasAttribute("DbRepository"))
				{
					((DbProject)project).DbRepository = LoadDbRepository(Path.Combine(directory, root.GetAttribute("DbRepository")));
				}
				foreach (XmlElement element in root.SelectNodes("Global"))
				{
					TplInfo info = TemplateFactory.Current.FindInfo(element.GetAttribute("Template"));
					Type symbolsType = Type.GetType(element.GetAttribute("SymbolsType"), true);
					project.GlobalTemplateSymbols.Add(new GlobalTemplateInstance(info, symbolsType, ReadSymbols(element)));
				}
				foreach (XmlElement element in root.SelectNodes("Reference"))
				{
					project.References.Add(new ProjectReference(element.GetAttribute("Name"), element.GetAttribute("LocalPath"), bool.Parse(element.GetAttribute("CopyLocal"))));
				}
				XmlElement projectTemplate = (XmlElement)root.SelectSingleNode("ProjectTemplate");
				BaseTemplate template = ReadTemplate(projectTemplate, project);
				project.ProjectTemplate = template;
				project.Templates.Add(template);
				TemplateFactory.Current.Initialize(template, template.TplInfo);
				ReadChildren(projectTemplate, template);
				foreach (XmlElement element in root.SelectNodes("Extension"))
				{
					BaseTemplate extension = ReadTemplate(element, project);
					project.Templates.Add(extension);
					TemplateFactory.Current.Initialize(extension, extension.TplInfo);
					ReadChildren(element, extension);
				}
				foreach (XmlElement element in root.SelectNodes("Item"))
				{
					BaseItem item = project.NewItem();
					item.Name = element.GetAttribute("Name");
					if (element.HasAttribute("ID"))
					{
						item.ID = new Guid(element.GetAttribute("ID"));
					}
					item.IsExcludedFromGeneration = bool.Parse(element.GetAttribute("ExcludedFromGeneration"));
					item.IsExcludedFromCompilation = bool.Parse(element.GetAttribute("ExcludedFromCompilation"));
					item.Project = project;
					XmlElement itemTemplate = (XmlElement)element.SelectSingleNode("ItemTemplate");
					item.ItemTemplate = ReadTemplate(itemTemplate, item);
					TemplateFactory.Current.Initialize(item.ItemTemplate, item.ItemTemplate.TplInfo);
					project.Items.Add(item);
					ReadChildren(itemTemplate, item.ItemTemplate);
				}
			}
			finally
			{
				project.IsLoading = false;
			}
			project.FileName = pFileName;
			_projects.Add(project);
			return project;
		}

		private void ReadChildren(XmlElement pElement, BaseTemplate pParent)
		{
			foreach (XmlElement element in pElement.SelectNodes("Template"))
			{
				BaseTemplate child = ReadTemplate(element, pParent);
				pParent.Templates.Add(child);
				TemplateFactory.Current.Initialize(child, child.TplInfo);
				ReadChildren(element, child);
			}
		}

		private BaseTemplate ReadTemplate(XmlElement pElement, object pOwner)
		{
			TplInfo info = TemplateFactory.Current.FindInfo(pElement.GetAttribute("Type"));
			if (info == null)
			{
				throw new Exception("Template not found: " + pElement.GetAttribute("Type"));
			}
			BaseTemplate template = TemplateFactory.Current.Instantiate(info, pOwner);
			if (pElement.HasAttribute("ID"))
			{
				template.ID = new Guid(pElement.GetAttribute("ID"));
			}
			if (pElement.HasAttribute("Name"))
			{
				template.Name = pElement.GetAttribute("Name");
			}
			template.Symbols = ReadSymbols(pElement);
			return template;
		}

		private SymbolCollection ReadSymbols(XmlElement pElement)
		{
			XmlNode symbols = pElement.SelectSingleNode("ArrayOfSymbol");
			return symbols == null ? new SymbolCollection() : (SymbolCollection)_symbolSerializer.Deserialize(new XmlNodeReader(symbols));
		}
		#endregion
	}
}
