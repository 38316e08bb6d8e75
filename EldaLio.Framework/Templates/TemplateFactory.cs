using System;
using System.Collections.Generic;
using System.Reflection;
using EldaLio.Framework.Prj;

namespace EldaLio.Framework.Templates
{
	public enum DesignerTypes
	{
		None,
		Form,
		FormDesigner,
		WebForms
	}

	public enum CollectionPreference
	{
		Any,
		DpRef,
		GenOnlyNested,
		OneToOneOnly
	}

	[Flags]
	public enum DataEntityType
	{
		None = 0,
		NotSetOrAny = 0,
		Table = 1,
		View = 2,
		StoreProcedure = 4,
		Column = 8,
		ForeignKey = 16,
		ForeignKeyColumn = 32,
		DataSource = 64,
		DataSourceAndTable = DataSource | Table,
		DataColumn = 128,
		Property = 256,
		Action = 512,
		Control = 1024,
		FormTemplate = 2048,
		DataSourceTemplate = 4096,
		BrowseFormProperty = 8192,
		Format = 16384,
		FirstNode = 32768,
		All = 65535
	}

	/// <summary>
	/// Marks a class as a template: its name, description and the default name of what it creates.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public class TemplateAttribute : Attribute
	{
		private string _name;
		private string _description;
		private string _defaultName;
		private bool _isVisible = true;

		public TemplateAttribute(string pName, string pDescription, string pDefaultName)
		{
			_name = pName;
			_description = pDescription;
			_defaultName = pDefaultName;
		}

		public string Name { get { return _name; } }
		public string Description { get { return _description; } }
		public string DefaultName { get { return _defaultName; } }
		public Type ParentTemplate { get; set; }
		public Type SymbolObjectType { get; set; }
		public Type ConfigurationClass { get; set; }
		public Type DataPropertyType { get; set; }
		public bool SingleInstance { get; set; }
		public bool IsRequired { get; set; }
		public bool IsVisible { get { return _isVisible; } set { _isVisible = value; } }
		public string GroupName { get; set; }
		public string GroupIconResource { get; set; }
		public DataEntityType DataEntityType { get; set; }
		public CollectionPreference CollectionPreference { get; set; }
		public DesignerTypes DesignerType { get; set; }
	}

	/// <summary>
	/// What the TemplateFactory knows of a template class.
	/// </summary>
	public class TplInfo
	{
		private Type _templateType;
		private TemplateAttribute _attribute;

		public TplInfo(Type pTemplateType, TemplateAttribute pAttribute)
		{
			_templateType = pTemplateType;
			_attribute = pAttribute;
		}

		public Type TemplateType { get { return _templateType; } }
		public TemplateAttribute Attribute { get { return _attribute; } }

		/// <summary>
		/// The full name of the template class.
		/// </summary>
		public string Name { get { return _templateType.FullName; } }
		public string DisplayName { get { return _attribute.Name; } }
		public string Description { get { return _attribute.Description; } }
		public string DefaultName { get { return _attribute.DefaultName; } }
		public Type SymbolObjectType { get { return _attribute.SymbolObjectType; } }
		public Type ParentTemplate { get { return _attribute.ParentTemplate; } }
		public Type ConfigurationClass { get { return _attribute.ConfigurationClass; } }
		public Type DataPropertyType { get { return _attribute.DataPropertyType; } }
		public bool SingleInstance { get { return _attribute.SingleInstance; } }
		public bool IsRequired { get { return _attribute.IsRequired; } }
		public string GroupName { get { return _attribute.GroupName; } }
		public DataEntityType DataEntityType { get { return _attribute.DataEntityType; } }

		/// <summary>
		/// The templates from the project template down to this one (following ParentTemplate).
		/// </summary>
		public TplInfo[] ChainInfo
		{
			get
			{
				List<TplInfo> chain = new List<TplInfo>();
				for (TplInfo info = this; info != null; info = info.ParentTemplate == null ? null : TemplateFactory.Current.FindInfo(info.ParentTemplate))
				{
					chain.Insert(0, info);
				}
				return chain.ToArray();
			}
		}

