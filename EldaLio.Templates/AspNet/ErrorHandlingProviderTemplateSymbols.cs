/*
 * Wraps a SymbolCollection of string-valued settings for the error handling provider template and
 * exposes each one as a typed property. Booleans are stored as the text bool.ToString() produces,
 * and entity choices are stored as Guid strings that are resolved against the project's
 * DataObjects or the template's LoggingObjectProperties. Three switches, LogToDatabase,
 * LogToEventLog and EmailException, gate their child symbols: while a parent is off, the child
 * getter returns null and the child setter throws. The constructor links this object to the
 * template and sets required flags through SetValueRequired, while GetDataSource supplies the pick
 * lists for the entity symbols by property name.
 */
namespace EldaLio.Templates.AspNet
{

	using System;
	using System.Collections;

	using EldaLio.Framework.Prj;
	using EldaLio.Framework.Templates;
	using EldaLio.Templates.Utils;

	/// <summary>
	/// Generic Symbols object for the ErrorHandlingProviderTemplate Template.
	/// </summary>
	[Group("Log Object", ID = "c613e44e-656a-47dd-bc8c-8e6deec10593"), Group("General", ID = "5cc4cd3b-dce0-4d1b-b7e5-bdd17daa08eb"), SymbolDataObject()]
	public class ErrorHandlingProviderTemplateSymbols : ClassTplSymbols
	{
		#region GetDataSource
		
		/// <summary>
		/// The GetDataSource override gets the Datasource for a EntitySymbol defined
		/// within the Symbols.
		/// </summary>
		/// <param name="pProperty">The PropertyInfo of the EntitySymbol to GetDataSource for.</param>
		/// <returns>The Entity's that are the datasource for the EntitySymbol.</returns>
		public override IList GetDataSource(System.Reflection.PropertyInfo pProperty)
		{
			
			// The property name is read right after this check, so a null argument is rejected up
			// front instead of failing later with a NullReferenceException.
			if (pProperty == null) 
			{
				throw new ArgumentNullException("pProperty");
			}
			
			
				
			// Names are compared exactly and case-sensitively with the property names declared
			// below. The project is cast with 'as', so a project that is not a UIProject makes the
			// DataObjects access throw a NullReferenceException.
			if (pProperty.Name == "LoggingObject") 
			{			
				return (this.Template.Item.Project as UIProject).DataObjects;
			}
			
			
				
			// This branch and the eight after it all return Template.LoggingObjectProperties, so
			// every column-mapping symbol offers the same choice of properties.
			if (pProperty.Name == "PropertyEventID") 
			{			
				return this.Template.LoggingObjectProperties;
			}
			
			
				
			if (pProperty.Name == "PropertyLogDateTime") 
			{			
				return this.Template.LoggingObjectProperties;
			}
			
			
				
			if (pProperty.Name == "PropertySource") 
			{			
				return this.Template.LoggingObjectProperties;
			}
			
			
				
			if (pProperty.Name == "PropertyExceptionMessage") 
			{			
				return this.Template.LoggingObjectProperties;
			}
			
			
				
			if (pProperty.Name == "PropertyForm") 
			{			
				return this.Template.LoggingObjectProperties;
			}
			
			
				
			if (pProperty.Name == "PropertyQuerystring") 
			{			
				return this.Template.LoggingObjectProperties;
			}
			
			
				
			if (pProperty.Name == "PropertyTargetsite") 
			{			
				return this.Template.LoggingObjectProperties;
			}
			
			
				
			if (pProperty.Name == "PropertyStacktrace") 
			{			
				return this.Template.LoggingObjectProperties;
			}
			
			
				
			if (pProperty.Name == "PropertyReferer") 
			{			
				return this.Template.LoggingObjectProperties;
			}
			
			

			// Any name not matched above, such as a Boolean or string symbol, goes to the base
			// implementation, and its result is returned as is, null included.
			IList value = base.GetDataSource(pProperty);

			if (value != null)
			{
				return value;
			}

			return null;

		}
		#endregion
		
		#region Set/Get Symbol Overrides

		/// <summary>
		/// The SetGlobalSymbol override will override the existing GlobalSymbol implementation.
		/// </summary>
		/// <param name="pGlobalSymbolObject">The Symbol value object to set as the GlobalSymbol object.</param>
		public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
		{
			// Adds nothing to the base behaviour; the global symbol object is passed straight to
			// ClassTplSymbols.
			base.SetGlobalSymbol(pGlobalSymbolObject);
		}
		#endregion
		
		#region Validate support Method
		/// <include file='XmlTemplateDocs.xml' path='//Members/Member[@Type="Method" and @pName="Validate"]/*'/>
		public override EldaLio.Framework.Generic.ValidationResult Validate()
		{
			// No template-specific checks are added, so the validation result comes entirely from
			// the base class.
			EldaLio.Framework.Generic.ValidationResult vr = base.Validate();
			return vr;
		}

		#endregion
		
		#region SetValueRequired Method

