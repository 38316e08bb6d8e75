/*
 * Presents one BOLayerTpl template's settings as typed properties over a SymbolCollection that
 * holds every value as a string keyed by symbol name. The two-argument constructor links this
 * object to its template, marks which symbols need values and enables auto-calculation for
 * XSDPath. Properties parse the stored strings, return defaults when nothing is stored, and write
 * back only changed text, raising PropertyChanged. The sub-directory and XSD path settings depend
 * on a parent boolean: while it isn't true, their getters return null and their setters throw.
 * Validate and GetDataSource support an editor that checks required fields and lists data stores.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using EldaLio.Framework;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Generic;
using EldaLio.Framework.DBRepository;

namespace EldaLio.Templates.BOLayer
{
	#region BOLayerTplSymbols

	/// <summary>
	/// These group IDs match the second argument of each property's symbol attribute, which places
	/// the property under Settings or Paths. Symbols with a ParentSymbol pass an empty string
	/// instead.
	/// </summary>
	[
	SymbolDataObject, 
	Group("Paths", ID = "5d1d012b-3301-49ad-b22c-478c67a27c2c"), 
	Group("Settings", ID = "8c78adcb-e061-427b-ac21-5d1a83fc1d88")
	]
	public class BOLayerTplSymbols : ISymbolObject, INotifyPropertyChanged, IValidatable
	{
		/// <summary>
		/// The same collection object the caller passed in, so writes through these properties
		/// change that caller's collection.
		/// </summary>
		protected SymbolCollection _symbols;
        protected PropertyChangedEventHandler _propertyChanged;

		/// <summary>
		/// Set once by the two-argument constructor. It gives access to the repository for
		/// DataStore lookups and is the owner named in validation errors.
		/// </summary>
		protected BOLayerTpl _template;
        public virtual bool HasGlobalInstance { get { return false; } }
        public virtual Type GlobalInstanceType { get { return null; } }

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
		}

		public Errors Validate(PropertyInfo pProperty, object pValue)
		{
			if (pProperty == null)
				throw new ArgumentNullException("pProperty");
			
			// Uses the first SymbolAttribute found on the property, including inherited ones, and
			// lets that attribute check the value.
			SymbolAttribute[] attributes = (SymbolAttribute[])(pProperty.GetCustomAttributes(typeof(SymbolAttribute), true));
			SymbolAttribute attribute = attributes[0];

			Errors result = attribute.Validate(pValue); 
			return result;
		}
        /// <summary>
        /// The NameSpace and ProjectName getters turn a stored null into an empty string, so
        /// IsNullOrEmpty catches both unset and blank values. Each missing field adds one error
        /// tied to the template, so two missing fields give two errors.
        /// </summary>
        public virtual ValidationResult Validate()
        {
            ValidationResult result = new ValidationResult();
            
            if (string.IsNullOrEmpty(this.NameSpace)) 
                result.AddError(this.Template, "Template Option:[NameSpace] - 'NHibernate NameSpace' is required.");
            
            if (string.IsNullOrEmpty(this.ProjectName))
                result.AddError(this.Template, "Template Option:[ProjectName] - 'Project Name' is required.");

            return result;
        }

		#region GetDataSource
		/// <summary>
		/// Only DataStore has a choice list: the template repository's data stores. Every other
		/// property gets null, and a null argument throws before any lookup.
		/// </summary>
		public virtual IList GetDataSource(System.Reflection.PropertyInfo pProperty)
		{
            if (pProperty == null) throw new ArgumentNullException("pProperty");

			if (pProperty.Name == "DataStore")
				return this.Template.DbRepository.DataStores;
			
			return null;
		}
		#endregion

        #region Events

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_propertyChanged != null) _propertyChanged(this, e);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
       
        public event PropertyChangedEventHandler PropertyChanged
        {
            add    { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        #endregion

		/// <summary>
		/// Of the thirteen symbols listed, four need values: DataStore, NameSpace, ProjectName and
		/// NHibernateVersion. The constructor calls this after assigning _symbols, which GetSymbol
		/// reads.
		/// </summary>
		public virtual void SetValueRequired()
		{
			this.GetSymbol("DataStore").ValueRequired = true;
			this.GetSymbol("NameSpace").ValueRequired = true;
			this.GetSymbol("ProjectName").ValueRequired = true;
			this.GetSymbol("GenerateRelations").ValueRequired = false;
			this.GetSymbol("AuditColumnName").ValueRequired = false;
			this.GetSymbol("NHibernateVersion").ValueRequired = true;
			this.GetSymbol("GenUsingSubDirs").ValueRequired = false;
			this.GetSymbol("ClassSubDir").ValueRequired = false;
			this.GetSymbol("XMLSubDir").ValueRequired = false;
			this.GetSymbol("CollectionSubDir").ValueRequired = false;
			this.GetSymbol("FactorySubDir").ValueRequired = false;
			this.GetSymbol("ValidateXML").ValueRequired = false;
			this.GetSymbol("XSDPath").ValueRequired = false;
		}


		/// <summary>
		/// Leaves _symbols and _template unset. The typed properties rely on both, which the
		/// two-argument constructor assigns.
		/// </summary>
		public BOLayerTplSymbols()
		{
		}

		public BOLayerTplSymbols(SymbolCollection pCollection , BOLayerTpl pTemplate)
		{
			if (pCollection == null)
				throw new ArgumentNullException("pCollection");
			if (pTemplate == null)
				throw new ArgumentNullException("pTemplate");

			this._symbols = pCollection;
			this._template = pTemplate;

			// The template is pointed at this object before the global-instance check, so the link
			// exists even if that check throws.
			this._template.SymbolsObject = this;

			this.SetValueRequired();

			// HasGlobalInstance is false in this class. The check therefore only applies to a
			// subclass that overrides it to true while its template has no SymbolObjectType.
			if (HasGlobalInstance && this._template.TplInfo.SymbolObjectType == null)
				throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");

			// XSDPath is the one symbol declared IsAutoCalculated. This switches the behaviour on
			// for its stored symbol, whose flag XSDPathIsAutoCalculated exposes.
			this._symbols["XSDPath"].EnableAutoCalculation();
		}

		public BOLayerTpl Template
		{
			get { return this._template;  }
		}

		
		#region Symbols  & Wrap Properties

		#region EntitySymbols

        [EntitySymbol("DataStore", "8c78adcb-e061-427b-ac21-5d1a83fc1d88",
			Label = "DataStore Mapped", IsRequired = true, IsReadOnly = true)]
		public DataStore DataStore
		{
			get
			{
				// The stored text is the data store's ID written as a GUID string. It is parsed
				// back into a Guid and used as the key into the repository's DataStores. An empty
				// value means no store is selected.
				if (string.IsNullOrEmpty(this._symbols["DataStore"].Value))
					return null;
				return this.Template.DbRepository.DataStores[new Guid(this._symbols["DataStore"].Value)]; 
			}
			set
			{
				// Only the ID is stored, so the setter needs a non-null store. Assigning a store
				// whose ID matches the stored text raises no event.
				if (this._symbols["DataStore"].Value != value.ID.ToString())
				{
					this._symbols["DataStore"].Value = value.ID.ToString();
					this.OnPropertyChanged("DataStore");
				}
			}
		}

		/// <summary>
		/// The same list that GetDataSource returns for the DataStore property.
		/// </summary>
		public IList<DataStore> DataStoreDataSource
		{
			get	{ return this.Template.DbRepository.DataStores; }
		}


		#endregion

		#region StringSymbols

        [StringSymbol("NameSpace", "8c78adcb-e061-427b-ac21-5d1a83fc1d88", 
			Label = "NHibernate NameSpace", IsRequired = true)]
		public string NameSpace
		{
			get 
			{ 
				// A stored null reads as an empty string, which Validate reports as missing.
				if (this._symbols["NameSpace"].Value == null)
					return String.Empty;
				return this._symbols["NameSpace"].Value;  
			}
			set 
			{
                if (value != null)
				if (value.Length > int.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + int.MaxValue);

				// The comparison uses the raw stored string, so setting the current text again
				// changes nothing and raises no event.
				if (this._symbols["NameSpace"].Value != value)
				{
					this._symbols["NameSpace"].Value = value;
					this.OnPropertyChanged("NameSpace");
				}
			}
		}

        [StringSymbol("ProjectName", "8c78adcb-e061-427b-ac21-5d1a83fc1d88", 
            Label = "Project Name", IsRequired = true)]
        public string ProjectName
        {
            get
            {
                if (this._symbols["ProjectName"].Value == null)
                    return String.Empty;
                return this._symbols["ProjectName"].Value;
            }
            set
            {
                if (value != null)
                if (value.Length > int.MaxValue)
                    throw new ArgumentException("The value is greater than the maximum allowed size = " + int.MaxValue);

                if (this._symbols["ProjectName"].Value != value)
                {
                    this._symbols["ProjectName"].Value = value;
                    this.OnPropertyChanged("ProjectName");
                }
            }
        }

		#endregion

		#region BooleanSymbol
		[BooleanSymbol("GenerateRelations", "8c78adcb-e061-427b-ac21-5d1a83fc1d88",
             Label = "Generate Relations as Properties")]
		public bool? GenerateRelations
		{
			get
			{
				// An unset or empty value means relations are generated.
				if (string.IsNullOrEmpty(this._symbols["GenerateRelations"].Value))
					return true;
				return bool.Parse(this._symbols["GenerateRelations"].Value);
			}
			set
			{
				if (this._symbols["GenerateRelations"].Value != value.Value.ToString())
				{
					this._symbols["GenerateRelations"].Value = value.Value.ToString();
					this.OnPropertyChanged("GenerateRelations");
				}
			}
		}

		#endregion


		[StringSymbol("AuditColumnName", "8c78adcb-e061-427b-ac21-5d1a83fc1d88",
             Label = "Audit Column Name", 
             Help = "What is the standard name used for all Audit (timestamp) column to be used for Optimistic Concurrency.", HasDefaultValue = true)]
		public string AuditColumnName
		{
			get
			{
				// Only null falls back to "AuditTimeStamp". A stored empty string is returned as
				// it is.
				if (this._symbols["AuditColumnName"].Value == null)
					return "AuditTimeStamp";
				return this._symbols["AuditColumnName"].Value;
			}

			set
			{
                if (value != null)
				if (value.Length > int.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + int.MaxValue);
				if (this._symbols["AuditColumnName"].Value != value)
				{
					this._symbols["AuditColumnName"].Value = value;
					this.OnPropertyChanged("AuditColumnName");
				}
			}
		}

		#region EnumSymbols

		/// <summary>
		/// Stored by member name. The enum has a single member.
		/// </summary>
		public enum NHibernateVersionEnum
		{
			OneDotTwo
		}
		[EnumSymbol("NHibernateVersion", "8c78adcb-e061-427b-ac21-5d1a83fc1d88",
             Label = "NHibernate Version", IsRequired = true, Help = "This option allows you to configure what NHibernate version you would use. Please notice that's important that the NHibernate Path is also correctly configured. (Tools/Options/NHibernate/Nhibernate Path)")]
		public NHibernateVersionEnum NHibernateVersion
		{
			get 
			{ 
				if (string.IsNullOrEmpty(this._symbols["NHibernateVersion"].Value))
                    return NHibernateVersionEnum.OneDotTwo;

                // Values are written with Enum.GetName, for example "OneDotTwo", and read back
                // with Enum.Parse. An empty value defaults to OneDotTwo.
                return (NHibernateVersionEnum)Enum.Parse(typeof(NHibernateVersionEnum), this._symbols["NHibernateVersion"].Value);
			}
			set 
			{
                if (this._symbols["NHibernateVersion"].Value != Enum.GetName(typeof(NHibernateVersionEnum), value))
				{
                    this._symbols["NHibernateVersion"].Value = Enum.GetName(typeof(NHibernateVersionEnum), value);
					this.OnPropertyChanged("NHibernateVersion");
				}
			}
		}

		#endregion


		[BooleanSymbol("GenUsingSubDirs", "5d1d012b-3301-49ad-b22c-478c67a27c2c",
             Label = "Generate Using SubDirectories x Type")]
		public bool? GenUsingSubDirs
		{
			get
			{
				// Defaults to true when unset, so on a fresh collection the sub-directory getters
				// return their defaults. For example, ClassSubDir gives "BO\\".
				if (string.IsNullOrEmpty(this._symbols["GenUsingSubDirs"].Value))
					return true;
				return bool.Parse(this._symbols["GenUsingSubDirs"].Value);
			}
			set
			{
				if (this._symbols["GenUsingSubDirs"].Value != value.Value.ToString())
				{
					this._symbols["GenUsingSubDirs"].Value = value.Value.ToString();
					this.OnPropertyChanged("GenUsingSubDirs");
				}
			}
		}

		[StringSymbol("ClassSubDir", "",
             Label = "NHibernate POCO Class SubDir", ParentSymbol = "GenUsingSubDirs", HasDefaultValue = true)]
		public string ClassSubDir
		{
			get
			{
				// While GenUsingSubDirs isn't true this returns null, not the stored text, so
				// callers must handle null. Otherwise a stored null yields "BO\\".
				if (GenUsingSubDirs != true)
					return null;
				if (this._symbols["ClassSubDir"].Value == null)
					return "BO\\";
				return this._symbols["ClassSubDir"].Value;
			}
			set
			{
				// Writes are refused while the parent flag is off, so GenUsingSubDirs must be true
				// before any sub-directory value is set.
				if (GenUsingSubDirs != true)
					throw new Exception("parentSymbol " + "GenUsingSubDirs" +" not enabled, no setting allowed");
				if (value != null)
				if (value.Length > int.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + int.MaxValue);

				if (this._symbols["ClassSubDir"].Value != value)
				{
					this._symbols["ClassSubDir"].Value = value;
					this.OnPropertyChanged("ClassSubDir");
				}
			}
		}

		[StringSymbol("XMLSubDir", "",
             Label = "NHibernate XML SubDir", ParentSymbol = "GenUsingSubDirs", HasDefaultValue = true)]
		public string XMLSubDir
		{
			get
			{
				// Follows the same parent rule as ClassSubDir, with "XML\\" as the default when
				// nothing is stored.
				if (GenUsingSubDirs != true)
					return null;
				if (this._symbols["XMLSubDir"].Value == null)
					return "XML\\";
				return this._symbols["XMLSubDir"].Value;
			}
			set
			{
				if (GenUsingSubDirs != true)
					throw new Exception("parentSymbol " + "GenUsingSubDirs" +" not enabled, no setting allowed");
				if (value != null)
					if (value.Length > int.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + int.MaxValue);

				if (this._symbols["XMLSubDir"].Value != value)
				{
					this._symbols["XMLSubDir"].Value = value;
					this.OnPropertyChanged("XMLSubDir");
				}
			}
		}

		[StringSymbol("CollectionSubDir", "",
             Label = "NHibernate Collections SubDir", ParentSymbol = "GenUsingSubDirs", HasDefaultValue = true)]
		public string CollectionSubDir
		{
			get
			{
				// Follows the same parent rule, with "Collections\\" as the default.
				if (GenUsingSubDirs != true)
					return null;
				if (this._symbols["CollectionSubDir"].Value == null)
					return "Collections\\";
				return this._symbols["CollectionSubDir"].Value;
			}
			set
			{
				if (GenUsingSubDirs != true)
					throw new Exception("parentSymbol " + "GenUsingSubDirs" +" not enabled, no setting allowed");
				if (value != null)
				if (value.Length > int.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + int.MaxValue);

				if (this._symbols["CollectionSubDir"].Value != value)
				{
					this._symbols["CollectionSubDir"].Value = value;
					this.OnPropertyChanged("CollectionSubDir");
				}
			}
		}

		[StringSymbol("FactorySubDir", "",
             Label = "NHibernate Factory SubDir", ParentSymbol = "GenUsingSubDirs", HasDefaultValue = true)]
		public string FactorySubDir
		{
			get
			{
				// Follows the same parent rule, with "Factories\\" as the default.
				if (GenUsingSubDirs != true)
					return null;
				if (this._symbols["FactorySubDir"].Value == null)
					return "Factories\\";
				return this._symbols["FactorySubDir"].Value;
			}
			set
			{
				if (GenUsingSubDirs != true)
					throw new Exception("parentSymbol " + "GenUsingSubDirs" +" not enabled, no setting allowed");
				if (value != null)
				if (value.Length > int.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + int.MaxValue);

				if (this._symbols["FactorySubDir"].Value != value)
				{
					this._symbols["FactorySubDir"].Value = value;
					this.OnPropertyChanged("FactorySubDir");
				}
			}
		}

		[BooleanSymbol("ValidateXML", "5d1d012b-3301-49ad-b22c-478c67a27c2c",
             Label = "Validate the XML Files (xsd)")]
		public bool? ValidateXML
		{
			get
			{
				// Unlike GenUsingSubDirs, this defaults to false, so XSDPath reads as null on a
				// fresh collection.
				if (string.IsNullOrEmpty(this._symbols["ValidateXML"].Value))
					return false;
				return bool.Parse(this._symbols["ValidateXML"].Value);
			}
			set
			{
				if (this._symbols["ValidateXML"].Value != value.Value.ToString())
				{
					this._symbols["ValidateXML"].Value = value.Value.ToString();
					this.OnPropertyChanged("ValidateXML");
				}
			}
		}

		[StringSymbol("XSDPath", "",
             Label = "NHibernate XSD Path", IsAutoCalculated = true, ParentSymbol = "ValidateXML")]
		public string XSDPath
		{
			get
			{
				// Returns null while validation is off, and an empty string when it is on but
				// nothing is stored, so callers can tell the two apart.
				if (ValidateXML != true)
					return null;
				if (this._symbols["XSDPath"].Value == null)
					return string.Empty;
				return this._symbols["XSDPath"].Value;
			}
			set
			{
				// ValidateXML must be true before a path can be assigned.
				if (ValidateXML != true)
					throw new Exception("parentSymbol " + "ValidateXML" +" not enabled, no setting allowed");
				if (value != null)
				if (value.Length > int.MaxValue)
					throw new ArgumentException("The value is greater than the maximum allowed size = " + int.MaxValue);

				if (this._symbols["XSDPath"].Value != value)
				{
					this._symbols["XSDPath"].Value = value;
					this.OnPropertyChanged("XSDPath");
				}
			}
		}
		/// <summary>
		/// Reads and writes the flag on the XSDPath symbol itself rather than a separate field.
		/// </summary>
		public bool XSDPathIsAutoCalculated
		{
			get { return this._symbols["XSDPath"].IsAutoCalculated; }
			set { this._symbols["XSDPath"].IsAutoCalculated = value; }
		}
		#endregion
	}
	#endregion
}
