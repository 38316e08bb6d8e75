/*
 * Generates, for one table, the C# source of an NUnit test fixture for that table's NHibernate
 * class, as a per-item extension of the table template. Generate runs its guards, creates the
 * output file and a ClassBuilder, then calls the Gen methods; each one adds a test method or
 * helper method to the builder when its option flags allow. The generated tests call two generated
 * internal helpers, GetAll and Fetch, which are emitted whenever any test that uses them is on.
 * PostGenerate writes out the built class, so _ClassBuilder must be set by Generate before any Gen
 * method or PostGenerate does work.
 */
using EldaLio.Framework;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using static EldaLio.Templates.Utils.ThirdPartyUtils;

namespace EldaLio.Templates.BOLayer
{
	using Utils = EldaLio.Framework.Utils;

	/// <summary>
	/// Unit Test for NHibernate ITemplateItem
	/// </summary>
	[ System.Serializable ]
	[ TemplateAttribute( "NHibernateUnitTestItem", "Unit Testing Extension for NHibernate (per Item)", "UnitTestingItem", ParentTemplate=typeof( TableTemplateTpl ), SymbolObjectType=typeof( NHibernateUnitTestItemSymbols ), SingleInstance=true ) ]
	public class NHibernateUnitTestItem : ExtensionItemTemplate, IExtensionItemTemplate
	{
		#region Constructors

		public NHibernateUnitTestItem() : base()
		{
		}

		public NHibernateUnitTestItem( BaseTemplate pParentTemplate ) : base( pParentTemplate )
		{
		}

		#endregion Constructors

		#region Symbols Object

		protected override ISymbolObject CreateSymbolObject()
		{
			// Builds the symbols object over the inherited Symbols with this template as owner;
			// Options below casts it back to this type.
			return new NHibernateUnitTestItemSymbols( Symbols, this );
		}

		/// <summary>
		/// Returns the Symbol Object
		/// </summary>
		public NHibernateUnitTestItemSymbols Options
		{
			get
			{
				// An 'as' cast, so Options is null if the symbols object is of another type.
				return SymbolsObject as NHibernateUnitTestItemSymbols;
			}
		}

		#endregion Symbols Object

		public NHibernateUnitTest GlobalTemplate
		{
			get
			{
				// A direct cast, so it throws InvalidCastException if the global extension is not
				// an NHibernateUnitTest.
				return ( NHibernateUnitTest ) GlobalExtension;
			}
		}

		/// <summary>
		/// Returns the Table Template
		/// </summary>
		public TableTemplateTpl TableTemplate
		{
			get
			{
				return ( TableTemplateTpl ) ParentTemplate;
			}
		}

		public string ClassName
		{
			get
			{
				// For a class "Customer" this gives "CustomerTest", used both as the generated
				// class name and as the file name.
				return TableTemplate.ClassName + "Test";
			}
		}

		public string POCOInstance
		{
			get
			{
				// Name of the local or field that holds the fetched object in every generated
				// test.
				return Utils.GetFieldName( TableTemplate.ClassName );
			}
		}

		public string POCOColumnName
		{
			get
			{
				// Calls ChooseColumn afresh rather than reading the cached ChoosenColumn; it is
				// only used inside GenTestSave, after that method has checked that a column
				// exists.
				return POCOInstance + "." + Utils.GetPropertyName( ChooseColumn().Name );
			}
		}

		public string TestValue
		{
			get
			{
				// A quoted string literal written into the generated code and assigned to the
				// chosen string column by SaveTest.
				return Utils.Quote( "EldaLioTest" );
			}
		}

		public string SaveVariable
		{
			get
			{
				// Name of the generated local that keeps the column's original value so SaveTest
				// can restore it.
				return Utils.GetFieldName( "save" + Utils.Capitalize( ChoosenColumn.Name ) );
			}
		}

		/// <summary>
		/// Set in Generate and emitted in PostGenerate; stays null when Generate returns at one of
		/// its guards.
		/// </summary>
		private ClassBuilder _ClassBuilder;
		/// <summary>
		/// Lazily filled from ChooseColumn; a null result is not cached, so the search repeats on
		/// each read.
		/// </summary>
		private Column _choosenColumn = null;