		public override string ToString()
		{
			return DisplayName;
		}
	}

	/// <summary>
	/// Finds the template classes ([Template]) of the loaded assemblies and creates templates.
	/// </summary>
	public class TemplateFactory
	{
		private static TemplateFactory _current;
		private Dictionary<Type, TplInfo> _infos = new Dictionary<Type, TplInfo>();
		private List<Assembly> _assemblies = new List<Assembly>();
		private List<TplInfo> _quickStarts = new List<TplInfo>();

		public static TemplateFactory Current
		{
			get
			{
				if (_current == null)
				{
					_current = new TemplateFactory();
				}
				return _current;
			}
		}

		public ICollection<TplInfo> Templates
		{
			get
			{
				RegisterLoadedAssemblies();
				return _infos.Values;
			}
		}

		/// <summary>
		/// The quick starts ([Template] classes that are IQuickStart) of the loaded assemblies.
		/// </summary>
		public List<TplInfo> QuickStarts
		{
			get
			{
				RegisterLoadedAssemblies();
				return _quickStarts;
			}
		}

		/// <summary>
		/// Adds the template classes (and quick starts) of an assembly.
		/// </summary>
		public void RegisterAssembly(Assembly pAssembly)
		{
			if (pAssembly == null || _assemblies.Contains(pAssembly) || pAssembly.IsDynamic)
			{
				return;
			}
			_assemblies.Add(pAssembly);
			// templates derive from the framework: an assembly without it holds none, and its types may need assemblies
			// that are not here (the database driver the web project copies, MySql.Data, without Google.Protobuf)
			if (pAssembly != typeof(BaseTemplate).Assembly && !Array.Exists(pAssembly.GetReferencedAssemblies(), delegate(AssemblyName n) { return n.Name == typeof(BaseTemplate).Assembly.GetName().Name; }))
			{
				return;
			}
			Type[] types;
			try
			{
				types = pAssembly.GetTypes();
			}
			catch (ReflectionTypeLoadException ex)
			{
				types = Array.FindAll(ex.Types, delegate(Type t) { return t != null; });
			}
			foreach (Type type in types)
			{
				bool isQuickStart = typeof(IQuickStart).IsAssignableFrom(type);
				if (!typeof(BaseTemplate).IsAssignableFrom(type) && !isQuickStart)
				{
					continue;
				}
				TemplateAttribute[] attributes = (TemplateAttribute[])type.GetCustomAttributes(typeof(TemplateAttribute), false);
				if (attributes.Length > 0 && isQuickStart)
				{
					_quickStarts.Add(new TplInfo(type, attributes[0]));
				}
				else if (attributes.Length > 0)
				{
					_infos[type] = new TplInfo(type, attributes[0]);
				}
			}
		}