		/// <summary>
		/// The 'SetValueRequired' method will reset the ValuedRequired
		/// SymbolValue to the .IsRequired of the matching Symbol.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">Thrown if a existing SymbolValue was not found.</exception>
		public override void SetValueRequired()
		{

			// The base call runs first so that the assignments below win: each one replaces
			// whatever ValueRequired the base set for that symbol. Three symbols end up required:
			// LoggingObject, PropertySource and IncludeViewState, which matches the IsRequired
			// flags on their attributes.
			base.SetValueRequired();
			this.GetSymbol("ErrorHandlingProviderIsActive").ValueRequired = false;
			this.GetSymbol("RedirectToErrorPage").ValueRequired = false;
			this.GetSymbol("LogToDatabase").ValueRequired = false;
			this.GetSymbol("LoggingObject").ValueRequired = true;
			this.GetSymbol("PropertyEventID").ValueRequired = false;
			this.GetSymbol("PropertyLogDateTime").ValueRequired = false;
			this.GetSymbol("PropertySource").ValueRequired = true;
			this.GetSymbol("PropertyExceptionMessage").ValueRequired = false;
			this.GetSymbol("PropertyForm").ValueRequired = false;
			this.GetSymbol("PropertyQuerystring").ValueRequired = false;
			this.GetSymbol("PropertyTargetsite").ValueRequired = false;
			this.GetSymbol("PropertyStacktrace").ValueRequired = false;
			this.GetSymbol("PropertyReferer").ValueRequired = false;
			// The key strings must match the symbol names exactly, including the lowercase 't' in
			// LogTotextFile and the lowercase 'l' in EventlogName.
			this.GetSymbol("LogTotextFile").ValueRequired = false;
			this.GetSymbol("LogToEventLog").ValueRequired = false;
			this.GetSymbol("EventlogName").ValueRequired = false;
			this.GetSymbol("EmailException").ValueRequired = false;
			this.GetSymbol("EmailAddresses").ValueRequired = false;
			this.GetSymbol("EmailSmtpServer").ValueRequired = false;
			this.GetSymbol("EmailFromUser").ValueRequired = false;
			this.GetSymbol("EmailSubject").ValueRequired = false;
			this.GetSymbol("IncludeViewState").ValueRequired = true;
		}

		#endregion

		#region Constructors

		/// <summary>
		/// The default constructor for the ErrorHandlingProviderTemplateSymbols 
		/// Generics Symbol Object.
		/// </summary>
		public ErrorHandlingProviderTemplateSymbols() : base()
		{
		}

		/// <summary>
		/// The constructor for the ErrorHandlingProviderTemplateSymbols Generics Symbol Object
		/// that takes a SymbolCollection containing the SymbolValues to populate the Properties
		/// with. And the Template that will and symbols are to be used with.
		/// </summary>
		/// <param name="pCollection">The SymbolCollection of SymbolValues for the Object.</param>
		/// <param name="pTemplate">The ErrorHandlingProviderTemplate for the Symbols Object.</param>
		/// <exception cref="System.ArgumentNullException">Thrown if a parametered value was needed and null was passed.</exception>
		public ErrorHandlingProviderTemplateSymbols(SymbolCollection pCollection, ErrorHandlingProviderTemplate pTemplate) : base(pCollection, pTemplate)
		{
			
			// These checks run only after base(pCollection, pTemplate) has already received both
			// arguments, because a constructor initializer executes before the constructor body.
			if (pCollection == null) 
			{
				throw new ArgumentNullException("pCollection");
			}
			if (pTemplate == null) 
			{
				throw new ArgumentNullException("pTemplate");
			}
			
			// Every typed property below reads and writes through _symbols, and Template casts
			// _template, so both fields are set before anything else in the constructor touches a
			// property.
			this._symbols = pCollection;
			this._template = pTemplate;
			
			// The template is pointed back at this object before SetValueRequired runs, so from
			// here on the template and its symbols object reference each other.
			pTemplate.SymbolsObject = this;
			
			
			// Called only after both fields and the back-link are in place, so the required flags
			// are set on a fully wired object.
			this.SetValueRequired();
			
			// A global instance requires the template's TplInfo to declare a SymbolObjectType.
			// Without one, construction fails with an ArgumentException, and by then SymbolsObject
			// has already been set on the template.
			if (this.HasGlobalInstance)
			{
				if (pTemplate.TplInfo.SymbolObjectType == null)
				{
					throw new ArgumentException("The Parameter pTemplate did not defined a SymbolObjectType and that's required Attribute for a Template that uses IsGlobal.");
				}
			}
		}
		#endregion

		#region Template Info Property

		/// <summary>
		/// The Template property will cast the Object stored in the 
		/// base ClassTplSymbols to the ErrorHandlingProviderTemplate type.
		/// </summary>
		/// <value>The ErrorHandlingProviderTemplate object that was used with the Object, or the one being used if one was not passed.</value>
		public ErrorHandlingProviderTemplate Template
		{
			get
			{
				// This is a direct cast, so an object in _template that is not an
				// ErrorHandlingProviderTemplate throws InvalidCastException instead of returning
				// null.
				return (ErrorHandlingProviderTemplate)this._template;
			}
		}
		#endregion

		#region 'Group: General' Symbols Property Sub-Region
		#region ErrorHandlingProviderIsActive Property

