/*
 * Keeps one process-wide set of BOLayerTpl template settings, stored as XML in a Configuration
 * folder. The first read of Current builds the instance. If no file exists, the constructor writes
 * one from the in-memory symbols, and then it always loads the file, so the values come from disk.
 * Typed properties read and write string values in the SymbolCollection by key and supply defaults
 * when a value is empty. They raise PropertyChanged only when the stored text actually changes.
 * Changes reach disk only when Save is called.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Reflection;

using EldaLio.Framework.Templates;
using EldaLio.Framework.Generic;
using EldaLio.Framework;
using EldaLio.Framework.Data;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.SourceParser;

namespace EldaLio.Templates.BOLayer
{
	#region BOLayerTplConfig
	/// <summary>
	/// This is the Global Config for the Template Files
	/// </summary>
	public class BOLayerTplConfig : ISymbolConfiguration, ISymbolObject, INotifyPropertyChanged, IValidatable
	{
		/// <summary>
		/// Load swaps in a newly deserialized collection, so this field, not any reference taken
		/// earlier, holds the live values.
		/// </summary>
		private SymbolCollection _symbols;

		/// <summary>
		/// Internal, so callers outside the assembly go through Current. The collection must exist
		/// before Initialize and Save run. Load then runs in both branches and replaces the fresh
		/// collection with what the file holds.
		/// </summary>
		internal BOLayerTplConfig()
		{
			this._symbols = new SymbolCollection();
			// if the Configuration File doesn't exist create it
			if (!System.IO.File.Exists(this.GetFileName()))
			{
				Initialize();
				Save();
			}
			Load();
		}

		/// <summary>
		/// Created on the first read of Current. Later reads return the same instance and do not
		/// reload the file.
		/// </summary>
		static BOLayerTplConfig instance;
		public static BOLayerTplConfig Current
		{
			get 
			{ 
				if (instance == null)
					instance = new BOLayerTplConfig();
				return instance;
			}
		}
		#region ISymbolConfiguration Members
		/// <summary>
		/// Also names the file, so "BOLayerTpl" gives BOLayerTpl.xml.
		/// </summary>
		public string Name
		{
			get { return "BOLayerTpl"; }
		}

		public void Load()
		{
			string filename = this.GetFileName();
			FileStream fs = null;
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(SymbolCollection));
				fs = this.GetFileStream();
				this._symbols = (SymbolCollection) serializer.Deserialize(fs);
			}
			catch( InvalidOperationException ex)
			{
				string text = String.Format("The Configuration file for '{0}' using XML File '{1}' is invalid or corrupted. Please fix the files problems (or delete it) and restart the IDE.",
					this.Name,
					this.GetFileName());
				throw new Exception(text, ex);
			}
			finally
			{
				fs.Close();
			}
		}

		public void Save()
		{
			FileStream fs = this.GetFileStream();
			// OpenOrCreate keeps the existing bytes, so the length is cut to zero first. Otherwise
			// a shorter document would leave the tail of the old one behind it and break the next
			// Load.
			fs.SetLength(0);
			XmlSerializer serializer = new XmlSerializer(typeof(SymbolCollection));
			serializer.Serialize(fs, this._symbols);
			fs.Close();
		}

		/// <summary>
		/// Shared by Load and Save. OpenOrCreate lets Save write a file that doesn't exist yet, and
		/// each caller closes the stream.
		/// </summary>
		FileStream GetFileStream()
		{
			string filename = this.GetFileName();
			FileStream fs = new FileStream(filename, FileMode.OpenOrCreate);
			return fs;
		}

		public string GetFileName()
		{
			// Under the ASP.NET worker process, a fixed temporary directory replaces the
			// executable's directory. In both cases the file goes into a Configuration subfolder.
			string directory = Application.ExecutablePath.EndsWith("aspnet_wp.exe") ? "c:\\temp\\" : System.IO.Path.GetDirectoryName(Application.ExecutablePath);
			directory = System.IO.Path.Combine(directory, "Configuration");

			string filename = System.IO.Path.Combine(directory, String.Format("{0}.xml", this.Name)); 
			// The folder is created here, so every caller can open the returned path without
			// preparing the directory, including the existence check in the constructor.
			if (!Directory.Exists(directory))
			{
				Directory.CreateDirectory(directory);
			}
			return filename;
		}

		public void Initialize()
		{
			string genDirectory = this.GenDirectory;
			bool? allowNonPK = this.AllowNonPK;
		}
		#endregion


		#region ISymbolObject Members

		public virtual bool HasGlobalInstance { get { return false; } }
  
        public virtual Type GlobalInstanceType { get { return null; } }

		public bool IsEnabled( string pSymbolName )
		{
			return GetSymbol( pSymbolName ).Enabled;
		}

		public Symbol GetSymbol(string pSymbolName)
		{
			return this._symbols[pSymbolName];
		}

		public virtual void SetGlobalSymbol( ISymbolObject pGlobalSymbolObject )
		{
		}

		public Errors Validate(PropertyInfo pProperty, object pValue)
		{
			if (pProperty == null)
				throw new ArgumentNullException("pProperty");
			
			// Takes the first SymbolAttribute on the property, inherited ones included, and lets
			// that attribute judge the value.
			SymbolAttribute[] attributes = (SymbolAttribute[])(pProperty.GetCustomAttributes(typeof(SymbolAttribute), true));
			SymbolAttribute attribute = attributes[0];

			Errors result = attribute.Validate(pValue); 
			return result;
		}
        /// <summary>
        /// These settings have no cross-field rules, so the result is always empty.
        /// </summary>
        public virtual ValidationResult Validate()
        {
            ValidationResult result = new ValidationResult();
            return result;
        }

		public virtual IList GetDataSource(PropertyInfo pProperty)
		{
            if (pProperty == null) 
                throw new ArgumentNullException("pProperty");

            return null;
		}
		#endregion

        #region Events
        /// <summary>
        /// Backing delegate for PropertyChanged. Subscriptions go straight to it, and
        /// OnPropertyChanged calls it only when at least one handler is attached.
        /// </summary>
        protected PropertyChangedEventHandler _propertyChanged;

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

		#region Symbols

		#region FileSymbol
		[FileSymbol("GenDirectory", "afcf9cf9-07f0-4292-add2-91d77412060e",
             Label = "Default Generation Directory", IsRequired = true,
             Help = "This is the default directory for NHibernate Projects.", SelectDirectory = true)]
		public string GenDirectory
		{
			get 
			{ 
				// An empty or missing value falls back to the user's Personal folder. The fallback
				// is returned but not stored.
				if (string.IsNullOrEmpty(this._symbols["GenDirectory"].Value))
					return Environment.GetFolderPath( Environment.SpecialFolder.Personal );
				return this._symbols["GenDirectory"].Value;
			}
			set 
			{
				if (this._symbols["GenDirectory"].Value != value)
				{
					this._symbols["GenDirectory"].Value = value;
					this.OnPropertyChanged("GenDirectory");
				}
			}
		}

		[BooleanSymbol("AllowNonPK", "afcf9cf9-07f0-4292-add2-91d77412060e",
             Label = "Allow Tables w/o Primary Key",
             Help = "By default EldaLio will not recommend to use Tables without Primary Key. Nevertheless, EldaLio supports also that case if you really want it.")]
		public bool? AllowNonPK
		{
			get
			{
				// Empty means false. Otherwise the text goes through bool.Parse, which accepts
				// "True" or "False" in any case.
				if (string.IsNullOrEmpty(this._symbols["AllowNonPK"].Value))
					return false;
				return bool.Parse(this._symbols["AllowNonPK"].Value);
			}
			set
			{
				// The value is stored as "True" or "False", which bool.Parse reads back. The
				// setter needs a non-null value because it reads value.Value.
				if (this._symbols["AllowNonPK"].Value != value.Value.ToString())
				{
					this._symbols["AllowNonPK"].Value = value.Value.ToString();
					this.OnPropertyChanged("AllowNonPK");
				}
			}
		}
		#endregion

		#endregion
	}
	#endregion
}
