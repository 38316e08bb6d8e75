using System;
using System.Collections.Generic;
using EldaLio.Framework.Generic;

namespace EldaLio.Framework.DBRepository
{
	/// <summary>A column of a table: its type in the database and the generator's settings for it.</summary>
	public partial class Column : Entity
	{
		private string _dbName;
		private BaseTable _table;
		private bool _isFixedLength;

		private readonly EntityProperty<string> _dbType = new EntityProperty<string>();
		private readonly EntityProperty<int?> _dataLength = new EntityProperty<int?>();
		private readonly EntityProperty<int?> _precision = new EntityProperty<int?>();
		private readonly EntityProperty<int?> _scale = new EntityProperty<int?>();
		private readonly EntityProperty<bool> _isNullable = new EntityProperty<bool>();
		private readonly EntityProperty<bool> _isAutoNumber = new EntityProperty<bool>();
		private readonly EntityProperty<AutoNumberType> _autoNumberType = new EntityProperty<AutoNumberType>();
		private readonly EntityProperty<GwType> _gwType = new EntityProperty<GwType>();
		private readonly EntityProperty<bool> _isExcluded = new EntityProperty<bool>();
		private readonly EntityProperty<string> _label;
		private readonly EntityProperty<string> _gridHeader;
		private readonly EntityProperty<bool> _isReadOnly = new EntityProperty<bool>();
		private readonly EntityProperty<bool> _excludeFromInsert = new EntityProperty<bool>();
		private readonly EntityProperty<bool> _excludeFromUpdate = new EntityProperty<bool>();

		public Column(string pName) : base(pName)
		{
			_label = new EntityProperty<string>(delegate { return Name; });
			_gridHeader = new EntityProperty<string>(delegate { return Name; });
		}

		public string DbName
		{
			get { return _dbName; }
			set { _dbName = value; }
		}

		/// <summary>The name that queries use for the column.</summary>
		public string FullDbName
		{
			get { return DbName; }
		}

		public BaseTable Table
		{
			get { return _table; }
			set { _table = value; }
		}

		public bool IsFixedLength
		{
			get { return _isFixedLength; }
			set { _isFixedLength = value; }
		}

		/// <summary>The type's name in the database.</summary>
		public EntityProperty<string> DbType { get { return _dbType; } }
		public EntityProperty<int?> DataLength { get { return _dataLength; } }
		public EntityProperty<int?> Precision { get { return _precision; } }
		public EntityProperty<int?> Scale { get { return _scale; } }
		public EntityProperty<bool> IsNullable { get { return _isNullable; } }
		public EntityProperty<bool> IsAutoNumber { get { return _isAutoNumber; } }
		public EntityProperty<AutoNumberType> AutoNumberType { get { return _autoNumberType; } }
		public EntityProperty<GwType> GwType { get { return _gwType; } }
		/// <summary>An excluded column takes no part in the generation.</summary>
		public EntityProperty<bool> IsExcluded { get { return _isExcluded; } }
		public EntityProperty<string> Label { get { return _label; } }
		public EntityProperty<string> GridHeader { get { return _gridHeader; } }
		public EntityProperty<bool> IsReadOnly { get { return _isReadOnly; } }
		public EntityProperty<bool> ExcludeFromInsert { get { return _excludeFromInsert; } }
		public EntityProperty<bool> ExcludeFromUpdate { get { return _excludeFromUpdate; } }
	}

	/// <summary>The columns of a table; a column added here belongs to the table.</summary>
	public class Columns : EntityCollection<Column>
	{
		private readonly BaseTable _table;

		public Columns(BaseTable pTable)
		{
			_table = pTable;
		}

		public new void Add(Column pColumn)
		{
			pColumn.Table = _table;
			base.Add(pColumn);
		}

		/// <summary>
		/// The columns marked as describing the row; when none is and pGuess, the first text column out of the primary key.
		/// </summary>
		public List<Column> GetDescriptionColumns(bool pGuess)
		{
			List<Column> result = FindAll(delegate(Column c) { return c.IsDescription.Value; });
			if (result.Count == 0 && pGuess)
			{
				Column text = Find(delegate(Column c) { return c.GwType.Value == GwType.String && !c.IsPrimaryKey; });
				if (text != null)
				{
					result.Add(text);
				}
			}
			return result;
		}

		public Column GetColumnByDbName(string pDbName)
		{
			return GetColumnByDbName(pDbName, false);
		}

		public Column GetColumnByDbName(string pDbName, bool pIgnoreCase)
		{
			StringComparison vComparison = pIgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			return Find(delegate(Column pColumn) { return string.Equals(pColumn.DbName, pDbName, vComparison); });
		}
	}
}