		public Column ChoosenColumn
		{
			get
			{
				if( _choosenColumn == null )
				{
					_choosenColumn = ChooseColumn();
				}
				return _choosenColumn;
			}
		}

		#region GenTestGetAll()

		/// <summary>
		/// GetAllTest only calls the generated GetAll helper, whose own asserts do the checking.
		/// </summary>
		public virtual void GenTestGetAll()
		{
			if (  Options.TestGetAll.Value == false )
				return;

			Method method = new Method( Accessibility.Public, "GetAllTest", "void" );
			method.Attributes.Add( new ClassAttribute( "Test" ) );
			_ClassBuilder.Methods.Add( method );

			CodeBlock l_cb = new CodeBlock( "TestGetAll" );
			l_cb.Add( "{0} {1} = GetAll();" , TableTemplate.CollectionClassName , TableTemplate.CollectionInstance );
			method.MethodSource.Add( l_cb );
		}

		#endregion GenTestGetAll()

		#region GenDataSetTest()

		/// <summary>
		/// Needs both this option and the table template's GenDataSet option, because the generated
		/// test uses the &lt;Class&gt;DataSet type.
		/// </summary>
		public virtual void GenDataSetTest()
		{
			if (  Options.TestDataSet.Value == false )
				return;

			if ( TableTemplate.Options.GenDataSet .Value == false )
				return;

			Method method = new Method( Accessibility.Public, "DataSetTest", "void" );
			method.Attributes.Add( new ClassAttribute( "Test" ) );
			_ClassBuilder.Methods.Add( method );

			string l_table = TableTemplate.ClassName + "DataSet";
			string l_tableInstance = Utils.GetFieldName( l_table );

			CodeBlock l_cb = new CodeBlock( "DataSetTest" );
			l_cb.Add( "{0} {1} = GetAll();" , TableTemplate.CollectionClassName , TableTemplate.CollectionInstance );
			l_cb.Add( "{0} {1} = new {0}();" , l_table, l_tableInstance );
			l_cb.Add( "{0}.FillFrom({1});" , l_tableInstance, TableTemplate.CollectionInstance );
			// Passes only when the dataset built from the collection has one row per object.
			l_cb.Add( "Assert.AreEqual({0}.Count, {1}.DataTable.Rows.Count);" , TableTemplate.CollectionInstance , l_tableInstance );
			method.MethodSource.Add( l_cb );
		}

		#endregion GenDataSetTest()

		#region GenGetAll()

		public virtual void GenGetAll()
		{
			// GetAll is emitted when any test that calls it, directly or through the Fetch helper,
			// is enabled.
			if (  Options.TestGetAll.Value == false && Options.TestDataSet.Value == false && Options.TestFetch.Value == false && Options.TestSave.Value == false && Options.TestFetchParents == false && Options.TestFetchChilds == false )
				return;

			Method method = new Method( Accessibility.Internal, "GetAll", TableTemplate.CollectionClassName );
			method.Help.Summary = "Method that retrieves the Collection of objects by using the " + TableTemplate.CollectionClassName + " class.";
			_ClassBuilder.Methods.Add( method );

			CodeBlock l_cbGetAll = new CodeBlock( "GetAll" );
			l_cbGetAll.Add( GenFactoryInstance() );
			// MaxAmountToFetch from the options is written as the last argument of the generated
			// factory call.
			l_cbGetAll.Add( "{0} {1} = {2}.GetAll(null,null,null,0,{3}); " , TableTemplate.CollectionClassName , TableTemplate.CollectionInstance , TableTemplate.FactoryInstance , Options.MaxAmountToFetch );
			l_cbGetAll.Add( "Assert.IsNotNull({0});" , TableTemplate.CollectionInstance );

			// With CheckRows on, an empty table fails the generated tests; the message tells the
			// user to turn the option off for tables expected to be empty.
			if ( Options.CheckRows.Value == true )
			{
				l_cbGetAll.Add( "Assert.IsTrue( {0}.Count > 0 , {1} );" , TableTemplate.CollectionInstance , Utils.Quote( "This Table has no rows. If True please turn OFF the validation of rows in the Template" ) );
			}
			l_cbGetAll.Add( "return {0} ;" , TableTemplate.CollectionInstance );

			method.MethodSource.Add( l_cbGetAll );
		}

