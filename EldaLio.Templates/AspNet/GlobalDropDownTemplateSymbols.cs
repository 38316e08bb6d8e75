using System;
using System.Collections;

using EldaLio.Framework;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
	/// <summary>
	/// This is the global symbol object for the template.
	/// </summary>
	/// <remarks>This is a generated class.</remarks>
	[SymbolDataObject]
	[Group("Options", ID="53643e88-85cb-44ee-8b3b-12fc3240aeea")]
	public class GlobalDropDownTemplateSymbols: GlobalDataSourceTemplateSymbols
	{
		/// <summary>
		/// Gets the datasource for a symbol of type IList (dropdown).
		/// </summary>
		/// <param name="pProperty">The PropertyInfo corresponding to the symbol property.</param>
		/// <returns></returns>
		public override IList GetDataSource(System.Reflection.PropertyInfo pProperty)
		{
			if (pProperty == null)
				throw new ArgumentNullException("pProperty");

			// The global drop-down object has no list-valued symbols, so even DataTextField and
			// DataValueField throw here.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Sets the global symbol.
		/// </summary>
		/// <param name="pGlobalSymbolObject">The global symbol object.</param>
		public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
			base.SetGlobalSymbol(pGlobalSymbolObject);
		}

		/// <summary>
		/// Validates this instance.
		/// </summary>
		/// <returns></returns>
		public override ValidationResult Validate()
		{
			ValidationResult result = base.Validate();
			return result;
		}

		/// <summary>
		/// Sets the value required.
		/// </summary>
		public override void SetValueRequired()
		{
			base.SetValueRequired();

			// The collection must contain these names even though DataTextField, DataValueField
			// and AutoRefresh have no properties on this class.
			GetSymbol("DataTextField").ValueRequired = true;
			GetSymbol("DataValueField").ValueRequired = true;
			GetSymbol("AddNullOption").ValueRequired = true;
			GetSymbol("AddNullOptionText").ValueRequired = true;
			GetSymbol("AutoRefresh").ValueRequired = true;
			GetSymbol("ShowPKWarning").ValueRequired = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GlobalDropDownTemplateSymbols"/> class.
		/// </summary>
		/// <remarks>This is a generated method.</remarks>
		public GlobalDropDownTemplateSymbols()
			: base()
		{
			// no code
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GlobalDropDownTemplateSymbols"/> class.
		/// </summary>
		public GlobalDropDownTemplateSymbols(SymbolCollection pCollection)
			: base(pCollection)
		{
			// The base constructor has already made this check and this assignment.
			if (pCollection == null)
				throw new ArgumentNullException("pCollection");

			_symbols = pCollection;
		}


		/// <summary>
		/// This will automatically add an extra entry to the DropDown that will behave as a null (no value) entry.
		/// </summary>
		/// <value>The  add null option.</value>
		/// <remarks>This is a generated method.</remarks>
		[BooleanSymbol("AddNullOption", "53643e88-85cb-44ee-8b3b-12fc3240aeea", Label="Add Null Option", IsRequired=true, Help="This will automatically add an extra entry to the DropDown that will behave as a null (no value) entry.")]
		public bool AddNullOption
		{
			get
			{
				// Null or empty storage reads as true. This value is what DropDownTemplateSymbols
				// links its own AddNullOption to through InheritanceStart.
				if (string.IsNullOrEmpty(_symbols["AddNullOption"].Value))
					return true;
				return bool.Parse(_symbols["AddNullOption"].Value);
			}
			set
			{
				if (_symbols["AddNullOption"].Value != value.ToString())
				{
					_symbols["AddNullOption"].Value = value.ToString();
					OnPropertyChanged("AddNullOption");
				}
			}
		}

		/// <summary>
		/// Null Text
		/// </summary>
		/// <value>The  add null option text.</value>
		/// <remarks>This is a generated method.</remarks>
		[StringSymbol("AddNullOptionText", "", Label="Null Text", IsRequired=true, ParentSymbol="AddNullOption", HasDefaultValue=true)]
		public string AddNullOptionText
		{
			get
			{
				// While AddNullOption is false this returns null. Only a null stored text falls
				// back to "--- N/A ---".
				if (!this.AddNullOption) return null;
				if (_symbols["AddNullOptionText"].Value == null) return "--- N/A ---";
				return _symbols["AddNullOptionText"].Value;
			}
			set
			{
			
				// Throws even for null, so AddNullOption must be true before this is assigned.
				if (!AddNullOption)
					throw new Exception("parentSymbol AddNullOption not enabled, no setting allowed");
			
				if (value != null && value.Length > Int32.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);
			
				if (_symbols["AddNullOptionText"].Value != value)
				{	
					_symbols["AddNullOptionText"].Value = value;
					OnPropertyChanged("AddNullOptionText");
				}	
			}
		}


		/// <summary>
		/// Normally, the Text property of a DropDown should be a description field. When this option is ON it will show a Warning if the Selected property is part of the PK. Search for this topic in the Help File [DescriptionProperty_NotFound] for more details.
		/// </summary>
		/// <value>The  show PK warning.</value>
		/// <remarks>This is a generated method.</remarks>
		[BooleanSymbol("ShowPKWarning", "53643e88-85cb-44ee-8b3b-12fc3240aeea", Label="Warning if Text property is PK", IsRequired=true, Help="Normally, the Text property of a DropDown should be a description field. When this option is ON it will show a Warning if the Selected property is part of the PK. Search for this topic in the Help File [DescriptionProperty_NotFound] for more details.")]
		public bool ShowPKWarning
		{
			get
			{
				// Null or empty storage reads as true; otherwise bool.Parse throws FormatException
				// on text other than "True"/"False".
				if (string.IsNullOrEmpty(_symbols["ShowPKWarning"].Value))
					return true;
				return bool.Parse(_symbols["ShowPKWarning"].Value);
			}
			set
			{
				if (_symbols["ShowPKWarning"].Value != value.ToString())
				{
					_symbols["ShowPKWarning"].Value = value.ToString();
					OnPropertyChanged("ShowPKWarning");
				}
			}
		}

	}
}
