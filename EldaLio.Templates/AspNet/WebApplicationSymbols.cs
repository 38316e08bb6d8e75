/*
 * Exposes a WebApplication template's project-level symbols as typed properties over a
 * SymbolCollection supplied by the caller: the web server choice, the Cassini and IIS settings,
 * the namespace and the descriptive project fields. The main constructor links this object to its
 * template, marks which symbols need a value, and enables auto-calculation for NameSpace and
 * IISVirtualDirectory. WebServerType drives the derived IsCassini and IsIIS flags, which are
 * either true or null. While its parent flag is null, a server-specific property reads as null or
 * false and refuses assignment. Setters store strings in the collection and raise PropertyChanged
 * only on change, and Validate reports a missing namespace.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using EldaLio.Framework.Properties;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{

  /// <summary>
  /// Symbols for a WebApplication Template.
  /// </summary>
	[GroupAttribute("Project Information", ID="674182c8-36b4-45a1-9c22-b88dc3173214")]
  [SymbolDataObjectAttribute()]
	public class WebApplicationSymbols  : ISymbolObject 
  {
    #region Protected Members
    /// <summary>
    /// Set by the main constructor; every property reads and writes its symbol here by name.
    /// </summary>
    protected SymbolCollection  _symbols;
    protected PropertyChangedEventHandler _propertyChanged;
    /// <summary>
    /// The owning template. Validate uses it for error reporting and its dirty state, and
    /// IISVirtualDirectory uses it for its default.
    /// </summary>
    protected WebApplication _template;
    #endregion

    #region ISymbolObject Members
    /// <summary>
    /// This class reports no global instance, so the constructor's SymbolObjectType check never
    /// fires unless a subclass overrides it.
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
    /// Return an existing symbol from the WebApplicationSymbols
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
    public Errors Validate(PropertyInfo pProperty, object pValue)
    {
      if(pProperty == null)
        throw new ArgumentNullException("pProperty");
      SymbolAttribute[] symbols = (SymbolAttribute[])pProperty.GetCustomAttributes(typeof(SymbolAttribute), true);
      SymbolAttribute symbol = symbols[0];
      // Delegates to the first SymbolAttribute on the property, inherited ones included. A
      // property with no such attribute makes symbols[0] throw IndexOutOfRangeException.
      Errors result = symbol.Validate(pValue);
      return result;
    }

    /// <summary>
    /// Validate the Entity values for it's consistency.
    /// </summary>
    public virtual ValidationResult Validate()
    {
      // The condition reduces to !NameSpaceIsAutoCalculated || !Template.IsDirty, so the namespace
      // check is skipped only when it is auto-calculated and the template is dirty. Example:
      // auto-calculated, clean template and empty NameSpace gives an error; auto-calculated with a
      // dirty template gives none.
      ValidationResult result = new ValidationResult();

      // Validate Symbols
      if(!NameSpaceIsAutoCalculated ||( NameSpaceIsAutoCalculated && !Template.IsDirty))
      {
        // NameSpace returns string.Empty instead of null when unset, so this test catches both the
        // unset and the blank case.
        if (string.IsNullOrEmpty(NameSpace))
        {
          result.AddError(Template, "Template Option:[NameSpace] - 'Project NameSpace' is required.");
        }
      }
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
      // No symbol here offers a selection list, so callers get null after the argument check.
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
      // Invokes the attached handlers with this object as sender, and does nothing when none are
      // attached.
      if(_propertyChanged!=null)
        _propertyChanged(this,e);
    }

    /// <summary>
    /// Invoke a PropertyChange set event - OnPropertyChanged("Name");
    /// </summary>
    /// <param name="propertyName"></param>
    protected virtual void OnPropertyChanged(string propertyName)
    {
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

    #region Constructors & Destructors
    /// <summary>
    /// Create a new instance of Symbols
    /// </summary>
    public WebApplicationSymbols() : base()
    {
    }

    /// <summary>
    /// Create new WebApplicationSymbols.
    /// </summary>
    /// <param name="pCollection">The Symbols collections to use, normally a defaultCollection.</param>
    /// <param name="pTemplate">The template these symbols belong to.</param>
    public WebApplicationSymbols(SymbolCollection pCollection, WebApplication pTemplate)
    {
      if(pCollection==null)
        throw new ArgumentNullException("pCollection");
      if (pTemplate == null)
        throw new ArgumentNullException("pTemplate");
      // The collection is kept by reference, so values written through these properties land in
      // the caller's collection.
      _symbols = pCollection;
      _template = pTemplate;
      // Registers this object as the template's symbol object before the required flags and the
      // global-instance check run.
      pTemplate.SymbolsObject = this;
      SetValueRequired();
      // HasGlobalInstance is false in this class, so this check only matters for subclasses that
      // override it to true.
      if (HasGlobalInstance && (pTemplate.TplInfo.SymbolObjectType == null))
        throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
      // Enables auto-calculation for the two symbols whose attributes declare
      // IsAutoCalculated=true.
      _symbols["NameSpace"].EnableAutoCalculation();
      _symbols["IISVirtualDirectory"].EnableAutoCalculation();
    }
    #endregion


    /// <summary>
    /// Virtual, so subclasses can change the flags. The ten web-server and namespace symbols are
    /// required, and the four descriptive project symbols are optional. Each name must exist in the
    /// collection that GetSymbol reads.
    /// </summary>
    public virtual void SetValueRequired()
    {
      GetSymbol("WebServerType").ValueRequired = true;
      GetSymbol("IsCassini").ValueRequired = true;
      GetSymbol("TestServerPort").ValueRequired = true;
      GetSymbol("TestServerVirtualDirectory").ValueRequired = true;
      GetSymbol("IsIIS").ValueRequired = true;
      GetSymbol("IISServer").ValueRequired = true;
      GetSymbol("IISPort").ValueRequired = true;
      GetSymbol("IISVirtualDirectory").ValueRequired = true;
      GetSymbol("IISCheck").ValueRequired = true;
      GetSymbol("NameSpace").ValueRequired = true;
      GetSymbol("ProjectAuthor").ValueRequired = false;
      GetSymbol("ProjectDescription").ValueRequired = false;
      GetSymbol("ProjectSummary").ValueRequired = false;
      GetSymbol("ProjectLogo").ValueRequired = false;
    }

    /// <summary>
    /// The template given to the main constructor; it is null after the parameterless constructor.
    /// </summary>
    public WebApplication Template
    {
      get
      {
        return _template;
      }
    }

    #region Public Symbol Properties
		/// <summary>
		/// Members are stored in the WebServerType symbol by name, for example "IIS".
		/// </summary>
		public enum WebServerTypeEnum
    {
       Cassini,
       IIS,
    }
    [EnumSymbolAttribute("WebServerType","674182c8-36b4-45a1-9c22-b88dc3173214",Label="WebServer Type",IsRequired=true,Help="Select which WebServer you want to use as default when using the Run feature from the IDE.")]
    
    
    public  WebServerTypeEnum WebServerType 
    {
      get
      {
        // Unset means Cassini. Enum.Parse here is case-sensitive and throws ArgumentException for
        // a stored name that matches neither member.
        if (string.IsNullOrEmpty(_symbols["WebServerType"].Value))
          return WebServerTypeEnum.Cassini;
        else
          return (WebServerTypeEnum)Enum.Parse(typeof(WebServerTypeEnum), _symbols["WebServerType"].Value);
      }
      set
      {
        // Compares and stores the member name, so setting IIS writes "IIS" and repeating the same
        // value raises no event.
        if(_symbols["WebServerType"].Value !=  Enum.GetName(typeof(WebServerTypeEnum),value))
        {
          _symbols["WebServerType"].Value = Enum.GetName(typeof(WebServerTypeEnum),value);
          OnPropertyChanged("WebServerType");
        }
      }
    }

    [LogicalSymbolAttribute("IsCassini","674182c8-36b4-45a1-9c22-b88dc3173214",Label="Using Cassini",IsRequired=true,Help="TODO")]
    public  bool? IsCassini
    {
      get
      {
         
       // Derived and read-only: true when the server type is Cassini, otherwise null and never
       // false. The child properties test it with == null.
       return (WebServerType == WebServerTypeEnum.Cassini)?true:(bool?) null;
      }
    }

    [StringSymbolAttribute("TestServerPort", "", Label = "WebServer Port", IsRequired = true,  Help="The webserver port you want cassini to start with and listen to", ParentSymbol = "IsCassini", HasDefaultValue = true)]
    public string TestServerPort
    {
      get
      {
        // While Cassini is not selected the port reads as null, whatever is stored.
        if(IsCassini == null)
          return null;
        else
        {
         
          // Only null selects "8080"; an empty stored string is returned as it is.
          if(_symbols["TestServerPort"].Value==null)
             return "8080";
          else
             return _symbols["TestServerPort"].Value;
        }
      }
      set
      {
        // Assignment is refused with a plain Exception while IsCassini is null, so WebServerType
        // must be set to Cassini first.
        if( IsCassini == null)
			    throw new System.Exception("parentSymbol IsCassini not enabled, no setting allowed");
        else
        {
          // Do Validation
          if(value!=null)
			    if( value.Length > Int32.MaxValue )
				    throw new System.ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);
		
          // Writes and notifies only on a real change; null passes validation and is stored.
          if(_symbols["TestServerPort"].Value!= value )
          {
            _symbols["TestServerPort"].Value = value;
            OnPropertyChanged("TestServerPort");
          }
        }
      }
    }

    [StringSymbolAttribute("TestServerVirtualDirectory", "", Label = "Virtual Directory", IsRequired = true,  Help="The test vitural directory. The default is normally fine.", ParentSymbol = "IsCassini", HasDefaultValue = true)]
    public string TestServerVirtualDirectory
    {
      get
      {
        if(IsCassini == null)
          return null;
        else
        {
         
          // Only null selects the root path "/"; an empty stored string is returned unchanged.
          if(_symbols["TestServerVirtualDirectory"].Value==null)
             return @"/";
          else
             return _symbols["TestServerVirtualDirectory"].Value;
        }
      }
      set
      {
        // Same guard as TestServerPort, keyed on IsCassini.
        if( IsCassini == null)
			    throw new System.Exception("parentSymbol IsCassini not enabled, no setting allowed");
        else
        {
          // Do Validation
          if(value!=null)
			    if( value.Length > Int32.MaxValue )
				    throw new System.ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);
		
          if(_symbols["TestServerVirtualDirectory"].Value!= value )
          {
            _symbols["TestServerVirtualDirectory"].Value = value;
            OnPropertyChanged("TestServerVirtualDirectory");
          }
        }
      }
    }
    [LogicalSymbolAttribute("IsIIS","674182c8-36b4-45a1-9c22-b88dc3173214",Label="Using IIS",IsRequired=true,Help="TODO")]
    public  bool? IsIIS
    {
   
      get
      {
        // Mirrors IsCassini for IIS: true when IIS is selected, otherwise null.
        return  (WebServerType == WebServerTypeEnum.IIS)?true:(bool?) null;
      }
    }

    [StringSymbolAttribute("IISServer", "", Label = "IIS Server", IsRequired = true, Help = "Please use the machine name or IP where the IIS is located.", ParentSymbol = "IsIIS", HasDefaultValue = true)]
    public string IISServer
    {
      get
      {
        if (IsIIS == null)
          return null;
        else
        {
          // Defaults to "localhost" when nothing is stored.
          if(_symbols["IISServer"].Value==null)
            return "localhost";
          else
           return _symbols["IISServer"].Value;
        }
      }
      set
      {
        // Same parent guard as the Cassini properties, keyed on IsIIS.
        if( IsIIS == null)
			    throw new System.Exception("parentSymbol IsIIS not enabled, no setting allowed");
        else
        {
          // Do Validation
          if(value!=null)
			    if( value.Length > Int32.MaxValue )
				    throw new System.ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);
		
          if(_symbols["IISServer"].Value!= value )
          {
            _symbols["IISServer"].Value = value;
            OnPropertyChanged("IISServer");
          }
        }
      }
    }
    [StringSymbolAttribute("IISPort", "", Label = "IIS Port", IsRequired = true, Help = "Normally, you do not need to specify anything special since by default IIS is already associated with port 80 (default).", ParentSymbol = "IsIIS", HasDefaultValue = true)]
    public string IISPort
    {
      get
      {
        if (IsIIS == null)
          return null;
        else
        {
          // While IIS is selected, an unset port reads as an empty string rather than null.
          if(_symbols["IISPort"].Value==null)
            return "";
          else
            return _symbols["IISPort"].Value;
        }
      }
      set
      {
        if( IsIIS == null)
			    throw new System.Exception("parentSymbol IsIIS not enabled, no setting allowed");
        else
        {
          // Do Validation
          if(value!=null)
			    if( value.Length > Int32.MaxValue )
				    throw new System.ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);
		
          if(_symbols["IISPort"].Value!= value )
          {
            _symbols["IISPort"].Value = value;
            OnPropertyChanged("IISPort");
          }
        }
      }
    }
    [StringSymbolAttribute("IISVirtualDirectory", "", Label = "Virtual Directory", IsRequired = true, IsAutoCalculated = true,  Help="The virtual IIS directory name.", ParentSymbol = "IsIIS", HasDefaultValue = true)]
    public string IISVirtualDirectory
    {
      get
      {
        if(IsIIS == null)
          return null;
        else
        {
          // The default follows the template's project name, so this read needs the Template set
          // by the main constructor.
          if(_symbols["IISVirtualDirectory"].Value==null)
            return Template.Project.Name;
          else
            return _symbols["IISVirtualDirectory"].Value;
        }
      }
      set
      {
        if( IsIIS == null)
			    throw new System.Exception("parentSymbol IsIIS not enabled, no setting allowed");
        else
        {
          // Do Validation
          if(value!=null)
			    if( value.Length > Int32.MaxValue )
				    throw new System.ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);
		
          if(_symbols["IISVirtualDirectory"].Value!= value )
          {
            _symbols["IISVirtualDirectory"].Value = value;
            OnPropertyChanged("IISVirtualDirectory");
          }
        }
      }
    }

    /// <summary>
    /// Exposes the symbol's auto-calculation flag directly, and raises no PropertyChanged on
    /// change.
    /// </summary>
    public bool IISVirtualDirectoryIsAutoCalculated { get { return _symbols["IISVirtualDirectory"].IsAutoCalculated; } set { _symbols["IISVirtualDirectory"].IsAutoCalculated = value; } }
      

    [BooleanSymbolAttribute("IISCheck", "", Label = "Check Server + Virtual Dir", IsRequired = true,  Help="This option will automatically check that the IIs is up and running and that the Virtual directory exists and it's mapped to your generation directory.", ParentSymbol = "IsIIS")]
    public  bool IISCheck
    {
      get
      {
         // Without IIS selected this reads as false, since the type is bool and cannot be null.
         // With IIS selected and nothing stored, it reads as true.
         if(IsIIS==null)
            return false;
          else
          { 
            // Stored text comes from bool.ToString as "True" or "False", which bool.Parse accepts;
            // any other text throws FormatException.
            if(string.IsNullOrEmpty(_symbols["IISCheck"].Value))
            return true;
            else
             return bool.Parse(_symbols["IISCheck"].Value);
          }
      }
      set
      {
        if( IsIIS == null)
          throw new System.Exception("parentSymbol IsIIS not enabled, no setting allowed");
        else
        {
          // Compares against "True"/"False", so repeating the current value raises no event.
          if(_symbols["IISCheck"].Value!= value.ToString() )
          {
            _symbols["IISCheck"].Value = value.ToString();
            OnPropertyChanged("IISCheck");
          }
        }
      }
    }
      
    [StringSymbolAttribute("NameSpace","674182c8-36b4-45a1-9c22-b88dc3173214", Label="Project NameSpace",IsRequired=true,IsAutoCalculated=true,  Help="This is the Root NameSpace for the Project. By default this vaule is calculated from the Project Name. Some Templates, like the Page Template use this value as it's root namespace and then they concatenate their local value. (MyProject.Pages for Example) ")]
    
    
		public string NameSpace
		{
			get
			{
         // Null reads as string.Empty, which Validate then reports as missing.
         if(_symbols["NameSpace"].Value == null)
          return string.Empty;
         else
				  return _symbols["NameSpace"].Value;
			}
			set
			{
				// Do Validation
        if(value!=null)
					if( value.Length > Int32.MaxValue )
						throw new System.ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);
		
        if(_symbols["NameSpace"].Value!= value )
        {
          _symbols["NameSpace"].Value = value;
          OnPropertyChanged("NameSpace");
        }
			}
		}

    /// <summary>
    /// Validate reads this flag to decide whether an empty namespace counts as an error.
    /// </summary>
    public bool NameSpaceIsAutoCalculated { get { return _symbols["NameSpace"].IsAutoCalculated; } set { _symbols["NameSpace"].IsAutoCalculated = value; } }
      
    [StringSymbolAttribute("ProjectAuthor","674182c8-36b4-45a1-9c22-b88dc3173214", Label="Project Author")]
    
    
		public string ProjectAuthor
		{
			get
			{
         // The descriptive project fields read as string.Empty when unset, and SetValueRequired
         // marks them optional.
         if(_symbols["ProjectAuthor"].Value == null)
          return string.Empty;
         else
				  return _symbols["ProjectAuthor"].Value;
			}
			set
			{
				// Do Validation
        if(value!=null)
					if( value.Length > Int32.MaxValue )
						throw new System.ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);
		
        if(_symbols["ProjectAuthor"].Value!= value )
        {
          _symbols["ProjectAuthor"].Value = value;
          OnPropertyChanged("ProjectAuthor");
        }
			}
		}
    [StringSymbolAttribute("ProjectDescription","674182c8-36b4-45a1-9c22-b88dc3173214", Label="Project Description")]
    
    
		public string ProjectDescription
		{
			get
			{
         if(_symbols["ProjectDescription"].Value == null)
          return string.Empty;
         else
				  return _symbols["ProjectDescription"].Value;
			}
			set
			{
				// Do Validation
        if(value!=null)
					if( value.Length > Int32.MaxValue )
						throw new System.ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);
		
        if(_symbols["ProjectDescription"].Value!= value )
        {
          _symbols["ProjectDescription"].Value = value;
          OnPropertyChanged("ProjectDescription");
        }
			}
		}
    [StringSymbolAttribute("ProjectSummary","674182c8-36b4-45a1-9c22-b88dc3173214", Label="Project Summary")]
    
    
		public string ProjectSummary
		{
			get
			{
         if(_symbols["ProjectSummary"].Value == null)
          return string.Empty;
         else
				  return _symbols["ProjectSummary"].Value;
			}
			set
			{
				// Do Validation
        if(value!=null)
					if( value.Length > Int32.MaxValue )
						throw new System.ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue);
		
        if(_symbols["ProjectSummary"].Value!= value )
        {
          _symbols["ProjectSummary"].Value = value;
          OnPropertyChanged("ProjectSummary");
        }
			}
		}
    [FileSymbolAttribute("ProjectLogo","674182c8-36b4-45a1-9c22-b88dc3173214", Label="Project Image", Help="Allows to configure a project image that can be used by several templates.")]
    
    
		public string ProjectLogo
		{
			get
			{
        // Null or empty reads as "logo.gif"; this default is never written back to the symbol.
        if(string.IsNullOrEmpty(_symbols["ProjectLogo"].Value))
         return "logo.gif";
        else
          return _symbols["ProjectLogo"].Value;
			}
			set
			{
        // Only a different value is stored and announced.
        if(_symbols["ProjectLogo"].Value!= value )
        {
          _symbols["ProjectLogo"].Value = value;
          OnPropertyChanged("ProjectLogo");
        }
			}
		}
    #endregion
	}
}
