using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace EldaLio.Framework.Generic
{
	/// <summary>
	/// A list of entities (templates, items...).
	/// </summary>
	public class EntityList<T> : List<T>
	{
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
