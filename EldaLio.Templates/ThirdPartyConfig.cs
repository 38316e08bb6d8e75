/*
 * Keeps the install locations of NHibernate, NUnitAsp and NUnit as symbols and persists them to an
 * XML file beside the running executable. The static Current property creates the one instance on
 * first use. On first run the constructor seeds and saves the file, and then always loads it back.
 * Load and Save use XmlSerializer over a SymbolCollection, and both get their stream from
 * GetFileStream and their path from GetFileName. Each path property reads its stored symbol, falls
 * back to a computed default when the stored value is empty, and raises PropertyChanged only when
 * a new value differs.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Build.BuildEngine;
using Microsoft.Build.Framework;

using EldaLio.Framework;
using EldaLio.Framework.Templates;

public class ThirdPartyConfig : ISymbolConfiguration, ISymbolObject, INotifyPropertyChanged, EldaLio.Framework.Generic.IValidatable
{
	#region Private Members
	/// <summary>
	/// Keyed store behind every path property; Load replaces this whole instance with the
	/// deserialized collection.
	/// </summary>
	private SymbolCollection _symbols;
	private static ThirdPartyConfig instance;
	#endregion
	
	#region Constructor and private methods
	/// <summary>
	/// Save must run before Load when the file is missing, so that Load always finds a file to
	/// read.
	/// </summary>
	internal ThirdPartyConfig()
	{
		_symbols = new SymbolCollection();
		
		//If file does not exist, Initialize the third party
		//and persist the values
		if(!System.IO.File.Exists(GetFileName()))
		{
			Initialize();
			Save();
		}
		
		Load();
	}
	
	#region Singleton
	/// <summary>
	/// Lazily builds the instance on first access; later calls return the same object.
	/// </summary>
	public static ThirdPartyConfig Current
	{
		get
		{
			if(instance == null)
			{
				instance = new ThirdPartyConfig();
			}
			
			return instance;
		}
	}
	#endregion
	#endregion
	public string Name
	{
		get
		{
			return "Third Party";
		}
	}
	#region Methods
	/// <summary>
	/// XmlSerializer reports malformed or mismatched XML as InvalidOperationException, which is
	/// wrapped here with the file path. Other exceptions, such as I/O errors, propagate unchanged,
	/// and the stream is closed in every case.
	/// </summary>
	public void Load()
	{
		string fileName = GetFileName();
		FileStream fs = null;
		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(SymbolCollection));
			fs = GetFileStream();
			_symbols = (SymbolCollection) serializer.Deserialize(fs);
		}
		catch(InvalidOperationException e)
		{
			string message = string.Format("The Configuration file for '{0}' using XML File '{1}' is invalid or corrupted. Please fix the files problems (or delete it) and restart the IDE.", this.Name, GetFileName());
			throw new Exception(message, e);
		}
		finally
		{
			if(fs != null)
			{
				fs.Close();
			}
		}
	}
	
	/// <summary>
	/// FileMode.OpenOrCreate does not truncate, so SetLength(0) keeps bytes from an older, longer
	/// file from trailing the new XML.
	/// </summary>
	public void Save()
	{
		FileStream fs = GetFileStream();
		fs.SetLength(0);
		XmlSerializer serializer = new XmlSerializer(typeof(SymbolCollection));
		serializer.Serialize(fs, _symbols);
		fs.Close();
	}
	
	private FileStream GetFileStream()
	{
		string sFileName = GetFileName();
		FileStream fs = new FileStream(sFileName, FileMode.OpenOrCreate);
		return fs;
	}
	
	/// <summary>
	/// With the executable at C:\App\ide.exe this yields C:\App\Configuration\Third Party.xml.
	/// Under the ASP.NET worker process it uses c:\temp\Configuration instead. The folder is
	/// created as a side effect of asking for the name.
	/// </summary>
	public string GetFileName()
	{
		string dir;
		if(System.Windows.Forms.Application.ExecutablePath.EndsWith("aspnet_wp.exe"))
		{
			dir = "c:\\temp\\";
		}
		else
		{
			dir = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
		}
		dir = Path.Combine(dir, "Configuration");
		
		string fileName = Path.Combine(dir, string.Format("{0}.xml", Name));
		
		if(!Directory.Exists(dir))
		{
			Directory.CreateDirectory(dir);
		}
		return fileName;
	}
	
	/// <summary>
	/// Reads each path property in turn and discards the results, so each getter runs once against
	/// the symbols before the first Save.
	/// </summary>
	public void Initialize()
	{
		string sValue;
		sValue = this.NHibernatePath;
		sValue = this.NUnitAspPath;
		sValue = this.NUnitPath;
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
	
	public Symbol GetSymbol(string pSymbolName)
	{
		return this._symbols[pSymbolName];
	}
	public virtual void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
	{
	}
	#endregion
	
	#region IValidatable Members
	/// <summary>
	/// Only the first SymbolAttribute is consulted, inherited ones included. A property with no
	/// such attribute makes aAttrs[0] throw IndexOutOfRangeException.
	/// </summary>
	public EldaLio.Framework.Generic.Errors Validate(PropertyInfo pProperty,object pValue)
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
	/// <summary>
	/// Non-null properties get no list.
	/// </summary>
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
	protected PropertyChangedEventHandler _propertyChanged;
	
	protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
	{
		if(_propertyChanged != null)
		{
			_propertyChanged(this,e);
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
	
	#region Symbols Properties

	[FileSymbol("NHibernatePath",
		"9c63a63d-511a-4aa3-b570-1f64a9c370a7",
		Label="NHibernate Assembly Location (Path)",
		SelectDirectory=true,
		Help="This property contains location of the product NHibernate. The initial value is calculated automatically but in cases of removal or reinstallation of a new version you might need to manually edit and select a new location.")]
	public string NHibernatePath
	{
		// A null or empty stored value yields the location reported by NHibernateUtils. Nothing is
		// written back, so the default is recomputed on every read until a value is set.
		get
		{
			//This is a Factory-time value
			return string.IsNullOrEmpty(_symbols["NHibernatePath"].Value)?EldaLio.Templates.Utils.NHibernateUtils.GetNHibernatePath():_symbols["NHibernatePath"].Value;
		}
		set
		{
			if(_symbols["NHibernatePath"].Value!=value)
			{
				_symbols["NHibernatePath"].Value = value;
				OnPropertyChanged("NHibernatePath");
			}
		}
	}
	
	[FileSymbol("NUnitAspPath",
		"9c63a63d-511a-4aa3-b570-1f64a9c370a7",
		Label="NUnitAsp (ASP.NET) Location",
		SelectDirectory=true,
		Help="This property contains location of the product NUnit for ASP.NET . The initial value is calculated automatically but in cases of removal or reinstallation of a new version you might need to manually edit and select a new location.")]
	public string NUnitAspPath
	{
		get
		{
			//This is a Factory-time value
			return string.IsNullOrEmpty(_symbols["NUnitAspPath"].Value)?Environment.GetEnvironmentVariable("ProgramFiles") + 
				"\\NUnitAsp\\bin":_symbols["NUnitAspPath"].Value;
		}
		set
		{
			if(_symbols["NUnitAspPath"].Value!=value)
			{
				_symbols["NUnitAspPath"].Value = value;
				OnPropertyChanged("NUnitAspPath");
			}
		}
	}
	
	[FileSymbol("NUnitPath",
		"9c63a63d-511a-4aa3-b570-1f64a9c370a7",
		Label="NUnit Location (Path)",
		SelectDirectory=true,
		Help="This property contains location of the product NUnit. The initial value is calculated automatically but in cases of removal or reinstallation of a new version you might need to manually edit and select a new location.")]
	public string NUnitPath
	{
		get
		{
			//This is a Factory-time value
			return string.IsNullOrEmpty(_symbols["NUnitPath"].Value)?Environment.GetEnvironmentVariable("ProgramFiles") + 
				"\\NUnit\\bin":_symbols["NUnitPath"].Value;
		}
		set
		{
			if(_symbols["NUnitPath"].Value!=value)
			{
				_symbols["NUnitPath"].Value = value;
				OnPropertyChanged("NUnitPath");
			}
		}
	}
	#endregion
}