		#endregion GenGetAll()

		#region GenFetch()

		/// <summary>
		/// The generated Fetch helper loads the collection, copies the key values of its first
		/// element into locals, then fetches that object again by key through the factory, so
		/// fetch-by-key is exercised against a row known to exist.
		/// </summary>
		public virtual void GenFetch()
		{
			if ( Options.TestFetch.Value == false && Options.TestSave.Value == false && Options.TestFetchParents == false && Options.TestFetchChilds == false )
				return;

			// With no primary key there is no Fetch helper; every generated test that calls Fetch
			// checks for a null key before being emitted.
			if ( TableTemplate.Table.PrimaryKey == null )
				return;

			Method method = new Method( Accessibility.Internal, "Fetch", TableTemplate.ClassName );
			_ClassBuilder.Methods.Add( method );

			// Lines go straight into the method source instead of a separate named block.
			CodeBlock l_cbFetch = method.MethodSource;

			string l_collection = Utils.GetFieldName( "collection" );
			l_cbFetch.Add( "{0} {1} = GetAll();" , TableTemplate.CollectionClassName , l_collection );
			// The generated helper returns null for an empty table instead of failing.
			l_cbFetch.Add( "if ({0}.Count < 1) return null;" , l_collection );

			foreach( KeyColumn keyColumn in TableTemplate.Table.PrimaryKey.Columns )
			{
				// set the variables
				string l_prop   = TableTemplate.GetPropertyName( keyColumn.Column );
				string l_type   = NHibernate.GetDataType( keyColumn.Column );
				string l_cast	= string.Empty;
				string variable = Utils.GetFieldName( keyColumn.Column.Name );

				// Arguments {3}{4} put the cast prefix, empty here, before the collection name,
				// giving a line of the form "type variable = collection[0].Property;".
				l_cbFetch.Add( "{0} {1} = {3}{4}[0].{2};" , l_type , variable , l_prop , l_cast , l_collection );
				l_cbFetch.Add( "Assert.IsNotNull({0}, \"Primary key {0} is null\");" , variable );
			}

			l_cbFetch.Add( GenFactoryInstance() );
			// The key as a comma-separated list of field names, matching the locals declared in
			// the loop above.
			string l_cs = NHibernate.GetKeyAsCSL( TableTemplate.Table.PrimaryKey , NHibernate.GetAsType.AsFields );
			l_cbFetch.Add( "{0} {1} = {2}.Fetch({3});" , TableTemplate.ClassName , POCOInstance , TableTemplate.FactoryInstance , l_cs );
			l_cbFetch.Add( "Assert.IsNotNull({0});" , POCOInstance );

			l_cbFetch.Add( "return {0};" , POCOInstance );
		}

		#endregion GenFetch()

		#region GenTestFetch()

		public virtual void GenTestFetch()
		{
			if ( Options.TestFetch.Value == false )
				return;

			Key key = TableTemplate.Table.PrimaryKey;
			if ( key == null )
			{
				// Clears TestFetch when the table has no primary key, so later code reading the
				// option sees the test as off.
				Options.TestFetch = false;
				return;
			}

			Method method = new Method( Accessibility.Public, "FetchTest", "void" );
			method.Attributes.Add( new ClassAttribute( "Test" ) );
			_ClassBuilder.Methods.Add( method );
			method.MethodSource.Add( "{0} {1} = Fetch();" , TableTemplate.ClassName , POCOInstance );

			// GetValueOrDefault treats an unset CheckRows as false, so the null assert is then
			// left out.
			if ( Options.CheckRows.GetValueOrDefault() == true )
			{
				method.MethodSource.Add( "Assert.IsNotNull( {0} );" , POCOInstance );
			}
		}
		#endregion GenTestFetch()

		#region GenTestSave()

