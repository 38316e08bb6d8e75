/*
 * Exposes the AppConfig template's SymbolCollection as typed properties for the editor and the
 * generator. GenAppSettings is stored as the text of a bool, and AppSettings is a child collection
 * of AppSettingsItem entries. Each entry reads and writes its Key and Value in the child symbols
 * of its own node, which it locates through its parent and index. Constructing an instance over a
 * collection and template registers it as the template's SymbolsObject and sets which symbols
 * require a value. Property setters change the stored symbol and raise PropertyChanged only when
 * the value actually differs.
 */
using System;
using System.ComponentModel;
using System.Reflection;

using EldaLio.Framework;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.Utils
{
	/// <summary>
	/// ISymbolObject implementation for AppConfig Template
	/// </summary>
	[SymbolDataObject()]
	[Group("Settings", ID="879316f1-45dc-4788-bff4-bbb94de3356a")]
	public class AppConfigSymbols : ISymbolObject, INotifyPropertyChanged, EldaLio.Framework.Generic.IValidatable
	{
		#region Private Members
		protected SymbolCollection _symbols;
		protected PropertyChangedEventHandler _propertyChanged;
		protected AppConfig _template;
		/// <summary>
		/// Cached wrapper over the AppSettings symbol, built on first access of AppSettings.
		/// </summary>
		private SymbolItemCollection<AppSettingsItem> _AppSettings;
		#endregion
		
		#region ISymbolObject Members
		public virtual bool HasGlobalInstance
		{
			get
			{
				return false;
			}
		}
		
		public virtual Type GlobalInstanceType
		{
			get
			{
				return null;
			}
		}
		
		public bool IsEnabled(string pSymbolName)
		{
			return GetSymbol(pSymbolName).Enabled;
		}
		
		public Symbol GetSymbol(string pSymbolName)
		{
			return this._symbols[pSymbolName];
		}
		
		public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
		}
		#endregion
		
		#region IValidatable Members
		public EldaLio.Framework.Generic.Errors Validate(PropertyInfo pProperty, object pValue)
		{
			if(pProperty == null)
			{
				throw new ArgumentNullException("pProperty");
			}
			
			SymbolAttribute[] aAttrs = (SymbolAttribute[]) pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
			SymbolAttribute Attr = aAttrs[0];
			
			EldaLio.Framework.Generic.Errors Errors = Attr.Validate(pValue);
			
			return Errors;
		}
		
		public virtual EldaLio.Framework.Generic.ValidationResult Validate()
		{
			EldaLio.Framework.Generic.ValidationResult Result = new EldaLio.Framework.Generic.ValidationResult();
			return Result;
		}
		#endregion
		
		#region IDataSourceProvider Members
		public virtual System.Collections.IList GetDataSource(PropertyInfo pProperty)
		{
			if(pProperty == null)
			{
				throw new ArgumentNullException("pProperty");
			}
			
			return null;
		}
		#endregion
		
		#region INotifyPropertyChanged
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if(_propertyChanged != null)
			{
				_propertyChanged(this, e);
			}
		}
		
		protected virtual void OnPropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}
		
		public event PropertyChangedEventHandler PropertyChanged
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
		/// Key and Value are looked up by name in the same top-level collection as GenAppSettings.
		/// </summary>
		public virtual void SetValueRequired()
		{
			GetSymbol("GenAppSettings").ValueRequired = true;
			GetSymbol("AppSettings").ValueRequired = false;
			GetSymbol("Key").ValueRequired = true;
			GetSymbol("Value").ValueRequired = true;
		}
		
		#region Constructors
		public AppConfigSymbols()
		{
		}
		
		/// <summary>
		/// _symbols must be assigned before SetValueRequired runs, since that method reads through
		/// GetSymbol.
		/// </summary>
		public AppConfigSymbols(SymbolCollection pCollection, AppConfig pTemplate)
		{
			if(pCollection == null)
			{
				throw new ArgumentNullException("pCollection");
			}
			if(pTemplate == null)
			{
				throw new ArgumentNullException("pTemplate");
			}
			
			this._symbols = pCollection;
			this._template = pTemplate;
			pTemplate.SymbolsObject = this;
			
			SetValueRequired();
			
			// HasGlobalInstance is false here, so this check can only trigger in a subclass that
			// overrides it.
			if(HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)
			{
				throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
			}
		}
		
		#endregion
		
		#region Symbols (Properties)
		
		public AppConfig Template
		{
			get
			{
				return this._template;
			}
		}
		
		[BooleanSymbol("GenAppSettings",
			"879316f1-45dc-4788-bff4-bbb94de3356a",
			Label="Generate AppSettings Section",
			IsRequired=true,
			Help="Allows to configure if the AppSettings section should be generated or not.")]
		public bool GenAppSettings
		{
			// An empty symbol reads as false. Otherwise Boolean.Parse accepts True or False in any
			// case and throws FormatException on any other text.
			get {return string.IsNullOrEmpty(_symbols["GenAppSettings"].Value)?false:Boolean.Parse(_symbols["GenAppSettings"].Value);}
			set
			{
				// bool.ToString() gives True or False, so the stored text always stays parseable
				// by the getter.
				if(_symbols["GenAppSettings"].Value != value.ToString())
				{
					_symbols["GenAppSettings"].Value = value.ToString();
					OnPropertyChanged("GenAppSettings");
				}
			}
		}
		
		
		[CollectionSymbol("AppSettings",
			"",
			ParentSymbol="GenAppSettings",
			Label="Application-specific Settings")]
		public SymbolItemCollection<AppSettingsItem> AppSettings
		{
			// The wrapper is created and kept even while GenAppSettings is false. In that state
			// the getter still returns null, so callers must check for it before iterating.
			get
			{
				if(this._AppSettings == null)
				{
					this._AppSettings = new SymbolItemCollection<AppSettingsItem>(_symbols["AppSettings"],this.Template);
				}
				
				if(!GenAppSettings)
				{
					return null;
				}
				
				return this._AppSettings;
			}
		}
		
		#endregion
		
		#region Symbols (Collection of Child nodes)
		
		/// <summary>
		/// ISymbolObject implementation for AppSettings Symbol.
		/// </summary>
		public class AppSettingsItem : EldaLio.Framework.Templates.SymbolItem, ISymbolObject, INotifyPropertyChanged, EldaLio.Framework.Generic.IValidatable
		{
			#region Constructor
			/// <summary>
			/// Required by Runtime to deserialize symbols from a file
			/// </summary>
			public AppSettingsItem()
			{
			}
			
			/// <summary>
			/// For example, Key Timeout with Value 30 gives Timeout = 30.
			/// </summary>
			public override string ToString()
			{
				return string.IsNullOrEmpty(Key + " = " + Value)?"--- Unknown Value ---":(Key + " = " + Value);
			}
			#endregion
			
			#region ISymbolObject Members
			public virtual bool HasGlobalInstance
			{
				get
				{
					return false;
				}
			}
			
			public virtual Type GlobalInstanceType
			{
				get
				{
					return null;
				}
			}
			
			public bool IsEnabled(string pSymbolName)
			{
				return GetSymbol(pSymbolName).Enabled;
			}
			
			/// <summary>
			/// Finds this entry's own node as the parent's child at Index, then looks up the named
			/// symbol among that node's children.
			/// </summary>
			public Symbol GetSymbol(string pSymbolName)
			{
				Symbol item = Parent.Children[Index];
				return item.Children[pSymbolName];
			}
			
			public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
			{
			}
			#endregion
			
			#region IValidatable Members
			public EldaLio.Framework.Generic.Errors Validate(PropertyInfo pProperty, object pValue)
			{
				if(pProperty == null)
				{
					throw new ArgumentNullException("pProperty");
				}
				
				SymbolAttribute[] aAttrs = (SymbolAttribute[]) pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
				SymbolAttribute Attr = aAttrs[0];
				
				EldaLio.Framework.Generic.Errors Errors = Attr.Validate(pValue);
				
				return Errors;
			}
			
			public virtual EldaLio.Framework.Generic.ValidationResult Validate()
			{
				EldaLio.Framework.Generic.ValidationResult Result = new EldaLio.Framework.Generic.ValidationResult();
				return Result;
			}
			#endregion
			
			#region IDataSourceProvider Members
			public virtual System.Collections.IList GetDataSource(PropertyInfo pProperty)
			{
				if(pProperty == null)
				{
					throw new ArgumentNullException("pProperty");
				}
				
				return null;
			}
			#endregion
			
			#region Symbols (Properties)
			
			[StringSymbol("Key",
				"",
				Label="Name of the Property", IsRequired=true,
				ParentSymbol="AppSettings",
				Help="Give a Name to the property.",
				HasDefaultValue=true)]
			public string Key
			{
				get
				{
					Symbol item = Parent.Children[Index];
					if(item.Children["Key"].Value == null)
					{
						// With two entries already under the parent, an unset key reads as
						// Property3. The count includes this entry itself. Only null triggers the
						// default, so an empty string is returned as is.
						return "Property" + (Parent.Children.Count + 1).ToString();
					}
					return item.Children["Key"].Value;
				}
				set
				{
					Symbol item = Parent.Children[Index];
					if(item.Children["Key"].Value != value)
					{
						item.Children["Key"].Value = value;
						OnPropertyChanged("Key");
					}
				}
			}
			
			[StringSymbol("Value",
				"",
				Label="Type of the Property",
				IsRequired=true,
				ParentSymbol="AppSettings",
				HasDefaultValue=true)]
			public string Value
			{
				get
				{
					Symbol item = Parent.Children[Index];
					if(item.Children["Value"].Value == null)
					{
						// Like Key, only a null stored value falls back here; an empty string is
						// returned unchanged.
						return "System.String";
					}
					return item.Children["Value"].Value;
				}
				set
				{
					Symbol item = Parent.Children[Index];
					if(item.Children["Value"].Value != value)
					{
						item.Children["Value"].Value = value;
						OnPropertyChanged("Value");
					}
				}
			}
			
			#endregion
		}
		
		#endregion
	}
}
