using System;
using System.Collections.Generic;
using EldaLio.Framework.Generic;

namespace EldaLio.Framework.DBRepository.Validations
{
	/// <summary>
	/// A rule on the values of a column, kept in the repository; the templates generate code that checks it.
	/// </summary>
	public abstract class Validation : Entity
	{
		private Column _column;
		private bool _enabled = true;
		private string _errorMsg;

		protected Validation(Column pColumn, string pName) : base(pName)
		{
			_column = pColumn;
		}

		public Column Column { get { return _column; } set { _column = value; } }
		public bool Enabled { get { return _enabled; } set { _enabled = value; } }

		/// <summary>
		/// The name of the validation with its column's (Column_Name).
		/// </summary>
		public string FullName
		{
			get { return _column == null ? Name : _column.Name + "_" + Name; }
		}

		public string ErrorMsg
		{
			get { return _errorMsg ?? string.Format("The value of {0} is not valid ({1}).", _column == null ? Name : _column.Name, Name); }
			set { _errorMsg = value; }
		}

		/// <summary>
		/// The error message on one line (for a string in generated code).
		/// </summary>
		public string ErrorMsgSingleLine
		{
			get { return ErrorMsg.Replace("\r", " ").Replace("\n", " ").Replace("\"", "'"); }
		}

		/// <summary>
		/// The name of the generated method that checks the rule.
		/// </summary>
		public string GetMethodName()
		{
			return "Validate" + Utils.GetPropertyName(_column == null ? string.Empty : _column.Name) + GetType().Name.Replace("Validation", string.Empty) + Utils.ValidNetID(Name);
		}

		protected internal override ValidationResult ValidateEntity()
		{
			ValidationResult result = base.ValidateEntity();
			if (_column == null)
			{
				result.AddError(this, "The validation " + Name + " has no column.");
			}
			return result;
		}

		public override string ToString()
		{
			return GetType().Name;
		}
	}

	public class RequiredValidation : Validation
	{
		public RequiredValidation(Column pColumn) : base(pColumn, "Required") { }
	}

	public class RegExValidation : Validation
	{
		public RegExValidation(Column pColumn, string pName, string pExpression) : base(pColumn, pName)
		{
			Expression = pExpression;
		}

		public string Expression { get; set; }
	}

	public class EmailValidation : RegExValidation
	{
		public EmailValidation(Column pColumn) : base(pColumn, "Email", @"^[\w\.\-+]+@[\w\-]+(\.[\w\-]+)+$") { }
	}

	/// <summary>
	/// An input mask of a web form field; no code is generated for it in the business objects.
	/// </summary>
	public class WebMaskValidation : Validation
	{
		public WebMaskValidation(Column pColumn, string pMask) : base(pColumn, "WebMask")
		{
			Mask = pMask;
		}

		public string Mask { get; set; }
	}

	public class ValidationRange
	{
		public ValidationRange(string pFrom, string pTo)
		{
			From = pFrom;
			To = pTo;
		}

		public string From { get; set; }
		public string To { get; set; }
	}

	public class RangeValidation : Validation
	{
		private readonly List<ValidationRange> _ranges = new List<ValidationRange>();

		public RangeValidation(Column pColumn) : base(pColumn, "Range") { }

		public List<ValidationRange> Ranges { get { return _ranges; } }
	}

	public class ValidationListItem
	{
		public ValidationListItem(string pValue, string pLabel, bool pIsDefault)
		{
			Value = pValue;
			Label = pLabel;
			IsDefault = pIsDefault;
		}

		public string Value { get; set; }
		public string Label { get; set; }
		public bool IsDefault { get; set; }

		public string GetValue()
		{
			return Value;
		}
	}

	/// <summary>
	/// The values a column may take, each with a label.
	/// </summary>
	public class ListValidation : Validation
	{
		private readonly List<ValidationListItem> _listValues = new List<ValidationListItem>();

		public ListValidation(Column pColumn) : base(pColumn, "List") { }

		public List<ValidationListItem> ListValues { get { return _listValues; } }

		public ValidationListItem GetDefaultListItem()
		{
			return _listValues.Find(delegate(ValidationListItem i) { return i.IsDefault; });
		}
	}

	public class ValidationCollection : List<Validation>
	{
		private readonly Column _column;

		public ValidationCollection(Column pColumn)
		{
			_column = pColumn;
		}

		public new void Add(Validation pValidation)
		{
			if (_column != null)
			{
				pValidation.Column = _column;
			}
			base.Add(pValidation);
		}

		/// <summary>
		/// The first validation of that type (or of a type derived from it unless pExactType).
		/// </summary>
		public Validation GetByType(Type pType, bool pExactType)
		{
			return Find(delegate(Validation v) { return pExactType ? v.GetType() == pType : pType.IsInstanceOfType(v); });
		}

		/// <summary>
		/// The validations of that type (or of a type derived from it).
		/// </summary>
		public List<Validation> Find(Type pType)
		{
			return FindAll(delegate(Validation v) { return pType.IsInstanceOfType(v); });
		}

		public bool ContainsOfType(Type pType)
		{
			return GetByType(pType, false) != null;
		}
	}
}
