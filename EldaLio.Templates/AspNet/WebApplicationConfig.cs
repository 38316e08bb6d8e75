/*
 * Keeps the WebApplication template's global settings in a SymbolCollection that is serialized as
 * XML to a file next to the executable, and hands out one lazily created instance through Current.
 * The constructor starts with an empty collection, writes it to disk only when no file exists yet,
 * and then loads the file, so _symbols ends up holding what was deserialized. Each typed property
 * reads one named symbol and substitutes a computed default when the stored value is missing. On a
 * real change it writes the string back and raises PropertyChanged. Changes stay in memory until
 * Save is called.
 */
using System;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

using EldaLio.Framework.Properties;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using File = System.IO.File;

namespace EldaLio.Templates.AspNet
{
  /// <summary>
  /// Configuration symbols for the WebApplication template, stored in an XML file.
  /// </summary>
	public class WebApplicationConfig  : ISymbolConfiguration 
  {
    #region Protected Members
    /// <summary>
    /// Holds every setting keyed by symbol name; Load replaces it wholesale and Save writes it out.
    /// </summary>
    private SymbolCollection  _symbols;
    /// <summary>
    /// Backing field for Current; it is created on first access and then reused.
    /// </summary>
    static WebApplicationConfig instance;
    /// <summary>
    /// Handlers added through the PropertyChanged event; OnPropertyChanged invokes them.
    /// </summary>
    protected PropertyChangedEventHandler _propertyChanged;
    #endregion

    #region ISymbolConfigurationObject Members

   /// <summary>
   /// The order matters: GetFileName also creates the Configuration directory, Initialize and Save
   /// run only when the file is absent so that one exists, and Load then replaces the empty
   /// collection with the file contents. A corrupt file makes the constructor throw from Load.
   /// </summary>
   internal WebApplicationConfig()
   {
      _symbols = new SymbolCollection();
      if(!File.Exists(this.GetFileName()))
      {
        this.Initialize();
        this.Save();
      }
      this.Load();
   }

		public static WebApplicationConfig Current
		{
			get
			{
				// The first call builds the instance, which touches the disk; later calls return
				// the same object.
				if (instance == null)
				{
					instance = new WebApplicationConfig();
				}
				return instance;
			}
		}

    /// <summary>
    /// Besides naming the configuration, this value names the XML file, giving WebApplication.xml.
    /// </summary>
    public string Name
    {
      get
      {
        return "WebApplication";
      }
    }

    public void Load()
    {
      string filename = GetFileName();

      FileStream stream = null;
      try 
      {
        XmlSerializer ser = new XmlSerializer (typeof(SymbolCollection));
        // The file is opened with OpenOrCreate, so reads and writes share one helper.
        stream = GetFileStream();
        _symbols = (SymbolCollection) ser.Deserialize (stream);
      }
      catch (InvalidOperationException ex)
      {
        // XmlSerializer reports malformed or mismatched XML as InvalidOperationException; it is
        // rewrapped with the file path so the user can find the file. Other exceptions, such as IO
        // errors, pass through unchanged.
        string message = string.Format("The Configuration file for '{0}' using XML File '{1}' is invalid or corrupted. Please fix the files problems (or delete it) and restart the IDE.",
          this.Name,this.GetFileName());

       throw new Exception(message,ex);
      }
      finally 
      {
        // Runs on success and failure alike, so the file handle is released before any exception
        // leaves Load.
        if (stream != null)
          stream.Close();
      }
    }
    public void Save()
    {
      FileStream stream = GetFileStream();
      // Truncate before writing: the stream opens at the start of the existing file, and a shorter
      // XML document would otherwise leave the old file's tail after it.
      stream.SetLength(0);
      XmlSerializer ser = new XmlSerializer (typeof(SymbolCollection));
      ser.Serialize (stream, this._symbols);
      stream.Close();
    }