		/// <summary>
		/// The 'ErrorHandlingProviderIsActive' Property.
		/// </summary>
		/// <value>System.Nullable`1[System.Boolean]</value>
		[BooleanSymbol("ErrorHandlingProviderIsActive", "5cc4cd3b-dce0-4d1b-b7e5-bdd17daa08eb", Label = "Activate Error Handling Provider", Help = "This option allows you to enable/disable the Errorhandlingprovider Template.")]
		public bool? ErrorHandlingProviderIsActive
		{
			get
			{
				// An empty or missing string means the symbol was never set, and the provider then
				// counts as active by default.
				if (string.IsNullOrEmpty(this._symbols["ErrorHandlingProviderIsActive"].Value))
				{
					return new Nullable<Boolean>(true);
				}
				// Boolean.Parse accepts 'True', 'true', 'False' or 'false' and ignores surrounding
				// whitespace; any other text throws a FormatException. The getter never returns a
				// null Nullable, despite its type.
				return new Nullable<Boolean>(Boolean.Parse(this._symbols["ErrorHandlingProviderIsActive"].Value));
			}
			set
			{
				// Reading value.Value throws InvalidOperationException when null is assigned. The
				// comparison is an ordinal string compare against bool.ToString(), which yields
				// 'True' or 'False'. For example, a stored 'true' set to true differs from 'True',
				// so it is rewritten and a change is raised.
				if (this._symbols["ErrorHandlingProviderIsActive"].Value != value.Value.ToString())
				{
					this._symbols["ErrorHandlingProviderIsActive"].Value = value.Value.ToString();
					// The notification fires only when the stored string actually changes, so
					// assigning the current text is silent.
					this.OnPropertyChanged("ErrorHandlingProviderIsActive");
				}
			}
		}
		#endregion
		#region RedirectToErrorPage Property

		/// <summary>
		/// The 'RedirectToErrorPage' Property.
		/// </summary>
		/// <value>System.Nullable`1[System.Boolean]</value>
		[BooleanSymbol("RedirectToErrorPage", "5cc4cd3b-dce0-4d1b-b7e5-bdd17daa08eb", Label = "Redirect to the errorpage afterwards", Help = "This option allows you to redirect to the errorpage for the user after the logging.")]
		public bool? RedirectToErrorPage
		{
			get
			{
				// As with ErrorHandlingProviderIsActive, an unset value defaults to true, so
				// redirecting stays on until it is switched off.
				if (string.IsNullOrEmpty(this._symbols["RedirectToErrorPage"].Value))
				{
					return new Nullable<Boolean>(true);
				}
				return new Nullable<Boolean>(Boolean.Parse(this._symbols["RedirectToErrorPage"].Value));
			}
			set
			{
				if (this._symbols["RedirectToErrorPage"].Value != value.Value.ToString())
				{
					this._symbols["RedirectToErrorPage"].Value = value.Value.ToString();
					this.OnPropertyChanged("RedirectToErrorPage");
				}
			}
		}
		#endregion
		#region LogToDatabase Property

		/// <summary>
		/// The 'LogToDatabase' Property.
		/// </summary>
		/// <value>System.Nullable`1[System.Boolean]</value>
		[BooleanSymbol("LogToDatabase", "5cc4cd3b-dce0-4d1b-b7e5-bdd17daa08eb", Label = "Add a database logging implementation", Help = "This option allows you to enable/disable the Errorhandlingprovider Template.")]
		public bool? LogToDatabase
		{
			get
			{
				// Unlike the two switches above, an unset value defaults to false. LogToDatabase
				// is the parent of LoggingObject and all nine column-mapping symbols, so those
				// stay hidden until it is switched on.
				if (string.IsNullOrEmpty(this._symbols["LogToDatabase"].Value))
				{
					return new Nullable<Boolean>(false);
				}
				return new Nullable<Boolean>(Boolean.Parse(this._symbols["LogToDatabase"].Value));
			}
			set
			{
				if (this._symbols["LogToDatabase"].Value != value.Value.ToString())
				{
					this._symbols["LogToDatabase"].Value = value.Value.ToString();
					this.OnPropertyChanged("LogToDatabase");
				}
			}
		}
		#endregion
		#region LoggingObject Property

		/// <summary>
		/// The 'LoggingObject' Property.
		/// </summary>
		/// <value>System.Guid</value>
		[EntitySymbol("LoggingObject", "", Label = "User Class", IsRequired = true, Help = "Here you need to select the class that will contain your logging information.", ParentSymbol = "LogToDatabase")]
		public DataObject LoggingObject
		{
			get
			{
				// A disabled parent hides the selection without clearing it. The Guid string stays
				// in _symbols, so switching LogToDatabase back on brings the earlier choice back.
				if (!this.LogToDatabase.HasValue || !this.LogToDatabase.Value)
				{
					return null;
				}
				// An empty value means no class has been chosen yet, which also returns null.
				if (string.IsNullOrEmpty(this._symbols["LoggingObject"].Value))
				{
					return null;
				}
				// The stored text must be a valid Guid, otherwise the Guid constructor throws a
				// FormatException. The parsed Guid is then used as a key into the project's
				// DataObjects.
				return (this.Template.Item.Project as UIProject).DataObjects[new System.Guid(this._symbols["LoggingObject"].Value)];
			}
			set
			{
				// Writing a child while its parent is off is refused with a plain
				// System.Exception, so callers must enable LogToDatabase before assigning a
				// logging class or any mapped property.
				if (!this.LogToDatabase.HasValue || !this.LogToDatabase.Value)
				{
					throw new System.Exception("parentSymbol LogToDatabase not enabled, no setting allowed");
				}
				// Only the selected object's ID is stored, as its Guid string. Assigning null
				// throws on value.ID, so a selection cannot be cleared through this setter.
				if(this._symbols["LoggingObject"].Value != value.ID.ToString())  
				{
					this._symbols["LoggingObject"].Value = value.ID.ToString();
					this.OnPropertyChanged("LoggingObject");
				}
			}
		}

		/// <summary>
		/// The 'LoggingObjectDataSource' returns the DataSource for the LoggingObject.
		/// </summary>
		public System.Collections.Generic.IList<DataObject> LoggingObjectDataSource
		{
			get
			{
				// Returns the same source that GetDataSource gives for the LoggingObject symbol,
				// whether or not LogToDatabase is on.
				return (this.Template.Item.Project as UIProject).DataObjects;
			}
		}
		#endregion

