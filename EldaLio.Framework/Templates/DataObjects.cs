using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using EldaLio.Framework.DBRepository;

namespace EldaLio.Framework.Templates
{
	/// <summary>
	/// A property of a generated class offered as a data source field.
	/// </summary>
	public interface IDataProperty : IDataEntity
	{
		/// <summary>
		/// The name of the property in the generated class.
		/// </summary>
		string PropertyName { get; }

		/// <summary>
		/// The .NET type of the property (null when it is a generated class).
		/// </summary>
		Type PropertyType { get; }
		string PropertyTypeName { get; }
		string AssemblyName { get; }
		bool CanBeRead { get; }
		bool CanBeWrite { get; }

		/// <summary>
		/// True when the property maps no column of the table.
		/// </summary>
		bool IsVirtual { get; }

		/// <summary>
		/// The column the property maps (null for a virtual property).
		/// </summary>
		Column Column { get; }

		/// <summary>
		/// The data object the property belongs to.
		/// </summary>
		DataObject DataObject { get; }
	}

	/// <summary>
	/// What a data object sets on the properties added to it.
	/// </summary>
	internal interface IOwnedDataProperty
	{
		DataObject DataObject { set; }
	}

	/// <summary>
	/// A property found in the code (not mapped to a column).
	/// </summary>
	public class VirtualProperty : IDataProperty, IOwnedDataProperty
	{
		private Guid _id;
		private readonly string _name;
		private readonly string _netType;
		private readonly string _assemblyName;
		private readonly bool _canBeRead;
		private readonly bool _canBeWrite;
		private readonly BaseTemplate _template;
		private DataObject _dataObject;

		public VirtualProperty(BaseTemplate pTemplate, string pName, string pNetType, string pAssemblyName, bool pCanBeRead, bool pCanBeWrite)
		{
			_template = pTemplate;
			_name = pName;
			_netType = pNetType;
			_assemblyName = pAssemblyName;
			_canBeRead = pCanBeRead;
			_canBeWrite = pCanBeWrite;
			_id = GetNameID(pTemplate, pName);
		}

