using System;
using System.Collections.Generic;
using EldaLio.Framework.DBRepository.Validations;
using EldaLio.Framework.Generic;

namespace EldaLio.Framework.DBRepository
{
	/// <summary>
	/// How a column gets its value: from the table, or computed by a formula (its DbName).
	/// </summary>
	public enum ColumnType
	{
		NotSpecified,
		Computed
	}

	/// <summary>
	/// How a data source joins two tables.
	/// </summary>
	public enum DSRelationType
	{
		Inner,
		Left,
		Right,
		Full,
		CustomSQL
	}

	public static class RepositoryExtensions
	{
		/// <summary>
		/// The key's columns by their order number.
		/// </summary>
		public static List<KeyColumn> GetSorted(this KeyColumns pColumns)
		{
			List<KeyColumn> result = new List<KeyColumn>(pColumns);
			result.Sort(delegate(KeyColumn a, KeyColumn b) { return a.OrderNro.CompareTo(b.OrderNro); });
			return result;
		}

		/// <summary>
		/// True for the types whose .NET values can be null themselves (strings, binaries).
		/// </summary>
		public static bool IsNullable(this GwType pGwType)
		{
			return pGwType == GwType.String || pGwType == GwType.Binary || pGwType == GwType.Unsupported;
		}
	}

	/// <summary>
	/// A value kept in an entity's custom properties.
	/// </summary>
	public class Property
	{
		public Property(string pName, string pValue)
		{
			Name = pName;
			Value = pValue;
		}

		public string Name { get; private set; }
		public string Value { get; set; }
	}

	public class PropertyCollection : List<Property>
	{
		/// <summary>
		/// The property of that name, or null.
		/// </summary>
		public Property this[string pName]
		{
			get { return Find(delegate(Property p) { return p.Name == pName; }); }
		}
	}

	/// <summary>
	/// Columns in order (the columns of one side of a relation, of a key...).
	/// </summary>
	public class ColumnList : List<Column>
	{
		public bool ContainsNullableColumn
		{
			get { return Exists(delegate(Column c) { return c.IsNullable.Value; }); }
		}
	}

	public partial class Column
	{
		private readonly EntityProperty<string> _initialValue = new EntityProperty<string>();
		private readonly EntityProperty<Justification> _justification = new EntityProperty<Justification>();
		private readonly EntityProperty<bool> _isDescription = new EntityProperty<bool>();
		private readonly EntityProperty<bool> _isVisible = new EntityProperty<bool>(delegate { return true; });
		private readonly EntityProperty<string> _formatString = new EntityProperty<string>();
		private ValidationCollection _validations;
		private readonly PropertyCollection _customProperties = new PropertyCollection();
		private ColumnType _columnType = ColumnType.NotSpecified;

		public EntityProperty<string> InitialValue { get { return _initialValue; } }

		public EntityProperty<Justification> Justification { get { return _justification; } }

		/// <summary>True for a column that describes its row to the user (shown in lists of the rows).</summary>
		public EntityProperty<bool> IsDescription { get { return _isDescription; } }

		/// <summary>True for a column shown on the pages (false keeps it off them).</summary>
		public EntityProperty<bool> IsVisible { get { return _isVisible; } }

		/// <summary>The .NET format of the column's values on the pages (d, C2...).</summary>
		public EntityProperty<string> FormatString { get { return _formatString; } }

		/// <summary>True when a unique key of the table has this column alone.</summary>
		public bool IsUnique
		{
			get
			{
				return Table != null && Table.Keys.Exists(delegate(Key k) { return k.IsUnique && k.Columns.Count == 1 && k.Columns[0].Column == this; });
			}
		}

		/// <summary>True when the database can order by the column (not a binary one).</summary>
		public bool IsSortable
		{
			get { return GwType.Value != DBRepository.GwType.Binary && GwType.Value != DBRepository.GwType.Unsupported; }
		}