		#region PropertyEventID Property

		/// <summary>
		/// The 'PropertyEventID' Property.
		/// </summary>
		/// <value>System.Guid</value>
		[EntitySymbol("PropertyEventID", "", Label = "Event Id", Help = "Select the Property that indentifies a unique id in the log. Not required. If not filled in in will not be mapped", ParentSymbol = "LogToDatabase")]
		public IDataProperty PropertyEventID
		{
			get
			{
				// Same gating as LoggingObject: the getter returns null while database logging is
				// off or while nothing is selected.
				if (!this.LogToDatabase.HasValue || !this.LogToDatabase.Value)
				{
					return null;
				}
				if (string.IsNullOrEmpty(this._symbols["PropertyEventID"].Value))
				{
					return null;
				}
				// The Guid is looked up in the template's LoggingObjectProperties, not in the
				// project's data objects, so it must be the ID of one of those properties.
				return this.Template.LoggingObjectProperties[new System.Guid(this._symbols["PropertyEventID"].Value)];
			}
			set
			{
				if (!this.LogToDatabase.HasValue || !this.LogToDatabase.Value)
				{
					throw new System.Exception("parentSymbol LogToDatabase not enabled, no setting allowed");
				}
				// Stores value.ID as a string, and a null value throws on the ID access. The
				// symbol is optional, so it may stay empty, and the getter then returns null.
				if(this._symbols["PropertyEventID"].Value != value.ID.ToString())  
				{
					this._symbols["PropertyEventID"].Value = value.ID.ToString();
					this.OnPropertyChanged("PropertyEventID");
				}
			}
		}

		/// <summary>
		/// The 'PropertyEventIDDataSource' returns the DataSource for the PropertyEventID.
		/// </summary>
		public System.Collections.Generic.IList<IDataProperty> PropertyEventIDDataSource
		{
			get
			{
				// All nine mapping symbols use this same source; see GetDataSource.
				return this.Template.LoggingObjectProperties;
			}
		}
		#endregion
		#region PropertyLogDateTime Property

		/// <summary>
		/// The 'PropertyLogDateTime' Property.
		/// </summary>
		/// <value>System.Guid</value>
		[EntitySymbol("PropertyLogDateTime", "", Label = "Property Date time of logging", Help = "Select the Property that indentifies the date time of the log created. (not required)", ParentSymbol = "LogToDatabase")]
		public IDataProperty PropertyLogDateTime
		{
			get
			{
				// Same order as PropertyEventID: parent check, then empty check, then Guid lookup.
				// Because of that order, a malformed Guid is never parsed while database logging
				// is off.
				if (!this.LogToDatabase.HasValue || !this.LogToDatabase.Value)
				{
					return null;
				}
				if (string.IsNullOrEmpty(this._symbols["PropertyLogDateTime"].Value))
				{
					return null;
				}
				return this.Template.LoggingObjectProperties[new System.Guid(this._symbols["PropertyLogDateTime"].Value)];
			}
			set
			{
				if (!this.LogToDatabase.HasValue || !this.LogToDatabase.Value)
				{
					throw new System.Exception("parentSymbol LogToDatabase not enabled, no setting allowed");
				}
				if(this._symbols["PropertyLogDateTime"].Value != value.ID.ToString())  
				{
					this._symbols["PropertyLogDateTime"].Value = value.ID.ToString();
					this.OnPropertyChanged("PropertyLogDateTime");
				}
			}
		}

		/// <summary>
		/// The 'PropertyLogDateTimeDataSource' returns the DataSource for the PropertyLogDateTime.
		/// </summary>
		public System.Collections.Generic.IList<IDataProperty> PropertyLogDateTimeDataSource
		{
			get
			{
				return this.Template.LoggingObjectProperties;
			}
		}
		#endregion
		#region PropertySource Property

		/// <summary>
		/// The 'PropertySource' Property.
		/// </summary>
		/// <value>System.Guid</value>
		[EntitySymbol("PropertySource", "", Label = "Property Source", IsRequired = true, Help = "Select the Property that indentifies the source (code). ", ParentSymbol = "LogToDatabase")]
		public IDataProperty PropertySource
		{
			get
			{
				// PropertySource is the only mapping symbol that SetValueRequired marks as
				// required, yet this getter still returns null when it is unset or when
				// LogToDatabase is off, so callers must handle null.
				if (!this.LogToDatabase.HasValue || !this.LogToDatabase.Value)
				{
					return null;
				}
				if (string.IsNullOrEmpty(this._symbols["PropertySource"].Value))
				{
					return null;
				}
				return this.Template.LoggingObjectProperties[new System.Guid(this._symbols["PropertySource"].Value)];
			}
			set
			{
				// The parent check comes before value is touched. With LogToDatabase off, even a
				// null assignment therefore fails with the parent message and not with a
				// NullReferenceException.
				if (!this.LogToDatabase.HasValue || !this.LogToDatabase.Value)
				{
					throw new System.Exception("parentSymbol LogToDatabase not enabled, no setting allowed");
				}
				if(this._symbols["PropertySource"].Value != value.ID.ToString())  
				{
					this._symbols["PropertySource"].Value = value.ID.ToString();
					this.OnPropertyChanged("PropertySource");
				}
			}
		}