    /// <summary>
    /// Get a Filestream for the Configuration file.
    /// </summary>
    /// <returns></returns>
    private FileStream GetFileStream()
    {
      string filename = this.GetFileName();

      // OpenOrCreate creates the file when it is missing and otherwise opens it positioned at its
      // start.
      FileStream stream = new FileStream(filename, FileMode.OpenOrCreate);
      return stream;
    }

    /// <summary>
    /// The Configuration filename
    /// </summary>
    /// <returns></returns>
    public string GetFileName()
    {
      string path;

      // Inside the ASP.NET worker process the executable's folder is not used, and a fixed temp
      // folder is taken instead.
      if(System.Windows.Forms.Application.ExecutablePath.EndsWith("aspnet_wp.exe"))
        path = @"c:\temp\";
      else
       path = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
      // use the program directory (EXE) but put the configuration under
      // Configuration
      path = Path.Combine(path, "Configuration");
      // Example: an executable in C:\Tools gives C:\Tools\Configuration\WebApplication.xml.
      string filename = Path.Combine(path, string.Format("{0}.xml", this.Name));

      // Every call ensures the directory exists, so the constructor's File.Exists check and
      // GetFileStream can open the file without creating folders themselves.
      if(!Directory.Exists(path))
      {
        Directory.CreateDirectory(path);
      }
      return filename;
    }
    /// <summary>
    /// Set some of the Basic symbols, this way they would have use it at 
    /// first creation of the xml file.
    /// </summary>
    public void Initialize()
    {
      // Each property getter is read once and its value discarded into t; the getters only look up
      // _symbols and compute fallbacks, and they do not assign anything.
      string t = WebSiteGenDirectory;
      t = ThemeDirectory;
      t=CassiniPath;
      t = CassiniStartDelay.ToString();
      t= OutputFolderName;
      t= BOOutputFolderName;
      t= WebOutputFolderName;
    }

    #endregion

    #region ISymbolObject Implementation
    /// <summary>
    /// Reports no global instance, and GlobalInstanceType accordingly returns null.
    /// </summary>
    public virtual bool HasGlobalInstance { get { return false; } }

    public virtual Type GlobalInstanceType { get { return null; } }

    /// <summary>
    /// Return the Enabled Status of this Symbol
    /// </summary>
    /// <param name="pSymbolName"></param>
    /// <returns></returns>
    public bool IsEnabled(string pSymbolName)
    {
      // Looks the symbol up by name through GetSymbol and returns its Enabled flag.
      return GetSymbol(pSymbolName).Enabled;
    }

    /// <summary>
    /// Return an existing symbol from the WebApplicationConfig
    /// </summary>
    /// <param name="pSymbolName"></param>
    /// <returns></returns>
    public Symbol GetSymbol(string pSymbolName)
    {
      return _symbols[pSymbolName];
    }

    public virtual void SetGlobalSymbol( ISymbolObject pGlobalSymbolObject )
    {
      
    }

    #endregion
    #region IValidatable Implementation

    /// <summary>
    /// Validate a Singlevalue against this symbol constraints.
    /// </summary>
    /// <param name="pProperty"></param>
    /// <param name="pValue"></param>
    /// <returns></returns>
    public EldaLio.Framework.Generic.Errors Validate(PropertyInfo pProperty, object pValue)
    {
      if(pProperty == null)
        throw new ArgumentNullException("pProperty");
      SymbolAttribute[] symbols = (SymbolAttribute[])pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
      // Only the first SymbolAttribute found on the property is used, inherited ones included. A
      // property without one makes symbols[0] throw IndexOutOfRangeException.
      SymbolAttribute symbol = symbols[0];
      Errors result = symbol.Validate(pValue);
      return result;
    }

    /// <summary>
    /// Validate the Entity values for it's consistency.
    /// </summary>
    public virtual ValidationResult Validate()
    {
      // This configuration has no cross-symbol rules, so the result is returned empty.
      ValidationResult result = new ValidationResult();

      return result;
    }
    #endregion

    #region IDataSource Members

