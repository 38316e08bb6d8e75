using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Services;
using Microsoft.Build.Framework;

namespace EldaLio.Framework.Templates
{
	public enum IsBuildable
	{
		NotBuildable,
		Library,
		WebSite
	}

	/// <summary>
	/// A template whose item builds the project (writes and compiles the project file).
	/// </summary>
	public interface IBuildable
	{
		string AssemblyName { get; }
		string AssemblyPath { get; }
		bool IsDebugMode { get; }
		bool IsBuildEnabled { get; }
		List<BuildEventArgs> Build();
		bool BuildSilent();
	}

	/// <summary>
	/// A template that generates one class.
	/// </summary>
	public interface IClassTemplate
	{
	}

	/// <summary>
	/// A template that generates tests.
	/// </summary>
	public interface ITesteable
	{
	}

	/// <summary>
	/// A template an extension attaches to the items it includes.
	/// </summary>
	public interface IExtensionItemTemplate
	{
		Type GlobalExtensionType { get; }
	}

	/// <summary>
	/// The base of all templates. A template belongs to a project, an item or another template; it has options
	/// (Symbols, seen through its SymbolsObject) and generates files. The work bench runs its lifecycle:
	/// InitializeAutoCalculatedSymbols, Validate, PreGenerate, Generate, PostGenerate.
	/// </summary>
	[Serializable]
	public abstract partial class BaseTemplate : Entity, ITemplate
	{
		private SymbolCollection _symbols = new SymbolCollection();
		[NonSerialized]
		private ISymbolObject _symbolsObject;
		[NonSerialized]
		private TplInfo _tplInfo;
		[NonSerialized]
		private BaseProject _project;
		[NonSerialized]
		private BaseItem _item;
		[NonSerialized]
		private BaseTemplate _parentTemplate;
		[NonSerialized]
		private CodeBlock _codeBlock;
		[NonSerialized]
		private FileCollection _filesToGenerate = new FileCollection();
		[NonSerialized]
		private TemplateCollection _templates = new TemplateCollection();
		[NonSerialized]
		private ValidationResult _validationResult;
		[NonSerialized]
		private bool _validating;
		private bool _isDirty = true;
		private bool _isDeleted;
		[NonSerialized]
		private List<string> _skipRestoreUserCBFiles = new List<string>();

		#region Constructors
		/// <summary>
		/// A template not yet attached (its information only).
		/// </summary>
		protected BaseTemplate()
		{
		}

		protected BaseTemplate(BaseProject pProject)
		{
			_project = pProject;
		}

		protected BaseTemplate(BaseItem pItem)
		{
			if (pItem == null)
			{
				throw new ArgumentNullException("pItem");
			}
			_item = pItem;
			_project = pItem.Project;
		}

		protected BaseTemplate(BaseTemplate pParentTemplate)
		{
			if (pParentTemplate == null)
			{
				throw new ArgumentNullException("pParentTemplate");
			}
			_parentTemplate = pParentTemplate;
			_item = pParentTemplate.Item;
			_project = pParentTemplate.Project;
		}
		#endregion

		#region Properties
		public TplInfo TplInfo
		{
			get
			{
				if (_tplInfo == null)
				{
					_tplInfo = TemplateFactory.Current.FindInfo(GetType());
				}
				return _tplInfo;
			}
		}

		internal void SetTplInfo(TplInfo pInfo)
		{
			_tplInfo = pInfo;
		}

		public BaseProject Project { get { return _project; } }
		public BaseItem Item { get { return _item; } }

		/// <summary>
		/// The template this one belongs to: the given parent, else the project template.
		/// </summary>
		public BaseTemplate ParentTemplate
		{
			get
			{
				if (_parentTemplate != null)
				{
					return _parentTemplate;
				}
				if (_project != null && _project.ProjectTemplate != this)
				{
					return _project.ProjectTemplate;
				}
				return null;
			}
		}

		/// <summary>
		/// The templates that belong to this one (extension items, controls...).
		/// </summary>
		public TemplateCollection Templates { get { return _templates; } }

		public SymbolCollection Symbols
		{
			get { return _symbols; }
			set { _symbols = value ?? new SymbolCollection(); }
		}

		public ISymbolObject SymbolsObject
		{
			get { return _symbolsObject; }
			set { _symbolsObject = value; }
		}

		/// <summary>
		/// The options seen by the designers.
		/// </summary>
		public ISymbolObject Options
		{
			get { return _symbolsObject; }
		}