		/// <summary>
		/// The same ID for the same property of the same item each time the code is read (templates keep it in their symbols).
		/// </summary>
		private static Guid GetNameID(BaseTemplate pTemplate, string pName)
		{
			string key = (pTemplate == null || pTemplate.Item == null ? string.Empty : pTemplate.Item.ID.ToString()) + "/" + pName;
			using (MD5 md5 = MD5.Create())
			{
				return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(key)));
			}
		}

		public Guid ID { get { return _id; } set { _id = value; } }
		public string Name { get { return _name; } }
		public string PropertyName { get { return _name; } }
		public string PropertyTypeName { get { return _netType; } }
		public string AssemblyName { get { return _assemblyName; } }
		public bool CanBeRead { get { return _canBeRead; } }
		public bool CanBeWrite { get { return _canBeWrite; } }
		public BaseTemplate Template { get { return _template; } }
		public bool IsVirtual { get { return true; } }
		public virtual Column Column { get { return null; } }
		public DataObject DataObject { get { return _dataObject; } }

		DataObject IOwnedDataProperty.DataObject { set { _dataObject = value; } }

		public Type PropertyType
		{
			get
			{
				try
				{
					return TypeUtils.GetType(_netType);
				}
				catch (Exception)
				{
					////a class of the generated project, or a generic of one
					return null;
				}
			}
		}

		public override string ToString()
		{
			return _name;
		}
	}

	/// <summary>
	/// A property that refers to another data object (or to a collection of them) through a relation.
	/// </summary>
	public class DataPropertyObjectReference : VirtualProperty
	{
		private readonly DataObject _referencedObject;
		private readonly bool _isCollection;

		public DataPropertyObjectReference(BaseTemplate pTemplate, string pName, DataObject pReferencedObject, bool pIsCollection, string pNetType, string pAssemblyName, bool pCanBeRead, bool pCanBeWrite)
			: base(pTemplate, pName, pNetType, pAssemblyName, pCanBeRead, pCanBeWrite)
		{
			_referencedObject = pReferencedObject;
			_isCollection = pIsCollection;
		}

		public DataObject ReferencedObject { get { return _referencedObject; } }
		public bool IsCollection { get { return _isCollection; } }

		/// <summary>
		/// The foreign key column of a reference to one object (its relation's first), which a lookup edits; null for a collection.
		/// </summary>
		public override Column Column
		{
			get
			{
				Prj.DbProject project = _isCollection || Template == null ? null : Template.Project as Prj.DbProject;
				List<KeyValuePair<IDataProperty, IDataProperty>> columns = project == null ? null : project.GetRelatedProperties(this);
				return columns == null || columns.Count == 0 ? null : columns[0].Key.Column;
			}
		}
	}

	/// <summary>
	/// A property mapped to a column.
	/// </summary>
	public class DataProperty : IDataProperty, IOwnedDataProperty
	{
		private readonly BaseTemplate _template;
		private readonly string _name;
		private readonly Column _column;
		private readonly bool _canBeRead;
		private readonly bool _canBeWrite;
		private DataObject _dataObject;

		public DataProperty(BaseTemplate pTemplate, string pName, Column pColumn, bool pCanBeRead, bool pCanBeWrite)
		{
			_template = pTemplate;
			_name = pName;
			_column = pColumn;
			_canBeRead = pCanBeRead;
			_canBeWrite = pCanBeWrite;
		}

		public Guid ID { get { return _column.ID; } }
		public string Name { get { return _name; } }
		public string PropertyName { get { return _name; } }
		public Column Column { get { return _column; } }
		public Type PropertyType { get { return _column.DotNetType; } }
		public string PropertyTypeName { get { return _column.DotNetType.FullName; } }
		public string AssemblyName { get { return null; } }
		public bool CanBeRead { get { return _canBeRead; } }
		public bool CanBeWrite { get { return _canBeWrite; } }
		public BaseTemplate Template { get { return _template; } }
		public bool IsVirtual { get { return false; } }
		public DataObject DataObject { get { return _dataObject; } }

		DataObject IOwnedDataProperty.DataObject { set { _dataObject = value; } }

		public override string ToString()
		{
			return _name;
		}
	}

	public class DataPropertyList : List<IDataProperty>
	{
		public IDataProperty this[Guid pID]
		{
			get { return Find(delegate(IDataProperty p) { return p.ID == pID; }); }
		}

		public IDataProperty this[string pName]
		{
			get { return Find(delegate(IDataProperty p) { return p.Name == pName; }); }
		}

		/// <summary>
		/// The properties of the kinds asked for: references to one object, simple properties (only those whose column
		/// is unique when pOnlyUnique), references to collections.
		/// </summary>
		public DataPropertyList GetAll(bool pObjectReferences, bool pOnlyUnique, bool pSimpleProperties, bool pCollections)
		{
			DataPropertyList result = new DataPropertyList();
			foreach (IDataProperty property in this)
			{
				DataPropertyObjectReference reference = property as DataPropertyObjectReference;
				if (reference != null)
				{
					if (reference.IsCollection ? pCollections : pObjectReferences)
					{
						result.Add(property);
					}
				}
				else if (pSimpleProperties && (!pOnlyUnique || IsUnique(property.Column)))
				{
					result.Add(property);
				}
			}
			return result;
		}

		private static bool IsUnique(Column pColumn)
		{
			if (pColumn == null)
			{
				return false;
			}
			foreach (Key key in pColumn.Table.Keys)
			{
				if ((key.IsPrimary || key.IsUnique) && key.Columns.Count == 1 && key.Columns[0].Column == pColumn)
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// The base of data objects: the template that generates the class.
	/// </summary>
	public abstract class BaseDataObject
	{
		private readonly BaseTemplate _template;

		protected BaseDataObject(BaseTemplate pTemplate)
		{
			_template = pTemplate;
		}

		public BaseTemplate Template { get { return _template; } }
	}

	/// <summary>
	/// A generated class (with its properties) offered as a data source.
	/// </summary>
	public class DataObject : BaseDataObject, IDataEntity
	{
		private readonly DataPropertyList _dataProperties = new DataPropertyList();
		private readonly Guid _dataStoreTableId;
		private readonly string _name;
		private readonly string _nameSpace;

		public DataObject(BaseTemplate pTemplate, Guid pDataStoreTableId, string pName, string pNameSpace) : base(pTemplate)
		{
			_dataStoreTableId = pDataStoreTableId;
			_name = pName;
			_nameSpace = pNameSpace;
		}

		/// <summary>
		/// The data object stands for its table.
		/// </summary>
		public Guid ID { get { return _dataStoreTableId; } }
		public Guid DataStoreTableId { get { return _dataStoreTableId; } }
		public string Name { get { return _name; } }
		public string NameSpace { get { return _nameSpace; } }
		public DataPropertyList DataProperties { get { return _dataProperties; } }

		public string ObjectTypeName
		{
			get { return string.IsNullOrEmpty(_nameSpace) ? _name : _nameSpace + "." + _name; }
		}

		public string FullName
		{
			get { return ObjectTypeName; }
		}

		/// <summary>
		/// The properties that are no references to other data objects.
		/// </summary>
		public DataPropertyList SimpleProperties
		{
			get { return _dataProperties.GetAll(false, false, true, false); }
		}

		/// <summary>
		/// The references to other data objects (and collections of them).
		/// </summary>
		public DataPropertyList ObjectProperties
		{
			get { return _dataProperties.GetAll(true, false, false, true); }
		}

		public void AddProperty(IDataProperty pProperty)
		{
			((IOwnedDataProperty)pProperty).DataObject = this;
			_dataProperties.Add(pProperty);
		}

		public override string ToString()
		{
			return _name;
		}
	}

	public class DataObjectList : List<DataObject>
	{
		public DataObject this[Guid pID]
		{
			get { return Find(delegate(DataObject d) { return d.ID == pID; }); }
		}

		/// <summary>
		/// The data objects by name.
		/// </summary>
		public DataObjectList GetSorted()
		{
			DataObjectList result = new DataObjectList();
			result.AddRange(this);
			result.Sort(delegate(DataObject a, DataObject b) { return string.Compare(a.Name, b.Name, StringComparison.Ordinal); });
			return result;
		}
	}

	/// <summary>
	/// Reads the attributes of the parsed code.
	/// </summary>
	public static class EldaLioSourceHelpers
	{
		/// <summary>
		/// The argument pArgumentName of the attribute pAttributeName in the sections, or null.
		/// </summary>
		public static ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeArgument HasAttribute(IList pAttributeSections, string pAttributeName, string pArgumentName)
		{
			foreach (ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeSection section in pAttributeSections)
			{
				foreach (ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.Attribute attribute in section.Attributes)
				{
					if (attribute.AttributeType.Name != pAttributeName)
					{
						continue;
					}
					foreach (ActiproSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeArgument argument in attribute.Arguments)
					{
						if (argument.Name == pArgumentName)
						{
							return argument;
						}
					}
				}
			}
			return null;
		}
	}

	/// <summary>
	/// The templates and entities a template refers to (what it needs to be generated).
	/// </summary>
	public class ReferenceInfo
	{
		public ReferenceInfo(bool pIsRequired)
		{
			IsRequired = pIsRequired;
		}

		public bool IsRequired { get; private set; }
		public string Description { get; set; }
	}

	public class EntityReferenceInfo
	{
		public EntityReferenceInfo(BaseTemplate pTemplate, object pEntity, ReferenceInfo pInfo)
		{
			Template = pTemplate;
			Entity = pEntity;
			Info = pInfo;
		}

		public BaseTemplate Template { get; private set; }
		public object Entity { get; private set; }
		public ReferenceInfo Info { get; private set; }

		public override bool Equals(object pOther)
		{
			EntityReferenceInfo other = pOther as EntityReferenceInfo;
			return other != null && other.Template == Template && Equals(other.Entity, Entity);
		}

		public override int GetHashCode()
		{
			return (Entity == null ? 0 : Entity.GetHashCode()) ^ (Template == null ? 0 : Template.GetHashCode());
		}
	}

	public class ReferenceInfoCollection : List<EntityReferenceInfo>
	{
	}
}
