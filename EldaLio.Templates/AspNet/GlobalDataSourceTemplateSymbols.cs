using System;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;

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
	[Group("DataSource", ID="db6514aa-8459-41e1-82a7-d3c4da857cc0")]
	[Group("Filters", ID="8e34ac12-a86a-4d5c-8609-d637c44be560")]
	[Group("Sorting", ID="0ad85471-21f6-4160-92c1-613b05389a8e")]
	[Group("Actions", ID="d58ad746-2767-4529-8be2-5a643917fd06")]
	public class GlobalDataSourceTemplateSymbols: ISymbolObject, INotifyPropertyChanged, IValidatable
	{

		/// <summary>
		/// Defines the current Insert/Update/Delete Style.
		/// </summary>
		/// <remarks>This is a generated enum.</remarks>
		public enum ActionColumnTypeEnum 
		{
			/// <summary>
			/// The symbol stores member names, not numbers (see ActionColumnType). Renaming a
			/// member stops stored values from parsing; reordering does not.
			/// </summary>
			Hyperlink,
			Image,
			Button
		}

        /// <summary>
        /// Protected members
        /// </summary>
		protected SymbolCollection _symbols;
		protected PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Gets a value indicating whether this instance has global symbols.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has global symbols; otherwise, <c>false</c>.
        /// </value>
        public virtual bool HasGlobalInstance
		{
			// Derived classes override this; this class reports that it has no global object of
			// its own.
			get { return false; }
		}

		/// <summary>
		/// Gets the type of the global symbol object used by the object.
		/// </summary>
		/// <value>The type of the global symbol object used by this object.</value>
		public virtual Type GlobalInstanceType
		{
			get { return null; }
		}

		/// <summary>
		/// Check if a symbol is enabled (When the symbol has a Parent property, 
		/// the parent must be set to TRUE) 
		/// </summary>
		/// <param name="pSymbolName">Name of the symbol.</param>
		/// <returns></returns>
		public bool IsEnabled(string pSymbolName)
		{
			return  GetSymbol(pSymbolName).Enabled;
		}

		/// <summary>
		/// Gets a symbol specifying the symbolName.
		/// </summary>
		/// <param name="pSymbolName">Name of the symbol.</param>
		/// <returns></returns>
		public Symbol GetSymbol(string pSymbolName)
		{
			// With the parameterless constructor _symbols is null, so every symbol access throws
			// NullReferenceException.
			return _symbols[pSymbolName];
		}

		/// <summary>
		/// Sets the global symbol - used for inheritance.
		/// </summary>
		/// <param name="pGlobalSymbolObject">The global symbol object.</param>
		public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
			// no code
		}

		/// <summary>
		/// Validates the specified symbol value.
		/// </summary>
		/// <param name="pProperty">The property corresponding to symbol.</param>
		/// <param name="pValue">The value.</param>
		/// <returns></returns>
		public Errors Validate(System.Reflection.PropertyInfo pProperty, object pValue)
		{
			if ((pProperty == null)) 
        	throw new ArgumentNullException("pProperty");
			// The property must carry at least one SymbolAttribute; with none, attributes[0]
			// throws IndexOutOfRangeException. Only the first attribute found validates the value.
			SymbolAttribute[] attributes = (SymbolAttribute[]) pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
            SymbolAttribute symbolAttribute = attributes[0];
            Errors ret = symbolAttribute.Validate(pValue);
            return ret;
		}

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns></returns>
        /// <remarks>This is a generated method.</remarks>
		public virtual ValidationResult Validate()
		{
		    // This class itself adds no errors; an empty result means valid.
		    ValidationResult ret = new ValidationResult();
		    return ret;
		}

		/// <summary>
		/// Gets the datasource for a symbol of type IList (dropdown).
		/// </summary>
		/// <param name="pProperty">The PropertyInfo corresponding to the symbol property.</param>
		/// <returns></returns>
        /// <exception cref="System.NotSupportedException">
		/// The Derived class do not support this method.
		/// </exception>
        /// <remarks>This is a generated method.</remarks>
        public virtual IList GetDataSource(PropertyInfo pProperty)
		{
		    if (pProperty == null)
                throw new System.ArgumentNullException("pProperty");

            // The global object here has no list-valued symbols, so any property reaches this
            // throw; overrides that offer lists must not call base for their own names.
            throw new NotSupportedException();
		}

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // The event is backed by a protected field so that derived classes can raise it
            // through OnPropertyChanged.
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="pEventArgs">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs pEventArgs)
        {
            // With no subscribers nothing happens.
            if (this._propertyChanged != null)
                this._propertyChanged(this, pEventArgs);
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="pPropertyName">Name of the corresponding property.</param>
        protected virtual void OnPropertyChanged(string pPropertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(pPropertyName));
        }

		/// <summary>
		/// Sets the value required.
		/// </summary>
		public virtual void SetValueRequired()
		{
			// Neither constructor here calls this. It needs _symbols set and every listed name
			// present in the collection, or GetSymbol fails.
			GetSymbol("Filters").ValueRequired = false;
			GetSymbol("FilterName").ValueRequired = false;
			GetSymbol("IsActive").ValueRequired = true;
			GetSymbol("FilterCondition").ValueRequired = false;
			GetSymbol("FilterType").ValueRequired = false;
			GetSymbol("FilterApplyIfNull").ValueRequired = true;
			GetSymbol("IsSimple").ValueRequired = true;
			GetSymbol("FilterValue").ValueRequired = false;
			GetSymbol("IsSimpleOrRelatedControl").ValueRequired = true;
			GetSymbol("SearchType").ValueRequired = true;
			GetSymbol("FilterProperty").ValueRequired = true;
			GetSymbol("CaseSensitive").ValueRequired = true;
			GetSymbol("IsRelatedControl").ValueRequired = true;
			GetSymbol("RelatedControl").ValueRequired = true;
			GetSymbol("RelatedControlProperty").ValueRequired = false;
			GetSymbol("RelatedControlCaseSensitive").ValueRequired = true;
			GetSymbol("IsRelatedDataSource").ValueRequired = true;
			GetSymbol("RelatedDataSource").ValueRequired = true;
			GetSymbol("PrimeWhenInsert").ValueRequired = true;
			GetSymbol("SortType").ValueRequired = true;
			GetSymbol("IsSortByProperty").ValueRequired = true;
			GetSymbol("SortProperty").ValueRequired = false;
			GetSymbol("SortDirection").ValueRequired = true;
			GetSymbol("IsSortByCustomExpression").ValueRequired = true;
			GetSymbol("SortCustomExpression").ValueRequired = true;
			GetSymbol("UseFullNameForDbProjectClasses").ValueRequired = true;
			GetSymbol("SelectMethod").ValueRequired = true;
			GetSymbol("ActionColumnType").ValueRequired = true;
			GetSymbol("OkText").ValueRequired = false;
			GetSymbol("OkTooltip").ValueRequired = false;
			GetSymbol("CancelText").ValueRequired = false;
			GetSymbol("CancelToolTip").ValueRequired = false;
			GetSymbol("ActionNonSupportedMsg").ValueRequired = false;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GlobalDataSourceTemplateSymbols"/> class.
		/// </summary>
		/// <remarks>This is a generated method.</remarks>
		public GlobalDataSourceTemplateSymbols()
			: base()
		{
			// no code
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GlobalDataSourceTemplateSymbols"/> class.
		/// </summary>
		/// <remarks>This is a generated method.</remarks>
		public GlobalDataSourceTemplateSymbols(SymbolCollection pCollection)
		{
			if (pCollection == null)
				throw new ArgumentNullException("pCollection");

			// The parameterless constructor skips this, leaving _symbols null.
			_symbols = pCollection;
		}

		/// <summary>
		/// This will automatically add the namespace to 'avoid' naming problems when 2 classes are named the same
		/// </summary>
		/// <value>The  use full name for db project classes.</value>
		/// <remarks>This is a generated method.</remarks>
		[BooleanSymbol("UseFullNameForDbProjectClasses", "db6514aa-8459-41e1-82a7-d3c4da857cc0", Label="Use Full Name for DbProject Classes.", IsRequired=true, Help="This will automatically add the namespace to 'avoid' naming problems when 2 classes are named the same")]
		public bool UseFullNameForDbProjectClasses
		{
			get
			{
				// Null or empty storage reads as true; otherwise bool.Parse throws FormatException
				// on text other than "True"/"False".
				if (string.IsNullOrEmpty(_symbols["UseFullNameForDbProjectClasses"].Value))
					return true;
				return bool.Parse(_symbols["UseFullNameForDbProjectClasses"].Value);
			}
			set
			{
				if (_symbols["UseFullNameForDbProjectClasses"].Value != value.ToString())
				{
					_symbols["UseFullNameForDbProjectClasses"].Value = value.ToString();
					OnPropertyChanged("UseFullNameForDbProjectClasses");
				}
			}
		}

		/// <summary>
		/// The select method from the object factory, normally GetAll
		/// </summary>
		/// <value>The  select method.</value>
		/// <remarks>This is a generated method.</remarks>
		[StringSymbol("SelectMethod", "db6514aa-8459-41e1-82a7-d3c4da857cc0", Label="SelectMethod", IsRequired=true, Help="The select method from the object factory, normally GetAll", HasDefaultValue=true)]
		public string SelectMethod
		{
			get
			{
				// Only null falls back to "GetAll"; an empty string is returned as stored.
				if (_symbols["SelectMethod"].Value == null) return "GetAll";
				return _symbols["SelectMethod"].Value;
			}
			set
			{
			
				if (value != null && value.Length > Int32.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);
			
				if (_symbols["SelectMethod"].Value != value)
				{	
					_symbols["SelectMethod"].Value = value;
					OnPropertyChanged("SelectMethod");
				}	
			}
		}

		/// <summary>
		/// This option allows you to configure the type of link for actions (insert,update,delete,view and select). It gives 3 options (a) Hyperlink (b) Image (c) Button . 
		/// </summary>
		/// <value>The  action column type.</value>
		/// <remarks>This is a generated method.</remarks>
		[EnumSymbol("ActionColumnType", "d58ad746-2767-4529-8be2-5a643917fd06", Label="UI for Action", IsRequired=true, Help="This option allows you to configure the type of link for actions (insert,update,delete,view and select). It gives 3 options (a) Hyperlink (b) Image (c) Button . ")]
		public GlobalDataSourceTemplateSymbols.ActionColumnTypeEnum ActionColumnType
		{
			get
			{
				// Null or empty storage reads as Hyperlink. Enum.Parse is case-sensitive and
				// throws ArgumentException for unknown names. It also accepts numeric text, e.g.
				// "2" reads as Button and "1" as Image.
				if (string.IsNullOrEmpty(_symbols["ActionColumnType"].Value))
					return GlobalDataSourceTemplateSymbols.ActionColumnTypeEnum.Hyperlink;
				GlobalDataSourceTemplateSymbols.ActionColumnTypeEnum result = 
					(GlobalDataSourceTemplateSymbols.ActionColumnTypeEnum)Enum.Parse(
							typeof(GlobalDataSourceTemplateSymbols.ActionColumnTypeEnum),
							_symbols["ActionColumnType"].Value);
				return result;
			}
			set
			{
				// Enum.GetName returns null for a value with no member, e.g.
				// (ActionColumnTypeEnum)5. That stores null, which the getter then reads back as
				// Hyperlink.
				if (_symbols["ActionColumnType"].Value != Enum.GetName(typeof(GlobalDataSourceTemplateSymbols.ActionColumnTypeEnum), value))
				{
					_symbols["ActionColumnType"].Value = Enum.GetName(typeof(GlobalDataSourceTemplateSymbols.ActionColumnTypeEnum), value);
					OnPropertyChanged("ActionColumnType");
				}
			}
		}

		/// <summary>
		/// Defines the Update(OK) Action Text
		/// </summary>
		/// <value>The  ok text.</value>
		/// <remarks>This is a generated method.</remarks>
		[StringSymbol("OkText", "d58ad746-2767-4529-8be2-5a643917fd06", Label="Text for OK", Help="Defines the Update(OK) Action Text", HasDefaultValue=true)]
		public string OkText
		{
			get
			{
				// Only null falls back to "OK"; an empty string is returned as stored. The other
				// text symbols below follow the same rule.
				if (_symbols["OkText"].Value == null) return "OK";
				return _symbols["OkText"].Value;
			}
			set
			{
			
				if (value != null && value.Length > Int32.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);
			
				if (_symbols["OkText"].Value != value)
				{	
					_symbols["OkText"].Value = value;
					OnPropertyChanged("OkText");
				}	
			}
		}

		/// <summary>
		/// Defines the Update(OK) Action ToolTipText
		/// </summary>
		/// <value>The  ok tooltip.</value>
		/// <remarks>This is a generated method.</remarks>
		[StringSymbol("OkTooltip", "d58ad746-2767-4529-8be2-5a643917fd06", Label="Tooltip for OK", Help="Defines the Update(OK) Action ToolTipText", HasDefaultValue=true)]
		public string OkTooltip
		{
			get
			{
				if (_symbols["OkTooltip"].Value == null) return "Press OK to accept the changes";
				return _symbols["OkTooltip"].Value;
			}
			set
			{
			
				if (value != null && value.Length > Int32.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);
			
				if (_symbols["OkTooltip"].Value != value)
				{	
					_symbols["OkTooltip"].Value = value;
					OnPropertyChanged("OkTooltip");
				}	
			}
		}

		/// <summary>
		/// Defines the Cancel(OK) Action Text
		/// </summary>
		/// <value>The  cancel text.</value>
		/// <remarks>This is a generated method.</remarks>
		[StringSymbol("CancelText", "d58ad746-2767-4529-8be2-5a643917fd06", Label="Text for CANCEL", Help="Defines the Cancel(OK) Action Text", HasDefaultValue=true)]
		public string CancelText
		{
			get
			{
				if (_symbols["CancelText"].Value == null) return "CANCEL";
				return _symbols["CancelText"].Value;
			}
			set
			{
			
				if (value != null && value.Length > Int32.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);
			
				if (_symbols["CancelText"].Value != value)
				{	
					_symbols["CancelText"].Value = value;
					OnPropertyChanged("CancelText");
				}	
			}
		}

		/// <summary>
		/// Defines the Cancel(OK) Action ToolTip
		/// </summary>
		/// <value>The  cancel tool tip.</value>
		/// <remarks>This is a generated method.</remarks>
		[StringSymbol("CancelToolTip", "d58ad746-2767-4529-8be2-5a643917fd06", Label="ToolTip for Cancel", Help="Defines the Cancel(OK) Action ToolTip", HasDefaultValue=true)]
		public string CancelToolTip
		{
			get
			{
				if (_symbols["CancelToolTip"].Value == null) return "Cancel the current Operation";
				return _symbols["CancelToolTip"].Value;
			}
			set
			{
			
				if (value != null && value.Length > Int32.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);
			
				if (_symbols["CancelToolTip"].Value != value)
				{	
					_symbols["CancelToolTip"].Value = value;
					OnPropertyChanged("CancelToolTip");
				}	
			}
		}

		/// <summary>
		/// Configure the text that will show if a non-supported Action is tried to be executed. The {0} will be replaced by the Action Name. 
		/// </summary>
		/// <value>The  action non supported MSG.</value>
		/// <remarks>This is a generated method.</remarks>
		[StringSymbol("ActionNonSupportedMsg", "d58ad746-2767-4529-8be2-5a643917fd06", Label="Non-Supported Action Message", Help="Configure the text that will show if a non-supported Action is tried to be executed. The {0} will be replaced by the Action Name. ", HasDefaultValue=true)]
		public string ActionNonSupportedMsg
		{
			get
			{
				// The default text keeps the {0} placeholder that stands for the action name.
				if (_symbols["ActionNonSupportedMsg"].Value == null) return "This page was configured not to support the {0} Action.";
				return _symbols["ActionNonSupportedMsg"].Value;
			}
			set
			{
			
				if (value != null && value.Length > Int32.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);
			
				if (_symbols["ActionNonSupportedMsg"].Value != value)
				{	
					_symbols["ActionNonSupportedMsg"].Value = value;
					OnPropertyChanged("ActionNonSupportedMsg");
				}	
			}
		}

	}
}
