/*
 * Exposes the NHibernate settings of an NHibernateConfig template as typed properties kept in a
 * shared SymbolCollection, where every value is stored as text under its symbol name. The
 * two-argument constructor links the collection and the template, registers itself as the
 * template's SymbolsObject, marks which symbols need a value and turns on auto-calculation for
 * seven of them. Getters turn the stored text into booleans, strings or an enum, with a default
 * when it is empty. Setters write the text form back and raise PropertyChanged only when that text
 * changes. Validate reports blank required strings, skipping auto-calculated ones while the
 * template is dirty.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

using EldaLio.Framework;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Persistence;

namespace EldaLio.Templates.BOLayer
{
	/// <summary>
	/// NHibernateConfigSymbols class.
	/// </summary>
	[SymbolDataObjectAttribute()]
	[Group("Settings",ID="f6c124c7-f321-4c56-a510-2968b1069157")]
	public class NHibernateConfigSymbols : ISymbolObject, INotifyPropertyChanged, IValidatable
	{
		#region [ Symbols Collection ]
		
		/// <summary>
		/// Holds every symbol value, and each property reads and writes it by name. Only the
		/// two-argument constructor assigns it; the parameterless constructor leaves it null.
		/// </summary>
		protected SymbolCollection _symbols;
		
		/// <summary>
		/// False here, so the constructor's SymbolObjectType check only matters in a subclass that
		/// overrides this to return true.
		/// </summary>
		public virtual bool HasGlobalInstance
		{
			get { return false; }
		}
		
		public virtual Type GlobalInstanceType
		{
			get { return null; }
		}
		
		/// <summary>
		/// Reads the Enabled flag through GetSymbol, so it depends on the same by-name lookup in
		/// _symbols.
		/// </summary>
		public bool IsEnabled(string pSymbolName)
		{
			return GetSymbol(pSymbolName).Enabled;
		}
		
		public Symbol GetSymbol(string pSymbolName)
		{
			return _symbols[pSymbolName];
		}
		
		public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
			//do nothing by default
		}		
		
		#endregion
		
		#region [IValidatable]
		
		/// <summary>
		/// Reads the SymbolAttribute instances on pProperty, inherited ones included, and lets the
		/// first one produce the Errors. A property must therefore carry at least one
		/// SymbolAttribute; with none, attrib[0] throws IndexOutOfRangeException.
		/// </summary>
		public Errors Validate(PropertyInfo pProperty, object pValue)
		{
            if(pProperty == null) throw new ArgumentNullException("pProperty");
			
			SymbolAttribute[] attrib = (SymbolAttribute[])pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
			
			SymbolAttribute symbolAttribute = attrib[0];
			
			Errors errors = symbolAttribute.Validate(pValue);
			
			return errors;
		}
		

		/// <summary>
		/// Checks the four required string symbols the same way. The condition !auto || (auto
		/// &amp;&amp; !dirty) reduces to !auto || !dirty, so a blank value is reported unless the
		/// symbol is auto-calculated and the template is dirty. For example, an empty Dialect with
		/// DialectIsAutoCalculated true and Template.IsDirty true adds no error, while the same
		/// value on a clean template does. Each error names the template as its source.
		/// </summary>
		public virtual ValidationResult Validate()
		{
			ValidationResult result = new ValidationResult();

			if ( !ConnectionProviderIsAutoCalculated  || 
                                (ConnectionProviderIsAutoCalculated && !Template.IsDirty))
			 {
				if (string.IsNullOrEmpty(ConnectionProvider)) 
					result.AddError(Template, "Template Option:[ConnectionProvider] - 'Connection Provider' is required.");
			 }

			if ( !DriverClassIsAutoCalculated  || 
                                (DriverClassIsAutoCalculated  && !Template.IsDirty))
			 {
				if (string.IsNullOrEmpty(DriverClass)) 
					result.AddError(Template, "Template Option:[DriverClass] - 'Driver Class' is required.");
			 }

			if ( !DialectIsAutoCalculated  || 
                                (DialectIsAutoCalculated  && !Template.IsDirty))
			 {
				if (string.IsNullOrEmpty(Dialect)) 
					result.AddError(Template, "Template Option:[Dialect] - 'Dialect' is required.");
			 }

			if ( !ConnectionStringIsAutoCalculated  || 
                                (ConnectionStringIsAutoCalculated  && !Template.IsDirty))
			 {
				if (string.IsNullOrEmpty(ConnectionString)) 
					result.AddError(Template, "Template Option:[ConnectionString] - 'Connection String' is required.");
			 }

			return result;
			
		}

		
	
		#endregion

		#region [ TypeDescriptor Support ]
	
		/// <summary>
		/// Throws on a null pProperty and otherwise returns null for every property; subclasses can
		/// override it to supply a list.
		/// </summary>
		public virtual IList GetDataSource(PropertyInfo pProperty)
		{
			if (pProperty == null) throw new ArgumentNullException("pProperty");
			return null;
		}
	
		#endregion
	
		#region [ INotifyPropertyChanged ]

		/// <summary>
		/// Backing delegate for PropertyChanged. It is kept as a protected field with explicit add
		/// and remove, so OnPropertyChanged and subclasses can invoke it directly.
		/// </summary>
		protected PropertyChangedEventHandler _propertyChanged;
		
		/// <summary>
		/// Invokes the handlers, with this as sender, only when at least one is attached.
		/// </summary>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (_propertyChanged != null)
				_propertyChanged(this,e);
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

	
		public event PropertyChangedEventHandler PropertyChanged
		{
			add{_propertyChanged += value;}
			remove{_propertyChanged -= value;}
		}

		#endregion
        
        /// <summary>
        /// Sets ValueRequired on all eleven symbols. GenUtilClass, ConnectionProvider, DriverClass,
        /// Dialect, ConnectionString and IsolationLevel are required; the other five are not. Each
        /// name is looked up in _symbols, so the constructor calls this only after assigning the
        /// collection.
        /// </summary>
        public virtual void SetValueRequired()
                 {
                 GetSymbol("UseXMLConfiguration").ValueRequired = false;
GetSymbol("GenUtilClass").ValueRequired = true;
GetSymbol("AspNetSupport").ValueRequired = false;
GetSymbol("ConnectionProvider").ValueRequired = true;
GetSymbol("DriverClass").ValueRequired = true;
GetSymbol("Dialect").ValueRequired = true;
GetSymbol("ConnectionString").ValueRequired = true;
GetSymbol("ShowSQL").ValueRequired = false;
GetSymbol("UseOuterJoin").ValueRequired = false;
GetSymbol("PrepareSQL").ValueRequired = false;
GetSymbol("IsolationLevel").ValueRequired = true;
                 }    
     

		#region [ Constructors ]
		
		/// <summary>
		/// Leaves _symbols and _template null; only the two-argument constructor wires the object
		/// to a template and its symbols.
		/// </summary>
		public NHibernateConfigSymbols(){}
		/// <summary>
		/// Both arguments are required. The fields are set first because SetValueRequired and the
		/// auto-calculation calls below read _symbols.
		/// </summary>
		public NHibernateConfigSymbols(SymbolCollection pCollection, NHibernateConfig pTemplate)
		{
			if (pCollection == null) throw new ArgumentNullException("pCollection");
			if (pTemplate == null) throw new ArgumentNullException("pTemplate"); 

			_symbols = pCollection;
			_template = pTemplate;	
		
			// Links the template back to this object, making the reference two-way together with
			// _template.
			pTemplate.SymbolsObject = this;
                         SetValueRequired();			
			// Relevant only when HasGlobalInstance is overridden to true: such a template must
			// declare a SymbolObjectType in its TplInfo.
			if (HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)
			{
				throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
			}

                          // Turns on auto-calculation for the seven symbols whose attributes set
                          // IsAutoCalculated. UseXMLConfiguration, GenUtilClass, AspNetSupport and
                          // ShowSQL are left as they are.
                          _symbols["ConnectionProvider"].EnableAutoCalculation();
_symbols["DriverClass"].EnableAutoCalculation();
_symbols["Dialect"].EnableAutoCalculation();
_symbols["ConnectionString"].EnableAutoCalculation();
_symbols["UseOuterJoin"].EnableAutoCalculation();
_symbols["PrepareSQL"].EnableAutoCalculation();
_symbols["IsolationLevel"].EnableAutoCalculation();
		}
		
		#endregion

		#region [ Template ]
	
		protected NHibernateConfig _template;
		
		public NHibernateConfig Template
		{
			get { return _template; }
		}
	
		/// <summary>
		/// Casts the template's parent to BOLayerTpl. A parent of another type throws
		/// InvalidCastException, and a null parent returns null.
		/// </summary>
		public BOLayerTpl ParentTemplate
		{
			get { return (BOLayerTpl)_template.ParentTemplate; }
		}
		
		#endregion

		#region [ Symbols Properties ]
		
		        /// <summary>
		        /// Stored as the text "True" or "False". An empty or null value reads as true, and
		        /// any other text makes bool.Parse throw FormatException. The setter reads
		        /// value.Value, so assigning null throws InvalidOperationException.
		        /// </summary>
		        [BooleanSymbol("UseXMLConfiguration",
            "f6c124c7-f321-4c56-a510-2968b1069157",
            Label="Use XML Configuration",
            Help="If ON it will use XML as a configuration for NHibernate. Else it would create the SessionFactory programatically (by code)")]
        public bool? UseXMLConfiguration
        {
        	get
        		{
        			if (string.IsNullOrEmpty(_symbols["UseXMLConfiguration"].Value))
        				return true;
				return bool.Parse(_symbols["UseXMLConfiguration"].Value);
        		}
        	set
        		{
        			// Compares the stored text with the new value's text, so PropertyChanged is
        			// raised only on a real change. For example, setting true when "True" is
        			// stored does nothing.
        			if (_symbols["UseXMLConfiguration"].Value != value.Value.ToString())
        			{
				_symbols["UseXMLConfiguration"].Value = value.Value.ToString();
				OnPropertyChanged("UseXMLConfiguration");
        			}	
        		}


        }
                /// <summary>
                /// Uses the same text storage as UseXMLConfiguration, but the property is
                /// non-nullable, so the setter converts the value directly. Empty text reads as
                /// true.
                /// </summary>
                [BooleanSymbol("GenUtilClass",
            "f6c124c7-f321-4c56-a510-2968b1069157",
            Label="Generate Util Class",IsRequired=true,
            Help="If ON it will generate a util class with some static methods (notice: this might be required by certain templates)")]
        public bool GenUtilClass
        {
        	get
        		{
        			if (string.IsNullOrEmpty(_symbols["GenUtilClass"].Value))
        				return true;
				return bool.Parse(_symbols["GenUtilClass"].Value);
        		}
        	set
        		{
        			if (_symbols["GenUtilClass"].Value != value.ToString())
        			{
				_symbols["GenUtilClass"].Value = value.ToString();
				OnPropertyChanged("GenUtilClass");
        			}	
        		}


        }
                /// <summary>
                /// Empty text reads as true, as with UseXMLConfiguration.
                /// </summary>
                [BooleanSymbol("AspNetSupport",
            "f6c124c7-f321-4c56-a510-2968b1069157",
            Label="Make Factory ASP.NET ready",
            Help="It will generate extra code to support the session x request pattern")]
        public bool? AspNetSupport
        {
        	get
        		{
        			if (string.IsNullOrEmpty(_symbols["AspNetSupport"].Value))
        				return true;
				return bool.Parse(_symbols["AspNetSupport"].Value);
        		}
        	set
        		{
        			if (_symbols["AspNetSupport"].Value != value.Value.ToString())
        			{
				_symbols["AspNetSupport"].Value = value.Value.ToString();
				OnPropertyChanged("AspNetSupport");
        			}	
        		}


        }
                /// <summary>
                /// A null value in the collection reads as an empty string, which is what Validate
                /// tests for. The setter stores the value as given, null included, and raises
                /// PropertyChanged only when it differs from the stored text.
                /// </summary>
                [StringSymbol("ConnectionProvider",
            "f6c124c7-f321-4c56-a510-2968b1069157",
            Label="Connection Provider",
            IsRequired=true,
            
            
            IsAutoCalculated=true)]
        public string ConnectionProvider
        {
        	get
        		{
        			if (_symbols["ConnectionProvider"].Value == null) 
					return string.Empty;
				else           
					return _symbols["ConnectionProvider"].Value;
        		}
        	set
        		{
        		 	if (value != null && value.Length > int.MaxValue)
   						 throw new ArgumentException("The value is greater than the maximum allowed size = " + int.MaxValue.ToString());
        		 
        		 
        			if (_symbols["ConnectionProvider"].Value != value)
        			{
				_symbols["ConnectionProvider"].Value = value;
				OnPropertyChanged("ConnectionProvider");
        			}	
        		}

        }
        		
				/// <summary>
				/// Mirrors the symbol's IsAutoCalculated flag, which Validate consults to decide
				/// whether a blank ConnectionProvider counts as an error.
				/// </summary>
				public bool ConnectionProviderIsAutoCalculated
				{	get {return _symbols["ConnectionProvider"].IsAutoCalculated;}
					set {_symbols["ConnectionProvider"].IsAutoCalculated = value;}		
				}

                /// <summary>
                /// DriverClass, Dialect and ConnectionString follow the same pattern as
                /// ConnectionProvider: null reads as empty, and a change is written and announced
                /// only when the text differs.
                /// </summary>
                [StringSymbol("DriverClass",
            "f6c124c7-f321-4c56-a510-2968b1069157",
            Label="Driver Class",
            IsRequired=true,
            
            
            IsAutoCalculated=true)]
        public string DriverClass
        {
        	get
        		{
        			if (_symbols["DriverClass"].Value == null) 
					return string.Empty;
				else           
					return _symbols["DriverClass"].Value;
        		}
        	set
        		{
        		 	if (value != null && value.Length > int.MaxValue)
   						 throw new ArgumentException("The value is greater than the maximum allowed size = " + int.MaxValue.ToString());
        		 
        		 
        			if (_symbols["DriverClass"].Value != value)
        			{
				_symbols["DriverClass"].Value = value;
				OnPropertyChanged("DriverClass");
        			}	
        		}

        }
        		
				public bool DriverClassIsAutoCalculated
				{	get {return _symbols["DriverClass"].IsAutoCalculated;}
					set {_symbols["DriverClass"].IsAutoCalculated = value;}		
				}

                [StringSymbol("Dialect",
            "f6c124c7-f321-4c56-a510-2968b1069157",
            Label="Dialect",
            IsRequired=true,
            
            
            IsAutoCalculated=true,
            Help="Specifies the NHibernate Dialect Class to be used.")]
        public string Dialect
        {
        	get
        		{
        			if (_symbols["Dialect"].Value == null) 
					return string.Empty;
				else           
					return _symbols["Dialect"].Value;
        		}
        	set
        		{
        		 	if (value != null && value.Length > int.MaxValue)
   						 throw new ArgumentException("The value is greater than the maximum allowed size = " + int.MaxValue.ToString());
        		 
        		 
        			if (_symbols["Dialect"].Value != value)
        			{
				_symbols["Dialect"].Value = value;
				OnPropertyChanged("Dialect");
        			}	
        		}

        }
        		
				public bool DialectIsAutoCalculated
				{	get {return _symbols["Dialect"].IsAutoCalculated;}
					set {_symbols["Dialect"].IsAutoCalculated = value;}		
				}

                [StringSymbol("ConnectionString",
            "f6c124c7-f321-4c56-a510-2968b1069157",
            Label="Connection String",
            IsRequired=true,
            
            
            IsAutoCalculated=true,
            Help="One of the most important properties that defines how your program is going to connect to the Database. This information is taken from the connection string from the datastore you are mapping.")]
        public string ConnectionString
        {
        	get
        		{
        			if (_symbols["ConnectionString"].Value == null) 
					return string.Empty;
				else           
					return _symbols["ConnectionString"].Value;
        		}
        	set
        		{
        		 	if (value != null && value.Length > int.MaxValue)
   						 throw new ArgumentException("The value is greater than the maximum allowed size = " + int.MaxValue.ToString());
        		 
        		 
        			if (_symbols["ConnectionString"].Value != value)
        			{
				_symbols["ConnectionString"].Value = value;
				OnPropertyChanged("ConnectionString");
        			}	
        		}

        }
        		
				/// <summary>
				/// Like the other IsAutoCalculated properties, this writes straight to the symbol
				/// in the shared collection, so a change affects the next Validate call.
				/// </summary>
				public bool ConnectionStringIsAutoCalculated
				{	get {return _symbols["ConnectionString"].IsAutoCalculated;}
					set {_symbols["ConnectionString"].IsAutoCalculated = value;}		
				}

                /// <summary>
                /// Empty text reads as true, as with the other display and configuration flags
                /// above.
                /// </summary>
                [BooleanSymbol("ShowSQL",
            "f6c124c7-f321-4c56-a510-2968b1069157",
            Label="Show SQL",
            
            Help="Includes in the Trace/Logging information the current SQL statement.")]
        public bool? ShowSQL
        {
        	get
        		{
        			if (string.IsNullOrEmpty(_symbols["ShowSQL"].Value))
        				return true;
				return bool.Parse(_symbols["ShowSQL"].Value);
        		}
        	set
        		{
        			if (_symbols["ShowSQL"].Value != value.Value.ToString())
        			{
				_symbols["ShowSQL"].Value = value.Value.ToString();
				OnPropertyChanged("ShowSQL");
        			}	
        		}


        }
                /// <summary>
                /// Unlike the boolean options above, UseOuterJoin and PrepareSQL read as false when
                /// the stored text is empty.
                /// </summary>
                [BooleanSymbol("UseOuterJoin",
            "f6c124c7-f321-4c56-a510-2968b1069157",
            Label="Use Outer Join",
            IsAutoCalculated=true,
            Help="TODO : Explain better the impact of this configuration option.")]
        public bool? UseOuterJoin
        {
        	get
        		{
        			if (string.IsNullOrEmpty(_symbols["UseOuterJoin"].Value))
        				return false;
				return bool.Parse(_symbols["UseOuterJoin"].Value);
        		}
        	set
        		{
        			if (_symbols["UseOuterJoin"].Value != value.Value.ToString())
        			{
				_symbols["UseOuterJoin"].Value = value.Value.ToString();
				OnPropertyChanged("UseOuterJoin");
        			}	
        		}

        }
        		
				public bool UseOuterJoinIsAutoCalculated
				{	get {return _symbols["UseOuterJoin"].IsAutoCalculated;}
					set {_symbols["UseOuterJoin"].IsAutoCalculated = value;}		
				}

                [BooleanSymbol("PrepareSQL",
            "f6c124c7-f321-4c56-a510-2968b1069157",
            Label="Prepared SQL",
            IsAutoCalculated=true,
            Help="Enables the preparing of SQL Statements (SQL Prepare)")]
        public bool? PrepareSQL
        {
        	get
        		{
        			if (string.IsNullOrEmpty(_symbols["PrepareSQL"].Value))
        				return false;
				return bool.Parse(_symbols["PrepareSQL"].Value);
        		}
        	set
        		{
        			if (_symbols["PrepareSQL"].Value != value.Value.ToString())
        			{
				_symbols["PrepareSQL"].Value = value.Value.ToString();
				OnPropertyChanged("PrepareSQL");
        			}	
        		}

        }
        		
				public bool PrepareSQLIsAutoCalculated
				{	get {return _symbols["PrepareSQL"].IsAutoCalculated;}
					set {_symbols["PrepareSQL"].IsAutoCalculated = value;}		
				}

                /// <summary>
                /// Stored as the enum member's name, and empty text reads as ReadCommitted.
                /// Enum.Parse here is case-sensitive and also accepts a numeric string, while text
                /// that matches no member throws ArgumentException.
                /// </summary>
                [EnumSymbol("IsolationLevel",
            "f6c124c7-f321-4c56-a510-2968b1069157",
            Label="Transaction Isolation Level",
            IsRequired=true,
            IsAutoCalculated=true,
            
            Help="Changes the Database Transaction isolation Level. Please refer to your Database documenation for implementation of each standard Isolation Type.")]
        public IsolationLevelEnum IsolationLevel
        {
        	get
        		{
        			if (string.IsNullOrEmpty(_symbols["IsolationLevel"].Value))
        				return IsolationLevelEnum.ReadCommitted;
				IsolationLevelEnum value =
                                       (IsolationLevelEnum) 
                                           Enum.Parse(typeof (IsolationLevelEnum ), _symbols["IsolationLevel"].Value);
				return value;
        		}
        	set
        		{
        			// Enum.GetName supplies the name text to compare and store. For a value that
        			// is not a defined member it returns null, which counts as a change when text
        			// is stored and is then written as null.
        			if (_symbols["IsolationLevel"].Value != Enum.GetName(typeof(IsolationLevelEnum), value))
        			{
				_symbols["IsolationLevel"].Value = Enum.GetName(typeof(IsolationLevelEnum), value);
				OnPropertyChanged("IsolationLevel");
        			}	
        		}

        }
        		
				public bool IsolationLevelIsAutoCalculated
				{	get {return _symbols["IsolationLevel"].IsAutoCalculated;}
					set {_symbols["IsolationLevel"].IsAutoCalculated = value;}		
				}

				
        /// <summary>
        /// IsolationLevel stores these member names as text, so renaming a member makes previously
        /// stored text fail to parse.
        /// </summary>
        public enum IsolationLevelEnum
		{
				Chaos
,				ReadCommitted
,				ReadUncommitted
,				RepeatableRead
,				Serializable
,				Unspecified

		}

		#endregion
		
	}
}
