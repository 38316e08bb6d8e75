using System;
using System.Collections.Generic;
using EldaLio.Framework.Generic;

namespace EldaLio.Framework.DBRepository
{
	/// <summary>A key or index of a table and its columns in order.</summary>
	public partial class Key : Entity
	{
		private string _dbName;
		private bool _isUnique;
		private bool _isPrimary;
		private readonly KeyType _keyType;
		private readonly bool _isIndex;
		private readonly KeyColumns _columns;

		/// <param name="pIsIndex">false for a constraint that the database doesn't list among the indexes (UNIQUE)</param>
		public Key(string pName, bool pUnique, KeyType pKeyType, bool pIsIndex) : base(pName)
		{
			_dbName = pName;
			_isUnique = pUnique;
			_keyType = pKeyType;
			_isPrimary = pKeyType == KeyType.Primary;
			_isIndex = pIsIndex;
			_columns = new KeyColumns(this);
		}

		public string DbName
		{
			get { return _dbName; }
			set { _dbName = value; }
		}

		public KeyType KeyType
		{
			get { return _keyType; }
		}

		public bool IsPrimary
		{
			get { return _isPrimary; }
			set { _isPrimary = value; }
		}

		public bool IsUnique
		{
			get { return _isUnique || _isPrimary; }
			set { _isUnique = value; }
		}

		public KeyColumns Columns
		{
			get { return _columns; }
		}

		/// <summary>The database names of the key's columns, in order.</summary>
		public string[] ColumnNames
		{
			get { return _columns.ConvertAll(delegate(KeyColumn vKeyColumn) { return vKeyColumn.Column == null ? null : vKeyColumn.Column.DbName; }).ToArray(); }
		}

		public bool Contains(Column pColumn)
		{
			return _columns.Exists(delegate(KeyColumn vKeyColumn) { return vKeyColumn.Column == pColumn; });
		}
	}

	/// <summary>A column of a key.</summary>
	public partial class KeyColumn
	{
		private readonly Key _key;
		private Column _column;
		private Direction _direction = Direction.Ascending;
		private int _orderNro;

		public KeyColumn(Key pKey)
		{
			_key = pKey;
		}

		public Key Key
		{
			get { return _key; }
		}

		public Column Column
		{
			get { return _column; }
			set { _column = value; }
		}

		/// <summary>The name of the key's column.</summary>
		public string ColumnName
		{
			get { return _column == null ? null : _column.Name; }
		}

		public Direction Direction
		{
			get { return _direction; }
			set { _direction = value; }
		}

		/// <summary>The position of the column in the key, from 1.</summary>
		public int OrderNro
		{
			get { return _orderNro; }
			set { _orderNro = value; }
		}
	}

	/// <summary>The columns of a key.</summary>
	public class KeyColumns : List<KeyColumn>
	{
		private readonly Key _key;

		public KeyColumns(Key pKey)
		{
			_key = pKey;
		}

		public KeyColumn Add(Column pColumn)
		{
			KeyColumn vKeyColumn = new KeyColumn(_key);
			vKeyColumn.Column = pColumn;
			vKeyColumn.OrderNro = Count + 1;
			Add(vKeyColumn);
			return vKeyColumn;
		}
	}

	/// <summary>The keys of a table, by name.</summary>
	public class Keys : EntityCollection<Key>
	{
		public bool HasPrimaryKey
		{
			get { return Exists(delegate(Key vKey) { return vKey.IsPrimary; }); }
		}
	}
}
