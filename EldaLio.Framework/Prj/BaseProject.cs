using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Services;
using EldaLio.Framework.Templates;

namespace EldaLio.Framework.Prj
{
	public enum GenerationUpdateStatus
	{
		UpToDate = 0,
		Yes,
		Required,
		Forced,
		Parsing
	}

	/// <summary>
	/// A generator project: the project template, the items (each with its item template), the extension
	/// templates, the global options of the item templates and the assemblies the generated project references.
	/// </summary>
	public partial class BaseProject : Project, INotifyPropertyChanged
	{
		private string _generationDirectory;
		private string _fileName;
		private BaseTemplate _projectTemplate;
		private BaseItemCollection _items;
		private TemplateCollection _templates = new TemplateCollection();
		private ProjectReferenceCollection _references = new ProjectReferenceCollection();
		private GlobalTemplateSymbols _globalTemplateSymbols = new GlobalTemplateSymbols();
		private bool _isLoading;
		private bool _createDirectoryForProject;
		private GenerationUpdateStatus _needsRegenerationStatus = GenerationUpdateStatus.Yes;

		public BaseProject()
		{
			_items = new BaseItemCollection(this);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public override string Name
		{
			get { return base.Name; }
			set
			{
				base.Name = value;
				OnPropertyChanged("Name");
			}
		}

		/// <summary>
		/// Where the generated files are written.
		/// </summary>
		public string GenerationDirectory
		{
			get { return _generationDirectory; }
			set
			{
				_generationDirectory = value;
				OnPropertyChanged("GenerationDirectory");
			}
		}

		/// <summary>
		/// The file the project was saved to or loaded from.
		/// </summary>
		public string FileName
		{
			get { return _fileName; }
			set { _fileName = value; }
		}

		public bool IsSaved
		{
			get { return !string.IsNullOrEmpty(_fileName) && System.IO.File.Exists(_fileName); }
		}

		public BaseTemplate ProjectTemplate
		{
			get { return _projectTemplate; }
			internal set { _projectTemplate = value; }
		}

		public BaseItemCollection Items { get { return _items; } }

		/// <summary>
		/// The project template and the extension templates.
		/// </summary>
		public TemplateCollection Templates { get { return _templates; } }

		public ProjectReferenceCollection References { get { return _references; } }

		public GlobalTemplateSymbols GlobalTemplateSymbols { get { return _globalTemplateSymbols; } }

		public TemplateFactory TemplateFactory { get { return TemplateFactory.Current; } }

		public bool IsLoading
		{
			get { return _isLoading; }
			set { _isLoading = value; }
		}

		public bool CreateDirectoryForProject
		{
			get { return _createDirectoryForProject; }
			set { _createDirectoryForProject = value; }
		}

		public GenerationUpdateStatus NeedsRegenerationStatus
		{
			get { return _needsRegenerationStatus; }
			set { _needsRegenerationStatus = value; }
		}

		/// <summary>
		/// True when the project template and the items included in the generation are valid.
		/// </summary>
		public bool IsValid
		{
			get
			{
				if (_projectTemplate == null || !_projectTemplate.IsValid)
				{
					return false;
				}
				foreach (BaseItem item in _items)
				{
					if (!item.IsExcludedFromGeneration && !item.IsValid)
					{
						return false;
					}
				}
				return true;
			}
		}

		protected void OnPropertyChanged(string pPropertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(pPropertyName));
			}
		}

		/// <summary>
		/// A new item of the kind this project holds.
		/// </summary>
		protected internal virtual BaseItem NewItem()
		{
			return new BaseItem();
		}

		#region Items
		/// <summary>
		/// The items whose template is of that type.
		/// </summary>
		public List<BaseItem> GetItems(Type pTemplateType)
		{
			List<BaseItem> result = new List<BaseItem>();
			foreach (BaseItem item in _items)
			{
				if (pTemplateType.IsInstanceOfType(item.ItemTemplate))
				{
					result.Add(item);
				}
			}
			return result;
		}

		/// <summary>
		/// The item that builds the generated project.
		/// </summary>
		public IBuildable GetBuildItem()
		{
			foreach (BaseItem item in _items)
			{
				if (item.ItemTemplate is IBuildable && !item.IsExcludedFromGeneration)
				{
					return (IBuildable)item.ItemTemplate;
				}
			}
			return null;
		}

