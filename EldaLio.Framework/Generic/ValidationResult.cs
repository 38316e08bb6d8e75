using System;
using System.Collections.Generic;
using System.Reflection;

namespace EldaLio.Framework.Generic
{
	/// <summary>
	/// One error or warning found while validating an entity or a template.
	/// </summary>
	public class ValidationItem
	{
		private object _entity;
		private string _message;
		private string _helpTopic;
		private bool _isWarning;

		public ValidationItem(object pEntity, string pMessage, string pHelpTopic, bool pIsWarning)
		{
			_entity = pEntity;
			_message = pMessage;
			_helpTopic = pHelpTopic;
			_isWarning = pIsWarning;
		}

		public object Entity { get { return _entity; } }
		public string Message { get { return _message; } }
		public string HelpTopic { get { return _helpTopic; } }
		public bool IsWarning { get { return _isWarning; } }

		public override string ToString()
		{
			return (_isWarning ? "Warning: " : "Error: ") + _entity + ": " + _message;
		}
	}

	/// <summary>
	/// The errors and warnings of a validation; valid while it holds no error.
	/// </summary>
	public class ValidationResult
	{
		private List<ValidationItem> _items = new List<ValidationItem>();

		public List<ValidationItem> Items { get { return _items; } }

		public bool IsValid
		{
			get { return !_items.Exists(delegate(ValidationItem pItem) { return !pItem.IsWarning; }); }
		}

		public bool HasItems { get { return _items.Count > 0; } }

		public void AddError(object pEntity, string pMessage)
		{
			AddError(pEntity, pMessage, null);
		}

		public void AddError(object pEntity, string pMessage, string pHelpTopic)
		{
			_items.Add(new ValidationItem(pEntity, pMessage, pHelpTopic, false));
		}

		public void AddWarning(object pEntity, string pMessage)
		{
			AddWarning(pEntity, pMessage, null);
		}

		public void AddWarning(object pEntity, string pMessage, string pHelpTopic)
		{
			_items.Add(new ValidationItem(pEntity, pMessage, pHelpTopic, true));
		}

		public void Merge(ValidationResult pResult)
		{
			if (pResult != null && pResult != this)
			{
				_items.AddRange(pResult.Items);
			}
		}

		public override string ToString()
		{
			return string.Join(Environment.NewLine, _items.ConvertAll(delegate(ValidationItem pItem) { return pItem.ToString(); }).ToArray());
		}
	}

	/// <summary>
	/// The messages of a failed validation of one value.
	/// </summary>
	public class Errors : List<string>
	{
	}

	/// <summary>
	/// An object whose properties (symbols) can be validated one by one and as a whole.
	/// </summary>
	public interface IValidatable
	{
		Errors Validate(PropertyInfo pProperty, object pValue);

		ValidationResult Validate();
	}
}
