using System;
using System.Globalization;
using EldaLio.Framework.Generic;

namespace EldaLio.Framework.Templates
{
	/// <summary>
	/// Marks a property of a symbols class as a template option: its symbol name, its group and how it is shown.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method, Inherited = true)]
	public abstract class SymbolAttribute : Attribute
	{
		private string _name;
		private string _groupId;

		protected SymbolAttribute(string pName, string pGroupId)
		{
			_name = pName;
			_groupId = pGroupId;
		}

		public string Name { get { return _name; } }
		public string GroupId { get { return _groupId; } }
		public string Label { get; set; }
		public string Help { get; set; }
		public bool IsRequired { get; set; }
		public string ParentSymbol { get; set; }
		public bool IsAutoCalculated { get; set; }
		public bool HasDefaultValue { get; set; }
		public bool IsGlobal { get; set; }
		public bool IsReadOnly { get; set; }

		/// <summary>
		/// Checks a value given for the option.
		/// </summary>
		public virtual Errors Validate(object pValue)
		{
			Errors errors = new Errors();
			if (IsRequired && (pValue == null || (pValue is string && ((string)pValue).Length == 0)))
			{
				errors.Add(string.Format("'{0}' is required.", Label ?? _name));
			}
			return errors;
		}
	}

	public class StringSymbolAttribute : SymbolAttribute
	{
		public StringSymbolAttribute(string pName, string pGroupId) : base(pName, pGroupId) { }
	}

	public class BooleanSymbolAttribute : SymbolAttribute
	{
		public BooleanSymbolAttribute(string pName, string pGroupId) : base(pName, pGroupId) { }
	}

	/// <summary>
	/// A yes/no option that enables its child options.
	/// </summary>
	public class LogicalSymbolAttribute : SymbolAttribute
	{
		public LogicalSymbolAttribute(string pName, string pGroupId) : base(pName, pGroupId) { }
	}

	public class EnumSymbolAttribute : SymbolAttribute
	{
		public EnumSymbolAttribute(string pName, string pGroupId) : base(pName, pGroupId) { }

		public EnumSymbolAttribute(string pName, string pGroupId, Type pEnumType) : base(pName, pGroupId)
		{
			EnumType = pEnumType;
		}

		public Type EnumType { get; set; }
	}

	/// <summary>
	/// An option whose value is an entity chosen from the list the symbols object's GetDataSource gives.
	/// </summary>
	public class EntitySymbolAttribute : SymbolAttribute
	{
		public EntitySymbolAttribute(string pName, string pGroupId) : base(pName, pGroupId) { }
	}

	/// <summary>
	/// A method of the symbols class shown as a button.
	/// </summary>
	public class ActionSymbolAttribute : SymbolAttribute
	{
		public ActionSymbolAttribute(string pName, string pGroupId) : base(pName, pGroupId) { }
	}

	public class CollectionSymbolAttribute : SymbolAttribute
	{
		public CollectionSymbolAttribute(string pName, string pGroupId) : base(pName, pGroupId) { }
	}

	public class FileSymbolAttribute : SymbolAttribute
	{
		public FileSymbolAttribute(string pName, string pGroupId) : base(pName, pGroupId) { }

		public bool SelectDirectory { get; set; }
	}

	public class NumericSymbolAttribute : SymbolAttribute
	{
		private double _minValue = double.MinValue;
		private double _maxValue = double.MaxValue;

		public NumericSymbolAttribute(string pName, string pGroupId) : base(pName, pGroupId) { }

		public double MinValue { get { return _minValue; } set { _minValue = value; } }
		public double MaxValue { get { return _maxValue; } set { _maxValue = value; } }

		public override Errors Validate(object pValue)
		{
			Errors errors = base.Validate(pValue);
			if (pValue != null && !(pValue is string && ((string)pValue).Length == 0))
			{
				double value;
				if (!double.TryParse(Convert.ToString(pValue, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out value))
				{
					errors.Add(string.Format("'{0}' must be a number.", Label ?? Name));
				}
				else if (value < _minValue || value > _maxValue)
				{
					errors.Add(string.Format("'{0}' must be between {1} and {2}.", Label ?? Name, _minValue, _maxValue));
				}
			}
			return errors;
		}
	}

	/// <summary>
	/// A group of options of a symbols class, referred to by the options' group id.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class GroupAttribute : Attribute
	{
		private string _title;
		private bool _isVisible = true;

		public GroupAttribute(string pTitle)
		{
			_title = pTitle;
		}

		public string Title { get { return _title; } }
		public string ID { get; set; }
		public bool IsVisible { get { return _isVisible; } set { _isVisible = value; } }
	}

	/// <summary>
	/// Marks a class whose properties are template options.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class SymbolDataObjectAttribute : Attribute
	{
	}
}
