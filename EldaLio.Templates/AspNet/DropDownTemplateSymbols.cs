using System;
using System.Collections;

using EldaLio.Framework;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
	/// <summary>
	/// This is the symbol object for the template.
	/// </summary>
	/// <remarks>This is a generated class.</remarks>
	[SymbolDataObject]
	[Group("Options", ID="53643e88-85cb-44ee-8b3b-12fc3240aeea")]
	public class DropDownTemplateSymbols: DataSourceTemplateSymbols
	{
		/// <summary>
		/// Stays null until SetGlobalSymbol runs; the parameterless and collection constructors
		/// never set it.
		/// </summary>
		private GlobalDropDownTemplateSymbols _globalSymbols;
		/// <summary>
		/// Gets the datasource for a symbol of type IList (dropdown).
		/// </summary>
		/// <param name="pProperty">The PropertyInfo corresponding to the symbol property.</param>
		/// <returns></returns>
		public override IList GetDataSource(System.Reflection.PropertyInfo pProperty)
		{
			if (pProperty == null)
				throw new ArgumentNullException("pProperty");

			// Both field pickers offer the template's data source properties; every other symbol
			// name is left to the base class.
			if (pProperty.Name == "DataTextField")
				return this.Template.DataSourceProperties;
			if (pProperty.Name == "DataValueField")
				return this.Template.DataSourceProperties;

			IList list = base.GetDataSource(pProperty);
			if (list != null)
				return list;

			return null;
		}

		/// <summary>
		/// Gets or sets the global symbols.
		/// </summary>
		/// <value>The global symbols.</value>
		public GlobalDropDownTemplateSymbols GlobalSymbols
		{
			get { return _globalSymbols; }
			set { _globalSymbols = value; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance has global symbols.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance has global symbols; otherwise, <c>false</c>.
		/// </value>
		public override bool HasGlobalInstance
		{
			get { return true; }
		}

		/// <summary>
		/// Gets the type of the global symbol object used by this object.
		/// </summary>
		/// <value></value>
		public override Type GlobalInstanceType
		{
			get { return typeof(GlobalDropDownTemplateSymbols); }
		}

		/// <summary>
		/// Sets the global symbol.
		/// </summary>
		/// <param name="pGlobalSymbolObject">The global symbol object.</param>
		public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
			base.SetGlobalSymbol(pGlobalSymbolObject);
			// Any other ISymbolObject type throws InvalidCastException here. A null argument
			// leaves _globalSymbols null, so the GetSymbol calls below throw
			// NullReferenceException.
			this._globalSymbols = (GlobalDropDownTemplateSymbols)pGlobalSymbolObject;

			// Only the three symbols marked IsGlobal=true are linked to the global object.
			// DataTextField, DataValueField and AutoRefresh stay per instance. A symbol newly
			// marked IsGlobal needs its own InheritanceStart call here and a matching property on
			// GlobalDropDownTemplateSymbols.
			GetSymbol("AddNullOption").InheritanceStart(
					_globalSymbols.GetSymbol("AddNullOption"));

			GetSymbol("AddNullOptionText").InheritanceStart(
					_globalSymbols.GetSymbol("AddNullOptionText"));

			GetSymbol("ShowPKWarning").InheritanceStart(
					_globalSymbols.GetSymbol("ShowPKWarning"));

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

			GetSymbol("DataTextField").ValueRequired = true;
			GetSymbol("DataValueField").ValueRequired = true;
			GetSymbol("AddNullOption").ValueRequired = true;
			GetSymbol("AddNullOptionText").ValueRequired = true;
			GetSymbol("AutoRefresh").ValueRequired = true;
			GetSymbol("ShowPKWarning").ValueRequired = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DropDownTemplateSymbols"/> class.
		/// </summary>
		/// <remarks>This is a generated method.</remarks>
		public DropDownTemplateSymbols()
			: base()
		{
			// no code
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DropDownTemplateSymbols"/> class.
		/// </summary>
		public DropDownTemplateSymbols(SymbolCollection pCollection, DropDownTemplate pTemplate)
			: base(pCollection, pTemplate)
		{
			if (pCollection == null)
				throw new ArgumentNullException("pCollection");

			if (pTemplate == null)
				throw new ArgumentNullException("pTemplate");

			// The null checks above run only after the base constructor has already received the
			// same arguments.
			_symbols = pCollection;
			_template = pTemplate;

			// The template is linked to this object before SetValueRequired, so the symbols are
			// reachable through the template from this point on.
			pTemplate.SymbolsObject = this;
			SetValueRequired();

			// HasGlobalInstance is always true for this class, so every template given here must
			// declare a SymbolObjectType. The check runs after the template already points at this
			// object and the required flags are set.
			if (this.HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)
				throw new System.ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
			
			// These are the three symbols whose attributes declare IsAutoCalculated=true.
			_symbols["DataTextField"].EnableAutoCalculation();
			_symbols["DataValueField"].EnableAutoCalculation();
			_symbols["AutoRefresh"].EnableAutoCalculation();
		}

		/// <summary>
		/// Gets the template.
		/// </summary>
		/// <remarks>This is a generated method.</remarks>
		public DropDownTemplate Template
		{
			get { return (DropDownTemplate)_template; }
		}

		/// <summary>
		/// Property to Display
		/// </summary>
		/// <value>The  data text field.</value>
		/// <remarks>This is a generated method.</remarks>
		[EntitySymbol("DataTextField", "53643e88-85cb-44ee-8b3b-12fc3240aeea", Label="Display Property", IsRequired=true, IsAutoCalculated=true, Help="Property to Display")]
		public IDataProperty DataTextField
		{
			get
			{
				// An empty stored value means no field is chosen. Any other value must parse as a
				// Guid (otherwise new Guid throws FormatException) and is looked up by that Guid
				// in DataSourceProperties.
				if (string.IsNullOrEmpty(_symbols["DataTextField"].Value))
					return null;
				return (IDataProperty)this.Template.DataSourceProperties[new Guid(_symbols["DataTextField"].Value)];
			}
			set
			{
				// The value must implement IDataEntity. Its ID is stored as text and must parse as
				// a Guid for the getter to read it back. PropertyChanged fires only when that text
				// differs from the stored one.
				if (_symbols["DataTextField"].Value != ((IDataEntity)value).ID.ToString())
				{
					_symbols["DataTextField"].Value =((IDataEntity)value).ID.ToString();
					OnPropertyChanged("DataTextField");
				}
			}
		}

		/// <summary>
		/// Property to Display
		/// </summary>
		/// <value>The  data text field.</value>
		/// <remarks>This is a generated method.</remarks>
		public System.Collections.Generic.IList<IDataProperty> DataTextFieldDataSource
		{
			get { return this.Template.DataSourceProperties; }
		}
		/// <summary>
		/// Property to Display
		/// </summary>
		/// <value>The  data text field.</value>
		/// <remarks>This is a generated method.</remarks>
		public bool DataTextFieldIsAutoCalculated
		{
			get { return _symbols["DataTextField"].IsAutoCalculated; }
			set { _symbols["DataTextField"].IsAutoCalculated = value; }
		}

		/// <summary>
		/// Normally this is the Primary Key field
		/// </summary>
		/// <value>The  data value field.</value>
		/// <remarks>This is a generated method.</remarks>
		[EntitySymbol("DataValueField", "53643e88-85cb-44ee-8b3b-12fc3240aeea", Label="ID Property", IsRequired=true, IsAutoCalculated=true, Help="Normally this is the Primary Key field")]
		public IDataProperty DataValueField
		{
			get
			{
				if (string.IsNullOrEmpty(_symbols["DataValueField"].Value))
					return null;
				return (IDataProperty)this.Template.DataSourceProperties[new Guid(_symbols["DataValueField"].Value)];
			}
			set
			{
				if (_symbols["DataValueField"].Value != ((IDataEntity)value).ID.ToString())
				{
					_symbols["DataValueField"].Value =((IDataEntity)value).ID.ToString();
					OnPropertyChanged("DataValueField");
				}
			}
		}

		/// <summary>
		/// Normally this is the Primary Key field
		/// </summary>
		/// <value>The  data value field.</value>
		/// <remarks>This is a generated method.</remarks>
		public System.Collections.Generic.IList<IDataProperty> DataValueFieldDataSource
		{
			get { return this.Template.DataSourceProperties; }
		}
		/// <summary>
		/// Normally this is the Primary Key field
		/// </summary>
		/// <value>The  data value field.</value>
		/// <remarks>This is a generated method.</remarks>
		public bool DataValueFieldIsAutoCalculated
		{
			get { return _symbols["DataValueField"].IsAutoCalculated; }
			set { _symbols["DataValueField"].IsAutoCalculated = value; }
		}

		/// <summary>
		/// This will automatically add an extra entry to the DropDown that will behave as a null (no value) entry.
		/// </summary>
		/// <value>The  add null option.</value>
		/// <remarks>This is a generated method.</remarks>
		[BooleanSymbol("AddNullOption", "53643e88-85cb-44ee-8b3b-12fc3240aeea", Label="Add Null Option", IsRequired=true, IsGlobal=true, Help="This will automatically add an extra entry to the DropDown that will behave as a null (no value) entry.")]
		public bool AddNullOption
		{
			get
			{
				// Null or empty storage reads as true. Otherwise bool.Parse accepts "True"/"False"
				// in any case and throws FormatException for other text. The setter writes
				// value.ToString(), i.e. "True" or "False", so it round-trips.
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
		[StringSymbol("AddNullOptionText", "", Label="Null Text", IsRequired=true, IsGlobal=true, ParentSymbol="AddNullOption", HasDefaultValue=true)]
		public string AddNullOptionText
		{
			get
			{
				// While AddNullOption is false this returns null whatever text is stored. Only a
				// null stored value falls back to "--- N/A ---"; an empty string is returned as
				// empty.
				if (!this.AddNullOption) return null;
				if (_symbols["AddNullOptionText"].Value == null) return "--- N/A ---";
				return _symbols["AddNullOptionText"].Value;
			}
			set
			{
			
				// This throws even when setting null, so AddNullOption must be true before this
				// property is assigned.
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
		/// This will automatically add an extra entry to the DropDown that will refrsh depending controls. It will perform an auto postback
		/// </summary>
		/// <value>The  auto refresh.</value>
		/// <remarks>This is a generated method.</remarks>
		[BooleanSymbol("AutoRefresh", "53643e88-85cb-44ee-8b3b-12fc3240aeea", Label="Auto Refresh Dependent Controls (AutoPostback)", IsRequired=true, IsAutoCalculated=true, Help="This will automatically add an extra entry to the DropDown that will refrsh depending controls. It will perform an auto postback")]
		public bool AutoRefresh
		{
			get
			{
				// Null or empty storage reads as true, as with the other boolean symbols.
				if (string.IsNullOrEmpty(_symbols["AutoRefresh"].Value))
					return true;
				return bool.Parse(_symbols["AutoRefresh"].Value);
			}
			set
			{
				if (_symbols["AutoRefresh"].Value != value.ToString())
				{
					_symbols["AutoRefresh"].Value = value.ToString();
					OnPropertyChanged("AutoRefresh");
				}
			}
		}
		/// <summary>
		/// This will automatically add an extra entry to the DropDown that will refrsh depending controls. It will perform an auto postback
		/// </summary>
		/// <value>The  auto refresh.</value>
		/// <remarks>This is a generated method.</remarks>
		public bool AutoRefreshIsAutoCalculated
		{
			get { return _symbols["AutoRefresh"].IsAutoCalculated; }
			set { _symbols["AutoRefresh"].IsAutoCalculated = value; }
		}

		/// <summary>
		/// Normally, the Text property of a DropDown should be a description field. When this option is ON it will show a Warning if the Selected property is part of the PK. Search for this topic in the Help File [DescriptionProperty_NotFound] for more details.
		/// </summary>
		/// <value>The  show PK warning.</value>
		/// <remarks>This is a generated method.</remarks>
		[BooleanSymbol("ShowPKWarning", "53643e88-85cb-44ee-8b3b-12fc3240aeea", Label="Warning if Text property is PK", IsRequired=true, IsGlobal=true, Help="Normally, the Text property of a DropDown should be a description field. When this option is ON it will show a Warning if the Selected property is part of the PK. Search for this topic in the Help File [DescriptionProperty_NotFound] for more details.")]
		public bool ShowPKWarning
		{
			get
			{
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
