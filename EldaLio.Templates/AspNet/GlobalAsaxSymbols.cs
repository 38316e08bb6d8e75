/*
 * Exposes the Global.asax template's two boolean options, GenSessionPattern and UseLogging, as
 * nullable booleans over a SymbolCollection that stores them as strings, and raises
 * PropertyChanged whenever a setter changes a stored value. The two-argument constructor stores
 * the collection and template, registers this object as the template's SymbolsObject and then
 * marks both symbols as not required. Validating one property is handed to the first
 * SymbolAttribute on it, while Validate() returns an empty result. The parameterless constructor
 * leaves _symbols unset, so symbol lookups depend on the other constructor.
 */
namespace EldaLio.Templates.AspNet
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Reflection;
	using EldaLio.Framework;
	using EldaLio.Framework.Generic;
	using EldaLio.Framework.Templates;
	using Generic = EldaLio.Framework.Generic;

	[SymbolDataObjectAttribute]
	[Group("GlobalAsax", ID="fe86b924-0bec-43ff-9b75-fe313a6bdff8")]
	public class GlobalAsaxSymbols : ISymbolObject, INotifyPropertyChanged, Generic.IValidatable
	{

		protected SymbolCollection _symbols;
		protected PropertyChangedEventHandler _propertyChanged;
		protected GlobalAsax _template;
		#region Constructors

		public virtual bool HasGlobalInstance
		{
			get {return false;}
		}
		public virtual Type GlobalInstanceType
		{
			get { return null; }
		}


		/// <summary>
		/// returns true if the inpute symbol name is enabled
		/// false if not!
		/// </summary>
		public bool IsEnabled (string pSymbolName)
		{
			// Reads the symbol's Enabled flag, not its stored Value, so a disabled symbol can
			// still hold "True".
			return GetSymbol(pSymbolName).Enabled;
		}

		/// <summary>
		/// get a reference to a symbol
		/// </summary>
		public Symbol GetSymbol (string pSymbolName)
		{
			return _symbols[pSymbolName];
		}

		public virtual void SetGlobalSymbol (ISymbolObject pGlobalSymbolObject)
		{
		}

		public Generic.Errors Validate(PropertyInfo pProperty, object pValue)
		{
			if (pProperty == null)
				throw new System.ArgumentNullException("pProperty");

			// Inherited attributes are included; the property must carry at least one
			// SymbolAttribute, and only the first found is used.
			SymbolAttribute []attributes = (SymbolAttribute [])pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
			SymbolAttribute attribSym = attributes[0];
			Generic.Errors errors= attribSym.Validate(pValue);
			return errors;
		}
		public virtual Generic.ValidationResult Validate()
		{
			Generic.ValidationResult result = new Generic.ValidationResult(); 
			return result;
		}
		public virtual IList GetDataSource(PropertyInfo pProperty)
		{
			if (pProperty == null)
				throw new System.ArgumentNullException("pProperty");

			return null;
			
		}
		protected virtual	void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// With no handler attached the change is not reported anywhere.
			if (_propertyChanged != null)

				_propertyChanged(this,e);
		}
		protected virtual void OnPropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}
		#region INotifyPropertyChanged Members

		/// <summary>
		/// Custom accessors keep handlers in _propertyChanged, the field OnPropertyChanged invokes.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				_propertyChanged += value;
			}
			remove
			{
				_propertyChanged -= value;
			}
		}

		#endregion




		/// <summary>
		/// Runs from the constructor after _symbols is set, so both named symbols must already
		/// exist in the collection.
		/// </summary>
		public virtual void SetValueRequired()
		{
			GetSymbol("GenSessionPattern").ValueRequired= false;
			GetSymbol("UseLogging").ValueRequired= false;
		}

		public GlobalAsaxSymbols()
		{
		}
		public GlobalAsaxSymbols(SymbolCollection pCollection, GlobalAsax pTemplate)
		{
			if (pCollection == null)
				throw new System.ArgumentNullException("pCollection");
			if (pTemplate == null)
				throw new System.ArgumentNullException("pTemplate");

			_symbols = pCollection;
			_template = pTemplate;

			// Registration happens before the global-instance check, so the template references
			// this object even if that check throws.
			pTemplate.SymbolsObject= this;

			SetValueRequired();

			// HasGlobalInstance is false here, so this check only applies when an override returns
			// true.
			if( HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null )
				throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");

		}

		public GlobalAsax Template
		{
			get {return _template;}
		}
		#endregion

		#region Properties 



		[BooleanSymbol("GenSessionPattern", "fe86b924-0bec-43ff-9b75-fe313a6bdff8", Label="ASP.NET Session Pattern", Help="Turning this option on will generate the necesary code in the global.asax to configure the Session (application start and application end events).")]	
		public bool? GenSessionPattern
		{
			get
			{
				// A null or empty stored value means true; "False" parses to false, and any other
				// text makes bool.Parse throw.
				if (string.IsNullOrEmpty(_symbols["GenSessionPattern"].Value))
					return true;
				else
					return bool.Parse(_symbols["GenSessionPattern"].Value);
			}
			set
			{
				// The comparison is by string against "True"/"False", so a stored "true" is
				// rewritten as "True" and raises PropertyChanged; assigning null throws when
				// value.Value is read.
				if( this._symbols["GenSessionPattern"].Value != value.Value.ToString() )
				{
					this._symbols["GenSessionPattern"].Value = value.Value.ToString();
					this.OnPropertyChanged("GenSessionPattern");
				}
			}
		}

		[BooleanSymbol("UseLogging", "fe86b924-0bec-43ff-9b75-fe313a6bdff8", Label="NHibernate Logging", Help="Turning this option on will generate the necesary code in the global.asax to configure the logging.")]	
		public bool? UseLogging
		{
			get
			{
				// Unlike GenSessionPattern, an empty value defaults to false here.
				if (string.IsNullOrEmpty(_symbols["UseLogging"].Value))
					return false;
				else
					return bool.Parse(_symbols["UseLogging"].Value);
			}
			set
			{
				if( this._symbols["UseLogging"].Value != value.Value.ToString() )
				{
					this._symbols["UseLogging"].Value = value.Value.ToString();
					this.OnPropertyChanged("UseLogging");
				}
			}
		}

		#endregion
	}
}