		/// <summary>
		/// The 'PropertySourceDataSource' returns the DataSource for the PropertySource.
		/// </summary>
		public System.Collections.Generic.IList<IDataProperty> PropertySourceDataSource
		{
			get
			{
				return this.Template.LoggingObjectProperties;
			}
		}
		#endregion
		#region PropertyExceptionMessage Property

		/// <summary>
		/// The 'PropertyExceptionMessage' Property.
		/// </summary>
		/// <value>System.Guid</value>
		[EntitySymbol("PropertyExceptionMessage", "", Label = "Property Exception message", Help = "Select the Property that contains the exception message (not required)", ParentSymbol = "LogToDatabase")]
		public IDataProperty PropertyExceptionMessage
		{
			get
			{
				// As with the other optional mapping symbols, an empty value simply yields null,
				// while a stored but malformed Guid throws a FormatException on read.
				if (!this.LogToDatabase.HasValue || !this.LogToDatabase.Value)
				{
					return null;
				}
				if (string.IsNullOrEmpty(this._symbols["PropertyExceptionMessage"].Value))
				{
					return null;
				}
				return this.Template.LoggingObjectProperties[new System.Guid(this._symbols["PropertyExceptionMessage"].Value)];
			}
			set
			{
				if (!this.LogToDatabase.HasValue || !this.LogToDatabase.Value)
				{
					throw new System.Exception("parentSymbol LogToDatabase not enabled, no setting allowed");
				}
				if(this._symbols["PropertyExceptionMessage"].Value != value.ID.ToString())  
				{
					this._symbols["PropertyExceptionMessage"].Value = value.ID.ToString();
					this.OnPropertyChanged("PropertyExceptionMessage");
				}
			}
		}

		/// <summary>
		/// The 'PropertyExceptionMessageDataSource' returns the DataSource for the PropertyExceptionMessage.
		/// </summary>
		public System.Collections.Generic.IList<IDataProperty> PropertyExceptionMessageDataSource
		{
			get
			{
				return this.Template.LoggingObjectProperties;
			}
		}
		#endregion
		#region PropertyForm Property

		/// <summary>
		/// The 'PropertyForm' Property.
		/// </summary>
		/// <value>System.Guid</value>
		[EntitySymbol("PropertyForm", "", Label = "Property Form", Help = "Select the Property that contains the formname in which the error occurred (not required)", ParentSymbol = "LogToDatabase")]
		public IDataProperty PropertyForm
		{
			get
			{
				// Each mapping getter first reads LogToDatabase, which parses its own stored
				// string. A malformed LogToDatabase value therefore makes every one of these
				// getters throw a FormatException.
				if (!this.LogToDatabase.HasValue || !this.LogToDatabase.Value)
				{
					return null;
				}
				if (string.IsNullOrEmpty(this._symbols["PropertyForm"].Value))
				{
					return null;
				}
				return this.Template.LoggingObjectProperties[new System.Guid(this._symbols["PropertyForm"].Value)];
			}
			set
			{
				if (!this.LogToDatabase.HasValue || !this.LogToDatabase.Value)
				{
					throw new System.Exception("parentSymbol LogToDatabase not enabled, no setting allowed");
				}
				// Example: selecting a property stores its ID in the default Guid ToString() form,
				// 32 hex digits in five hyphen-separated groups, which is exactly the form the
				// getter's Guid constructor parses back.
				if(this._symbols["PropertyForm"].Value != value.ID.ToString())  
				{
					this._symbols["PropertyForm"].Value = value.ID.ToString();
					this.OnPropertyChanged("PropertyForm");
				}
			}
		}

		/// <summary>
		/// The 'PropertyFormDataSource' returns the DataSource for the PropertyForm.
		/// </summary>
		public System.Collections.Generic.IList<IDataProperty> PropertyFormDataSource
		{
			get
			{
				return this.Template.LoggingObjectProperties;
			}
		}
		#endregion
		#region PropertyQuerystring Property

		/// <summary>
		/// The 'PropertyQuerystring' Property.
		/// </summary>
		/// <value>System.Guid</value>
		[EntitySymbol("PropertyQuerystring", "", Label = "Property Querystring", Help = "Select the Property that contains the query string with which the form was called. (not required)", ParentSymbol = "LogToDatabase")]
		public IDataProperty PropertyQuerystring
		{
			get
			{
				// Reads while the parent is off return null, but writes throw. Code that copies
				// values from one symbol object to another has to respect that difference.
				if (!this.LogToDatabase.HasValue || !this.LogToDatabase.Value)
				{
					return null;
				}
				if (string.IsNullOrEmpty(this._symbols["PropertyQuerystring"].Value))
				{
					return null;
				}
				return this.Template.LoggingObjectProperties[new System.Guid(this._symbols["PropertyQuerystring"].Value)];
			}
			set
			{
				if (!this.LogToDatabase.HasValue || !this.LogToDatabase.Value)
				{
					throw new System.Exception("parentSymbol LogToDatabase not enabled, no setting allowed");
				}
				if(this._symbols["PropertyQuerystring"].Value != value.ID.ToString())  
				{
					this._symbols["PropertyQuerystring"].Value = value.ID.ToString();
					this.OnPropertyChanged("PropertyQuerystring");
				}
			}
		}

		/// <summary>
		/// The 'PropertyQuerystringDataSource' returns the DataSource for the PropertyQuerystring.
		/// </summary>
		public System.Collections.Generic.IList<IDataProperty> PropertyQuerystringDataSource
		{
			get
			{
				return this.Template.LoggingObjectProperties;
			}
		}
		#endregion
		#region PropertyTargetsite Property