		public ValidationCollection Validations
		{
			get
			{
				if (_validations == null)
				{
					_validations = new ValidationCollection(this);
					////what the schema says: a value the database numbers itself aside, a column that can't be null is required
					if (!IsNullable.Value && !IsAutoNumber.Value)
					{
						_validations.Add(new Validations.RequiredValidation(this));
					}
				}
				return _validations;
			}
		}

		public PropertyCollection CustomProperties { get { return _customProperties; } }

		public ColumnType ColumnType
		{
			get { return _columnType; }
			set { _columnType = value; }
		}

		public BaseTable Owner { get { return Table; } }

		public bool IsPrimaryKey
		{
			get
			{
				Key primaryKey = Table == null ? null : Table.PrimaryKey;
				return primaryKey != null && primaryKey.GetColumns().Contains(this);
			}
		}

		/// <summary>
		/// True when the column is on the foreign side of a relation.
		/// </summary>
		public bool IsForeign
		{
			get
			{
				foreach (TableRelation relation in GetRelations())
				{
					if (relation.Cardinality == RelationCardinality.ManyToOne)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool IsUnSupportedType
		{
			get { return GwType.Value == DBRepository.GwType.Unsupported; }
		}

		public bool HasDataLength
		{
			get { return GwType.Value == DBRepository.GwType.String && DataLength.Value.HasValue && DataLength.Value.Value > 0; }
		}

		/// <summary>
		/// The .NET type of the values: the provider's mapping of the database type, else the GwType's.
		/// </summary>
		public Type DotNetType
		{
			get
			{
				Table table = Table as Table;
				if (table != null && table.DataStore != null && table.DataStore.Database != null && table.DataStore.Database.Provider != null && DbType.Value != null)
				{
					try
					{
						foreach (DBProvider.ProviderMapping mapping in table.DataStore.Database.Provider.Mappings)
						{
							foreach (DBProvider.DbType dbType in mapping.DBTypes)
							{
								if (string.Equals(dbType.Name, DbType.Value, StringComparison.OrdinalIgnoreCase) && dbType.Type != null)
								{
									return dbType.Type;
								}
							}
						}
					}
					catch (Exception)
					{
					}
				}
				switch (GwType.Value)
				{
					case DBRepository.GwType.Numeric:
						return Scale.Value.GetValueOrDefault() > 0 ? typeof(decimal) : typeof(int);
					case DBRepository.GwType.String:
						return typeof(string);
					case DBRepository.GwType.DateTime:
						return typeof(DateTime);
					case DBRepository.GwType.TimeSpan:
						return typeof(TimeSpan);
					case DBRepository.GwType.Boolean:
						return typeof(bool);
					case DBRepository.GwType.Guid:
						return typeof(Guid);
					case DBRepository.GwType.Binary:
						return typeof(byte[]);
					default:
						return typeof(object);
				}
			}
		}

		/// <summary>
		/// The type of a nullable value of the column (Nullable&lt;T&gt; of a value type).
		/// </summary>
		public Type DotNetNullableType
		{
			get
			{
				Type type = DotNetType;
				return type.IsValueType ? typeof(Nullable<>).MakeGenericType(type) : type;
			}
		}

		/// <summary>
		/// The relations of the column's table in which the column takes part.
		/// </summary>
		public List<TableRelation> GetRelations()
		{
			List<TableRelation> result = new List<TableRelation>();
			if (Table == null)
			{
				return result;
			}
			foreach (Relation relation in Table.Relations)
			{
				TableRelation tableRelation = relation.GetTableRelation(Table);
				if (tableRelation.TableColumns.Contains(this))
				{
					result.Add(tableRelation);
				}
			}
			return result;
		}

		/// <summary>
		/// The relations of the column from pTable to its parent tables.
		/// </summary>
		public List<TableRelation> GetRelations(BaseTable pTable)
		{
			return GetRelations().FindAll(delegate(TableRelation r) { return r.Table == pTable && r.Cardinality == RelationCardinality.ManyToOne; });
		}

		/// <summary>
		/// The column of pRelatedTable this column is joined to by a relation.
		/// </summary>
		public Column GetRelatedColumn(BaseTable pRelatedTable)
		{
			foreach (TableRelation relation in GetRelations())
			{
				if (relation.RelatedTable == pRelatedTable)
				{
					return relation.Relation.GetRelatedColumn(this);
				}
			}
			return null;
		}

		public string GetHelp(bool pIncludeDescription, bool pIncludeComments)
		{
			List<string> help = new List<string>();
			if (pIncludeDescription && !string.IsNullOrEmpty(Description))
			{
				help.Add(Description);
			}
			if (pIncludeComments && !string.IsNullOrEmpty(Comments))
			{
				help.Add(Comments);
			}
			return help.Count > 0 ? string.Join(" ", help.ToArray()) : Name;
		}
	}

	public partial class Key
	{
		public bool IsIndex
		{
			get { return _isIndex; }
		}

		/// <summary>
		/// The key's columns in their order.
		/// </summary>
		public ColumnList GetColumns()
		{
			ColumnList result = new ColumnList();
			foreach (KeyColumn keyColumn in Columns.GetSorted())
			{
				result.Add(keyColumn.Column);
			}
			return result;
		}

		public bool IsComposite
		{
			get { return Columns.Count > 1; }
		}

		public bool IsAutoNumbered
		{
			get { return Columns.Exists(delegate(KeyColumn c) { return c.Column.IsAutoNumber.Value; }); }
		}

		/// <summary>
		/// The relations to parent tables that use columns of this key.
		/// </summary>
		public List<TableRelation> GetTableRelations()
		{
			List<TableRelation> result = new List<TableRelation>();
			foreach (Column column in GetColumns())
			{
				foreach (TableRelation relation in column.GetRelations())
				{
					if (relation.Cardinality == RelationCardinality.ManyToOne && !result.Exists(delegate(TableRelation r) { return r.Relation == relation.Relation; }))
					{
						result.Add(relation);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// True when the key's columns are foreign ones (all of them, or any when pAll is false).
		/// </summary>
		public bool IsForeign(bool pAll, bool pIncludeSelfReferences, BaseTable pRelatedTable)
		{
			ColumnList columns = GetColumns();
			Predicate<Column> isForeign = delegate(Column c)
			{
				return c.GetRelations().Exists(delegate(TableRelation r)
				{
					return r.Cardinality == RelationCardinality.ManyToOne
						&& (pIncludeSelfReferences || !r.Relation.IsSelfReferencing)
						&& (pRelatedTable == null || r.RelatedTable == pRelatedTable);
				});
			};
			return columns.Count > 0 && (pAll ? columns.TrueForAll(isForeign) : columns.Exists(isForeign));
		}
	}

	public partial class Relation
	{
		public Table ParentTable
		{
			get { return Associations.Count == 0 || Associations[0].PrimaryColumn == null ? null : Associations[0].PrimaryColumn.Table as Table; }
		}

		public Table ChildTable
		{
			get { return Associations.Count == 0 || Associations[0].ForeignColumn == null ? null : Associations[0].ForeignColumn.Table as Table; }
		}

		public bool IsSelfReferencing
		{
			get { return ParentTable != null && ParentTable == ChildTable; }
		}

		public bool Contains(Column pColumn)
		{
			return Associations.Exists(delegate(RelationAssociation a) { return a.PrimaryColumn == pColumn || a.ForeignColumn == pColumn; });
		}

		/// <summary>
		/// The column at the other side of the relation.
		/// </summary>
		public Column GetRelatedColumn(Column pColumn)
		{
			foreach (RelationAssociation association in Associations)
			{
				if (association.ForeignColumn == pColumn)
				{
					return association.PrimaryColumn;
				}
				if (association.PrimaryColumn == pColumn)
				{
					return association.ForeignColumn;
				}
			}
			return null;
		}

		/// <summary>
		/// The relation seen from one of its tables (the child side of a self reference).
		/// </summary>
		public TableRelation GetTableRelation(BaseTable pTable)
		{
			return new TableRelation(this, pTable, pTable != ChildTable);
		}

		protected internal override ValidationResult ValidateEntity()
		{
			ValidationResult result = base.ValidateEntity();
			if (Associations.Count == 0 || Associations.Exists(delegate(RelationAssociation a) { return a.PrimaryColumn == null || a.ForeignColumn == null; }))
			{
				result.AddError(this, "The relation " + Name + " has no columns.");
			}
			return result;
		}
	}

	/// <summary>
	/// A relation seen from one of its tables: that table's columns, the related table and its columns.
	/// </summary>
	public class TableRelation
	{
		private readonly Relation _relation;
		private readonly BaseTable _table;
		private readonly bool _isParentSide;

		public TableRelation(Relation pRelation, BaseTable pTable, bool pIsParentSide)
		{
			_relation = pRelation;
			_table = pTable;
			_isParentSide = pIsParentSide;
		}

		public Relation Relation { get { return _relation; } }
		public BaseTable Table { get { return _table; } }
		public string Name { get { return _relation.Name; } }
		public bool IsValid { get { return _relation.IsValid; } }

		public BaseTable RelatedTable
		{
			get { return _isParentSide ? (BaseTable)_relation.ChildTable : _relation.ParentTable; }
		}

		/// <summary>
		/// OneToMany from the parent table, ManyToOne from the child table.
		/// </summary>
		public RelationCardinality Cardinality
		{
			get { return _isParentSide ? RelationCardinality.OneToMany : RelationCardinality.ManyToOne; }
		}

		public ColumnList TableColumns
		{
			get { return GetColumns(_isParentSide); }
		}

		public ColumnList RelatedTableColumns
		{
			get { return GetColumns(!_isParentSide); }
		}

		private ColumnList GetColumns(bool pPrimary)
		{
			ColumnList result = new ColumnList();
			foreach (RelationAssociation association in _relation.Associations)
			{
				result.Add(pPrimary ? association.PrimaryColumn : association.ForeignColumn);
			}
			return result;
		}

		/// <summary>
		/// The unique key of the parent table that the relation points to.
		/// </summary>
		public Key GetParentKey()
		{
			return FindKey(_relation.ParentTable, GetColumns(true));
		}

		/// <summary>
		/// The key of the child table made of the relation's foreign columns.
		/// </summary>
		public Key GetChildKey()
		{
			return FindKey(_relation.ChildTable, GetColumns(false));
		}

		private static Key FindKey(BaseTable pTable, ColumnList pColumns)
		{
			if (pTable == null)
			{
				return null;
			}
			Key found = null;
			foreach (Key key in pTable.Keys)
			{
				ColumnList keyColumns = key.GetColumns();
				if (keyColumns.Count == pColumns.Count && pColumns.TrueForAll(delegate(Column c) { return keyColumns.Contains(c); }))
				{
					if (key.IsPrimary)
					{
						return key;
					}
					if (found == null || (key.IsUnique && !found.IsUnique))
					{
						found = key;
					}
				}
			}
			return found;
		}

		/// <summary>
		/// True when the parent side is the parent table's primary key.
		/// </summary>
		public bool IsBaseOnPrimary
		{
			get
			{
				Key key = GetParentKey();
				return key != null && key.IsPrimary;
			}
		}

		public bool ContainsColumns(ColumnList pColumns)
		{
			ColumnList columns = TableColumns;
			return pColumns.TrueForAll(delegate(Column c) { return columns.Contains(c); });
		}

		public override string ToString()
		{
			return _table + " -> " + RelatedTable + " (" + Name + ")";
		}
	}

	public partial class BaseTable
	{
		/// <summary>
		/// The data store of a table of the database (Table hides this with its own).
		/// </summary>
		public DataStore DataStore
		{
			get { return this is Table ? ((Table)this).DataStore : null; }
		}

		/// <summary>
		/// The primary key, or null (Table hides this with its own).
		/// </summary>
		public Key PrimaryKey
		{
			get { return Keys.Find(delegate(Key pKey) { return pKey.IsPrimary; }); }
		}

		/// <summary>
		/// The columns read from the database.
		/// </summary>
		public Columns DbColumns
		{
			get { return Columns; }
		}

		/// <summary>
		/// The relations of the data store in which the table takes part.
		/// </summary>
		public List<Relation> Relations
		{
			get
			{
				List<Relation> result = new List<Relation>();
				if (DataStore != null)
				{
					foreach (Relation relation in DataStore.Relations)
					{
						if (relation.ParentTable == this || relation.ChildTable == this)
						{
							result.Add(relation);
						}
					}
				}
				return result;
			}
		}

		/// <summary>
		/// The relations to the parent tables (this table holds the foreign columns).
		/// </summary>
		public List<TableRelation> ParentRelations
		{
			get { return GetTableRelations(RelationCardinality.ManyToOne); }
		}

		/// <summary>
		/// The relations to the child tables.
		/// </summary>
		public List<TableRelation> ChildRelations
		{
			get { return GetTableRelations(RelationCardinality.OneToMany); }
		}

		private List<TableRelation> GetTableRelations(RelationCardinality pCardinality)
		{
			List<TableRelation> result = new List<TableRelation>();
			foreach (Relation relation in Relations)
			{
				if (pCardinality == RelationCardinality.ManyToOne ? relation.ChildTable == this : relation.ParentTable == this)
				{
					result.Add(new TableRelation(relation, this, pCardinality == RelationCardinality.OneToMany));
				}
			}
			return result;
		}

		public EntityBindingListView<Relation> GetRelations(RelationCardinality pCardinality)
		{
			EntityBindingListView<Relation> result = new EntityBindingListView<Relation>();
			foreach (TableRelation relation in GetTableRelations(pCardinality))
			{
				result.Add(relation.Relation);
			}
			return result;
		}

		public List<TableRelation> GetRelationsWith(BaseTable pTable)
		{
			List<TableRelation> result = new List<TableRelation>();
			foreach (Relation relation in Relations)
			{
				TableRelation tableRelation = relation.GetTableRelation(this);
				if (tableRelation.RelatedTable == pTable)
				{
					result.Add(tableRelation);
				}
			}
			return result;
		}

		/// <summary>
		/// The validations of all columns.
		/// </summary>
		public ValidationCollection Validations
		{
			get
			{
				ValidationCollection result = new ValidationCollection(null);
				foreach (Column column in Columns)
				{
					result.AddRange(column.Validations);
				}
				return result;
			}
		}

		protected internal override ValidationResult ValidateEntity()
		{
			ValidationResult result = base.ValidateEntity();
			if (Columns.Count == 0)
			{
				result.AddError(this, "The table " + Name + " has no columns.");
			}
			return result;
		}
	}

	public partial class Table
	{
		public string GetDbName(bool pIncludeOwner)
		{
			return pIncludeOwner ? FullDbName : DbName;
		}
	}

	/// <summary>
	/// A view defined in the repository by a query over other tables.
	/// </summary>
	public class CustomView : BaseTable
	{
		private readonly List<BaseTable> _usedTables = new List<BaseTable>();
		private readonly CustomViewDataSource _dataSource = new CustomViewDataSource();

		public List<BaseTable> UsedTables { get { return _usedTables; } }

		/// <summary>The columns of the view's query and the properties they give.</summary>
		public CustomViewDataSource DataSource { get { return _dataSource; } }
	}

	/// <summary>
	/// A column of a custom view's query and the name of the property it gives.
	/// </summary>
	public class DSColumn
	{
		public DSColumn(Column pColumn, string pPropertyName)
		{
			Column = pColumn;
			PropertyName = pPropertyName;
		}

		public Column Column { get; private set; }
		public string PropertyName { get; set; }
	}

	public class CustomViewDataSource : List<DSColumn>
	{
		/// <summary>
		/// The query column of the view column (one named after the column when the query names none).
		/// </summary>
		public DSColumn GetDSColumn(Column pColumn)
		{
			DSColumn result = Find(delegate(DSColumn c) { return c.Column == pColumn; });
			if (result == null)
			{
				result = new DSColumn(pColumn, Utils.GetPropertyName(pColumn.Name));
				Add(result);
			}
			return result;
		}
	}
}