		private void RegisterLoadedAssemblies()
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				RegisterAssembly(assembly);
			}
		}

		public TplInfo FindInfo(Type pTemplateType)
		{
			if (pTemplateType == null)
			{
				throw new ArgumentNullException("pTemplateType");
			}
			RegisterAssembly(pTemplateType.Assembly);
			TplInfo info;
			_infos.TryGetValue(pTemplateType, out info);
			return info;
		}

		/// <summary>
		/// The property templates that can show the property: a lookup (ForeignKeyColumn) for a reference to one
		/// object, a template made for the property's type (DataPropertyType), else the column templates.
		/// </summary>
		public List<TplInfo> GetPossibleTemplatesFor(IDataProperty pProperty, Prj.BaseItem pItem)
		{
			if (pProperty == null)
			{
				throw new ArgumentNullException("pProperty");
			}
			List<TplInfo> result = new List<TplInfo>();
			DataPropertyObjectReference reference = pProperty as DataPropertyObjectReference;
			if (reference != null && reference.IsCollection)
			{
				return result;
			}
			Type propertyType = pProperty.PropertyType == null ? null : Nullable.GetUnderlyingType(pProperty.PropertyType) ?? pProperty.PropertyType;
			foreach (TplInfo info in Templates)
			{
				if (info.TemplateType.IsAbstract || !typeof(IBoundPropertyTemplate).IsAssignableFrom(info.TemplateType))
				{
					continue;
				}
				bool lookup = (info.DataEntityType & DataEntityType.ForeignKeyColumn) != 0;
				if (reference != null || lookup)
				{
					if (reference != null && lookup)
					{
						result.Add(info);
					}
				}
				else if (info.DataPropertyType != null)
				{
					if (info.DataPropertyType == propertyType)
					{
						result.Add(info);
					}
				}
				else if ((info.DataEntityType & (DataEntityType.Column | DataEntityType.DataColumn | DataEntityType.Property)) != 0)
				{
					result.Add(info);
				}
			}
			return result;
		}

		/// <summary>
		/// Finds a template by the full name of its class.
		/// </summary>
		public TplInfo FindInfo(string pTemplateFullName)
		{
			RegisterLoadedAssemblies();
			foreach (TplInfo info in _infos.Values)
			{
				if (info.Name == pTemplateFullName)
				{
					return info;
				}
			}
			return null;
		}

		/// <summary>
		/// Creates a template that belongs to another one (an extension item, a control...).
		/// </summary>
		public BaseTemplate Create(TplInfo pInfo, BaseTemplate pParent)
		{
			if (pInfo == null)
			{
				throw new ArgumentNullException("pInfo");
			}
			if (pParent == null)
			{
				throw new ArgumentNullException("pParent");
			}
			BaseTemplate template = Instantiate(pInfo, pParent);
			// a template names the page's methods and controls after itself (DropDown_GetFilters): a second one of a kind in a page is numbered, as its controls are
			string name = template.Name;
			for (int i = 1; pParent.Item is UIItem && pParent.Item.Templates[name] != null; i++)
			{
				template.Name = name = pInfo.DisplayName + i;
			}
			pParent.Templates.Add(template);
			Initialize(template, pInfo);
			return template;
		}

		public BaseTemplate Create(Type pTemplateType, BaseTemplate pParent)
		{
			return Create(FindInfo(pTemplateType), pParent);
		}

		public BaseTemplate CreateTemplate(string pTemplateFullName, BaseTemplate pParent, bool pInitialize)
		{
			TplInfo info = FindInfo(pTemplateFullName);
			if (info == null)
			{
				throw new Exception("Template not found: " + pTemplateFullName);
			}
			if (pInitialize)
			{
				return Create(info, pParent);
			}
			BaseTemplate template = Instantiate(info, pParent);
			pParent.Templates.Add(template);
			return template;
		}

		/// <summary>
		/// Creates a template through the constructor that takes its owner (project, item or parent template).
		/// </summary>
		public BaseTemplate Instantiate(TplInfo pInfo, object pOwner)
		{
			foreach (ConstructorInfo ctor in pInfo.TemplateType.GetConstructors())
			{
				ParameterInfo[] parameters = ctor.GetParameters();
				if (parameters.Length == 1 && parameters[0].ParameterType.IsInstanceOfType(pOwner))
				{
					BaseTemplate template = (BaseTemplate)ctor.Invoke(new object[] { pOwner });
					template.SetTplInfo(pInfo);
					return template;
				}
			}
			throw new Exception("The template " + pInfo.Name + " has no constructor for a " + pOwner.GetType().Name);
		}

		/// <summary>
		/// The type of the owner the template is created for (the parameter of its owner constructor).
		/// </summary>
		public Type GetOwnerType(TplInfo pInfo)
		{
			foreach (ConstructorInfo ctor in pInfo.TemplateType.GetConstructors())
			{
				ParameterInfo[] parameters = ctor.GetParameters();
				if (parameters.Length == 1)
				{
					return parameters[0].ParameterType;
				}
			}
			return null;
		}

		/// <summary>
		/// Gives the template its symbols object (joined to the global one of the project) and lets it set up.
		/// </summary>
		public void Initialize(BaseTemplate pTemplate, TplInfo pInfo)
		{
			pTemplate.SetTplInfo(pInfo);
			pTemplate.InitializeSymbols();
			pTemplate.InitializeTemplates();
		}
	}
}