		/// <summary>
		/// The 'PropertyTargetsite' Property.
		/// </summary>
		/// <value>System.Guid</value>
		[EntitySymbol("PropertyTargetsite", "", Label = "Property Target site", Help = "The target site with the error (not required)", ParentSymbol = "LogToDatabase")]
		public IDataProperty PropertyTargetsite
		{
			get
			{
				// Same gate and lookup. The literal 'PropertyTargetsite' used as the key here must
				// also match the attribute name and the SetValueRequired entry.
				if (!this.LogToDatabase.HasValue || !this.LogToDatabase.Value)
				{
					return null;
				}
				if (string.IsNullOrEmpty(this._symbols["PropertyTargetsite"].Value))
				{
					return null;
				}
				return this.Template.LoggingObjectProperties[new System.Guid(this._symbols["PropertyTargetsite"].Value)];
			}
			set
			{
				if (!this.LogToDatabase.HasValue || !this.LogToDatabase.Value)
				{
					throw new System.Exception("parentSymbol LogToDatabase not enabled, no setting allowed");
				}
				if(this._symbols["PropertyTargetsite"].Value != value.ID.ToString())  
				{
					this._symbols["PropertyTargetsite"].Value = value.ID.ToString();
					this.OnPropertyChanged("PropertyTargetsite");
				}
			}
		}

		/// <summary>
		/// The 'PropertyTargetsiteDataSource' returns the DataSource for the PropertyTargetsite.
		/// </summary>
		public System.Collections.Generic.IList<IDataProperty> PropertyTargetsiteDataSource
		{
			get
			{
				return this.Template.LoggingObjectProperties;
			}
		}
		#endregion
		#region PropertyStacktrace Property

		/// <summary>
		/// The 'PropertyStacktrace' Property.
		/// </summary>
		/// <value>System.Guid</value>
		[EntitySymbol("PropertyStacktrace", "", Label = "Property Stack trace", Help = "Select the Property that contains the stack trace of the exception (not required)", ParentSymbol = "LogToDatabase")]
		public IDataProperty PropertyStacktrace
		{
			get
			{
				// A null result can mean either that database logging is off or that no stack
				// trace property was chosen; the getter does not tell the two apart.
				if (!this.LogToDatabase.HasValue || !this.LogToDatabase.Value)
				{
					return null;
				}
				if (string.IsNullOrEmpty(this._symbols["PropertyStacktrace"].Value))
				{
					return null;
				}
				return this.Template.LoggingObjectProperties[new System.Guid(this._symbols["PropertyStacktrace"].Value)];
			}
			set
			{
				if (!this.LogToDatabase.HasValue || !this.LogToDatabase.Value)
				{
					throw new System.Exception("parentSymbol LogToDatabase not enabled, no setting allowed");
				}
				if(this._symbols["PropertyStacktrace"].Value != value.ID.ToString())  
				{
					this._symbols["PropertyStacktrace"].Value = value.ID.ToString();
					this.OnPropertyChanged("PropertyStacktrace");
				}
			}
		}

		/// <summary>
		/// The 'PropertyStacktraceDataSource' returns the DataSource for the PropertyStacktrace.
		/// </summary>
		public System.Collections.Generic.IList<IDataProperty> PropertyStacktraceDataSource
		{
			get
			{
				return this.Template.LoggingObjectProperties;
			}
		}
		#endregion
		#region PropertyReferer Property

		/// <summary>
		/// The 'PropertyReferer' Property.
		/// </summary>
		/// <value>System.Guid</value>
		[EntitySymbol("PropertyReferer", "", Label = "Property Referer", Help = "Select the Property that contains the Referer  (not required)", ParentSymbol = "LogToDatabase")]
		public IDataProperty PropertyReferer
		{
			get
			{
				// This is the last of the nine mapping symbols. All of them name LogToDatabase as
				// ParentSymbol in their EntitySymbol attributes, and all draw from
				// LoggingObjectProperties.
				if (!this.LogToDatabase.HasValue || !this.LogToDatabase.Value)
				{
					return null;
				}
				if (string.IsNullOrEmpty(this._symbols["PropertyReferer"].Value))
				{
					return null;
				}
				return this.Template.LoggingObjectProperties[new System.Guid(this._symbols["PropertyReferer"].Value)];
			}
			set
			{
				if (!this.LogToDatabase.HasValue || !this.LogToDatabase.Value)
				{
					throw new System.Exception("parentSymbol LogToDatabase not enabled, no setting allowed");
				}
				if(this._symbols["PropertyReferer"].Value != value.ID.ToString())  
				{
					this._symbols["PropertyReferer"].Value = value.ID.ToString();
					this.OnPropertyChanged("PropertyReferer");
				}
			}
		}

		/// <summary>
		/// The 'PropertyRefererDataSource' returns the DataSource for the PropertyReferer.
		/// </summary>
		public System.Collections.Generic.IList<IDataProperty> PropertyRefererDataSource
		{
			get
			{
				// Same source as the other mapping data sources and as the PropertyReferer branch
				// of GetDataSource.
				return this.Template.LoggingObjectProperties;
			}
		}
		#endregion
		#region LogTotextFile Property

