/*
 * Exposes the web.config template's settings as typed properties backed by a SymbolCollection
 * keyed by symbol name. Each getter reads the symbol's stored text, substitutes a default when it
 * is empty or null, and parses it. Each setter writes text back and raises PropertyChanged only
 * when the text differs. Child settings depend on a parent flag: while the parent is false, the
 * child's getter returns false or null and its setter throws. The two-argument constructor links
 * this object to its WebConfig template and marks which symbols require a value.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;
using System.Collections;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Generic;

namespace EldaLio.Templates.AspNet
{
	/// <summary>
	/// Summary: Provides an utility class to Set and Get symbol values an the Symbol Definitions
	/// </summary>
	[SymbolDataObject]
    [Group("General", ID = "cb1317fc-9225-46b7-b1e0-d501fce3c122")]
	[Group("Localization", ID = "0460fcda-9d35-4b4d-aa8c-a2640cf9f0a8")]
    
    public class WebConfigSymbols : ISymbolObject
    {
        #region ISymbolObject Members
        /// <summary>
        /// No global instance, so GlobalInstanceType returns null and SetGlobalSymbol does nothing.
        /// </summary>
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
            return this.GetSymbol(pSymbolName).Enabled;
        }

        /// <summary>
        /// Every property reaches its symbol through this collection, so _symbols must be set; the
        /// parameterless constructor leaves it null.
        /// </summary>
        public Symbol GetSymbol(string pSymbolName)
        {
            return _symbols[pSymbolName];
        }

        public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
            //Nothing to be performed, since does not contain then IsGlobal Instances.
        }

        #endregion

        #region IValidatable Members
        /// <summary>
        /// Takes the first SymbolAttribute on the property, inherited ones included, and lets it
        /// validate the value. The property must carry at least one, since att[0] is read without a
        /// length check.
        /// </summary>
        public Errors Validate(PropertyInfo pProperty, Object pValue)
        {
            if (pProperty == null) throw new ArgumentNullException("pProperty");
            SymbolAttribute[] att = (SymbolAttribute[])
            pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
            SymbolAttribute symbolAtt = att[0];
            Errors symbolErrors = symbolAtt.Validate(pValue);

            return symbolErrors;
        }


        /// <summary>
        /// Returns an empty result; no checks across symbols are made here.
        /// </summary>
        public virtual ValidationResult Validate()
        {
            ValidationResult lResult = new ValidationResult();

            return lResult;
        }


        #endregion

        #region IDataProvider Members

        /// <summary>
        /// Supplies no list of values for any property; only the null check on pProperty applies.
        /// </summary>
        public virtual System.Collections.IList GetDataSource(PropertyInfo pProperty)
        {
            if (pProperty == null) throw new ArgumentNullException("pProperty");

            return null;
        }
        #endregion

        #region INotifyPropertyChanged Members
        

        /// <summary>
        /// Invokes the stored handlers; with no subscribers nothing happens.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, e);
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

		/// <summary>
		/// Symbol values keyed by name; each property below reads and writes through it.
		/// </summary>
		protected SymbolCollection _symbols;
		
        
        /// <summary>
        /// Handlers are kept in the protected _propertyChanged field, which OnPropertyChanged
        /// invokes.
        /// </summary>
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

		/// <summary>
		/// Marks twelve of the thirteen symbols as requiring a value and EnableEventValidation as
		/// not required. The constructor calls this, so _symbols must contain all thirteen names.
		/// </summary>
		public virtual void SetValueRequired()
		{
			this.GetSymbol("GenPageSection").ValueRequired = true; 
			this.GetSymbol("EnableEventValidation").ValueRequired = false; 
			this.GetSymbol("GenCompilationSection").ValueRequired = true; 
			this.GetSymbol("GenAssembliesSection").ValueRequired = true; 
			this.GetSymbol("GenTraceSection").ValueRequired = true; 
			this.GetSymbol("TraceEnabled").ValueRequired = true; 
			this.GetSymbol("TraceLocalOnly").ValueRequired = true; 
			this.GetSymbol("TracePageOutput").ValueRequired = true; 
			this.GetSymbol("GenConfigSections").ValueRequired = true; 
			this.GetSymbol("GenAssemblyBinding").ValueRequired = true; 
			this.GetSymbol("GenBOIncludes").ValueRequired = true; 
			this.GetSymbol("GenGlobalizationSection").ValueRequired = true; 
			this.GetSymbol("Culture").ValueRequired = true; 
			
		}

        protected PropertyChangedEventHandler _propertyChanged;

		/// <summary>
		/// Owning WebConfig template, exposed read-only through Template.
		/// </summary>
		protected WebConfig _template;

        #endregion

		/// <summary>
		/// Leaves _symbols and _template null; the symbol properties can't be used until _symbols
		/// is set.
		/// </summary>
		public WebConfigSymbols()
		{ }

        public WebConfigSymbols(SymbolCollection pCollection, WebConfig pTemplate)
        {
            if (pCollection == null) throw new ArgumentNullException("pCollection");
			if(pTemplate==null) throw new ArgumentNullException("pTemplate");
            _symbols = pCollection;
            _template = pTemplate;
			// Registers this object as the template's symbols object before the value-required
			// flags are set.
			pTemplate.SymbolsObject = this;

			SetValueRequired();

			// HasGlobalInstance returns false here, so this check matters only if a derived class
			// overrides it to true; the template info must then name a SymbolObjectType.
			if (this.HasGlobalInstance == true && pTemplate.TplInfo.SymbolObjectType == null)
				throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
        }

		public WebConfig Template
		{
			get
			{
				return _template;
			}
		}
		
		#region Todos los Symbolos de la Plantilla

		/// <summary>
		/// Top-level flag that defaults to true when nothing is stored, and parent of
		/// EnableEventValidation. The second argument matches the General group ID on the class;
		/// child symbols pass an empty string.
		/// </summary>
		[BooleanSymbolAttribute("GenPageSection", "cb1317fc-9225-46b7-b1e0-d501fce3c122", /* Generate Page Section */
			Label="Generate Page Section",			
			IsRequired=true,
			Help="If ON it will generate automatically the Page section.")]
		public bool GenPageSection
		{
            get
            {
				// Example: an empty stored value gives true, and "False" parses to false.
				// bool.Parse ignores case, and value.ToString() writes "True" or "False".
				if (string.IsNullOrEmpty(_symbols["GenPageSection"].Value))
					return true;
				return bool.Parse(_symbols["GenPageSection"].Value);
            }
            set
            {
				// Compares the text form, so setting the same value again raises no event. A
				// stored "true" against a written "True" still counts as a change.
				if (_symbols["GenPageSection"].Value != value.ToString())
				{ 
					_symbols["GenPageSection"].Value = value.ToString();
					this.OnPropertyChanged("GenPageSection");
				}
            }
		}


		/// <summary>
		/// Nullable because it has no value while GenPageSection is off: the getter returns null
		/// and the setter throws. With the parent on and nothing stored, it reads true.
		/// </summary>
		[BooleanSymbolAttribute("EnableEventValidation", "", /* Enable event validation */
			Label="Enable event validation",			
			ParentSymbol="GenPageSection",
			Help="Enbale event validation check your datya for script tags. Be carefull. If your data contains tags your page will not load if you set this option to true")]
		public bool? EnableEventValidation
		{
            get
            {
				if(GenPageSection == false )
					return null ;
				if (string.IsNullOrEmpty(_symbols["EnableEventValidation"].Value))
					return true;
				return bool.Parse(_symbols["EnableEventValidation"].Value);
            }
            set
            {
				if(GenPageSection == false )
					throw new Exception("parentSymbol GenPageSection not enabled, no setting allowed");
				if (_symbols["EnableEventValidation"].Value != value.Value.ToString())
				{ 
					_symbols["EnableEventValidation"].Value = value.Value.ToString();
					this.OnPropertyChanged("EnableEventValidation");
				}
            }
		}


		/// <summary>
		/// Defaults to true when empty; parent of GenAssembliesSection, so turning it off makes
		/// that child read false.
		/// </summary>
		[BooleanSymbolAttribute("GenCompilationSection", "cb1317fc-9225-46b7-b1e0-d501fce3c122", /* Generate Compilation Section */
			Label="Generate Compilation Section",			
			IsRequired=true,
			Help="If ON it will generate automatically a Compilation section with the following setting : Debug Mode will be taken from the Project settings (build template) and the language set to c#.")]
		public bool GenCompilationSection
		{
            get
            {
				if (string.IsNullOrEmpty(_symbols["GenCompilationSection"].Value))
					return true;
				return bool.Parse(_symbols["GenCompilationSection"].Value);
            }
            set
            {
				if (_symbols["GenCompilationSection"].Value != value.ToString())
				{ 
					_symbols["GenCompilationSection"].Value = value.ToString();
					this.OnPropertyChanged("GenCompilationSection");
				}
            }
		}


		/// <summary>
		/// Unlike EnableEventValidation this child is a plain bool: it reads false while the parent
		/// is off, and true when the parent is on and nothing is stored.
		/// </summary>
		[BooleanSymbolAttribute("GenAssembliesSection", "", /* Generate Assemblies Section */
			Label="Generate Assemblies Section",			
			ParentSymbol="GenCompilationSection",
			IsRequired=true,
			Help="If ON it detect required assemblies needed to be added to the web.config based on the current project references.")]
		public bool GenAssembliesSection
		{
            get
            {
				if(GenCompilationSection == false )
					return false ;
				if (string.IsNullOrEmpty(_symbols["GenAssembliesSection"].Value))
					return true;
				return bool.Parse(_symbols["GenAssembliesSection"].Value);
            }
            set
            {
				// The parent must already be true when this is set, so set GenCompilationSection
				// before GenAssembliesSection.
				if(GenCompilationSection == false )
					throw new Exception("parentSymbol GenCompilationSection not enabled, no setting allowed");
				if (_symbols["GenAssembliesSection"].Value != value.ToString())
				{ 
					_symbols["GenAssembliesSection"].Value = value.ToString();
					this.OnPropertyChanged("GenAssembliesSection");
				}
            }
		}


		/// <summary>
		/// The only top-level flag whose empty value defaults to false. While it is off, all three
		/// trace children read false, though each defaults to true on its own.
		/// </summary>
		[BooleanSymbolAttribute("GenTraceSection", "cb1317fc-9225-46b7-b1e0-d501fce3c122", /* Generate Trace Section */
			Label="Generate Trace Section",			
			IsRequired=true,
			Help="If ON it will generate automatically a Trace section.")]
		public bool GenTraceSection
		{
            get
            {
				if (string.IsNullOrEmpty(_symbols["GenTraceSection"].Value))
					return false;
				return bool.Parse(_symbols["GenTraceSection"].Value);
            }
            set
            {
				if (_symbols["GenTraceSection"].Value != value.ToString())
				{ 
					_symbols["GenTraceSection"].Value = value.ToString();
					this.OnPropertyChanged("GenTraceSection");
				}
            }
		}


		/// <summary>
		/// Example: with GenTraceSection stored as "True" and TraceEnabled empty, this returns
		/// true; with GenTraceSection empty, it returns false whatever its own stored value.
		/// </summary>
		[BooleanSymbolAttribute("TraceEnabled", "", /* Enable Tracing */
			Label="Enable Tracing",			
			ParentSymbol="GenTraceSection",
			IsRequired=true)]
		public bool TraceEnabled
		{
            get
            {
				if(GenTraceSection == false )
					return false ;
				if (string.IsNullOrEmpty(_symbols["TraceEnabled"].Value))
					return true;
				return bool.Parse(_symbols["TraceEnabled"].Value);
            }
            set
            {
				if(GenTraceSection == false )
					throw new Exception("parentSymbol GenTraceSection not enabled, no setting allowed");
				if (_symbols["TraceEnabled"].Value != value.ToString())
				{ 
					_symbols["TraceEnabled"].Value = value.ToString();
					this.OnPropertyChanged("TraceEnabled");
				}
            }
		}


		/// <summary>
		/// Same parent rule as TraceEnabled: false while GenTraceSection is off, true when the
		/// parent is on and nothing is stored.
		/// </summary>
		[BooleanSymbolAttribute("TraceLocalOnly", "", /* Show Trace Only in Local Computer */
			Label="Show Trace Only in Local Computer",			
			ParentSymbol="GenTraceSection",
			IsRequired=true,
			Help="Should the trace by visible only on the webserver (local) computer or it should be also visible in client machines?")]
		public bool TraceLocalOnly
		{
            get
            {
				if(GenTraceSection == false )
					return false ;
				if (string.IsNullOrEmpty(_symbols["TraceLocalOnly"].Value))
					return true;
				return bool.Parse(_symbols["TraceLocalOnly"].Value);
            }
            set
            {
				if(GenTraceSection == false )
					throw new Exception("parentSymbol GenTraceSection not enabled, no setting allowed");
				if (_symbols["TraceLocalOnly"].Value != value.ToString())
				{ 
					_symbols["TraceLocalOnly"].Value = value.ToString();
					this.OnPropertyChanged("TraceLocalOnly");
				}
            }
		}


		/// <summary>
		/// Third child of GenTraceSection, following the same default and setter rules as its
		/// siblings.
		/// </summary>
		[BooleanSymbolAttribute("TracePageOutput", "", /* Add Trace Log to Page */
			Label="Add Trace Log to Page",			
			ParentSymbol="GenTraceSection",
			IsRequired=true,
			Help="Should the trace log be added to the Web Page?")]
		public bool TracePageOutput
		{
            get
            {
				if(GenTraceSection == false )
					return false ;
				if (string.IsNullOrEmpty(_symbols["TracePageOutput"].Value))
					return true;
				return bool.Parse(_symbols["TracePageOutput"].Value);
            }
            set
            {
				if(GenTraceSection == false )
					throw new Exception("parentSymbol GenTraceSection not enabled, no setting allowed");
				if (_symbols["TracePageOutput"].Value != value.ToString())
				{ 
					_symbols["TracePageOutput"].Value = value.ToString();
					this.OnPropertyChanged("TracePageOutput");
				}
            }
		}


		/// <summary>
		/// Top-level flag defaulting to true; no other symbol in this class names it as parent.
		/// </summary>
		[BooleanSymbolAttribute("GenConfigSections", "cb1317fc-9225-46b7-b1e0-d501fce3c122", /* Generate ConfigSection */
			Label="Generate ConfigSection",			
			IsRequired=true,
			Help="If ON it will generate an configSections")]
		public bool GenConfigSections
		{
            get
            {
				if (string.IsNullOrEmpty(_symbols["GenConfigSections"].Value))
					return true;
				return bool.Parse(_symbols["GenConfigSections"].Value);
            }
            set
            {
				if (_symbols["GenConfigSections"].Value != value.ToString())
				{ 
					_symbols["GenConfigSections"].Value = value.ToString();
					this.OnPropertyChanged("GenConfigSections");
				}
            }
		}


		/// <summary>
		/// Defaults to true when empty and gates GenBOIncludes.
		/// </summary>
		[BooleanSymbolAttribute("GenAssemblyBinding", "cb1317fc-9225-46b7-b1e0-d501fce3c122", /* Generate Assembly Binding section */
			Label="Generate Assembly Binding section",			
			IsRequired=true,
			Help="If ON it will generate an assemblyBinding section.")]
		public bool GenAssemblyBinding
		{
            get
            {
				if (string.IsNullOrEmpty(_symbols["GenAssemblyBinding"].Value))
					return true;
				return bool.Parse(_symbols["GenAssemblyBinding"].Value);
            }
            set
            {
				if (_symbols["GenAssemblyBinding"].Value != value.ToString())
				{ 
					_symbols["GenAssemblyBinding"].Value = value.ToString();
					this.OnPropertyChanged("GenAssemblyBinding");
				}
            }
		}


		/// <summary>
		/// Reads false whenever GenAssemblyBinding is off, and can be set only while it is on.
		/// </summary>
		[BooleanSymbolAttribute("GenBOIncludes", "", /* Include BOLayer App.Config (linkedConfiguration) */
			Label="Include BOLayer App.Config (linkedConfiguration)",			
			ParentSymbol="GenAssemblyBinding",
			IsRequired=true,
			Help="If ON it will generate automatically a linkedConfiguration inside the assemblyBinding section with the BOLayer App.Config file as an include to the web.config.")]
		public bool GenBOIncludes
		{
            get
            {
				if(GenAssemblyBinding == false )
					return false ;
				if (string.IsNullOrEmpty(_symbols["GenBOIncludes"].Value))
					return true;
				return bool.Parse(_symbols["GenBOIncludes"].Value);
            }
            set
            {
				if(GenAssemblyBinding == false )
					throw new Exception("parentSymbol GenAssemblyBinding not enabled, no setting allowed");
				if (_symbols["GenBOIncludes"].Value != value.ToString())
				{ 
					_symbols["GenBOIncludes"].Value = value.ToString();
					this.OnPropertyChanged("GenBOIncludes");
				}
            }
		}


		/// <summary>
		/// Its second argument matches the Localization group ID on the class; it defaults to true
		/// and gates Culture.
		/// </summary>
		[BooleanSymbolAttribute("GenGlobalizationSection", "0460fcda-9d35-4b4d-aa8c-a2640cf9f0a8", /* Generate Localization Section */
			Label="Generate Localization Section",			
			IsRequired=true,
			Help="If turned ON it will generate a Globalization Section")]
		public bool GenGlobalizationSection
		{
            get
            {
				if (string.IsNullOrEmpty(_symbols["GenGlobalizationSection"].Value))
					return true;
				return bool.Parse(_symbols["GenGlobalizationSection"].Value);
            }
            set
            {
				if (_symbols["GenGlobalizationSection"].Value != value.ToString())
				{ 
					_symbols["GenGlobalizationSection"].Value = value.ToString();
					this.OnPropertyChanged("GenGlobalizationSection");
				}
            }
		}


		/// <summary>
		/// String symbol: null while globalization is off, otherwise the stored text or "auto".
		/// </summary>
		[StringSymbolAttribute("Culture", "", /* Culture */
			Label="Culture",			
			ParentSymbol="GenGlobalizationSection",
			IsRequired=true,
			HasDefaultValue=true,
			Help="Culture (language settings for your application) For example en-US, nl-NL, fr-FR etc. By default it has an value = 'auto' that basically takes the culture from the Client (Browser Request).")]
		public string Culture
		{
            get
            {
				if(GenGlobalizationSection == false )
					return null ;
				// Only null maps to "auto". An empty string is returned as is, unlike the boolean
				// symbols, which treat empty as unset.
				if (_symbols["Culture"].Value == null)
					return "auto";
				return _symbols["Culture"].Value;
			}
            set
            {
				if(GenGlobalizationSection == false )
					throw new Exception("parentSymbol GenGlobalizationSection not enabled, no setting allowed");
				if(value != null && value.Length > int.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = 2147483647");
				// Ordinal string comparison, so "en-us" against a stored "en-US" counts as a
				// change and raises PropertyChanged.
				if (_symbols["Culture"].Value != value)
				{ 
					_symbols["Culture"].Value = value;
					this.OnPropertyChanged("Culture");
				}
            }
		}


		#endregion

    }
}
