using System;
using System.ComponentModel;

namespace EldaLio.Framework.Generic
{
	public enum EntityStatus
	{
		Undefined,
		Normal,
		DevTime
	}

	public enum EntityEventType
	{
		DataChanged,
		Deleted
	}

	/// <summary>
	/// Something with a name.
	/// </summary>
	public interface IEntityName
	{
		string Name { get; }
	}

	/// <summary>
	/// An entity known by its ID and name.
	/// </summary>
	public interface IEntity
	{
		Guid ID { get; }
		string Name { get; }
	}

	/// <summary>
	/// The help text shown for an entity.
	/// </summary>
	[Serializable]
	public class HelpInfo
	{
		public string Description { get; set; }

		/// <summary>
		/// The short help shown over the entity's control.
		/// </summary>
		public string ToolTip { get; set; }
	}

	/// <summary>
	/// Validates an entity and keeps the result until validation is forced again.
	/// </summary>
	public class EntityValidator
	{
		private readonly Entity _entity;
		private ValidationResult _result;

		public EntityValidator(Entity pEntity)
		{
			_entity = pEntity;
		}

		public ValidationResult ValidationResult
		{
			get
			{
				if (_result == null)
				{
					_result = _entity.ValidateEntity();
				}
				return _result;
			}
		}

		public ValidationResult ForceValidation(bool pRecursive, bool pFullValidation)
		{
			_result = _entity.ValidateEntity();
			return _result;
		}
	}

	public class EntityEventArgs : EventArgs
	{
		public EntityEventArgs(EntityEventType pType)
		{
			EventType = pType;
		}

		public EntityEventType EventType { get; private set; }
	}

	/// <summary>
	/// The ID, status, help and validation of every entity.
	/// </summary>
	public partial class Entity : IEntity
	{
		private Guid _id = Guid.NewGuid();
		private HelpInfo _helpInfo = new HelpInfo();
		private EntityStatus _entityStatus = EntityStatus.DevTime;
		private EntityValidator _entityValidator;

		public event EventHandler<EntityEventArgs> EntityEvent;

		public Guid ID
		{
			get { return _id; }
			set { _id = value; }
		}

		public HelpInfo HelpInfo
		{
			get { return _helpInfo; }
		}

		public EntityStatus EntityStatus
		{
			get { return _entityStatus; }
			set { _entityStatus = value; }
		}

		public EntityValidator EntityValidator
		{
			get
			{
				if (_entityValidator == null)
				{
					_entityValidator = new EntityValidator(this);
				}
				return _entityValidator;
			}
		}

		public virtual bool IsValid
		{
			get { return EntityValidator.ValidationResult.IsValid; }
		}

		protected internal virtual ValidationResult ValidateEntity()
		{
			ValidationResult result = new ValidationResult();
			if (string.IsNullOrEmpty(Name))
			{
				result.AddError(this, "The name is missing.");
			}
			return result;
		}

		public void InvokeEntityEvent(EntityEventType pType)
		{
			if (EntityEvent != null)
			{
				EntityEvent(this, new EntityEventArgs(pType));
			}
		}
	}

	/// <summary>
	/// A bindable list of entities.
	/// </summary>
	public class EntityBindingListView<T> : BindingList<T>
	{
		/// <summary>
		/// The entity with the ID (null when there is none).
		/// </summary>
		public T this[Guid pID]
		{
			get
			{
				foreach (T item in this)
				{
					IEntity entity = item as IEntity;
					if (entity != null && entity.ID == pID)
					{
						return item;
					}
				}
				return default(T);
			}
		}
	}

	/// <summary>
	/// Marks a property that the entity's property browser leaves out.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class IgnoreEntityPropertyAttribute : Attribute
	{
	}
}