    /// <summary>
    /// Return a DataSource that will be used for an ItemControl or other selection controls.
    /// </summary>
    /// <param name="pProperty"></param>
    /// <returns></returns>
    public virtual IList GetDataSource(PropertyInfo pProperty)
    {
      if(pProperty == null)
        throw new ArgumentNullException("pProperty");
      // None of these settings supplies a selection list, so callers get null after the argument
      // check.
      return null;
    }


    #endregion

    #region Notification
    /// <summary>
    /// Called when a PropertyChanged set happens
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      // Invokes the handlers attached through PropertyChanged with this object as sender, and does
      // nothing when none are attached.
      if(_propertyChanged!=null)
        _propertyChanged(this,e);
    }

    /// <summary>
    /// Invoke a PropertyChange set event - OnPropertyChanged("Name");
    /// </summary>
    /// <param name="propertyName"></param>
    protected virtual void OnPropertyChanged(string propertyName)
    {
      // Convenience overload that each property setter calls with its own symbol name.
      OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
    }

    public  event PropertyChangedEventHandler PropertyChanged
    {
      add 
      {
        // Stores handlers in _propertyChanged so that OnPropertyChanged can raise them.
        _propertyChanged+=value;
      }
      remove 
      {
        _propertyChanged-=value;
      }
    }
    #endregion
    #region Public Symbol Properties

    [FileSymbolAttribute("WebSiteGenDirectory","6a69e83a-b1cf-42f1-8220-f3624a6268fb", Label="Default WebSite Directory",IsRequired=true,Help="This is the default directory where all the Generated WebSites will be located.", SelectDirectory=true)]


		public string WebSiteGenDirectory
		{
			get
			{
        // Null or empty falls back to the user's Personal folder. The fallback is computed on
        // every read and never stored, so the XML keeps the empty value.
        if(string.IsNullOrEmpty(_symbols["WebSiteGenDirectory"].Value))
          return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        else
				  return _symbols["WebSiteGenDirectory"].Value;
			}
			set
			{
        // Only a different value is stored, so assigning the current value raises no
        // PropertyChanged.
        if(_symbols["WebSiteGenDirectory"].Value!= value )
        {
          _symbols["WebSiteGenDirectory"].Value = value;
          OnPropertyChanged("WebSiteGenDirectory");
        }
			}
		}
    [FileSymbolAttribute("ThemeDirectory","6a69e83a-b1cf-42f1-8220-f3624a6268fb", Label="Themes Default Directory",IsRequired=true,Help="This is the default directory where all the EldaLio Themes can be found. By default this property is automatically calculated but you can change it if you've moved the themes or placed them under a shared folder.", SelectDirectory=true)]


