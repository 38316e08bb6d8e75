using System;
using System.Text;

namespace EldaLio.Framework.Generic
{
	/// <summary>
	/// Base of every named item of the repository (tables, columns, keys, relations...).
	/// </summary>
	public partial class Entity
	{
		private string _name;
		private string _description;
		private string _comments;

		public Entity()
		{
		}

		public Entity(string pName)
		{
			_name = pName;
		}

		public virtual string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		public string Comments
		{
			get { return _comments; }
			set { _comments = value; }
		}

		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Turns a name of the database into a valid identifier: characters that an identifier
		/// can't hold become '_', and a leading digit gets a '_' in front.
		/// </summary>
		public static string TransformName(string pName)
		{
			if (string.IsNullOrEmpty(pName))
				return pName;

			StringBuilder vResult = new StringBuilder(pName.Trim());
			for (int i = 0; i < vResult.Length; i++)
			{
				if (!char.IsLetterOrDigit(vResult[i]) && vResult[i] != '_')
					vResult[i] = '_';
			}
			if (vResult.Length > 0 && char.IsDigit(vResult[0]))
				vResult.Insert(0, '_');
			return vResult.ToString();
		}
	}

	/// <summary>
	/// A value of an entity that is either set on the entity itself (LocalValue) or falls back to a default.
	/// </summary>
	public class EntityProperty<T>
	{
		private T _localValue;
		private bool _hasLocalValue;
		private readonly Func<T> _default;

		public EntityProperty()
		{
		}

		public EntityProperty(Func<T> pDefault)
		{
			_default = pDefault;
		}

		/// <summary>The value set on the entity itself.</summary>
		public T LocalValue
		{
			get { return _localValue; }
			set
			{
				_localValue = value;
				_hasLocalValue = true;
			}
		}

		public bool HasLocalValue
		{
			get { return _hasLocalValue; }
		}

		/// <summary>The value in force: the local one when set, else the default.</summary>
		public T Value
		{
			get
			{
				if (_hasLocalValue || _default == null)
					return _localValue;
				return _default();
			}
		}

		public override string ToString()
		{
			return Convert.ToString(Value);
		}
	}
}