		/// <summary>
		/// The 'LogTotextFile' Property.
		/// </summary>
		/// <value>System.Nullable`1[System.Boolean]</value>
		[BooleanSymbol("LogTotextFile", "5cc4cd3b-dce0-4d1b-b7e5-bdd17daa08eb", Label = "Add a textfile logging implementation", Help = "This option allows you to add logging to a text file. All files got to a Logd subdirectory and are name Error_ddmmyyyyhhmmss")]
		public bool? LogTotextFile
		{
			get
			{
				if (string.IsNullOrEmpty(this._symbols["LogTotextFile"].Value))
				{
					// An unset value defaults to true, so text file logging is included unless it
					// is turned off; no symbol here uses this switch as its parent.
					return new Nullable<Boolean>(true);
				}
				return new Nullable<Boolean>(Boolean.Parse(this._symbols["LogTotextFile"].Value));
			}
			set
			{
				if (this._symbols["LogTotextFile"].Value != value.Value.ToString())
				{
					this._symbols["LogTotextFile"].Value = value.Value.ToString();
					this.OnPropertyChanged("LogTotextFile");
				}
			}
		}
		#endregion
		#region LogToEventLog Property

		/// <summary>
		/// The 'LogToEventLog' Property.
		/// </summary>
		/// <value>System.Nullable`1[System.Boolean]</value>
		[BooleanSymbol("LogToEventLog", "5cc4cd3b-dce0-4d1b-b7e5-bdd17daa08eb", Label = "Add a event log implementation", Help = "\n            This option allows you to add logging to the windows eventlog. You have to set the userName in the processModel section in machine.config (%windir%\\Microsoft.NET\\Framework\\v1.0.3705\\CONFIG) to SYSTEM, otherwise you have no permission to access the event log.\n          ")]
		public bool? LogToEventLog
		{
			get
			{
				if (string.IsNullOrEmpty(this._symbols["LogToEventLog"].Value))
				{
					// An unset value defaults to false. This switch gates only EventlogName.
					return new Nullable<Boolean>(false);
				}
				return new Nullable<Boolean>(Boolean.Parse(this._symbols["LogToEventLog"].Value));
			}
			set
			{
				if (this._symbols["LogToEventLog"].Value != value.Value.ToString())
				{
					this._symbols["LogToEventLog"].Value = value.Value.ToString();
					this.OnPropertyChanged("LogToEventLog");
				}
			}
		}
		#endregion
		#region EventlogName Property

		/// <summary>
		/// The 'EventlogName' Property.
		/// </summary>
		/// <value>System.String</value>
		[StringSymbol("EventlogName", "", Label = "EventlogName", Help = "The Eventlogname", ParentSymbol = "LogToEventLog", HasDefaultValue = true)]
		public string EventlogName
		{
			get
			{
				// With the event log off, the name reads as null whatever is stored.
				if (!this.LogToEventLog.HasValue || !this.LogToEventLog.Value)
				{
					return null;
				}
				// Only a null stored value falls back to the built-in default name. An empty
				// string is returned unchanged, so clearing the field to '' gives an empty log
				// name, not the default.
				if (this._symbols["EventlogName"].Value == null)
				{
					return "EventASPApplication";
				}
				return this._symbols["EventlogName"].Value;
			}
			set
			{
				// Setting the name is refused while LogToEventLog is off.
				if (!this.LogToEventLog.HasValue || !this.LogToEventLog.Value)
				{
					throw new System.Exception("parentSymbol LogToEventLog not enabled, no setting allowed");
				}
				if (value != null && value.Length > Int32.MaxValue)
				{
					throw new System.ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString());
				}
				// The new value is compared by value with the stored string. Assigning null is
				// allowed, and because the getter maps a null store to the default name, it
				// restores the default.
				if(this._symbols["EventlogName"].Value != value)  
				{
					this._symbols["EventlogName"].Value = value;
					this.OnPropertyChanged("EventlogName");
				}
			}
		}
		#endregion
		#region EmailException Property

		/// <summary>
		/// The 'EmailException' Property.
		/// </summary>
		/// <value>System.Nullable`1[System.Boolean]</value>
		[BooleanSymbol("EmailException", "5cc4cd3b-dce0-4d1b-b7e5-bdd17daa08eb", Label = "Email the exception", Help = "Email the exception to a systems manager")]
		public bool? EmailException
		{
			get
			{
				if (string.IsNullOrEmpty(this._symbols["EmailException"].Value))
				{
					// An unset value defaults to false. EmailException gates the four e-mail
					// string symbols that follow.
					return new Nullable<Boolean>(false);
				}
				return new Nullable<Boolean>(Boolean.Parse(this._symbols["EmailException"].Value));
			}
			set
			{
				if (this._symbols["EmailException"].Value != value.Value.ToString())
				{
					this._symbols["EmailException"].Value = value.Value.ToString();
					this.OnPropertyChanged("EmailException");
				}
			}
		}
		#endregion
		#region EmailAddresses Property