		public string ThemeDirectory
		{
			get
			{
        // The default is Distrib\Themes beneath the executable's folder; an executable in C:\Tools
        // gives C:\Tools\Distrib\Themes.
        if(string.IsNullOrEmpty(_symbols["ThemeDirectory"].Value))
          return Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "Distrib", "Themes");
        else
				  return _symbols["ThemeDirectory"].Value;
			}
			set
			{
        if(_symbols["ThemeDirectory"].Value!= value )
        {
          _symbols["ThemeDirectory"].Value = value;
          OnPropertyChanged("ThemeDirectory");
        }
			}
		}
    [FileSymbolAttribute("CassiniPath","6a69e83a-b1cf-42f1-8220-f3624a6268fb", Label="Cassini Location (Path)", Help="This property contains location of the product Cassini. The initial value is calculated automatically but in cases of removal or reinstallation of a new version you might need to manually edit and select a new location.", SelectDirectory=true)]


		public string CassiniPath
		{
			get
			{
        // The default is the executable's own folder, computed on each read.
        if(string.IsNullOrEmpty(_symbols["CassiniPath"].Value))
          return Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
        else
				  return _symbols["CassiniPath"].Value;
			}
			set
			{
        if(_symbols["CassiniPath"].Value!= value )
        {
          _symbols["CassiniPath"].Value = value;
          OnPropertyChanged("CassiniPath");
        }
			}
		}
    [NumericSymbolAttribute("CassiniStartDelay","6a69e83a-b1cf-42f1-8220-f3624a6268fb", Label="Wait Time (ms) for Cassini to start",MinValue=0,MaxValue=999)]


		public int? CassiniStartDelay
		{
			get
			{
        // The value is stored as text. Empty reads as 0, and a non-numeric stored string makes
        // int.Parse throw FormatException.
        if(string.IsNullOrEmpty(_symbols["CassiniStartDelay"].Value))
          return 0;
        else
				return int.Parse(_symbols["CassiniStartDelay"].Value);
			}
			// Accepts 0 through 999: 250 is stored as "250", and 1000 or -1 throws
			// ArgumentException. A null value passes both checks and is stored as the empty string
			// (the Nullable ToString result), which the getter reads back as 0.
			set
			{
        // Do Max value
        if(value.HasValue)
			    if( value > 999 && value.HasValue)
				    throw new System.ArgumentException("The value is greater than the maximum allowed value = " + 999);
       
        // Do Min value
        if(value.HasValue)
        if(value < 0 && value.HasValue)
			    throw new System.ArgumentException("The value is less than the maximum allowed size = " + 0);
		
        if(_symbols["CassiniStartDelay"].Value!= value.ToString() )
        {
          _symbols["CassiniStartDelay"].Value = value.ToString();
          OnPropertyChanged("CassiniStartDelay");
        }
			}
		}
    [StringSymbolAttribute("OutputFolderName","6a69e83a-b1cf-42f1-8220-f3624a6268fb", Label="Output Folder Name", Help="When using the QuickStart a special output folder is created. By default it is named Output but here you can configure a different name.", HasDefaultValue=true)]


		public string OutputFolderName
		{
			get
			{
         // Only null selects the default "Output", and an empty string is returned as stored. The
         // directory properties above, by contrast, treat empty as unset too.
         if(_symbols["OutputFolderName"].Value == null)
          return "Output";
         else
				  return _symbols["OutputFolderName"].Value;
			}
			set
			{
				// Do Validation
        if(value!=null)
					if( value.Length > Int32.MaxValue )
						throw new System.ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);
		
        if(_symbols["OutputFolderName"].Value!= value )
        {
          _symbols["OutputFolderName"].Value = value;
          OnPropertyChanged("OutputFolderName");
        }
			}
		}
    [StringSymbolAttribute("BOOutputFolderName","6a69e83a-b1cf-42f1-8220-f3624a6268fb", Label="BO-Layer Application Folder Name", Help="When using the QuickStart a special output folder (default BoLayer) is created. You can use this option to change the folder name.",  HasDefaultValue=true)]
    
    
		public string BOOutputFolderName
		{
			get
			{
         // Same rule as OutputFolderName, with the default "BoLayer".
         if(_symbols["BOOutputFolderName"].Value == null)
          return "BoLayer";
         else
				  return _symbols["BOOutputFolderName"].Value;
			}
			set
			{
				// Do Validation
        if(value!=null)
					if( value.Length > Int32.MaxValue )
						throw new System.ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);
		
        if(_symbols["BOOutputFolderName"].Value!= value )
        {
          _symbols["BOOutputFolderName"].Value = value;
          OnPropertyChanged("BOOutputFolderName");
        }
			}
		}
    [StringSymbolAttribute("WebOutputFolderName","6a69e83a-b1cf-42f1-8220-f3624a6268fb", Label="Web Application Folder Name", Help="When using the QuickStart a special output folder", HasDefaultValue=true)]
    
    
		public string WebOutputFolderName
		{
			get
			{
         // Same rule again, with the default "Web".
         if(_symbols["WebOutputFolderName"].Value == null)
          return "Web";
         else
				  return _symbols["WebOutputFolderName"].Value;
			}
			set
			{
				// Do Validation
        if(value!=null)
					if( value.Length > Int32.MaxValue )
						throw new System.ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);
		
        if(_symbols["WebOutputFolderName"].Value!= value )
        {
          _symbols["WebOutputFolderName"].Value = value;
          OnPropertyChanged("WebOutputFolderName");
        }
			}
		}
    #endregion
  }
}
