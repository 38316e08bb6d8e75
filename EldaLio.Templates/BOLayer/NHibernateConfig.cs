/*
 * Generates the NHibernate support files for a business-object layer project: an optional XML
 * configuration file, a utility file with enums and an attribute, a static SessionFactory class, a
 * property comparer, an error class and an optional file-reading helper. Generate first calls
 * RefreshSymbols, which reads the parent template's data store and fills the auto-calculated
 * options: provider, isolation level, driver class, connection string and dialect. RefreshSymbols
 * picks a per-database settings method by the database's Name, and every one of those ends in
 * ChangeSettings, which overwrites only options still marked auto-calculated. The generated
 * SessionFactory either loads the XML file it finds at run time or sets the same properties in
 * code, depending on UseXMLConfiguration.
 */
namespace EldaLio.Templates.BOLayer
{
	using System;
	
	using EldaLio.Framework;
	using EldaLio.Framework.Templates;
	using EldaLio.Framework.Generic;
	using EldaLio.Framework.Prj;
	using EldaLio.Framework.DBRepository;
	using EldaLio.Framework.Database;
	using EldaLio.Framework.Services;

	/// <summary>
	/// Generates all configuration code needed for the BO Layer.
	/// </summary>
	[Serializable()]	
	[Template("NHibernate Config File", "Configuration file for NHibernate",
	"Hibernate.Configuration", ParentTemplate = typeof (BOLayerTpl),
	SymbolObjectType = typeof (NHibernateConfigSymbols), SingleInstance = true, 
	GroupName = "Configuration", GroupIconResource = @"EldaLio.Templates.BOLayer.Images.Folder.ico")]
	public class NHibernateConfig : DbItemTemplate
	{
		#region Constructor