		/// <summary>
		/// The 'EmailAddresses' Property.
		/// </summary>
		/// <value>System.String</value>
		[StringSymbol("EmailAddresses", "", Label = "Email Adresses", Help = "Email adresses seperated by ; to mail the exception to.", ParentSymbol = "EmailException")]
		public string EmailAddresses
		{
			get
			{
				// A null result signals that e-mailing is off, while an unset address list reads
				// as string.Empty, so callers can tell the two cases apart.
				if (!this.EmailException.HasValue || !this.EmailException.Value)
				{
					return null;
				}
				if (this._symbols["EmailAddresses"].Value == null)
				{
					return string.Empty;
				}
				return this._symbols["EmailAddresses"].Value;
			}
			set
			{
				if (!this.EmailException.HasValue || !this.EmailException.Value)
				{
					throw new System.Exception("parentSymbol EmailException not enabled, no setting allowed");
				}
				if (value != null && value.Length > Int32.MaxValue)
				{
					throw new System.ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString());
				}
				// The addresses are kept as one string, exactly as entered; this class neither
				// splits the list nor checks the addresses.
				if(this._symbols["EmailAddresses"].Value != value)  
				{
					this._symbols["EmailAddresses"].Value = value;
					this.OnPropertyChanged("EmailAddresses");
				}
			}
		}
		#endregion
		#region EmailSmtpServer Property

		/// <summary>
		/// The 'EmailSmtpServer' Property.
		/// </summary>
		/// <value>System.String</value>
		[StringSymbol("EmailSmtpServer", "", Label = "SmtpServer", Help = "Smtpserver to use", ParentSymbol = "EmailException")]
		public string EmailSmtpServer
		{
			get
			{
				if (!this.EmailException.HasValue || !this.EmailException.Value)
				{
					return null;
				}
				// Same null-to-empty rule as EmailAddresses; an empty server name is returned as
				// is.
				if (this._symbols["EmailSmtpServer"].Value == null)
				{
					return string.Empty;
				}
				return this._symbols["EmailSmtpServer"].Value;
			}
			set
			{
				if (!this.EmailException.HasValue || !this.EmailException.Value)
				{
					throw new System.Exception("parentSymbol EmailException not enabled, no setting allowed");
				}
				if (value != null && value.Length > Int32.MaxValue)
				{
					throw new System.ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString());
				}
				if(this._symbols["EmailSmtpServer"].Value != value)  
				{
					// Assigning null stores null, which the getter then reports as string.Empty
					// while EmailException is on.
					this._symbols["EmailSmtpServer"].Value = value;
					this.OnPropertyChanged("EmailSmtpServer");
				}
			}
		}
		#endregion
		#region EmailFromUser Property

		/// <summary>
		/// The 'EmailFromUser' Property.
		/// </summary>
		/// <value>System.String</value>
		[StringSymbol("EmailFromUser", "", Label = "From user", Help = "The from user that the mail will be mailed from", ParentSymbol = "EmailException")]
		public string EmailFromUser
		{
			get
			{
				if (!this.EmailException.HasValue || !this.EmailException.Value)
				{
					return null;
				}
				// Unlike EventlogName, the e-mail symbols have no built-in default text; a missing
				// value becomes string.Empty.
				if (this._symbols["EmailFromUser"].Value == null)
				{
					return string.Empty;
				}
				return this._symbols["EmailFromUser"].Value;
			}
			set
			{
				if (!this.EmailException.HasValue || !this.EmailException.Value)
				{
					throw new System.Exception("parentSymbol EmailException not enabled, no setting allowed");
				}
				if (value != null && value.Length > Int32.MaxValue)
				{
					throw new System.ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString());
				}
				if(this._symbols["EmailFromUser"].Value != value)  
				{
					this._symbols["EmailFromUser"].Value = value;
					this.OnPropertyChanged("EmailFromUser");
				}
			}
		}
		#endregion
		#region EmailSubject Property

		/// <summary>
		/// The 'EmailSubject' Property.
		/// </summary>
		/// <value>System.String</value>
		[StringSymbol("EmailSubject", "", Label = "Subject", Help = "The subject that the mail will have when sent", ParentSymbol = "EmailException")]
		public string EmailSubject
		{
			get
			{
				if (!this.EmailException.HasValue || !this.EmailException.Value)
				{
					return null;
				}
				if (this._symbols["EmailSubject"].Value == null)
				{
					return string.Empty;
				}
				return this._symbols["EmailSubject"].Value;
			}
			set
			{
				// All four e-mail setters check the parent first, so EmailException must be
				// enabled before any of them is set, for example when saved values are restored in
				// sequence.
				if (!this.EmailException.HasValue || !this.EmailException.Value)
				{
					throw new System.Exception("parentSymbol EmailException not enabled, no setting allowed");
				}
				if (value != null && value.Length > Int32.MaxValue)
				{
					throw new System.ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString());
				}
				if(this._symbols["EmailSubject"].Value != value)  
				{
					this._symbols["EmailSubject"].Value = value;
					this.OnPropertyChanged("EmailSubject");
				}
			}
		}
		#endregion
		#region IncludeViewState Property

		/// <summary>
		/// The 'IncludeViewState' Property.
		/// </summary>
		/// <value>System.Boolean</value>
		[BooleanSymbol("IncludeViewState", "c613e44e-656a-47dd-bc8c-8e6deec10593", Label = "Include the ViewState", IsRequired = true, Help = "Allow you to configure whether the ViewState should be included in the log or not.")]
		public bool IncludeViewState
		{
			get
			{
				// This is the only Boolean symbol here that is not nullable, and it is the one
				// placed in the class's 'Log Object' group by its group ID. An unset value reads
				// as false, even though SetValueRequired marks it required.
				if (string.IsNullOrEmpty(this._symbols["IncludeViewState"].Value))
				{
					return false;
				}
				// Parsed the same way as the nullable switches, so a stored 'True' and a stored
				// 'false' both work.
				return Boolean.Parse(this._symbols["IncludeViewState"].Value);
			}
			set
			{
				// The value is a plain bool, so there is no null case here, and value.ToString()
				// always yields 'True' or 'False'.
				if (this._symbols["IncludeViewState"].Value != value.ToString())
				{
					this._symbols["IncludeViewState"].Value = value.ToString();
					this.OnPropertyChanged("IncludeViewState");
				}
			}
		}
		#endregion
		#endregion
		
	}

}
