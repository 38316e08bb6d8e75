/*
 * Exposes the build settings of a web template as typed properties over a SymbolCollection, where
 * every value is kept as a string and parsed on read. The constructor binds the collection and the
 * template to each other and marks which symbols need a value. IsPreCompilationEnabled acts as a
 * parent switch: while it is false, the nullable settings read as null and every dependent setter
 * throws, so callers have to enable it before assigning them. Setters write only when the
 * formatted string differs, and then raise PropertyChanged with the property name.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
	[Group("Settings", ID = "499520f0-b0dd-46a9-a7df-2ea93bf18aed")]
	[SymbolDataObject]
	public class WebBuildTemplateSymbols : ISymbolObject, INotifyPropertyChanged, IValidatable
	{
		#region Protected fields
		/// <summary>
		/// Backing store for every setting, shared with the template; the properties index it by
		/// symbol name, so those names must exist in the collection.
		/// </summary>
		protected SymbolCollection _symbols;
		/// <summary>
		/// Holds the subscribers added through the PropertyChanged accessors; it is null while
		/// nobody is subscribed.
		/// </summary>
		protected PropertyChangedEventHandler	_propertyChanged;
        protected WebBuildTemplate _template;
		#endregion

		#region ISymbolObject Members

		public virtual bool HasGlobalInstance
		{
			get { return false; }
		}


		public virtual Type GlobalInstanceType 
		{
			get { return null; }
		}
		public bool IsEnabled (string pSymbolName)
		{
			return GetSymbol(pSymbolName).Enabled;
		}
		public Symbol GetSymbol (string pSymbolName)
		{
			return _symbols[pSymbolName];
		}
		public virtual void SetGlobalSymbol (ISymbolObject pGlobalSymbolObject) 
		{
		}
		public Errors Validate (PropertyInfo pProperty, object pValue)
		{
			if (pProperty == null)	throw new ArgumentNullException ("pProperty");

            // Looks up the SymbolAttribute on the property, including inherited ones, and lets
            // that attribute judge the value, so rules such as WarningLevel's 0 to 5 range come
            // from the attribute arguments.
            object[] attributes = pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
			SymbolAttribute PropAttr =(SymbolAttribute) attributes[0];
			Errors e = PropAttr.Validate(pValue);
			return e;
		}
		public virtual ValidationResult Validate()
		{
			
			// Returns an empty result, so the object as a whole passes validation unless a
			// subclass overrides this.
			ValidationResult val = new ValidationResult();
			return val;

		}

		public virtual IList GetDataSource(PropertyInfo pProperty)
		{
			if (pProperty == null)	throw new ArgumentNullException ("pProperty");
			// This class supplies no data source for any property; the argument is still checked
			// first.
			return null;

		}
		#region INotifyPropertyChanged Members
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (_propertyChanged != null)
			{
				_propertyChanged(this, e);
			}
		}
		protected virtual void OnPropertyChanged (string propertyName)
		{
			OnPropertyChanged (new PropertyChangedEventArgs (propertyName));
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
		#region IValidatable Members

		#endregion
		/// <summary>
		/// Marks the two top-level symbols as required and the dependent ones as optional; it runs
		/// from the constructor after _symbols is assigned, because GetSymbol reads that field.
		/// </summary>
		public virtual void SetValueRequired()
		{
            GetSymbol("IsPreCompilationEnabled").ValueRequired = true;
            GetSymbol("BuildMode").ValueRequired = true;
            GetSymbol("Optimize").ValueRequired = false;
            GetSymbol("Obfuscate").ValueRequired = false;
            GetSymbol("WarningsAsErrors").ValueRequired = false;
            GetSymbol("WarningLevel").ValueRequired = false;
        }
		#endregion

        #region Constructors
        /// <summary>
        /// Leaves _symbols and _template unassigned, so symbol lookups and the typed properties
        /// need an instance built with the other constructor.
        /// </summary>
        public WebBuildTemplateSymbols()
		{
		}
		public WebBuildTemplateSymbols (SymbolCollection pCollection, WebBuildTemplate pTemplate) 
		{
			//Required parameters checks
			if (pCollection == null) throw new ArgumentNullException("pCollection");
			if (pTemplate == null) throw new ArgumentNullException("pTemplate");
			
			_symbols = pCollection;
            _template = pTemplate;
			// Registers this object with the template before SetValueRequired runs, so the
			// template can reach its symbols object.
			pTemplate.SymbolsObject = this;
			SetValueRequired ();
			// HasGlobalInstance is false here, so this check only matters for a subclass that
			// overrides it; such a template must also declare a SymbolObjectType.
			if (HasGlobalInstance && pTemplate.TplInfo.SymbolObjectType == null)
				throw new ArgumentException ("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
		}
		#endregion

        #region Properties
        
        public WebBuildTemplate Template
        {
            get { return _template; }
        }

        [BooleanSymbol("IsPreCompilationEnabled", "499520f0-b0dd-46a9-a7df-2ea93bf18aed", Label = "Enable Pre-Compilation", IsRequired=true )]
        public bool IsPreCompilationEnabled
        {
            get
            {
                // An unset value reads as false; otherwise bool.Parse accepts the True or False
                // strings written by the setter, regardless of case.
                if (string.IsNullOrEmpty(_symbols["IsPreCompilationEnabled"].Value)) return false;
                return bool.Parse(_symbols["IsPreCompilationEnabled"].Value);
            }
            set
            {
                // value.ToString() gives True or False, so assigning the stored value again, for
                // example true over True, changes nothing and raises no event.
                if (_symbols["IsPreCompilationEnabled"].Value != value.ToString())
                {
                    _symbols["IsPreCompilationEnabled"].Value = value.ToString();
                    OnPropertyChanged("IsPreCompilationEnabled");
                }
            }
        }
        public enum BuildModeEnum
        {
            Debug,
            Release
        }
        [EnumSymbol("BuildMode", "", Label = "Build Mode", IsRequired = true, ParentSymbol = "IsPreCompilationEnabled")]
        public BuildModeEnum BuildMode
        {
            get
            {
                // Unlike the other dependent settings, reading is not gated by the parent switch.
                // An unset value falls back to Debug, and any other text must match an enum name
                // exactly, because this Enum.Parse overload is case-sensitive.
                if (string.IsNullOrEmpty(_symbols["BuildMode"].Value)) return BuildModeEnum.Debug;
                BuildModeEnum r = (BuildModeEnum)Enum.Parse(typeof(BuildModeEnum), _symbols["BuildMode"].Value);
                return r;
            }
            set
            {
                if (!IsPreCompilationEnabled) throw new System.Exception("parentSymbol IsPreCompilationEnabled not enabled, no setting allowed");
                // The enum name, such as Release, is what gets stored, which is the form the
                // getter parses back.
                if (_symbols["BuildMode"].Value != Enum.GetName(typeof(BuildModeEnum), value))
                {
                    _symbols["BuildMode"].Value = Enum.GetName(typeof(BuildModeEnum), value);
                    OnPropertyChanged("BuildMode");
                }
            }
        }

        [BooleanSymbol("Optimize", "", Label = "Optimize", ParentSymbol = "IsPreCompilationEnabled")]
        public bool? Optimize
        {
            get
            {
                // While pre-compilation is off, this setting has no value at all and reads as null
                // rather than false.
                if (!IsPreCompilationEnabled) return null;
                if (string.IsNullOrEmpty(_symbols["Optimize"].Value)) return false;
                return bool.Parse(_symbols["Optimize"].Value);
            }

            set
            {
                if (!IsPreCompilationEnabled) throw new System.Exception("parentSymbol IsPreCompilationEnabled not enabled, no setting allowed");
                if (_symbols["Optimize"].Value != value.Value.ToString())
                {
                    _symbols["Optimize"].Value = value.Value.ToString();
                    OnPropertyChanged("Optimize");
                }
            }
        }

        [BooleanSymbol("Obfuscate", "", Label = "Obfuscate", ParentSymbol = "IsPreCompilationEnabled")]
        public bool? Obfuscate
        {
            get
            {
                if (!IsPreCompilationEnabled) return null;
                if (string.IsNullOrEmpty(_symbols["Obfuscate"].Value)) return false;
                return bool.Parse(_symbols["Obfuscate"].Value);
            }

            set
            {
                if (!IsPreCompilationEnabled) throw new System.Exception("parentSymbol IsPreCompilationEnabled not enabled, no setting allowed");
                if (_symbols["Obfuscate"].Value != value.Value.ToString())
                {
                    _symbols["Obfuscate"].Value = value.Value.ToString();
                    OnPropertyChanged("Obfuscate");
                }
            }
        }

        [BooleanSymbol("WarningsAsErrors", "", Label = "Treat Warnings as Error", Help = "Specify how to trear warnings during building process (compile)", ParentSymbol = "IsPreCompilationEnabled")]
        public bool? WarningsAsErrors
        {
            get
            {
                if (!IsPreCompilationEnabled) return null;
                if (string.IsNullOrEmpty(_symbols["WarningsAsErrors"].Value)) return (bool?)false;
                return bool.Parse(_symbols["WarningsAsErrors"].Value);
            }

            set
            {
                if (!IsPreCompilationEnabled) throw new System.Exception("parentSymbol IsPreCompilationEnabled not enabled, no setting allowed");
                if (_symbols["WarningsAsErrors"].Value != value.Value.ToString())
                {
                    _symbols["WarningsAsErrors"].Value = value.Value.ToString();
                    OnPropertyChanged("WarningsAsErrors");
                }
            }
        }

        [NumericSymbol("WarningLevel", "", Label = "Warning Level", ParentSymbol = "IsPreCompilationEnabled", MinValue = 0, MaxValue = 5)]
        public int? WarningLevel
        {
            get
            {
                if (!IsPreCompilationEnabled) return null;
                // An unset value reads as 0, the lowest level allowed by the attribute's MinValue.
                if (string.IsNullOrEmpty(_symbols["WarningLevel"].Value)) return (int?)0;
                return int.Parse(_symbols["WarningLevel"].Value);
            }

            set
            {
                if (!IsPreCompilationEnabled) throw new System.Exception("parentSymbol IsPreCompilationEnabled not enabled, no setting allowed");
                // The range 0 to 5 mirrors the NumericSymbol attribute: 6 or -1 is rejected, while
                // 3 is stored as the string 3.
                if (value > 5 && value != null) throw new ArgumentException("The value is greater than the maximum allowed value = 5");
                if (value < 0 && value != null) throw new ArgumentException("The value is less than the maximum allowed size = 0");
                if (_symbols["WarningLevel"].Value != value.Value.ToString())
                {
                    _symbols["WarningLevel"].Value = value.Value.ToString();
                    OnPropertyChanged("WarningLevel");
                }
            }
        }
        #endregion
	}
}
