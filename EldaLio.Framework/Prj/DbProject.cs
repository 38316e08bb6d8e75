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