		/// <summary>
		/// The item's name for an item template, else the name given to the template, else its display name.
		/// </summary>
		public override string Name
		{
			get
			{
				if (_item != null && _item.ItemTemplate == this)
				{
					return _item.Name;
				}
				if (!string.IsNullOrEmpty(base.Name))
				{
					return base.Name;
				}
				return TplInfo != null ? TplInfo.DisplayName : GetType().Name;
			}
			set { base.Name = value; }
		}

		internal bool HasOwnName
		{
			get { return !string.IsNullOrEmpty(base.Name); }
		}

		public virtual string NameSpace
		{
			get { return ParentTemplate != null ? ParentTemplate.NameSpace : null; }
		}

		/// <summary>
		/// The root block of the text the template generates; each file is a sub-block.
		/// </summary>
		public CodeBlock CodeBlock
		{
			get
			{
				if (_codeBlock == null)
				{
					_codeBlock = new CodeBlock(this, GetType().Name, "Template " + Name);
				}
				return _codeBlock;
			}
			set { _codeBlock = value; }
		}

		public FileCollection FilesToGenerate { get { return _filesToGenerate; } }

		public bool IsDirty { get { return _isDirty; } set { _isDirty = value; } }
		public bool IsDeleted { get { return _isDeleted; } set { _isDeleted = value; } }

		/// <summary>
		/// The IDs of the files that are overwritten without keeping the user blocks written before.
		/// </summary>
		public List<string> SkipRestoreUserCBFiles { get { return _skipRestoreUserCBFiles; } }

		public virtual bool IsIncludedInGeneration
		{
			get { return _item == null || !_item.IsExcludedFromGeneration; }
		}

		/// <summary>
		/// The result of the last validation (validates when there is none). While the template validates, it is
		/// the result of the validation before (valid at the first one): a validation that asks whether its project
		/// or template is valid does not start itself again.
		/// </summary>
		public override bool IsValid
		{
			get
			{
				if (_validationResult == null)
				{
					if (_validating)
					{
						return true;
					}
					RunValidation(false);
				}
				return _validationResult.IsValid;
			}
		}

		public ValidationResult ValidationResult
		{
			get { return _validationResult; }
		}

		public virtual bool RequiredByParent { get { return false; } }

		public virtual IsBuildable IsBuildable { get { return IsBuildable.NotBuildable; } }
		#endregion

		#region Lifecycle
		protected virtual ISymbolObject CreateSymbolObject()
		{
			return null;
		}

		/// <summary>
		/// Creates the symbols object and joins it to the project's global one.
		/// </summary>
		internal void InitializeSymbols()
		{
			ISymbolObject symbolsObject = CreateSymbolObject();
			if (symbolsObject != null)
			{
				_symbolsObject = symbolsObject;
			}
			if (_symbolsObject == null)
			{
				return;
			}
			if (_symbolsObject.HasGlobalInstance && _project != null)
			{
				GlobalTemplateInstance global = _project.GlobalTemplateSymbols.GetOrCreate(TplInfo, _symbolsObject.GlobalInstanceType);
				_symbolsObject.SetGlobalSymbol(global.SymbolObject);
			}
			INotifyPropertyChanged notify = _symbolsObject as INotifyPropertyChanged;
			if (notify != null)
			{
				notify.PropertyChanged += delegate { SetEntityChanged(); };
			}
		}

		/// <summary>
		/// Sets up the template once created or loaded (symbol inheritance, required items...).
		/// </summary>
		public virtual void InitializeTemplates()
		{
		}

		/// <summary>
		/// Calculates the options marked as calculated by the template.
		/// </summary>
		public virtual void InitializeAutoCalculatedSymbols()
		{
		}

		/// <summary>
		/// Validates the options (and the templates below when recursive).
		/// </summary>
		public virtual ValidationResult Validate(bool pRecursive, bool pFullValidation)
		{
			ValidationResult result = new ValidationResult();
			IValidatable validatable = _symbolsObject as IValidatable;
			if (validatable != null)
			{
				result.Merge(validatable.Validate());
			}
			if (pRecursive)
			{
				foreach (BaseTemplate child in _templates)
				{
					result.Merge(child.Validate(true, pFullValidation));
				}
			}
			return result;
		}

		/// <summary>
		/// The validation of the template as an entity (EntityValidator.ForceValidation runs it again).
		/// </summary>
		protected internal override ValidationResult ValidateEntity()
		{
			return RunValidation();
		}

		internal ValidationResult RunValidation()
		{
			return RunValidation(true);
		}

		private ValidationResult RunValidation(bool pFullValidation)
		{
			_validating = true;
			try
			{
				_validationResult = Validate(false, pFullValidation);
			}
			finally
			{
				_validating = false;
			}
			return _validationResult;
		}

