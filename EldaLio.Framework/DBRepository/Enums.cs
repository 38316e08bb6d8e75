using System;

namespace EldaLio.Framework.DBRepository
{
	/// <summary>The generator's own kinds of values, to which the types of every database are mapped.</summary>
	public enum GwType
	{
		Unsupported,
		Numeric,
		String,
		TimeSpan,
		DateTime,
		Boolean,
		Guid,
		Binary
	}

	/// <summary>The kind of a key. The providers name the plain index in several ways: they are one value.</summary>
	public enum KeyType
	{
		Secondary,
		Regular = Secondary,
		NoneSpecific = Secondary,
		Other = Secondary,
		Normal = Secondary,
		NotKey = Secondary,
		Index = Secondary,
		SimpleKey = Secondary,
		Primary,
		PrimaryKey = Primary
	}

	/// <summary>How many rows of each side a relation joins. OneToMany is seen from the table of the primary key.</summary>
	public enum RelationCardinality
	{
		OneToMany,
		OneToN = OneToMany,
		OneMany = OneToMany,
		ManyToOne
	}

	/// <summary>What the database does to the rows of the foreign key when the primary key row is deleted or updated.</summary>
	public enum IntegrityAction
	{
		NoAction,
		None = NoAction,
		Restrict,
		RestrictReject = Restrict,
		Cascade,
		SetNull
	}

	/// <summary>Who gives an autonumbered column its value. Every provider's name for the database's own identity is one value.</summary>
	public enum AutoNumberType
	{
		None,
		Identity,
		TableIdentity = Identity,
		DatabaseDefaultAutoNumber = Identity,
		AppAuto = Identity,
		IdentityPrimaryKey = Identity,
		Internal = Identity,
		UseDatabaseIdentity = Identity
	}

	/// <summary>The order of a column in a key.</summary>
	public enum Direction
	{
		Ascending,
		Descending
	}

	/// <summary>How the values of a column are aligned where they are shown; NotSet leaves it to the generator.</summary>
	public enum Justification
	{
		NotSet,
		Left,
		Right,
		Center
	}

	public static class GwTypeExtensions
	{
		/// <summary>The .NET type of the values of the kind.</summary>
		public static Type ToDotNetType(this GwType pGwType)
		{
			switch (pGwType)
			{
				case GwType.Numeric: return typeof(decimal);
				case GwType.String: return typeof(string);
				case GwType.TimeSpan: return typeof(TimeSpan);
				case GwType.DateTime: return typeof(DateTime);
				case GwType.Boolean: return typeof(bool);
				case GwType.Guid: return typeof(Guid);
				case GwType.Binary: return typeof(byte[]);
				default: return typeof(object);
			}
		}
	}
}
