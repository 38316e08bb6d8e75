using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace EldaLio.Framework.Templates
{
	/// <summary>
	/// Something a template of a page can be bound to: a data object or one of its properties.
	/// </summary>
	public interface IDataEntity
	{
		Guid ID { get; }
		string Name { get; }
		BaseTemplate Template { get; }
	}

	/// <summary>
	/// Binds the templates of a UI item to a data object and to the properties reached from it: each template
	/// is bound to a path of names (the root object's name, then property names).
	/// </summary>
	public class DataSource
	{
		private readonly Guid _id = Guid.NewGuid();
		private string _name;
		private readonly DataObject _rootObject;
		private readonly bool _rootAsCollection;
		private readonly UIItem _item;
		private readonly Dictionary<string, BaseTemplate> _templates = new Dictionary<string, BaseTemplate>();
		private bool _notifyChanges = true;

		public DataSource(DataObject pRootObject, bool pRootAsCollection, UIItem pItem)
			: this(pRootObject == null ? null : pRootObject.Name + "DataSource", pRootObject, pRootAsCollection, pItem)
		{
		}

		public DataSource(string pName, DataObject pRootObject, bool pRootAsCollection, UIItem pItem)
		{
			if (pRootObject == null)
			{
				throw new ArgumentNullException("pRootObject");
			}
			if (pItem == null)
			{
				throw new ArgumentNullException("pItem");
			}
			_name = pName;
			_rootObject = pRootObject;
			_rootAsCollection = pRootAsCollection;
			_item = pItem;
			pItem.DataSources.Add(this);
		}

		public Guid ID { get { return _id; } }
		public string Name { get { return _name; } set { _name = value; } }
		public DataObject RootObject { get { return _rootObject; } }
		public bool RootAsCollection { get { return _rootAsCollection; } }
		public UIItem Item { get { return _item; } }

		/// <summary>
		/// The table of the root object, in the repository of the BO project.
		/// </summary>
		public DBRepository.Table Table
		{
			get
			{
				Prj.DbProject dbProject = _item.Project == null ? null : _item.Project.DbProject;
				if (dbProject == null || dbProject.DbRepository == null)
				{
					return null;
				}
				return dbProject.DbRepository.FindEntity(_rootObject.DataStoreTableId) as DBRepository.Table;
			}
		}

		/// <summary>
		/// True when a template is bound to the root object.
		/// </summary>
		public bool IsValid
		{
			get { return Template != null; }
		}

		/// <summary>
		/// The reference property of the root object that points to the root object of the other data source (null when none does).
		/// </summary>
		public DataPropertyObjectReference GetRelatedProperty(DataSource pRelatedDataSource)
		{
			if (pRelatedDataSource == null)
			{
				throw new ArgumentNullException("pRelatedDataSource");
			}
			foreach (IDataProperty property in _rootObject.ObjectProperties)
			{
				DataPropertyObjectReference reference = property as DataPropertyObjectReference;
				if (reference != null && reference.ReferencedObject == pRelatedDataSource.RootObject)
				{
					return reference;
				}
			}
			return null;
		}

		/// <summary>
		/// True while changes of the bindings tell the templates (DataSourceChanged).
		/// </summary>
		public bool NotifyChanges { get { return _notifyChanges; } set { _notifyChanges = value; } }

		/// <summary>
		/// The template bound to the root object.
		/// </summary>
		public BaseTemplate Template
		{
			get
			{
				BaseTemplate template;
				_templates.TryGetValue(_rootObject.Name, out template);
				return template;
			}
		}

		/// <summary>
		/// The templates bound to the properties.
		/// </summary>
		public List<BaseTemplate> ReferencedTemplates
		{
			get
			{
				List<BaseTemplate> result = new List<BaseTemplate>();
				foreach (KeyValuePair<string, BaseTemplate> binding in _templates)
				{
					if (binding.Key != _rootObject.Name)
					{
						result.Add(binding.Value);
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Binds the template to the path (root object name, then property names).
		/// </summary>
		public void SetTemplate(string[] pPath, Prj.ITemplate pDataSourceTemplate)
		{
			BaseTemplate pTemplate = (BaseTemplate)pDataSourceTemplate;
			if (pPath == null || pPath.Length == 0)
			{
				throw new ArgumentNullException("pPath");
			}
			if (pPath[0] != _rootObject.Name)
			{
				throw new ArgumentException("The path " + string.Join(".", pPath) + " does not start at " + _rootObject.Name);
			}
			string key = string.Join(".", pPath);
			if (pTemplate == null)
			{
				_templates.Remove(key);
				return;
			}
			foreach (KeyValuePair<string, BaseTemplate> binding in new List<KeyValuePair<string, BaseTemplate>>(_templates))
			{
				if (binding.Value == pTemplate)
				{
					_templates.Remove(binding.Key);
				}
			}
			_templates[key] = pTemplate;
			if (_notifyChanges)
			{
				NotifyDataSourceChanged(pTemplate);
			}
		}

		private static void NotifyDataSourceChanged(BaseTemplate pTemplate)
		{
			System.Reflection.MethodInfo changed = pTemplate.GetType().GetMethod("DataSourceChanged", Type.EmptyTypes);
			if (changed != null)
			{
				changed.Invoke(pTemplate, null);
			}
		}

		/// <summary>
		/// The path the template is bound to (names joined by '.'), or null.
		/// </summary>
		public string FindTemplatePath(BaseTemplate pTemplate)
		{
			foreach (KeyValuePair<string, BaseTemplate> binding in _templates)
			{
				if (binding.Value == pTemplate)
				{
					return binding.Key;
				}
			}
			return null;
		}

		/// <summary>
		/// The data object or property the template is bound to.
		/// </summary>
		public IDataEntity GetDataEntity(BaseTemplate pTemplate)
		{
			string path = FindTemplatePath(pTemplate);
			if (path == null)
			{
				return null;
			}
			string[] names = path.Split('.');
			IDataEntity entity = _rootObject;
			DataObject current = _rootObject;
			for (int i = 1; i < names.Length; i++)
			{
				if (current == null)
				{
					return null;
				}
				IDataProperty property = current.DataProperties[names[i]];
				if (property == null)
				{
					return null;
				}
				entity = property;
				DataPropertyObjectReference reference = property as DataPropertyObjectReference;
				current = reference == null ? null : reference.ReferencedObject;
			}
			return entity;
		}

		/// <summary>
		/// The reference property through which the template's property is reached (null for a property of the root object).
		/// </summary>
		public DataPropertyObjectReference GetParentDPRef(BaseTemplate pTemplate)
		{
			string path = FindTemplatePath(pTemplate);
			if (path == null)
			{
				return null;
			}
			string[] names = path.Split('.');
			if (names.Length < 3)
			{
				return null;
			}
			DataObject current = _rootObject;
			DataPropertyObjectReference reference = null;
			for (int i = 1; i < names.Length - 1 && current != null; i++)
			{
				reference = current.DataProperties[names[i]] as DataPropertyObjectReference;
				current = reference == null ? null : reference.ReferencedObject;
			}
			return reference;
		}

		/// <summary>
		/// The joins a query of the root object needs to reach the properties of referenced objects that templates
		/// are bound to: one per reference path (root, reference, ...), outer joins, shortest paths first.
		/// </summary>
		public List<JoinInfo> GetJoins()
		{
			List<string> paths = new List<string>();
			foreach (string key in _templates.Keys)
			{
				string[] names = key.Split('.');
				for (int length = 2; length < names.Length; length++)
				{
					string path = string.Join(".", names, 0, length);
					if (!paths.Contains(path))
					{
						paths.Add(path);
					}
				}
			}
			paths.Sort(delegate(string x, string y) { return x.Split('.').Length.CompareTo(y.Split('.').Length); });
			List<JoinInfo> joins = new List<JoinInfo>();
			foreach (string path in paths)
			{
				joins.Add(new JoinInfo(new DataEntity.DataSourcePath(path.Split('.')), DBRepository.DSRelationType.Left));
			}
			return joins;
		}

		public override string ToString()
		{
			return _name;
		}
	}

	/// <summary>
	/// A join of a data source's query: the path of the reference joined and the kind of join.
	/// </summary>
	public class JoinInfo
	{
		public JoinInfo(DataEntity.DataSourcePath pDataSourcePath, DBRepository.DSRelationType pJoinType)
		{
			DataSourcePath = pDataSourcePath;
			JoinType = pJoinType;
		}

		public DataEntity.DataSourcePath DataSourcePath { get; private set; }
		public DBRepository.DSRelationType JoinType { get; private set; }
	}

	/// <summary>
	/// The data sources of an item.
	/// </summary>
	public class DataSourceList : Collection<DataSource>
	{
		public bool ContainsName(string pName)
		{
			foreach (DataSource dataSource in this)
			{
				if (dataSource.Name == pName)
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// The paths of data entities (data objects and their properties) from the root object of a data source.
	/// </summary>
	public static class DataEntity
	{
		/// <summary>
		/// A path from the root object of a data source through its references (each element a data entity's name).
		/// </summary>
		public class DataSourcePath
		{
			private readonly List<DataSourcePathElement> _pathElements = new List<DataSourcePathElement>();

			public DataSourcePath(string[] pNames)
			{
				foreach (string name in pNames)
				{
					_pathElements.Add(new DataSourcePathElement(name));
				}
			}

			public List<DataSourcePathElement> PathElements { get { return _pathElements; } }
		}

		public class DataSourcePathElement
		{
			public DataSourcePathElement(string pDataEntityName)
			{
				DataEntityName = pDataEntityName;
			}

			public string DataEntityName { get; private set; }
		}
	}
}