		/// <summary>
		/// SaveTest does a round trip: fetch, keep the original value, write the test value, save,
		/// fetch again and assert, then restore the original value, save, and compare.
		/// </summary>
		public virtual void GenTestSave()
		{
			if ( Options.TestSave.Value == false )
				return;

			Key key = TableTemplate.Table.PrimaryKey;
			if ( key == null )
			{
				Options.TestFetch = false;
				return;
			}

			// A non-key, non-foreign string column is needed so the string test value can be
			// written without touching keys or relations.
			if ( ChooseColumn() == null )
				return;

			Method method = new Method( Accessibility.Public, "SaveTest", "void" );
			method.Attributes.Add( new ClassAttribute( "Test" ) );
			_ClassBuilder.Methods.Add( method );

			CodeBlock l_cb = new CodeBlock( "SaveTest" );

			// Adds a class object for the table class; the GetFetch blocks below assign
			// POCOInstance without declaring it.
			_ClassBuilder.Objects.Add( new ClassObject( TableTemplate.ClassName ) );
			l_cb.Add( GetFetch() );
			l_cb.Add( "{0} {1} = {2};" , ChoosenColumn.DotNetType , SaveVariable , POCOColumnName );
			l_cb.Add( "{0} = {1}; " , POCOColumnName , TestValue );
			l_cb.Add( GenFactoryInstance() );
			l_cb.Add( "{0}.Save({1});" , TableTemplate.FactoryInstance , POCOInstance );

			l_cb.Add( GetFetch() );
			l_cb.Add( "Assert.AreEqual({0},{1});" , TestValue , POCOColumnName );
			l_cb.Add( "{0} = {1};" , POCOColumnName , SaveVariable );
			l_cb.Add( "{0}.Save({1});" , TableTemplate.FactoryInstance , POCOInstance );

			// After the restore, a difference between the kept value and the column fails the
			// test.
			l_cb.Add( "if ( {0} != {1} ) " , SaveVariable , POCOColumnName );
			l_cb.OpenBracket();
			l_cb.Add( "Assert.Fail();" );
			l_cb.CloseBracket();

			method.MethodSource.Add( l_cb );
		}

		/// <summary>
		/// Assigns the existing variable instead of declaring it, unlike GetSimpleFetch, because
		/// SaveTest inserts this block twice in one method.
		/// </summary>
		private CodeBlock GetFetch()
		{
			CodeBlock l_cb = new CodeBlock( "Fetch" , "Fetch " + TableTemplate.ClassName );
			l_cb.AddComment( "--- Fetch " + TableTemplate.ClassName + " ---" );
			l_cb.Add( "{0} = Fetch();" , POCOInstance );
			l_cb.Add( "Assert.IsNotNull( {0} );" , POCOInstance );
			return l_cb;
		}

		#endregion GenTestSave()

		#region GenFactoryInstance()

		/// <summary>
		/// Emitted into each generated method that needs a factory; SaveTest adds it once and uses
		/// it for both saves.
		/// </summary>
		private CodeBlock GenFactoryInstance()
		{
			CodeBlock l_cb = new CodeBlock( "FactoryInstance" , string.Format( "Create a new Factory for Class {0} , Instance Name {1}." , TableTemplate.FactoryClassName , TableTemplate.FactoryInstance ) );
			l_cb.Add( "{0} {1} = new {0}();" , TableTemplate.FactoryClassName , TableTemplate.FactoryInstance );
			l_cb.Add( "Assert.IsNotNull({0});" , TableTemplate.FactoryInstance );
			return l_cb;
		}

		#endregion GenFactoryInstance()

		/// <summary>
		/// Specify which Local Template should this extension support
		/// </summary>
		public override System.Type GlobalExtensionType
		{
			get
			{
				return typeof( NHibernateUnitTest );
			}
		}


