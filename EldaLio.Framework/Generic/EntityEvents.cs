using System;
using System.Collections.Generic;

namespace EldaLio.Framework.Generic.Events
{
	/// <summary>
	/// The events the framework tells about entities (a data store read again from its database...).
	/// </summary>
	public static class EntityEvents
	{
		public abstract class EntityEvent
		{
			private readonly IEntity _entity;

			protected EntityEvent(IEntity pEntity)
			{
				if (pEntity == null)
				{
					throw new ArgumentNullException("pEntity");
				}
				_entity = pEntity;
			}

			public IEntity Entity { get { return _entity; } }
		}

		/// <summary>
		/// The entity was read again from its source (a data store after the import of its schema).
		/// </summary>
		public class EntityRefreshEvent : EntityEvent
		{
			public EntityRefreshEvent(IEntity pEntity) : base(pEntity)
			{
			}
		}
	}

	/// <summary>
	/// Hands the entity events raised to the watchers added to it.
	/// </summary>
	public interface IEventService
	{
		void AddWatcher(EntityEventWatcher pWatcher);
		void RemoveWatcher(EntityEventWatcher pWatcher);
		void RaiseEvent(EntityEvents.EntityEvent pEntityEvent);
	}

	public class EventFilterService : IEventService
	{
		public delegate void EntityEventEventHandler(EntityEvents.EntityEvent pEntityEvent);

		private readonly List<EntityEventWatcher> _watchers = new List<EntityEventWatcher>();

		public void AddWatcher(EntityEventWatcher pWatcher)
		{
			if (pWatcher == null)
			{
				throw new ArgumentNullException("pWatcher");
			}
			if (!_watchers.Contains(pWatcher))
			{
				_watchers.Add(pWatcher);
			}
		}

		public void RemoveWatcher(EntityEventWatcher pWatcher)
		{
			_watchers.Remove(pWatcher);
		}

		public void RaiseEvent(EntityEvents.EntityEvent pEntityEvent)
		{
			if (pEntityEvent == null)
			{
				throw new ArgumentNullException("pEntityEvent");
			}
			foreach (EntityEventWatcher watcher in _watchers.ToArray())
			{
				watcher.Notify(pEntityEvent);
			}
		}
	}

	/// <summary>
	/// Receives the events of the entities added to it (of every entity when made with pAllEntities).
	/// </summary>
	public class EntityEventWatcher
	{
		private readonly bool _allEntities;
		private readonly List<IEntity> _entities = new List<IEntity>();

		public EntityEventWatcher(bool pAllEntities)
		{
			_allEntities = pAllEntities;
		}

		public event EventFilterService.EntityEventEventHandler EntityEvent;

		public void AddEntity(IEntity pEntity)
		{
			if (pEntity == null)
			{
				throw new ArgumentNullException("pEntity");
			}
			_entities.Add(pEntity);
		}

		internal void Notify(EntityEvents.EntityEvent pEntityEvent)
		{
			if ((_allEntities || _entities.Contains(pEntityEvent.Entity)) && EntityEvent != null)
			{
				EntityEvent(pEntityEvent);
			}
		}
	}
}
