using System;
using System.Collections.Generic;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Templates;

namespace EldaLio.Framework.Prj
{
	/// <summary>
	/// A project generated from a database repository (the business-object layer).
	/// </summary>
	public class DbProject : BaseProject
	{
		private DbRepository _dbRepository;

		public new Templates.DbProjectTemplate ProjectTemplate
		{
			get { return (Templates.DbProjectTemplate)base.ProjectTemplate; }
		}

		public DbRepository DbRepository
		{
			get { return _dbRepository; }
			set
			{
				_dbRepository = value;
				OnPropertyChanged("DbRepository");
			}
		}

		public void SetDbRepositoryInformation(DbRepository pDbRepository)
		{
			DbRepository = pDbRepository;
		}

		protected internal override BaseItem NewItem()
		{
			return new DbItem();
		}

		/// <summary>
		/// The item whose template maps the table.
		/// </summary>
		public DbItem FindDbItem(BaseTable pTable)
		{
			foreach (BaseItem item in Items)
			{
				DbItemTemplate template = item.ItemTemplate as DbItemTemplate;
				if (template != null && !item.IsDeleted && template.IsMapping(pTable))
				{
					return (DbItem)item;
				}
			}
			return null;
		}

		/// <summary>
		/// The classes of the generated project and their properties, as data sources.
		/// </summary>
		public DataObjectList GetDataObjects()
		{
			DbProjectTemplate template = ProjectTemplate as DbProjectTemplate;
			return template == null ? new DataObjectList() : template.GetDataObjects();
		}

		/// <summary>
		/// The properties that the relation of the reference joins, column by column: the property of the object that
		/// holds the reference (key) and the property of the referenced object (value).
		/// </summary>
		public List<KeyValuePair<IDataProperty, IDataProperty>> GetRelatedProperties(DataPropertyObjectReference pReference)
		{
			if (pReference == null)
			{
				throw new ArgumentNullException("pReference");
			}
			List<KeyValuePair<IDataProperty, IDataProperty>> result = new List<KeyValuePair<IDataProperty, IDataProperty>>();
			Relation relation = null;
			foreach (DataStore dataStore in DbRepository.DataStores)
			{
				relation = relation ?? dataStore.Relations[pReference.ID];
			}
			if (relation == null)
			{
				return result;
			}
			foreach (RelationAssociation association in relation.Associations)
			{
				////a collection is held by the parent (primary) side, a single reference by the child (foreign) side
				Column own = pReference.IsCollection ? association.PrimaryColumn : association.ForeignColumn;
				Column related = pReference.IsCollection ? association.ForeignColumn : association.PrimaryColumn;
				IDataProperty target = FindProperty(pReference.DataObject, own);
				IDataProperty source = FindProperty(pReference.ReferencedObject, related);
				if (target != null && source != null)
				{
					result.Add(new KeyValuePair<IDataProperty, IDataProperty>(target, source));
				}
			}
			return result;
		}

		/// <summary>
		/// The properties of the holding object (pTarget) or of the referenced object that the reference's relation joins.
		/// </summary>
		public List<IDataProperty> GetRelatedProperties(DataPropertyObjectReference pReference, bool pTarget)
		{
			List<IDataProperty> result = new List<IDataProperty>();
			foreach (KeyValuePair<IDataProperty, IDataProperty> pair in GetRelatedProperties(pReference))
			{
				result.Add(pTarget ? pair.Key : pair.Value);
			}
			return result;
		}

		private static IDataProperty FindProperty(DataObject pDataObject, Column pColumn)
		{
			return pDataObject == null ? null : pDataObject.DataProperties.Find(delegate(IDataProperty p) { return p.Column == pColumn; });
		}
	}

	/// <summary>
	/// An item of a DbProject.
	/// </summary>
	public class DbItem : BaseItem
	{
	}
}

namespace EldaLio.Framework.Templates
{
	using EldaLio.Framework.Prj;

	/// <summary>
	/// The template of a DbProject.
	/// </summary>
	[Serializable]
	public abstract class DbProjectTemplate : BaseProjectTemplate
	{
		protected DbProjectTemplate() { }

		protected DbProjectTemplate(DbProject pProject) : base(pProject) { }

		/// <summary>
		/// The name of the generated property for the column.
		/// </summary>
		public virtual string GetPropertyName(Column pColumn)
		{
			return Utils.GetPropertyName(pColumn.Name);
		}

		public virtual DataObjectList GetDataObjects()
		{
			return new DataObjectList();
		}
	}

	/// <summary>
	/// The template of an item of a DbProject.
	/// </summary>
	[Serializable]
	public abstract class DbItemTemplate : BaseItemTemplate
	{
		protected DbItemTemplate() { }

		protected DbItemTemplate(DbItem pItem) : base(pItem) { }

		/// <summary>
		/// True when the item is generated for that table.
		/// </summary>
		public virtual bool IsMapping(BaseTable pTable)
		{
			return false;
		}
	}
}

namespace EldaLio.Framework.Templates
{
	using EldaLio.Framework.DBRepository;

	/// <summary>
	/// The template of a business-object layer: maps tables of a data store to classes.
	/// </summary>
	public interface IBOLayer
	{
		DataStore DataStore { get; set; }

		/// <summary>
		/// Adds an item that maps the table; null when the table is mapped already.
		/// </summary>
		BaseTemplate AddTable(BaseTable pTable);
	}
}