		/// <summary>
		/// It's called to make sure that it's not NULL for Project Templates
		/// </summary>
		public NHibernateConfig()
		{

		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="pItem"></param>
		public NHibernateConfig ( EldaLio.Framework.Prj.DbItem pItem ): base ( pItem)
		{

		}

		#endregion
		
		#region Properties

		/// <summary>
		/// Downcast to BOLayerTpl.
		/// </summary>
		protected BOLayerTpl BoLayerTpl
		{
			// Uses an "as" cast, so this is null when the project template is not a BOLayerTpl;
			// GenerateUtils, GenerateXMLConfigurationSection and ASASettings dereference it
			// without checking.
			get { return this.Project.ProjectTemplate as BOLayerTpl; }
		}

		#endregion

		#region Overrided Methods

		/// <summary>
		/// Create SymbolObject.
		/// </summary>
		/// <returns>Newly created Project symbol.</returns>
		protected override ISymbolObject CreateSymbolObject()
		{
			// The symbols object is given this template as its owner, and Options below casts it
			// back to NHibernateConfigSymbols.
			return new NHibernateConfigSymbols(this.Symbols, this);
		}

		/// <summary>
		/// Get Project Specific Symbols.
		/// </summary>
		public NHibernateConfigSymbols Options
		{
			// Every generation step reads its settings through this property; the "as" cast yields
			// null if SymbolsObject is of another type.
			get{ return this.SymbolsObject as NHibernateConfigSymbols; }
		}

		/// <summary>
		/// Fills the auto-calculated options as soon as the parent template has a data store.
		/// Without one, RefreshSymbols would return early anyway.
		/// </summary>
		public override void InitializeAutoCalculatedSymbols()
		{
			base.InitializeAutoCalculatedSymbols ();

			if (this.Options.ParentTemplate.Options.DataStore != null)
			{
				this.RefreshSymbols ();
			}
		}

		/// <summary>
		/// Generate code for this template.
		/// </summary>
		protected override void Generate()
		{
			// Base generation runs first. The options are then refreshed, so every file below uses
			// the driver, dialect and connection string of the current data store.
			base.Generate();
			
			RefreshSymbols ();
			
			// Each step adds its own file. GenerateXMLConfigurationSection and GenerateUtils
			// return early when their option is off; the other four steps always add a file.
			this.GenerateXMLConfigurationSection ();
			this.GenerateUtilsClasses ();
			this.GenSessionFactory();
			this.GeneratePropertyComparer();
			this.GenerateErrorClass();
			this.GenerateUtils();
			
		}

		#endregion

		#region Generation

		#region PropertyComparer

		/// <summary>
		/// Holds the comparer file as a member. It is written only by GeneratePropertyComparer,
		/// while the error file uses a local instead.
		/// </summary>
		File _fComparer = null;

		private void GeneratePropertyComparer()
		{
			// The last AddFile argument is true for every C# file in this template and false only
			// for the XML configuration file.
			_fComparer = this.AddFile("PropertyComparer", "PropertyComparer", 
				"IComparer Implementation based on Generics", "cs", true);
			CodeBlock cbErrFile = this.CodeBlock.AddFile(_fComparer);

			// The comparer source comes unchanged from an embedded resource. string.Replace
			// substitutes every "<%NameSpace%>" marker with the parent namespace, so "namespace
			// <%NameSpace%>" becomes "namespace MyApp.Bo".
			string sCode = EldaLio.Templates.BOLayer.Properties.Resources.PropertyComparer;
			sCode = sCode.Replace ("<%NameSpace%>", this.Options.ParentTemplate.Options.NameSpace);

			cbErrFile.Add (sCode);
		}

		#endregion

		#region Error Class

		private void GenerateErrorClass()
		{
			File _fErr = this.AddFile("Error", "Error", 
				"EldaLio Error Class", "cs", true);
			CodeBlock cbErrFile = this.CodeBlock.AddFile(_fErr);

			// Built the same way as the comparer: resource text with each namespace marker
			// replaced by the parent template's namespace.
			string sCode = EldaLio.Templates.BOLayer.Properties.Resources.ErrorClass;
			sCode = sCode.Replace ("<%NameSpace%>", this.Options.ParentTemplate.Options.NameSpace);
			
			cbErrFile.Add (sCode);
		}

		#endregion

		#region Utils File

		/// <summary>
		/// Generates a utility class that can be used on WinForms / Non ASP.NET triers.
		/// </summary>
		private void GenerateUtils()
		{
			// The helper is generated only when GenUtilClass is set. Its body uses HttpContext,
			// which is why System.Web is among its namespaces.
			if ( !this.Options.GenUtilClass )
			{
				return;
			}
			
			File _fUtils = this.AddFile ( "Utils", "Utils", "EldaLio Utils Class", "cs", true);
			CodeBlock cbUtilsFile = this.CodeBlock.AddFile ( _fUtils);
			
			ClassBuilder cbUtils = new ClassBuilder(cbUtilsFile);
			cbUtils.Name = "Utils";
			cbUtils.NameSpace = this.BoLayerTpl.NameSpace;
			cbUtils.NameSpaces.Add( new NameSpace ("System.IO"));
			cbUtils.NameSpaces.Add( new NameSpace ("System"));
			cbUtils.NameSpaces.Add( new NameSpace ("System.Web"));
			
			// Declares a public static ReadFile(string Path) returning byte[]. The statements
			// added below form its body.
			Method meth = new Method(Accessibility.Public, "ReadFile", "byte[]");
			Parameter parPath = new Parameter ("Path", "string");
			meth.Parameters.Add( parPath );
			meth.IsStatic = true;
			cbUtils.Methods.Add( meth );
			
			// The local ImageFile starts as a copy of the Path parameter, so the generated body
			// can rewrite the path without reassigning the parameter.
			ClassObject objFileName = new ClassObject("ImageFile", "string");
			objFileName.DefaultValue = parPath.Name;
			meth.Objects.Add( objFileName );
			CodeBlock cb = meth.MethodSource;
			
			// Generated logic: if the path as given does not exist and an HttpContext is present,
			// the path is prefixed with the application's physical path. For example, "img/a.gif"
			// becomes "<physical root>img/a.gif".
			cb.Add ("if ( !File.Exists({0})) ", objFileName.Name);
			cb.OpenBracket();
			cb.Add ( " if ( HttpContext.Current != null) ");
			cb.OpenBracket();
			cb.Add ("  {0} = HttpContext.Current.Request.PhysicalApplicationPath + {0}; ", objFileName.Name);
			cb.CloseBracket();
			cb.CloseBracket();
			
			// cb and meth.MethodSource are the same block. If the path is still empty or missing,
			// the generated code falls back to the relative name "NotFound.gif".
			meth.MethodSource.Add ("if ( string.IsNullOrEmpty({0}) || !File.Exists({0})) ", objFileName.Name);
			cb.OpenBracket();
			meth.MethodSource.Add ("{0} = {1}; ", objFileName.Name, Utils.Quote("NotFound.gif") );
			cb.CloseBracket();
			// The generated code sizes the array from the stream length and reads the whole file
			// in one Read call.
			meth.MethodSource.Add("FileStream fs = new FileStream({0}, FileMode.OpenOrCreate, FileAccess.Read);", objFileName.Name);
			meth.MethodSource.Add("Byte[] img = new Byte[fs.Length];");
			meth.MethodSource.Add(" fs.Read(img, 0, Convert.ToInt32(fs.Length));");
			// Places a named user block, BeforeReturn, just before the generated return statement.
			meth.MethodSource.AddUser("BeforeReturn", "Before returning");
			meth.MethodSource.Add("return img;");
			
			// Generate runs only after the namespaces and the ReadFile method have been added to
			// the builder.
			cbUtils.Generate();
		}

		#endregion

		#region XML Configuration Section

		/// <summary>
		/// Generates the Configuration for the BOLayer project.
		/// </summary>
		private void GenerateXMLConfigurationSection() 
		{
			// When XML configuration is off, no config file is produced, and GenSessionFactory
			// sets the same properties in code instead.
			if ( ! this.Options.UseXMLConfiguration.Value )
			{
				return;
			}

			// Refreshes again, so the values written below match the data store even if this
			// method runs without the earlier refresh in Generate.
			RefreshSymbols ();

			// The file is named "hibernate" with the "config" extension. Turning the formatter off
			// keeps the XML lines exactly as added.
			_fConfig = AddFile("XMLConfiguration", "hibernate", 
				"NHibernate XML Configuration File", "config", false);
			
			_fConfig.UseFormatter = false;

			// now that we have the file set up, continue with coding the XML file contents.
			CodeBlock Cb = this.CodeBlock.AddFile(_fConfig);
			CodeBlock cmt = Cb.AddItem("XML","XML Mapping");
			
			cmt.Add("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
			// The namespace URN ends with the value returned by GetXmlVersion. If that returns
			// "2.2", the attribute is xmlns set to the quoted "urn:nhibernate-configuration-2.2".
			cmt.Add("<hibernate-configuration  xmlns={0} >", Utils.Quote("urn:nhibernate-configuration-" + this.BoLayerTpl.GetXmlVersion() ));
			cmt.Add("   <session-factory name=\"nhibernator\"> ");

			// Provider, driver and connection string are whatever RefreshSymbols or the user left
			// in the options.
			cmt.Add("      <property name=\"connection.provider\">{0}</property> ", this.Options.ConnectionProvider );
			cmt.Add("      <property name=\"connection.driver_class\">{0}</property> ", this.Options.DriverClass );
			cmt.Add(" \t  <property name=\"connection.connection_string\">{0}</property> ", this.Options.ConnectionString );

			// All version of NHibernate supports these two properties.
			cmt.Add("      <property name=\"show_sql\">{0}</property>", this.Options.ShowSQL.Value.ToString().ToLower() );
			// bool.ToString gives "True" or "False", and the lowering turns these into the "true"
			// or "false" form written into the XML.
			cmt.Add("      <property name=\"prepare_sql\">{0}</property>",	this.Options.PrepareSQL.Value.ToString().ToLower() );
			cmt.Add("      <property name=\"dialect\">{0}</property> ",this.Options.Dialect );
			cmt.Add("      <property name=\"use_outer_join\">{0}</property> ",	 this.Options.UseOuterJoin.ToString().ToLower());
			cmt.Add("      <property name=\"isolation\">{0}</property> ",this.Options.IsolationLevel );
			cmt.Add("      <property name=\"query.substitutions\">true 1, false 0, yes 'Y', no 'N'</property> ");
			// The mapping assembly is the project's own name, so the mappings are loaded from the
			// assembly built from this project.
			cmt.Add("      <mapping assembly={0} />", EldaLio.Framework.Utils.Quote( this.Project.Name ) );
			// Named user blocks mark where extra XML goes, one inside session-factory and one
			// after it, inside hibernate-configuration.
			cmt.AddUser("InsideSessionFactory","Inside Session Factory Tag");
			cmt.Add("   </session-factory>");
			cmt.AddUser( "InsideConfiguration", "Inside Configuration Tag");
			cmt.Add("</hibernate-configuration>");
		}

		/// <summary>
		/// Refresh main settings so that the Hibernate.config gets adjusted to the database vendor and driver used.
		/// </summary>
		private void RefreshSymbols()
		{
			// With no data store, every option is left as it is.
			if ( this.Options.ParentTemplate.Options.DataStore == null )
			{
				return;
			}
			
			EldaLio.Framework.Database.IDatabase db = 
				this.Options.ParentTemplate.Options.DataStore.Database;
			
			// Provider and isolation level get fixed values whatever the database, but only while
			// they are still auto-calculated; values entered by the user are kept.
			if ( this.Options.ConnectionProviderIsAutoCalculated )
			{
				this.Options.ConnectionProvider = "NHibernate.Connection.DriverConnectionProvider";
			}
			
			if ( this.Options.IsolationLevelIsAutoCalculated )
			{
				this.Options.IsolationLevel = NHibernateConfigSymbols.IsolationLevelEnum.ReadCommitted;
			}
			
			// Dispatches on the exact, case-sensitive database Name, and two different names share
			// MsSQLSettings. An unknown name throws, which aborts both Generate and
			// InitializeAutoCalculatedSymbols.
			switch ( db.Name )
			{
				case "Asa" :
					this.ASASettings ( db );
					break;
				case "Sybase" :
					this.ASESettings ( db );
					break;
				case "Postgres" :
					this.ProgresSettings ( db );
					break;
				case "Oracle" :
					this.OracleSettings ( db );
					break;
				case "SqlExpress" :
					this.MsSQLSettings ( db );
					break;
				case "Microsoft SQL Server" :
					this.MsSQLSettings ( db );
					break;
				case "Firebird" :
					this.FireBirdSettings ( db );
					break;
				case "MySql" :
					this.MySQLSettings ( db );
					break;
				case "Generic ODBC" :
					this.ODBCSettings ( db );
					break;
				case "Generic OleDb" :
					this.OLEDBSettings ( db );
					break;
				case "MsAccess" :
					this.MsAccessSettings ( db );
					break;
				case "Cache" :
					this.CacheSettings ( db );
					break;
				case "DB2" :
					this.DB2Settings ( db );
					break;
				default :
					// The message carries both the Name and the concrete database class, so an
					// unmapped database can be identified from the error alone.
					throw new Exception ( "Database not correctly mapped. NHibernate Template did not correctly map this DB. Please contact EldaLio technical Support for details. Database = " + db.Name + " Class=" + db.GetType().Name);
					
			}
			
		}

		private void ASASettings ( EldaLio.Framework.Database.IDatabase pDB )
		{
			if ( pDB == null ) { throw new ArgumentNullException("pDB"); }
			
			// ASASettings supports only the OneDotTwo NHibernateVersion; any other version throws
			// instead of choosing a driver.
			BOLayerTplSymbols.NHibernateVersionEnum Version = this.BoLayerTpl.Options.NHibernateVersion;
			
			if ( Version == BOLayerTplSymbols.NHibernateVersionEnum.OneDotTwo )
			{
				this.ChangeSettings ("NHibernate.Driver.ASAClientDriver",
					pDB.Provider.ConnectionString,"NHibernate.Dialect.SybaseAnywhereDialect");
			}
			else
			{
				throw new Exception ( "Not Supported version:" + this.BoLayerTpl.Options.NHibernateVersion );
			}
		}
		
		private void ASESettings ( EldaLio.Framework.Database.IDatabase pDB )
		{
			if ( pDB == null ) { throw new ArgumentNullException("pDB"); }
			
			this.ChangeSettings ("NHibernate.Driver.SybaseClientDriver",
				pDB.Provider.ConnectionString,"NHibernate.Dialect.SybaseDialect");
		}
		
		private void ProgresSettings ( EldaLio.Framework.Database.IDatabase pDB )
		{
			if ( pDB == null ) { throw new ArgumentNullException("pDB"); }
			
			this.ChangeSettings ("NHibernate.Driver.NpgsqlDriver",
				pDB.Provider.ConnectionString,"NHibernate.Dialect.PostgreSQLDialect");
		}
		
		private void OracleSettings ( EldaLio.Framework.Database.IDatabase pDB )
		{
			if ( pDB == null ) { throw new ArgumentNullException("pDB"); }
			
			string sDialect;
			
			// Compares whole DbVersion strings. Only the two listed values get Oracle9Dialect;
			// anything else, including null, gets OracleDialect.
			if ( pDB.DbVersion == "Oracle 9" || pDB.DbVersion == "Oracle 10" )
				sDialect = "NHibernate.Dialect.Oracle9Dialect";
			else
				sDialect = "NHibernate.Dialect.OracleDialect";
			
			this.ChangeSettings ("NHibernate.Driver.OracleDataClientDriver",
				pDB.Provider.ConnectionString, sDialect );
		}
		
		private void MsSQLSettings ( EldaLio.Framework.Database.IDatabase pDB )
		{
			if ( pDB == null ) { throw new ArgumentNullException("pDB"); }
			
			string sDialect;
			
			// Only a DbVersion of exactly "7.00" selects MsSql7Dialect; every other value,
			// including null, selects MsSql2000Dialect.
			if ( pDB.DbVersion == "7.00" )
				sDialect = "NHibernate.Dialect.MsSql7Dialect";
			else
				sDialect = "NHibernate.Dialect.MsSql2000Dialect";
			
			this.ChangeSettings ("NHibernate.Driver.SqlClientDriver",
				pDB.Provider.ConnectionString, sDialect );
		}
		
		private void MySQLSettings ( EldaLio.Framework.Database.IDatabase pDB )
		{
			if ( pDB == null ) { throw new ArgumentNullException("pDB"); }
			
			// Keys that begin with DRIVER, Option or Stmt (case-insensitive) are removed from the
			// connection string. For example, "DRIVER={x};Server=h;Option=1;Database=d" becomes
			// "Server=h;Database=d;".
			string[] sOptionsToRemove = { "DRIVER", "Option", "Stmt" };
			string sConnectionString = RemoveConnectionStringOptions ( pDB.Provider.ConnectionString, 
				sOptionsToRemove );
			this.ChangeSettings ("NHibernate.Driver.MySqlDataDriver",
				sConnectionString,"NHibernate.Dialect.MySQLDialect");
		}
		
		private void FireBirdSettings ( EldaLio.Framework.Database.IDatabase pDB )
		{
			if ( pDB == null ) { throw new ArgumentNullException("pDB"); }
			
			this.ChangeSettings ("NHibernate.Driver.FirebirdDriver",
				pDB.Provider.ConnectionString,"NHibernate.Dialect.FirebirdDialect");
		}

		private void CacheSettings ( EldaLio.Framework.Database.IDatabase pDB )
		{
			if ( pDB == null ) { throw new ArgumentNullException("pDB"); }
			
			this.ChangeSettings ("NHibernate.Driver.CacheDriver",
				pDB.Provider.ConnectionString,"NHibernate.Dialect.CacheDialect");
		}
		
		private void DB2Settings ( EldaLio.Framework.Database.IDatabase pDB )
		{
			if ( pDB == null ) { throw new ArgumentNullException("pDB"); }
			
			this.ChangeSettings ("NHibernate.Driver.DB2Driver",
				pDB.Provider.ConnectionString,"NHibernate.Dialect.DB2Dialect");
		}
		
		private void ODBCSettings ( EldaLio.Framework.Database.IDatabase pDB )
		{
			if ( pDB == null ) { throw new ArgumentNullException("pDB"); }
			
			this.ChangeSettings ("NHibernate.Driver.OdbcDriver",
				pDB.Provider.ConnectionString,"NHibernate.Dialect.GenericDialect");
		}
		
		private void OLEDBSettings ( EldaLio.Framework.Database.IDatabase pDB )
		{
			if ( pDB == null ) { throw new ArgumentNullException("pDB"); }
			
			this.ChangeSettings ("NHibernate.Driver.OleDbDriver",
				pDB.Provider.ConnectionString,"NHibernate.Dialect.GenericDialect");
		}
		
		private void MsAccessSettings ( EldaLio.Framework.Database.IDatabase pDB )
		{
			if ( pDB == null ) { throw new ArgumentNullException("pDB"); }
			
			// PrepareSQL is forced to false only while it is auto-calculated. This runs before
			// ChangeSettings, so the XML and programmatic output both pick it up.
			if ( this.Options.PrepareSQLIsAutoCalculated )
				this.Options.PrepareSQL = false;
			
			// This suffix is appended to the data store's connection string before ChangeSettings
			// receives it.
			string sOptionalParams = ";Mode=3";
			
			// The driver and dialect are written as "Type,Assembly" pairs because both live in the
			// separate NHibernate.JetDriver assembly.
			this.ChangeSettings ("NHibernate.JetDriver.JetDriver,NHibernate.JetDriver",
				pDB.Provider.ConnectionString + sOptionalParams,
				"NHibernate.JetDriver.JetDialect,NHibernate.JetDriver");
			
			// The project reference is added only when the driver DLL exists under DefaultBinPath.
			// Otherwise an error is shown and the method returns, but the settings changed above
			// stay in place.
			string sDriverDLL = EldaLio.Templates.Utils.NHibernateUtils.DefaultBinPath() + 
				@"NHibernate.JetDriver.dll";
			
			if ( !System.IO.File.Exists(sDriverDLL) )
			{
				Utils.MsgService.ShowErrorFormatted ( @"The Jet Driver was not found. EldaLio is expecting the file ( {0} ) to be available. This Driver/dialect is only found on the Contrib Project so make sure you have installed the correct NHibernate version.", 
					"Driver not found", sDriverDLL);         
				return;
			}
			
			this.Project.References.AddPath ( sDriverDLL, true, true, false);
		}
	
		private void ChangeSettings ( string pDriverClass, string pConnectionString,
				string pDialect )
		{
			// All three values are required. A data store with an empty connection string throws
			// here, which aborts the whole refresh.
			if ( string.IsNullOrEmpty(pDriverClass) ) { throw new ArgumentNullException("pDriverClass"); }
			if ( string.IsNullOrEmpty(pConnectionString) ) { throw new ArgumentNullException("pConnectionString"); }
			if ( string.IsNullOrEmpty(pDialect) ) { throw new ArgumentNullException("pDialect"); }
			
			// Each option is overwritten only while its IsAutoCalculated flag is set, so values
			// set by the user always win over the per-database defaults.
			if ( this.Options.DriverClassIsAutoCalculated )
				this.Options.DriverClass = pDriverClass;
			
			if ( this.Options.ConnectionStringIsAutoCalculated )
				this.Options.ConnectionString = pConnectionString;
			
			if ( this.Options.DialectIsAutoCalculated )
				this.Options.Dialect = pDialect;
		}

		/// <summary>
		/// Splits on ';', skips empty segments, and drops any segment that starts with one of the
		/// given prefixes. Every kept segment gets a trailing ';'. Because the test is a prefix
		/// match, "Option" also drops "Options=...". An empty input returns an empty string, and a
		/// null input fails in Split.
		/// </summary>
		private string RemoveConnectionStringOptions ( string pOriginalConnectionString, 
			string[] pOptionToRemove )
		{
			string sFinalConnectionString = string.Empty;
			
			string [] sElements = pOriginalConnectionString.Split(';');
			
			foreach ( string sElement in sElements )
			{
				if ( String.IsNullOrEmpty (sElement)  )
					continue;
				
				bool bRemove = false;
				foreach ( string sOption in pOptionToRemove )
				{
					if ( sElement.StartsWith(sOption, StringComparison.OrdinalIgnoreCase) )
					{
						bRemove = true;
						break;
					}
				}
				
				if ( !bRemove )
					sFinalConnectionString += sElement + ";";
				
			}
			
			return sFinalConnectionString;
			
		}

		/// <summary>
		/// Generates a utility cs file with classes that the persistent objects use to decorate themselves.
		/// </summary>
		private void GenerateUtilsClasses()
		{
			
			// The NHibernateUtils file is always generated: a using line, the two enums, and the
			// attribute source read from a resource, all inside the parent namespace.
			this._fUtils = this.AddFile ( "NHibernateUtils",
				"NHibernateUtils", "NHibernate Utility Classes", "cs", true);
			
			CodeBlock cbUtilsFile = this.CodeBlock.AddFile(_fUtils);
			
			cbUtilsFile.Add("using System;");
			
			// The enums item is created before OpenNameSpace, and the two enums are added to it
			// afterwards.
			CodeBlock cbEnums = cbUtilsFile.AddItem("Enums","Declare Enumerations");
			
			cbUtilsFile.OpenNameSpace ( this.Options.ParentTemplate.Options.NameSpace);
			// FetchMode gives its values 0, 1 and 2 explicitly. SessionScope relies on implicit
			// numbering, which also gives 0, 1 and 2.
			cbEnums.Add("public enum FetchMode { Default = 0, Lazy = 1, Eager = 2 }");
			cbEnums.Add("public enum SessionScope { PerOperation , FactoryScope, SessionFactory }");
			cbUtilsFile.LineBreak();
			
			//
			// EldaLio attribute.
			// That can contain extra information for the persistent objects and their properties.
			//
			cbUtilsFile.Add(EldaLio.Templates.BOLayer.Properties.Resources.EldaLioAttribute );
			
			cbUtilsFile.CloseNameSpace();
		}

		#endregion

		#region Session Factory File

		/// <summary>
		/// Generates the NHibernate SessionFactory.
		/// </summary>
		private void GenSessionFactory()
		{
			// The SessionFactory file is always generated, whichever configuration mode is
			// selected.
			this._fSessionFactory = this.AddFile("SessionFactory", "SessionFactory", 
				"Construct a SessionFactory", "cs", true);

			CodeBlock cbSessionFactory = this.CodeBlock.AddFile(_fSessionFactory);
			
			ClassBuilder cb = new ClassBuilder(cbSessionFactory);
			cb.Name = "SessionFactory";
			cb.Help.Summary = "The SessionFactory is responsible for the NHibernate Configuration.";
			cb.NameSpace = this.Options.ParentTemplate.Options.NameSpace;
			cb.NameSpaces.Add( new NameSpace("NHibernate.Cfg"));
			// Unlike the other namespaces, NHibernate is registered with an assembly name and the
			// DefaultBinPath location.
			cb.NameSpaces.Add( new NameSpace("NHibernate", "NHibernate", EldaLio.Templates.Utils.NHibernateUtils.DefaultBinPath() ) );
			cb.NameSpaces.Add( new NameSpace("System") );
			cb.NameSpaces.Add( new NameSpace("System.Data", "System.Data") );
			cb.NameSpaces.Add( new NameSpace("System.Reflection"));
			cb.NameSpaces.Add( new NameSpace("System.IO"));
			
			// The configuration and sessionFactory fields are private and static. The generated
			// static constructor fills them once, before the class is first used.
			ClassObject objConfig = new ClassObject("configuration", "Configuration", false, Accessibility.Private);
			objConfig.IsStatic = true;

			cb.Objects.Add( objConfig );
			
			ClassObject objSessionFact =  new ClassObject("sessionFactory", "ISessionFactory", false, Accessibility.Private);
			objSessionFact.IsStatic = true;
			cb.Objects.Add( objSessionFact );

			// Because this is a static constructor, any exception it throws at run time, such as a
			// missing config file, surfaces wrapped in a TypeInitializationException on first use
			// of SessionFactory.
			Constructor construct = new Constructor();
			construct.IsStatic = true;
			cb.Methods.Add( construct );

			//'Configure sessionfactory programaticaly or using XML
			construct.MethodSource.Add( "{0} = new Configuration();", objConfig.Name);

			// XML mode: the generated code builds the path from NHibernateConfigPath(), a
			// separator and the configuration file name. It throws if the file is absent and
			// otherwise calls Configure with that path.
			if ( this.Options.UseXMLConfiguration.Value == true  )
			{
				cb.NameSpaces.Add( new EldaLio.Framework.Templates.NameSpace("System.Xml", "System.Xml") );
				
				string xmlPath = EldaLio.Framework.Utils.GetFieldName("xmlpath");

				construct.MethodSource.Add ( "string {0} = NHibernateConfigPath();", xmlPath );
				// Adds the separator only when it is missing, so "C:\app" and "C:\app\" both
				// become "C:\app\" before the file name is appended.
				construct.MethodSource.Add ( "if (!{0}.EndsWith(Path.DirectorySeparatorChar.ToString())) {0} += Path.DirectorySeparatorChar;", xmlPath);

				// The @ prefix makes the inserted text a verbatim C# string literal in the
				// generated code.
				construct.MethodSource.Add ( "{0} += @{1};", xmlPath, NHibernate.ConfigurationFileName );

				construct.MethodSource.AddComment ( "Check that the XML Configuration exists" );
				
				construct.MethodSource.Add ( "if (!System.IO.File.Exists({0}))", xmlPath );
				construct.MethodSource.OpenBracket();
				construct.MethodSource.Add ( "throw new System.Exception(\"The XML Configuration File: \" + {0} + \" can not be found\"); ", 
					xmlPath );
				construct.MethodSource.CloseBracket();

				construct.MethodSource.AddUser("BeforeConfigure", "Before Configure is called");	
				construct.MethodSource.Add("{0}.Configure({1});", objConfig.Name, xmlPath);
			}
			else
			{
				// Programmatic mode sets six properties through AddProperty. Isolation, show_sql
				// and query.substitutions are written only in the XML branch.
				construct.MethodSource.AddComment(" --- SessionFactory configured programatically (Template Option) ---" );
				construct.MethodSource.Add( this.AddProperty("hibernate.connection.provider",
					this.Options.ConnectionProvider, objConfig.Name) );
				construct.MethodSource.Add( this.AddProperty("hibernate.dialect",
					this.Options.Dialect, objConfig.Name) );
				construct.MethodSource.Add( this.AddProperty("hibernate.connection.driver_class",
					this.Options.DriverClass, objConfig.Name) );
				construct.MethodSource.Add( this.AddProperty("hibernate.connection.connection_string",
					this.Options.ConnectionString, objConfig.Name) );
				construct.MethodSource.Add( this.AddProperty("hibernate.prepare_sql",
					this.Options.PrepareSQL.Value.ToString(), objConfig.Name) );
				construct.MethodSource.Add( this.AddProperty("hibernate.use_outer_join",
					this.Options.UseOuterJoin.Value.ToString(), objConfig.Name) );
			}
			
			construct.MethodSource.AddUser("PropertySettingsEnd",
				"After Setting the Configuration Properties (before adding the Assemblies)");

			// AddAssembly is emitted only in programmatic mode; in XML mode the mapping assembly
			// already comes from the mapping element of the config file.
			if ( this.Options.UseXMLConfiguration.Value == false )
			{
				construct.MethodSource.Add ( "{0}.AddAssembly({1});", objConfig.Name, 
					EldaLio.Framework.Utils.Quote( this.Project.Name ));
			}
			
			construct.MethodSource.AddUser("BuildingFactory", "Before Building the Session Factory");

			//Build SessionFactory
			construct.MethodSource.Add ( "{0} = {1}.BuildSessionFactory();", 
				objSessionFact.Name, objConfig.Name);


			// Called last in the static constructor, so a bad connection fails as soon as the
			// class is first used rather than at the first query.
			construct.MethodSource.Add("CheckConnection();");
			
			// These three methods are always added; session and transaction members come only from
			// GenAspNetSupport.
			cb.Methods.Add( this.GenCheckConnection() );
			cb.Methods.Add( this.GenNHibernateConfigPath() );
			cb.Methods.Add( this.GenApplicationPath() );
			
			
			// Must run before cb.Generate, so that the ASP.NET fields, property and methods are
			// part of the generated class.
			this.GenAspNetSupport( cb );
			
			cb.Generate();
		}

		/// <summary>
		/// Generates methods that only apply for ASP.NET projects.
		/// </summary>
		/// <param name="pCB"></param>
		private void GenAspNetSupport ( ClassBuilder pCB )
		{
			// With AspNetSupport off, the class gets none of the session, transaction,
			// CurrentSession, sessionKey or session and transaction methods.
			if ( this.Options.AspNetSupport.Value == false )
			{
				return;
			}
			
			pCB.NameSpaces.Add( new EldaLio.Framework.Templates.NameSpace("System.Web", "System.Web"));

			ClassObject objSession =  new ClassObject("session", "ISession", false, Accessibility.Private);
			objSession.IsStatic = true;
			// ThreadStatic gives each thread its own session, and the transaction field below gets
			// the same attribute.
			objSession.Attributes.Add( new ClassAttribute("ThreadStatic") );
			objSession.Help.Summary = "Local Session for non asp.net projects";
			pCB.Objects.Add( objSession );
			
			ClassObject objTransaction =  new ClassObject("transaction", "ITransaction", false, Accessibility.Private);
			objTransaction.IsStatic = true;
			objTransaction.Attributes.Add( new ClassAttribute("ThreadStatic") );
			objTransaction.Help.Summary = "Shared ITransaction between Factories.";
			pCB.Objects.Add( objTransaction );

			ClassProperty propSession = new ClassProperty("CurrentSession", "CurrentSession", "ISession");
			propSession.IsStatic = true;
			propSession.Help.Summary = "TODO: HELP";
			propSession.HasSetter = false;
			propSession.HasPrivateField = false;
			// CurrentSession has no field of its own; it always delegates to GetSession and so
			// follows that method's per-request or per-thread logic.
			propSession.GetterCode = "return SessionFactory.GetSession();";
			pCB.Properties.Add ( propSession );
			
			ClassObject objSessionKey = new ClassObject("sessionKey", "string");
			objSessionKey.IsConstant = true;
			// This constant, "NHibernate", is the key under which the session is stored in
			// HttpContext.Current.Items.
			objSessionKey.DefaultValue = Utils.Quote("NHibernate");
			objSessionKey.Help.Summary = "Used to identify the object inside the http context items.";
			pCB.Objects.Add( objSessionKey );
			
			pCB.Methods.Add ( this.GenCloseSession () );
			pCB.Methods.Add ( this.GenGetSession () );
			pCB.Methods.Add ( this.GenOpenSession() );

			//
			// Transaction methods.
			//
			pCB.Methods.Add ( this.GenBeginTransaction ());
			pCB.Methods.Add ( this.GenCommitTransaction () );
			pCB.Methods.Add ( this.GenRollBackTransaction () );
		}
		
		#region Helper properties

		/// <summary>
		/// These helpers produce the identifiers that generated method bodies use for the session,
		/// key, factory and transaction fields, built from the same base names given to the
		/// ClassObjects in GenSessionFactory and GenAspNetSupport.
		/// </summary>
		private string FieldSession 
		{ get {	return Utils.GetFieldName("session"); } }
		private string FieldSessionKey
		{ get { return Utils.GetFieldName("sessionKey"); } }
		private string FieldSessionFactory
		{ get { return  Utils.GetFieldName("sessionFactory"); } }
		private string FieldTransaction
		{ get { return  Utils.GetFieldName("transaction"); } }

		#endregion
		
		#region Methods

		/// <summary>
		/// Generates the code for the CloseSession method of the Session Factory.
		/// This is used only on ASP.NET projects.
		/// </summary>
		/// <returns></returns>
		private Method GenCloseSession ()
		{
			// In the generated method, a non-web call closes the thread-static session. A web call
			// takes the session from Items, closes it, and removes the key, so the next GetSession
			// in that request opens a fresh session.
			Method meth = new Method(Accessibility.Public, "CloseSession", "void");
			meth.IsStatic = true;

			meth.MethodSource.Add ( "if (System.Web.HttpContext.Current == null)");
			meth.MethodSource.OpenBracket();
			meth.MethodSource.Add ( "{0}.Close();", this.FieldSession);
			meth.MethodSource.CloseBracket();
			
			meth.MethodSource.Add ( "else");
			meth.MethodSource.OpenBracket();
			
			meth.MethodSource.Add ( "if (System.Web.HttpContext.Current.Items.Contains({0}))", this.FieldSessionKey );
			meth.MethodSource.OpenBracket();
			meth.MethodSource.Add ( "{0} = (ISession)System.Web.HttpContext.Current.Items[{1}];", this.FieldSession, this.FieldSessionKey );
			meth.MethodSource.Add( "{0}.Close();", this.FieldSession );
			meth.MethodSource.Add( "System.Web.HttpContext.Current.Items.Remove({0});", this.FieldSessionKey );
			meth.MethodSource.CloseBracket();
			
			meth.MethodSource.CloseBracket();
			
			return meth;
			
		}
		
		/// <summary>
		/// Generates the GetSession method of.
		/// Supports both ASP.NET and Non ASP.NET
		/// </summary>
		/// <returns></returns>
		private Method GenGetSession ()
		{
			// Outside a web request, the generated method reuses the thread-static session while
			// it is open. Inside one, it reads the session from Items, or clears the field if none
			// is there, then opens a new session when it is null or closed and stores it back. Two
			// calls in one request therefore return the same session.
			Method meth = new Method(Accessibility.Public, "GetSession", "ISession");
			meth.IsStatic = true;
			meth.Help.Summary = "Gets an NHibernate Session.";
			meth.Help.Summary += "When running under ASP.NET it will use the HttpContext.Current.Items to store and retrieve the session so that the same httprequest uses the same session";

			CodeBlock cb = meth.MethodSource;
			
			cb.Add ( "if (HttpContext.Current == null) "); 
			cb.OpenBracket();
			cb.Add ( "if ( {0} == null || !{0}.IsOpen )", this.FieldSession ) ;
			cb.OpenBracket();
			cb.Add ( "   {0} = {1}.OpenSession();", this.FieldSession, this.FieldSessionFactory );
			// With FlushMode.Never, changes reach the database only on an explicit Flush, which
			// CommitTransaction performs just before Commit.
			cb.Add ( "   {0}.FlushMode = FlushMode.Never;", this.FieldSession );
			cb.CloseBracket();
			cb.Add ( "   return {0};", this.FieldSession );
			cb.CloseBracket();

			cb.Add ( "if (HttpContext.Current.Items.Contains({0}))", this.FieldSessionKey );
			cb.OpenBracket();
			cb.Add ( " {0} = (ISession)System.Web.HttpContext.Current.Items[{1}];", this.FieldSession, this.FieldSessionKey );
			cb.CloseBracket();
			
			cb.Add ( "else");
			cb.OpenBracket();
			// Needed because the ThreadStatic field may still hold a session from an earlier
			// request handled on the same thread.
			cb.AddComment("If not found in the context make sure the _session gets cleared so a new one is created.");
			cb.Add ( " {0} = null ;", this.FieldSession, this.FieldSessionKey);
			cb.CloseBracket();
			
			cb.Add("if ( {0} == null || !{0}.IsOpen) ", this.FieldSession);
			cb.OpenBracket();
			cb.Add ( "{0} = {1}.OpenSession();", this.FieldSession, this.FieldSessionFactory );
			cb.Add ( "{0}.FlushMode = FlushMode.Never;", this.FieldSession );
			cb.Add ( "System.Web.HttpContext.Current.Items[{1}] = {0};", this.FieldSession, this.FieldSessionKey );
			cb.CloseBracket();
			cb.Add("return {0};", this.FieldSession);
			
			return meth;
		}
		
		/// <summary>
		/// Generates the 'OpenSession' for the Factory.
		/// </summary>
		/// <returns></returns>
		private Method GenOpenSession ()
		{
			// Closes the current session and then calls GetSession. In a web request the closed
			// session is still in Items, so GetSession sees that IsOpen is false, opens a new one
			// and replaces the Items entry.
			Method meth = new Method(Accessibility.Public, "OpenSession", "ISession");
			meth.IsStatic = true;
			meth.Help.Summary = "Gets a new NHibernate Session for saving operations.";
			CodeBlock cb = meth.MethodSource;
			
			cb.AddComment("Close the current Session");
			cb.Add ( "{0}.Close();", this.FieldSession);
			
			cb.AddComment ( "Return a new / open Session" );
			cb.Add ( "return GetSession();");
			
			return meth;
		}
		
		private Method GenCheckConnection ()
		{
			// The generated check fetches CurrentSession and reads its Connection. Any exception
			// is rethrown with a message pointing at the connection string, keeping the original
			// exception as the inner one.
			Method meth = new Method(Accessibility.Public, "CheckConnection", "void");
			meth.Help.Summary = "Method to make sure that the connection works. It's automatically called from the constructor.";
			meth.IsStatic = true;
			meth.MethodSource.Add("try");
			meth.MethodSource.OpenBracket();
			meth.MethodSource.Add("ISession _s = SessionFactory.CurrentSession;");
			meth.MethodSource.Add("System.Data.IDbConnection _conn = _s.Connection;");
			meth.MethodSource.CloseBracket();
			meth.MethodSource.Add ( "catch (System.Exception ex)");
			meth.MethodSource.OpenBracket();
			meth.MethodSource.Add ( "throw new System.Exception(\"The SessionFactory can not obtain a connection. Please check your connection string and other settings\", ex);");
			meth.MethodSource.CloseBracket();
			
			return meth;
		}
		
		private Method GenNHibernateConfigPath ()
		{
			// In a web request, the generated method returns ApplicationPath(). Otherwise it walks
			// up from the application directory until a folder contains the config file, for
			// example bin\Debug, then bin, then the project folder. Passing the root makes Parent
			// null, and it throws.
			Method meth = new Method(Accessibility.Public, "NHibernateConfigPath", "string");
			meth.Help.Summary = "Method that calculates the Nhibernate.config file Path.";
			meth.IsStatic = true;
			
			meth.MethodSource.Add("if (HttpContext.Current != null)");
			meth.MethodSource.OpenBracket();
			meth.MethodSource.Add(" return ApplicationPath();");
			meth.MethodSource.CloseBracket();
			meth.MethodSource.Add("else");
			meth.MethodSource.OpenBracket();
			meth.MethodSource.Add(" DirectoryInfo _di = new DirectoryInfo(ApplicationPath());");
			meth.MethodSource.Add(" while (true)");
			meth.MethodSource.OpenBracket();
			meth.MethodSource.Add(" if (_di == null) throw new Exception({0});", NHibernate.ConfigurationFileName + "+" + Utils.Quote(" could not be found.") );
			meth.MethodSource.Add(" FileInfo[] _files = _di.GetFiles({0});", NHibernate.ConfigurationFileName);
			meth.MethodSource.Add(" if (_files.Length > 0) break;");
			meth.MethodSource.Add(" _di = _di.Parent;");
			meth.MethodSource.CloseBracket();
			meth.MethodSource.Add("return _di.FullName;");
			meth.MethodSource.CloseBracket();
			
			return meth;
		}
		
		private Method GenApplicationPath ()
		{
			// In the generated method, web requests use the physical application path. Otherwise
			// it takes the entry assembly, or the calling assembly when there is none. For a file
			// URI it returns the code base's directory, and for any other scheme the URI text.
			Method meth = new Method(Accessibility.Public, "ApplicationPath", "string");
			meth.Help.Summary = "Method that calculates the current Application Path. This process works for both WebForm and WinForms projects.";
			meth.IsStatic = true;
			
			string sUri = Utils.GetFieldName("uri");
			string sAss = Utils.GetFieldName("ass");
			string sFil = Utils.GetFieldName("fileInfo");
			string sXmlPath = Utils.GetFieldName("xmlPath");
			
			meth.MethodSource.Add("string {0} = null;", sXmlPath);
			
			meth.MethodSource.Add("if (HttpContext.Current != null)");
			meth.MethodSource.OpenBracket();
			meth.MethodSource.Add(" {0} = HttpContext.Current.ApplicationInstance.Request.PhysicalApplicationPath;", sXmlPath);
			meth.MethodSource.CloseBracket();
			meth.MethodSource.Add("else");
			meth.MethodSource.OpenBracket();
			meth.MethodSource.Add(" Assembly {0} = Assembly.GetEntryAssembly();", sAss);
			meth.MethodSource.Add(" if ({0} == null) {0} = Assembly.GetCallingAssembly();", sAss);
			meth.MethodSource.Add(" Uri {1} = new Uri( {0}.EscapedCodeBase);", sAss, sUri);
			
			meth.MethodSource.Add(" if ({0}.Scheme == \"file\")", sUri);
			meth.MethodSource.OpenBracket();
			meth.MethodSource.Add(" System.IO.FileInfo {0} = new FileInfo({1}.LocalPath);", sFil, sUri);
			meth.MethodSource.Add(" {0} = {1}.Directory.FullName;", sXmlPath, sFil);
			meth.MethodSource.CloseBracket();
			
			meth.MethodSource.Add(" else ");
			meth.MethodSource.OpenBracket();
			meth.MethodSource.Add("{0} = {1}.ToString();", sXmlPath, sUri);
			meth.MethodSource.CloseBracket();
			meth.MethodSource.CloseBracket();
			
			meth.MethodSource.Add(" return {0};", sXmlPath);
			
			return meth;
		}
		
		/// <summary>
		/// Produces one statement such as configuration.SetProperty("hibernate.dialect",@"X");. The
		/// value itself is not checked, only the property name and configuration name.
		/// </summary>
		private string AddProperty ( string pPropertyName, string pPropValue, string pConfigurationName )
		{
			if ( string.IsNullOrEmpty(pConfigurationName) ) { throw new ArgumentNullException("pConfigurationName"); }
			if ( string.IsNullOrEmpty(pPropertyName) ) { throw new ArgumentNullException("pPropertyName"); }
			
			return string.Format("{0}.SetProperty({1},@{2});", pConfigurationName,
				Utils.Quote(pPropertyName), Utils.Quote (pPropValue) );
		}
		
		#endregion
		
		#region Transaction Methods
		
		/// <summary>
		/// Method that starts a transaction
		/// </summary>
		/// <returns></returns>
		private Method GenBeginTransaction()
		{
			// The generated method reuses the current transaction unless it is null, committed or
			// rolled back, so repeated calls before a commit share one transaction.
			Method meth = new Method(Accessibility.Public, "BeginTransaction", "ITransaction");
			meth.IsStatic = true;
			
			meth.Help.Summary = "Starts a Transaction.";
			
			string sSessionName = this.FieldTransaction;
			
			CodeBlock cb = meth.MethodSource;
			cb.Add("if ({0} == null || {0}.WasCommitted || {0}.WasRolledBack)",  sSessionName);
			cb.OpenBracket();
			cb.Add("{0} = CurrentSession.BeginTransaction();", sSessionName);
			cb.CloseBracket();
			cb.Add("return {0};", sSessionName);
			
			return meth;
		}
		
		private Method GenCommitTransaction()
		{
			// The generated method throws when there is no transaction. Otherwise it flushes the
			// session and then commits; on failure it rolls back and rethrows. In every case it
			// clears the transaction field and closes the session, so the next GetSession opens a
			// new session.
			Method meth = new Method(Accessibility.Public, "CommitTransaction", "void");
			meth.IsStatic = true;
			meth.Help.Summary = "Commits / Accepts the current transaction.";
			CodeBlock cb = meth.MethodSource;
			cb.Add("if ({0} == null)", this.FieldTransaction);
			cb.OpenBracket();
			cb.Add("throw new System.Exception(\"There is no Transaction to Commit!\");");
			cb.CloseBracket();
			cb.Add("try");
			cb.OpenBracket();
			cb.Add ( "{0}.Flush();", this.FieldSession );
			cb.Add("{0}.Commit();", this.FieldTransaction);
			cb.CloseBracket();
			cb.Add("catch(System.Exception)");
			cb.OpenBracket();
			cb.Add( "RollBackTransaction();" );
			cb.Add("throw;");
			cb.CloseBracket();
			cb.Add("finally");
			cb.OpenBracket();
			cb.Add("{0} = null;", this.FieldTransaction);
			cb.Add("CloseSession();");
			cb.CloseBracket();
			
			return meth;
			
		}

		private Method GenRollBackTransaction()
		{
			// The generated method throws when no transaction exists, and returns early without
			// clearing anything when it was already rolled back. Otherwise it rolls back, then
			// clears the field and closes the session in a finally block.
			Method meth = new Method(Accessibility.Public, "RollBackTransaction", "void");
			meth.IsStatic = true;
			meth.Help.Summary = "Commits / Accepts the current transaction.";
			CodeBlock cb = meth.MethodSource;
			cb.AddComment("Verify that there is a transaction in the scope of this Factory. If the Transaction is null, then the call is incorrect thus an exception is raised.");
			cb.Add("if ({0} == null)", this.FieldTransaction);
			cb.OpenBracket();
			cb.Add("throw new System.Exception(\"There is no Transaction to Rollback!\");");
			cb.CloseBracket();
			
			cb.AddComment("Since a transaction is shared by many Factories it's possible that the transaction was rollback by another factory");
			cb.Add("if ({0}.WasRolledBack) return;", this.FieldTransaction);
			cb.Add("try");
			cb.OpenBracket();
			cb.Add("{0}.Rollback();", this.FieldTransaction);
			cb.CloseBracket();
			cb.Add("finally");
			cb.OpenBracket();
			cb.AddComment("Clear the local Transaction reference in the factory and Close the Session.");
			cb.Add("{0} = null;", this.FieldTransaction);
			cb.Add("CloseSession();");
			cb.CloseBracket();
			
			return meth;
		}
		
		#endregion
		
		
		#endregion


		
		#endregion

		#region Private Variables

		/// <summary>
		/// NHibernate XML configuration file.
		/// </summary>
		private EldaLio.Framework.Templates.File _fConfig;
		/// <summary>
		/// NHibernate SessionFactory.
		/// </summary>
		private EldaLio.Framework.Templates.File _fSessionFactory;

		/// <summary>
		/// Useful utilities.
		/// </summary>
		private EldaLio.Framework.Templates.File _fUtils;
		
		#endregion

		#region Overrided Methods

		/// <summary>
		/// Always false, so this template never reports itself as mapping any table.
		/// </summary>
		public override bool IsMapping ( BaseTable pTable )
		{
			return false;
		}

		#endregion

	}
}