		/// <summary>
		/// Empties the files and blocks of the last generation.
		/// </summary>
		internal void ResetGeneration()
		{
			_filesToGenerate.Clear();
			_codeBlock = null;
		}

		protected internal virtual void PreGenerate()
		{
		}

		protected internal virtual void Generate()
		{
		}

		protected internal virtual void PostGenerate()
		{
		}

		/// <summary>
		/// True for templates that need the files of all others (the project file).
		/// </summary>
		public virtual bool GenerateLast()
		{
			return this is IBuildable;
		}

		protected internal virtual void Disposing()
		{
		}

		internal void Dispose()
		{
			_isDeleted = true;
			Disposing();
		}
		#endregion

		#region Files
		/// <summary>
		/// Adds a file the template writes; its text is put in a block added with CodeBlock.AddFile.
		/// </summary>
		public File AddFile(string pID, string pFileName, string pDescription, string pFileExtension, bool pAddFileToBuildProcess)
		{
			File file = new File(this, pID, pFileName, pDescription, pFileExtension, pAddFileToBuildProcess);
			_filesToGenerate.Add(file);
			return file;
		}

		/// <summary>
		/// The user blocks of all files of the template.
		/// </summary>
		public List<CodeBlock> GetAllUserCodeBlocks()
		{
			return GetAllUserCodeBlocks(false);
		}

		/// <summary>
		/// The user blocks of all files of the template (and of the templates below it when pRecursive).
		/// </summary>
		public List<CodeBlock> GetAllUserCodeBlocks(bool pRecursive)
		{
			List<CodeBlock> result = new List<CodeBlock>(CodeBlock.GetUserCodeBlocks());
			if (pRecursive)
			{
				foreach (BaseTemplate child in _templates)
				{
					result.AddRange(child.GetAllUserCodeBlocks(true));
				}
			}
			return result;
		}
		#endregion

		#region Designer and project helpers
		public virtual UserControl GetDesigner()
		{
			return null;
		}

		public virtual List<DirectoryInfo> GetSearchPaths()
		{
			return new List<DirectoryInfo>();
		}

		public virtual ReferenceInfoCollection GetReferenced()
		{
			return new ReferenceInfoCollection();
		}

		/// <summary>
		/// The help topic of this template.
		/// </summary>
		public string GetHelpForTopic(string pTopic)
		{
			return GetType().FullName + "#" + pTopic;
		}

		/// <summary>
		/// Marks the template, its item and its project as changed: they need to be generated again.
		/// </summary>
		public void SetEntityChanged()
		{
			_isDirty = true;
			_validationResult = null;
			if (_item != null)
			{
				_item.NeedsRegeneration = GenerationUpdateStatus.Yes;
			}
			if (_project != null && !_project.IsLoading)
			{
				_project.NeedsRegenerationStatus = GenerationUpdateStatus.Yes;
			}
		}
		#endregion

		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>
	/// A template that writes files of its own.
	/// </summary>
	[Serializable]
	public abstract class FileTemplate : BaseTemplate
	{
		protected FileTemplate() { }

		protected FileTemplate(BaseItem pItem) : base(pItem) { }
	}

	/// <summary>
	/// The template of a project item.
	/// </summary>
	[Serializable]
	public abstract class BaseItemTemplate : FileTemplate
	{
		protected BaseItemTemplate() { }

		protected BaseItemTemplate(BaseItem pItem) : base(pItem) { }
	}

	/// <summary>
	/// The template a project is created from.
	/// </summary>
	[Serializable]
	public abstract class BaseProjectTemplate : BaseTemplate
	{
		protected BaseProjectTemplate() { }

		protected BaseProjectTemplate(BaseProject pProject) : base(pProject) { }
	}

	/// <summary>
	/// A project-wide template that attaches an item template (ItemExtensionType) to the items it includes.
	/// </summary>
	[Serializable]
	public abstract class ExtensionTemplate : BaseTemplate
	{
		protected ExtensionTemplate() { }

		protected ExtensionTemplate(BaseProject pProject) : base(pProject) { }

		public virtual Type ItemExtensionType { get { return null; } }

		/// <summary>
		/// Shows the designer of an item of the project (an item the extension made).
		/// </summary>
		protected void GoToProjectItem(BaseItem pItem)
		{
			if (pItem != null && pItem.ItemTemplate != null && Utils.WorkBenchService != null)
			{
				Utils.WorkBenchService.ShowDesigner(pItem.ItemTemplate);
			}
		}

		public virtual bool IncludeItem(BaseItem pItem)
		{
			return false;
		}

