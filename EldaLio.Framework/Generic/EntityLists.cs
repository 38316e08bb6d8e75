using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace EldaLio.Framework.Generic
{
	/// <summary>
	/// Orders objects by the value of one of their properties.
	/// </summary>
	public class PropertyComparer<T> : IComparer<T>
	{
		private readonly System.ComponentModel.PropertyDescriptor _property;
		private readonly System.ComponentModel.ListSortDirection _direction;

		public PropertyComparer(System.ComponentModel.PropertyDescriptor pProperty, System.ComponentModel.ListSortDirection pDirection)
		{
			if (pProperty == null)
			{
				throw new ArgumentNullException("pProperty");
			}
			_property = pProperty;
			_direction = pDirection;
		}

		public int Compare(T x, T y)
		{
			int result = System.Collections.Comparer.Default.Compare(_property.GetValue(x), _property.GetValue(y));
			return _direction == System.ComponentModel.ListSortDirection.Ascending ? result : -result;
		}
	}

	/// <summary>
	/// A list of entities (templates, items...).
	/// </summary>
	public class EntityList<T> : List<T>
	{
		/// <summary>
		/// The entity with the ID (null when there is none).
		/// </summary>
		public T this[Guid pID]
		{
			get { return Find(delegate(T item) { IEntity entity = item as IEntity; return entity != null && entity.ID == pID; }); }
		}
	}
}

namespace EldaLio.Framework.Design.PropertyGridHelper
{
	/// <summary>
	/// The place of a property in the property grid of the designers.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class PropertyOrderAttribute : Attribute
	{
		public PropertyOrderAttribute(int pOrder)
		{
			Order = pOrder;
		}

		public int Order { get; private set; }
	}
}