		/// <summary>
		/// Generation stops silently if this template, its item, or the global NHibernate unit test
		/// extension is invalid or inactive.
		/// </summary>
		protected override void Generate()
		{
			if ( IsValid == false )
				return;

			if ( Item.IsValid == false ) return;

			if ( GlobalTemplate.Options.IsActive.Value == false )
				return;

			BaseTable l_baseTable = TableTemplate.Table;

			// A non-empty SubDir from the global options is appended to the file's directory.
			File l_file = TableTemplate.AddFile( "UnitTest" , ClassName , "Unit Testing for Table:" + l_baseTable.Name , "cs" , true );
			if ( string.IsNullOrEmpty( GlobalTemplate.Options.SubDir ) == false )
				l_file.FileDir += GlobalTemplate.Options.SubDir;

			// The new file's code block becomes this template's block, so generated code lands in
			// the test file.
			this.CodeBlock = TableTemplate.CodeBlock.AddFile( l_file );
			this.CodeBlock.Template = this;


			_ClassBuilder = new ClassBuilder( CodeBlock );
			_ClassBuilder.Name = ClassName;
			// A table namespace "Shop.Model" gives "Shop.Model.Tests".
			_ClassBuilder.NameSpace = TableTemplate.NameSpace + ".Tests";

			_ClassBuilder.Attributes.Add( new ClassAttribute( "TestFixture" ) );

			_ClassBuilder.NameSpaces.Add( new NameSpace( "System" , "System" ) );
			_ClassBuilder.NameSpaces.Add( new NameSpace( TableTemplate.NameSpace ) );
			_ClassBuilder.NameSpaces.Add( NUnit.GetNameSpace_Framework() );
			_ClassBuilder.NameSpaces.Add( NUnit.GetNameSpace_Core() );
			_ClassBuilder.NameSpaces.Add( new NameSpace( "System.Collections.Generic" , "System" ) );
			_ClassBuilder.NameSpaces.Add( new NameSpace( "NHibernate" ) );
			_ClassBuilder.NameSpaces.Add( new NameSpace( "NHibernate.Expression" ) );

			// generate the class body
			GenTestGetAll();
			GenTestFetch();
			GenTestSave();
			GenTestParents();
			GenTestChilds();
			GenDataSetTest();

			// The helpers are generated after the tests, so GenFetch reads TestFetch after
			// GenTestFetch or GenTestSave may have cleared it.
			GenGetAll();
			GenFetch();

			base.Generate();
		}

		/// <summary>
		/// ChildAccessTest fetches the first object and, when it is not null, touches each child
		/// relation property.
		/// </summary>
		private void GenTestChilds()
		{
			if ( Options.TestFetchChilds == false )
				return;

			if ( TableTemplate.MappedChildRels.Count <= 0 )
				return;

			if ( TableTemplate.Table.PrimaryKey == null )
				return;

			Method method = new Method( Accessibility.Public, "ChildAccessTest", "void" );
			method.Attributes.Add( new ClassAttribute( "Test" ) );
			_ClassBuilder.Methods.Add( method );

			method.MethodSource.Add( GetSimpleFetch() );

			method.MethodSource.Add( "if ( {0} != null )" , POCOInstance );
			method.MethodSource.OpenBracket();

			foreach( TableTemplateTplSymbols.ChildRelationsItem childRel in TableTemplate.GetChildRelationsItems( true ) )
			{
				// A one-to-one relation is a single reference, so it is asserted non-null; other
				// relations are collections, and their Count is read.
				if ( childRel.IsOneToOne.Value == true )
				{
					method.MethodSource.AddComment( "Checking object reference (since this is one-to-one relation)" );
					method.MethodSource.Add( "Assert.IsNotNull({0}.{1});" ,
						POCOInstance , childRel.PropertyName );
				}
				else
				{
					// Count is a value, so this assert passes whenever reading the collection
					// succeeds; what it exercises is the load of the child collection.
					method.MethodSource.Add( "Assert.IsNotNull({0}.{1}.Count);" ,
						POCOInstance , childRel.PropertyName );
				}
			}
			method.MethodSource.CloseBracket();
		}

