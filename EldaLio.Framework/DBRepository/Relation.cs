using System;
using System.Collections.Generic;
using EldaLio.Framework.Generic;

namespace EldaLio.Framework.DBRepository
{
	/// <summary>A foreign key: pairs of a primary key column and the foreign key column that refers to it.</summary>
	public partial class Relation : Entity
	{
		private RelationCardinality _cardinality;
		private IntegrityAction _onDelete;
		private IntegrityAction _onUpdate;
		private readonly List<RelationAssociation> _associations = new List<RelationAssociation>();

		public RelationCardinality Cardinality
		{
			get { return _cardinality; }
			set { _cardinality = value; }
		}

		public IntegrityAction OnDelete
		{
			get { return _onDelete; }
			set { _onDelete = value; }
		}

		public IntegrityAction OnUpdate
		{
			get { return _onUpdate; }
			set { _onUpdate = value; }
		}

		public List<RelationAssociation> Associations
		{
			get { return _associations; }
		}

		public RelationAssociation AddAssociation(Column pPrimaryColumn, Column pForeignColumn)
		{
			RelationAssociation vAssociation = new RelationAssociation(pPrimaryColumn, pForeignColumn);
			_associations.Add(vAssociation);
			return vAssociation;
		}
	}

	/// <summary>A column of the primary key and the foreign key column that refers to it.</summary>
	public class RelationAssociation
	{
		private readonly Column _primaryColumn;
		private readonly Column _foreignColumn;

		public RelationAssociation(Column pPrimaryColumn, Column pForeignColumn)
		{
			_primaryColumn = pPrimaryColumn;
			_foreignColumn = pForeignColumn;
		}

		public Column PrimaryColumn
		{
			get { return _primaryColumn; }
		}

		public Column ForeignColumn
		{
			get { return _foreignColumn; }
		}
	}
}