		/// <summary>
		/// The extension templates attached to the items.
		/// </summary>
		public List<BaseTemplate> ItemInstances
		{
			get
			{
				List<BaseTemplate> result = new List<BaseTemplate>();
				foreach (BaseItem item in Project.Items)
				{
					if (item.ItemTemplate != null)
					{
						result.AddRange(item.ItemTemplate.Templates.FindAll(delegate(BaseTemplate t) { return t.GetType() == ItemExtensionType; }));
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Attaches the item template to the items included that do not have it yet.
		/// </summary>
		public virtual void VerifyItems()
		{
			if (ItemExtensionType == null)
			{
				return;
			}
			foreach (BaseItem item in Project.Items)
			{
				VerifyItem(item);
			}
		}

		internal void VerifyItem(BaseItem pItem)
		{
			if (ItemExtensionType == null || pItem.ItemTemplate == null || !IncludeItem(pItem))
			{
				return;
			}
			if (pItem.ItemTemplate.Templates.FindByType(ItemExtensionType) == null)
			{
				TemplateFactory.Current.Create(ItemExtensionType, pItem.ItemTemplate);
			}
		}
	}

	/// <summary>
	/// The part of an extension that belongs to one item.
	/// </summary>
	[Serializable]
	public abstract class ExtensionItemTemplate : BaseTemplate, IExtensionItemTemplate
	{
		protected ExtensionItemTemplate() { }

		protected ExtensionItemTemplate(BaseTemplate pParentTemplate) : base(pParentTemplate) { }

		public virtual Type GlobalExtensionType { get { return null; } }

		/// <summary>
		/// The template of the item the extension is attached to.
		/// </summary>
		public BaseTemplate ItemTemplate
		{
			get { return Item == null ? null : Item.ItemTemplate; }
		}

		/// <summary>
		/// The extension of the project this template belongs to.
		/// </summary>
		public BaseTemplate GlobalExtension
		{
			get { return GlobalExtensionType == null ? null : Project.Templates.FindByType(GlobalExtensionType); }
		}
	}

	/// <summary>
	/// Templates of a project, an item or a template.
	/// </summary>
	[Serializable]
	public class TemplateCollection : List<BaseTemplate>
	{
		/// <summary>
		/// Adds the template unless it is there already.
		/// </summary>
		public new void Add(BaseTemplate pTemplate)
		{
			if (!Contains(pTemplate))
			{
				base.Add(pTemplate);
			}
		}

		public BaseTemplate FindByType(Type pType)
		{
			return Find(delegate(BaseTemplate t) { return pType.IsInstanceOfType(t); });
		}

		/// <summary>
		/// The template with the name (null when there is none).
		/// </summary>
		public BaseTemplate this[string pName]
		{
			get { return Find(delegate(BaseTemplate t) { return t.Name == pName; }); }
		}

		public BaseTemplate FindByTplType(TplInfo pInfo)
		{
			return FindByTplType(pInfo.Name);
		}

		public BaseTemplate FindByTplType(string pTemplateFullName)
		{
			return Find(delegate(BaseTemplate t) { return t.GetType().FullName == pTemplateFullName; });
		}

		/// <summary>
		/// The templates in generation order: those generated last at the end, and a template after the templates
		/// it needs (GetReferenced, required).
		/// </summary>
		public List<BaseTemplate> GetOrdered()
		{
			List<BaseTemplate> result = new List<BaseTemplate>();
			List<BaseTemplate> visited = new List<BaseTemplate>();
			foreach (BaseTemplate template in FindAll(delegate(BaseTemplate t) { return !t.GenerateLast(); }))
			{
				AddAfterReferenced(template, result, visited, false);
			}
			foreach (BaseTemplate template in FindAll(delegate(BaseTemplate t) { return t.GenerateLast(); }))
			{
				AddAfterReferenced(template, result, visited, true);
			}
			return result;
		}

		private void AddAfterReferenced(BaseTemplate pTemplate, List<BaseTemplate> pResult, List<BaseTemplate> pVisited, bool pLast)
		{
			if (pVisited.Contains(pTemplate))
			{
				return;
			}
			pVisited.Add(pTemplate);
			foreach (EntityReferenceInfo reference in pTemplate.GetReferenced())
			{
				BaseTemplate needed = reference.Entity as BaseTemplate;
				if (reference.Info.IsRequired && needed != null && Contains(needed) && needed.GenerateLast() == pLast)
				{
					AddAfterReferenced(needed, pResult, pVisited, pLast);
				}
			}
			pResult.Add(pTemplate);
		}
	}
}