		/// <summary>
		/// ParentAccessTest fetches the first object and checks each mapped parent reference that
		/// is set.
		/// </summary>
		private void GenTestParents()
		{
			if ( Options.TestFetchParents == false )
				return;

			if ( TableTemplate.MappedParentRels.Count <= 0 )
				return;

			if ( TableTemplate.Table.PrimaryKey == null )
				return;

			Method method = new Method( Accessibility.Public, "ParentAccessTest", "void" );
			method.Attributes.Add( new ClassAttribute( "Test" ) );
			_ClassBuilder.Methods.Add( method );

			method.MethodSource.Add( GetSimpleFetch() );
			foreach ( Relation parentRel in TableTemplate.MappedParentRels )
			{
				TableTemplateTplSymbols.ParentRelationsItem parentRelItem = TableTemplate.GetParentRelItem( parentRel );
				string property = POCOInstance + "." + parentRelItem.PropertyName;
				method.MethodSource.Add( "if ( {0} != null && {1} != null ) " , POCOInstance , property );
				method.MethodSource.OpenBracket();

				// With simplified parent properties, each key column of the parent object is
				// compared with the matching local column, pairing TableColumns and
				// RelatedTableColumns by index, so both lists must be in the same order.
				if ( TableTemplate.Options.SimplifiedParentProperty == true )
				{
					TableRelation l_tr = parentRel.GetTableRelation( TableTemplate.Table );
					for ( int i = 0; i < l_tr.TableColumns.Count; i++ )
					{
						Column t = l_tr.TableColumns[ i ];
						Column s = l_tr.RelatedTableColumns[ i ];
						method.MethodSource.Add( "Assert.AreEqual({0}.{1}.{2}, {0}.{3});" , POCOInstance , parentRelItem.PropertyName , TableTemplate.BoLayerTpl.GetPropertyName( s ) , TableTemplate.BoLayerTpl.GetPropertyName( t ) );
					}
				}
				
				method.MethodSource.Add( "Assert.IsNotNull({0});" , property );
				method.MethodSource.CloseBracket();
			}
		}

		/// <summary>
		/// Declares the variable, so it can appear only once in a generated method.
		/// </summary>
		private CodeBlock GetSimpleFetch()
		{
			CodeBlock s = new CodeBlock( "Fetch" , "Fetch the first object" );
			s.Add( "{0} {1} = Fetch();" , TableTemplate.ClassName , POCOInstance );

			if ( Options.CheckRows.Value == true )
			{
				s.Add( "Assert.IsNotNull( {0} );" , POCOInstance );
			}
			return s;
		}

		#region Finalization

		protected override void PostGenerate()
		{
			// Null when Generate returned early, in which case no class is written.
			if ( _ClassBuilder != null )
				_ClassBuilder.Generate();

			base.PostGenerate();
		}

		#endregion Finalization

		#region Validations

		public override ValidationResult Validate( bool pRecursive , bool pFullValidation )
		{
			ValidationResult result = new ValidationResult();
			// Excluded items are not checked and give an empty result.
			if ( Item.IsExcludedFromGeneration == true )
				return result;

			#region Validation

			// check for invalid configurations

			if ( TableTemplate.Table == null )
			{
				result.AddError( this , "The Template is missing the Table Entity. The Table can not be null." );
				return result;
			}

			// FetchTest with GetAllTest off is reported as an error and stops validation.
			if ( Options.TestGetAll.Value == false )
			{
				if ( Options.TestFetch.Value == true )
				{
					result.AddError( this , "The Fetch Test requires the GetAll test (currently turned OFF)." );
					return result;
				}
			}

			#endregion Validation

			// The base result replaces the local one; this is reached only when no local error was
			// found.
			result = base.Validate( pRecursive , pFullValidation );
			return result;
		}

		#endregion Validations

		#region Misc

		public override string Name
		{
			get
			{
				return "Unit Testing";
			}
		}

		/// <summary>
		/// Returns the first column, in table order, that is neither primary key nor foreign key
		/// and has string GwType, or null if there is none.
		/// </summary>
		private Column ChooseColumn()
		{
			foreach ( Column c in TableTemplate.Table.Columns )
				if ( ( !c.IsPrimaryKey ) && ( !c.IsForeign ) && c.GwType.Value == GwType.String )
					return c;
			return null;
		}

		#endregion Misc
	}
}
