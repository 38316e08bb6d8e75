using System;
using System.Collections;
using System.Collections.Generic;
using EldaLio.Framework.DBRepository;

namespace EldaLio.Framework.Templates
{
	/// <summary>
	/// A property of a generated class offered as a data source field.
	/// </summary>
	public interface IDataProperty : IDataEntity
	{
		string NetType { get; }
		string AssemblyName { get; }
		bool CanBeRead { get; }
		bool CanBeWrite { get; }
	}

	/// <summary>
	/// A property found in the code (not mapped to a column).
	/// </summary>
	public class VirtualProperty : IDataProperty
	{
		public VirtualProperty(BaseTemplate pTemplate, string pName, string pNetType, string pAssemblyName, bool pCanBeRead, bool pCanBeWrite)
		{
			Template = pTemplate;
			Name = pName;
			NetType = pNetType;
			AssemblyName = pAssemblyName;
			CanBeRead = pCanBeRead;
			CanBeWrite = pCanBeWrite;
			ID = Guid.NewGuid();
		}

		public Guid ID { get; set; }
		public string Name { get; private set; }
		public string NetType { get; private set; }
		public string AssemblyName { get; private set; }
		public bool CanBeRead { get; private set; }
		public bool CanBeWrite { get; private set; }
		public BaseTemplate Template { get; private set; }

		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>
	/// A property that refers to another data object (or to a collection of them).
	/// </summary>
	public class DataPropertyObjectReference : VirtualProperty
	{
		public DataPropertyObjectReference(BaseTemplate pTemplate, string pName, DataObject pReference, bool pIsCollection, string pNetType, string pAssemblyName, bool pCanBeRead, bool pCanBeWrite)
			: base(pTemplate, pName, pNetType, pAssemblyName, pCanBeRead, pCanBeWrite)
		{
			Reference = pReference;
			IsCollection = pIsCollection;
		}

		public DataObject Reference { get; private set; }
		public bool IsCollection { get; private set; }
	}

	/// <summary>
	/// A property mapped to a column.
	/// </summary>
	public class DataProperty : IDataProperty
	{
		public DataProperty(BaseTemplate pTemplate, string pName, Column pColumn, bool pCanBeRead, bool pCanBeWrite)
		{
			Template = pTemplate;
			Name = pName;
			Column = pColumn;
			CanBeRead = pCanBeRead;
			CanBeWrite = pCanBeWrite;
		}

		public Guid ID { get { return Column.ID; } }
		public string Name { get; private set; }
		public Column Column { get; private set; }
		public string NetType { get { return Column.DotNetType.FullName; } }
		public string AssemblyName { get { return null; } }
		public bool CanBeRead { get; private set; }
		public bool CanBeWrite { get; private set; }
		public BaseTemplate Template { get; private set; }

		public override string ToString()
		{
			return Name;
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
	}

	/// <summary>
	/// The base of data objects: the template that generates the class.
	/// </summary>
	public abstract class BaseDataObject
	{
		protected BaseDataObject(BaseTemplate pTemplate)
		{
			Template = pTemplate;
		}

		public BaseTemplate Template { get; private set; }
	}

	/// <summary>
	/// A generated class (with its properties) offered as a data source.
	/// </summary>
	public class DataObject : BaseDataObject, IDataEntity
	{
		private readonly DataPropertyList _dataProperties = new DataPropertyList();

		public DataObject(BaseTemplate pTemplate, Guid pDataStoreTableId, string pName, string pNameSpace) : base(pTemplate)
		{
			DataStoreTableId = pDataStoreTableId;
			Name = pName;
			NameSpace = pNameSpace;
		}

		public Guid DataStoreTableId { get; private set; }
		public Guid ID { get { return DataStoreTableId; } }
		public string Name { get; private set; }
		public string NameSpace { get; private set; }
		public DataPropertyList DataProperties { get { return _dataProperties; } }

		public string ObjectTypeName
		{
			get { return string.IsNullOrEmpty(NameSpace) ? Name : NameSpace + "." + Name; }
		}

		public void AddProperty(IDataProperty pProperty)
		{
			_dataProperties.Add(pProperty);
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public class DataObjectList : List<DataObject>
	{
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