		public BaseItem CreateItem(Type pTemplateType)
		{
			return CreateItem(TemplateFactory.Current.FindInfo(pTemplateType), null);
		}

		public BaseItem CreateItem(TplInfo pInfo)
		{
			return CreateItem(pInfo, null);
		}

		/// <summary>
		/// Adds an item made by the template (the one there already for a single-instance template).
		/// </summary>
		public BaseItem CreateItem(TplInfo pInfo, string pName)
		{
			if (pInfo == null)
			{
				throw new ArgumentNullException("pInfo");
			}
			if (pInfo.SingleInstance)
			{
				List<BaseItem> existing = GetItems(pInfo.TemplateType);
				if (existing.Count > 0)
				{
					return existing[0];
				}
			}
			BaseItem item = NewItem();
			item.Name = GetUniqueItemName(string.IsNullOrEmpty(pName) ? pInfo.DefaultName : pName);
			item.Project = this;
			BaseTemplate template = TemplateFactory.Current.Instantiate(pInfo, item);
			item.ItemTemplate = template;
			TemplateFactory.Current.Initialize(template, pInfo);
			_items.Add(item);
			foreach (BaseTemplate extension in _templates)
			{
				if (extension is ExtensionTemplate)
				{
					((ExtensionTemplate)extension).VerifyItem(item);
				}
			}
			_needsRegenerationStatus = GenerationUpdateStatus.Yes;
			return item;
		}

		private string GetUniqueItemName(string pName)
		{
			string name = pName;
			for (int i = 1; _items[name] != null; i++)
			{
				name = pName + i;
			}
			return name;
		}

		/// <summary>
		/// Adds an extension template and attaches its item template to the items it includes.
		/// </summary>
		public BaseTemplate CreateExtensionTemplate(TplInfo pInfo)
		{
			if (pInfo == null)
			{
				throw new ArgumentNullException("pInfo");
			}
			BaseTemplate existing = _templates.FindByType(pInfo.TemplateType);
			if (existing != null)
			{
				return existing;
			}
			BaseTemplate template = TemplateFactory.Current.Instantiate(pInfo, this);
			_templates.Add(template);
			TemplateFactory.Current.Initialize(template, pInfo);
			if (template is ExtensionTemplate)
			{
				((ExtensionTemplate)template).VerifyItems();
			}
			_needsRegenerationStatus = GenerationUpdateStatus.Yes;
			return template;
		}

		/// <summary>
		/// Makes the project template.
		/// </summary>
		internal void CreateProjectTemplate(TplInfo pInfo)
		{
			_projectTemplate = TemplateFactory.Current.Instantiate(pInfo, this);
			_templates.Insert(0, _projectTemplate);
			TemplateFactory.Current.Initialize(_projectTemplate, pInfo);
		}

		/// <summary>
		/// All templates of the project: its own, and those of the items (with the templates below them).
		/// </summary>
		public List<BaseTemplate> GetAllTemplates(bool pOnlyIncludedInGeneration)
		{
			List<BaseTemplate> result = new List<BaseTemplate>();
			foreach (BaseTemplate template in _templates)
			{
				AddWithChildren(template, result);
			}
			foreach (BaseItem item in _items)
			{
				if (item.ItemTemplate != null && !(pOnlyIncludedInGeneration && item.IsExcludedFromGeneration))
				{
					AddWithChildren(item.ItemTemplate, result);
				}
			}
			return result;
		}

