using System;
using System.Collections.Generic;
using EldaLio.Framework.DBRepository;

namespace EldaLio.Framework.DBProvider
{
	/// <summary>The types of a database that map to one GwType.</summary>
	public class ProviderMapping
	{
		private GwType _gwType;
		private readonly List<DbType> _dbTypes = new List<DbType>();

		public GwType GwType
		{
			get { return _gwType; }
			set { _gwType = value; }
		}

		public List<DbType> DBTypes
		{
			get { return _dbTypes; }
		}
	}

	/// <summary>A type of a database, the .NET type of its values and its lengths.</summary>
	public class DbType
	{
		private readonly string _name;
		private readonly Type _type;
		private readonly int? _minLength;
		private readonly int? _maxLength;
		private readonly int? _standardLength;
		private bool _isSortable = true;

		public DbType(string pName, Type pType, int? pMinLength = null, int? pMaxLength = null, int? pStandardLength = null)
		{
			_name = pName;
			_type = pType;
			_minLength = pMinLength;
			_maxLength = pMaxLength;
			_standardLength = pStandardLength;
		}

		public string Name { get { return _name; } }
		public Type Type { get { return _type; } }
		public int? MinLength { get { return _minLength; } }
		public int? MaxLength { get { return _maxLength; } }
		public int? StandardLength { get { return _standardLength; } }

		public bool IsSortable
		{
			get { return _isSortable; }
			set { _isSortable = value; }
		}

		public override string ToString()
		{
			return _name;
		}
	}

	/// <summary>A numeric type of a database with its ranges of precision and scale.</summary>
	public class NumericDbType : DbType
	{
		private readonly int _minPrecision;
		private readonly int _maxPrecision;
		private readonly int _standardPrecision;
		private readonly int _minScale;
		private readonly int _maxScale;
		private readonly int _standardScale;

		public NumericDbType(string pName, Type pType, int? pMinLength, int? pMaxLength, int? pStandardLength,
			int pMinPrecision, int pMaxPrecision, int pStandardPrecision, int pMinScale, int pMaxScale, int pStandardScale)
			: base(pName, pType, pMinLength, pMaxLength, pStandardLength)
		{
			_minPrecision = pMinPrecision;
			_maxPrecision = pMaxPrecision;
			_standardPrecision = pStandardPrecision;
			_minScale = pMinScale;
			_maxScale = pMaxScale;
			_standardScale = pStandardScale;
		}

		public int MinPrecision { get { return _minPrecision; } }
		public int MaxPrecision { get { return _maxPrecision; } }
		public int StandardPrecision { get { return _standardPrecision; } }
		public int MinScale { get { return _minScale; } }
		public int MaxScale { get { return _maxScale; } }
		public int StandardScale { get { return _standardScale; } }
	}

	/// <summary>Thrown when a type of the database has no GwType mapping.</summary>
	public class GwMappingException : Exception
	{
		public GwMappingException(string pMessage) : base(pMessage)
		{
		}
	}
}