		internal static void AddWithChildren(BaseTemplate pTemplate, List<BaseTemplate> pList)
		{
			pList.Add(pTemplate);
			foreach (BaseTemplate child in pTemplate.Templates)
			{
				AddWithChildren(child, pList);
			}
		}
		#endregion
	}

	/// <summary>
	/// An item of a project, made by its item template.
	/// </summary>
	public class BaseItem : Entity
	{
		private BaseProject _project;
		private BaseTemplate _itemTemplate;
		private bool _isExcludedFromGeneration;
		private bool _isExcludedFromCompilation;
		private bool _isGenerating;
		private bool _isDeleted;
		private string _category;
		private GenerationUpdateStatus _needsRegeneration = GenerationUpdateStatus.Yes;

		public BaseProject Project
		{
			get { return _project; }
			internal set { _project = value; }
		}

		public BaseTemplate ItemTemplate
		{
			get { return _itemTemplate; }
			internal set { _itemTemplate = value; }
		}

		/// <summary>
		/// The item template and the templates below it.
		/// </summary>
		public TemplateCollection Templates
		{
			get
			{
				TemplateCollection result = new TemplateCollection();
				if (_itemTemplate != null)
				{
					List<BaseTemplate> all = new List<BaseTemplate>();
					BaseProject.AddWithChildren(_itemTemplate, all);
					result.AddRange(all);
				}
				return result;
			}
		}

		public bool IsExcludedFromGeneration
		{
			get { return _isExcludedFromGeneration || _isDeleted; }
			set { _isExcludedFromGeneration = value; }
		}

		public bool IsExcludedFromCompilation
		{
			get { return _isExcludedFromCompilation || IsExcludedFromGeneration; }
			set { _isExcludedFromCompilation = value; }
		}

		public bool IsGenerating
		{
			get { return _isGenerating; }
			internal set { _isGenerating = value; }
		}

		public bool IsDeleted
		{
			get { return _isDeleted; }
			set { _isDeleted = value; }
		}

		public GenerationUpdateStatus NeedsRegeneration
		{
			get { return _needsRegeneration; }
			set { _needsRegeneration = value; }
		}

		public bool IsValid
		{
			get { return _itemTemplate != null && _itemTemplate.IsValid; }
		}

		/// <summary>
		/// The group the designers show the item in (by default its item template's).
		/// </summary>
		public string Category
		{
			get { return _category ?? (_itemTemplate == null ? null : _itemTemplate.Category); }
			set { _category = value; }
		}

		/// <summary>
		/// The item template and the templates below it.
		/// </summary>
		public TemplateCollection AllTemplates
		{
			get { return Templates; }
		}

		/// <summary>
		/// Takes the item (and its templates) out of its project.
		/// </summary>
		public void Delete()
		{
			_isDeleted = true;
			if (_itemTemplate != null)
			{
				_itemTemplate.Delete();
			}
			if (_project != null)
			{
				_project.Items.Remove(this);
			}
		}

		/// <summary>
		/// Generates the files of this item (with the work bench's lifecycle).
		/// </summary>
		public void Generate()
		{
			GenerateFiles(true, false);
		}

		/// <summary>
		/// Generates the item; pWriteFiles writes them to the generation directory, pForce even when up to date.
		/// </summary>
		public void GenerateFiles(bool pWriteFiles, bool pForce)
		{
			if (!pForce && _needsRegeneration == GenerationUpdateStatus.UpToDate)
			{
				return;
			}
			ProjectGenerator.Generate(_project, new List<BaseItem>(new BaseItem[] { this }), pWriteFiles);
		}
	}

	/// <summary>
	/// The items of a project; events can be held back while many items are added.
	/// </summary>
	public class BaseItemCollection : Collection<BaseItem>
	{
		private BaseProject _project;
		private int _suspended;
		private bool _changedWhileSuspended;

		public BaseItemCollection(BaseProject pProject)
		{
			_project = pProject;
		}

		public event EventHandler ItemsChanged;

		public BaseProject Project { get { return _project; } }

		public BaseItem this[Guid pID]
		{
			get
			{
				foreach (BaseItem item in this)
				{
					if (item.ID == pID)
					{
						return item;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// The first item made by the template.
		/// </summary>
		public BaseItem GetByType(TplInfo pInfo)
		{
			foreach (BaseItem item in this)
			{
				if (item.ItemTemplate != null && item.ItemTemplate.GetType() == pInfo.TemplateType)
				{
					return item;
				}
			}
			return null;
		}

		public BaseItem this[string pName]
		{
			get
			{
				foreach (BaseItem item in this)
				{
					if (item.Name == pName)
					{
						return item;
					}
				}
				return null;
			}
		}

		public void SuspendEvents()
		{
			_suspended++;
		}

		public void ResumeEvents()
		{
			if (_suspended > 0)
			{
				_suspended--;
			}
			if (_suspended == 0 && _changedWhileSuspended)
			{
				_changedWhileSuspended = false;
				OnItemsChanged();
			}
		}

		protected override void InsertItem(int pIndex, BaseItem pItem)
		{
			base.InsertItem(pIndex, pItem);
			OnItemsChanged();
		}

		protected override void RemoveItem(int pIndex)
		{
			base.RemoveItem(pIndex);
			OnItemsChanged();
		}

		private void OnItemsChanged()
		{
			if (_suspended > 0)
			{
				_changedWhileSuspended = true;
				return;
			}
			if (ItemsChanged != null)
			{
				ItemsChanged(this, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// An assembly the generated project references: one of the GAC (LocalPath "GAC\name") or a file.
	/// </summary>
	public class ProjectReference
	{
		private string _name;
		private string _localPath;
		private bool _copyLocal;
		private bool _isGenerated;
		private string _fullyQualifiedName;
		private System.Reflection.Assembly _assembly;

		public ProjectReference(string pName, string pLocalPath, bool pCopyLocal)
		{
			_name = pName;
			_localPath = pLocalPath;
			_copyLocal = pCopyLocal;
		}

		/// <summary>
		/// A reference to the assembly file.
		/// </summary>
		public ProjectReference(string pPath) : this(System.IO.Path.GetFileNameWithoutExtension(pPath), pPath, false)
		{
		}

		public string Name { get { return _name; } }
		public string LocalPath { get { return _localPath; } }
		public bool CopyLocal { get { return _copyLocal; } set { _copyLocal = value; } }

		/// <summary>
		/// The file of the assembly (LocalPath).
		/// </summary>
		public string Path
		{
			get { return _localPath; }
			set
			{
				_localPath = value;
				_fullyQualifiedName = null;
				_assembly = null;
			}
		}

		/// <summary>
		/// True for a reference a template added (not the user).
		/// </summary>
		public bool IsGenerated
		{
			get { return _isGenerated; }
			set { _isGenerated = value; }
		}

		public bool IsGAC
		{
			get { return _localPath.StartsWith("GAC"); }
		}

		public bool IsValid
		{
			get { return IsGAC || System.IO.File.Exists(_localPath); }
		}

		/// <summary>
		/// The full name of the assembly (its name when the file can't be read).
		/// </summary>
		public string FullyQualifiedName
		{
			get
			{
				if (_fullyQualifiedName == null)
				{
					try
					{
						_fullyQualifiedName = IsGAC ? GetAssembly().FullName : System.Reflection.AssemblyName.GetAssemblyName(_localPath).FullName;
					}
					catch (Exception)
					{
						return _name;
					}
				}
				return _fullyQualifiedName;
			}
		}

		public bool IsLoaded
		{
			get { return _assembly != null; }
		}

		/// <summary>
		/// Loads the assembly (from the GAC by its name, else from its file).
		/// </summary>
		public System.Reflection.Assembly GetAssembly()
		{
			if (_assembly == null)
			{
#pragma warning disable 618
				_assembly = IsGAC ? System.Reflection.Assembly.LoadWithPartialName(_name) : System.Reflection.Assembly.LoadFrom(_localPath);
#pragma warning restore 618
			}
			return _assembly;
		}

		/// <summary>
		/// The assemblies the assembly references: those beside its file, and those of the GAC when pIncludeGac.
		/// </summary>
		public AppDomainUtils.AssemblyInfoCollection GetReferencedAssemblies(bool pIncludeGac)
		{
			AppDomainUtils.AssemblyInfoCollection result = new AppDomainUtils.AssemblyInfoCollection();
			// an assembly of the GAC that is not installed here (DotNetNuke's) has none to give
			if (!IsValid || GetAssembly() == null)
			{
				return result;
			}
			string directory = IsGAC ? null : System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(_localPath));
			foreach (System.Reflection.AssemblyName name in GetAssembly().GetReferencedAssemblies())
			{
				string path = directory == null ? null : System.IO.Path.Combine(directory, name.Name + ".dll");
				bool inGac = path == null || !System.IO.File.Exists(path);
				if (pIncludeGac || !inGac)
				{
					result.Add(new AppDomainUtils.AssemblyInfo(name.FullName, name.Name, inGac ? "GAC" : path, name.Version, inGac));
				}
			}
			return result;
		}

		public override string ToString()
		{
			return _name;
		}
	}

	public class ProjectReferenceCollection : List<ProjectReference>
	{
		public ProjectReference this[string pName]
		{
			get { return Find(delegate(ProjectReference r) { return string.Equals(r.Name, pName, StringComparison.OrdinalIgnoreCase); }); }
		}

		/// <summary>
		/// Adds the assembly file (pCheckExists: only if the file is there).
		/// </summary>
		public ProjectReference AddPath(string pPath, bool pCopyLocal, bool pCheckExists, bool pSpecificVersion)
		{
			if (string.IsNullOrEmpty(pPath))
			{
				throw new ArgumentNullException("pPath");
			}
			if (pCheckExists && !System.IO.File.Exists(pPath))
			{
				return null;
			}
			string name = Path.GetFileNameWithoutExtension(pPath);
			ProjectReference reference = this[name];
			if (reference == null)
			{
				reference = new ProjectReference(name, pPath, pCopyLocal);
				Add(reference);
			}
			return reference;
		}

		public bool ContainsAssembly(string pFullyQualifiedName)
		{
			return Exists(delegate(ProjectReference r) { return r.FullyQualifiedName == pFullyQualifiedName; });
		}

		/// <summary>
		/// Adds an assembly of the GAC by its name without version (System.Web.Extensions).
		/// </summary>
		public ProjectReference AddPartial(string pAssemblyName, bool pIsGenerated, bool pCopyLocal)
		{
			ProjectReference reference = AddAssembly(pAssemblyName, null, pCopyLocal);
			reference.IsGenerated = pIsGenerated;
			return reference;
		}

		/// <summary>
		/// Adds an assembly by name: from the directory given, else from the GAC.
		/// </summary>
		public ProjectReference AddAssembly(string pAssemblyName, string pDirectory, bool pCopyLocal)
		{
			ProjectReference reference = this[pAssemblyName];
			if (reference != null)
			{
				return reference;
			}
			string localPath = string.IsNullOrEmpty(pDirectory)
				? "GAC" + Path.DirectorySeparatorChar + pAssemblyName + ".dll"
				: Path.Combine(Utils.NormalizePath(pDirectory), pAssemblyName + ".dll");
			if (!string.IsNullOrEmpty(pDirectory) && !System.IO.File.Exists(localPath) && Directory.Exists(Path.GetDirectoryName(localPath)))
			{
				////the file as the folder names it (nunit.framework.dll for NUnit.Framework): Linux tells the cases apart
				localPath = Array.Find(Directory.GetFiles(Path.GetDirectoryName(localPath), "*.dll"), delegate(string f) { return string.Equals(Path.GetFileName(f), pAssemblyName + ".dll", StringComparison.OrdinalIgnoreCase); }) ?? localPath;
			}
			reference = new ProjectReference(pAssemblyName, localPath, pCopyLocal);
			Add(reference);
			return reference;
		}
	}

	/// <summary>
	/// The global options of an item template in a project, inherited by the local options of its templates.
	/// </summary>
	public class GlobalTemplateSymbols : List<GlobalTemplateInstance>
	{
		public GlobalTemplateInstance Find(Type pTemplateType)
		{
			return Find(delegate(GlobalTemplateInstance g) { return g.TplInfo.TemplateType == pTemplateType; });
		}

		public GlobalTemplateInstance GetOrCreate(TplInfo pInfo, Type pGlobalSymbolsType)
		{
			GlobalTemplateInstance instance = Find(pInfo.TemplateType);
			if (instance == null)
			{
				instance = new GlobalTemplateInstance(pInfo, pGlobalSymbolsType, new SymbolCollection());
				Add(instance);
			}
			return instance;
		}
	}
}

namespace EldaLio.Framework.Services
{
	using EldaLio.Framework.Templates;

	/// <summary>
	/// The global symbols object of a template in a project.
	/// </summary>
	public class GlobalTemplateInstance
	{
		private TplInfo _tplInfo;
		private SymbolCollection _symbols;
		private ISymbolObject _symbolObject;

		public GlobalTemplateInstance(TplInfo pTplInfo, Type pSymbolsType, SymbolCollection pSymbols)
		{
			_tplInfo = pTplInfo;
			_symbols = pSymbols;
			_symbolObject = (ISymbolObject)Activator.CreateInstance(pSymbolsType, pSymbols);
		}

		public TplInfo TplInfo { get { return _tplInfo; } }
		public SymbolCollection Symbols { get { return _symbols; } }
		public ISymbolObject SymbolObject { get { return _symbolObject; } }
	}
}
