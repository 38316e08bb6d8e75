/*
 * Builds, from a table template, the source of a collection class that derives from BindingList of
 * the entity and is written to its own "Collection" file under the configured collection
 * subdirectory. The constructor registers that file, sets up the shared ClassBuilder and then
 * calls Generate. Generate adds namespaces and runs each Gen method in a fixed order to add the
 * factory field, the constructors, AddRange, the sorting code and the RemoveItem and InsertItem
 * overrides, and then has the builder emit the class.
 */
using System;
using System.Collections.Generic;
using EldaLio.Framework.DBRepository;

using EldaLio.Framework;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Generic;
using EldaLio.Framework.CodingGuidelines;

namespace EldaLio.Templates.BOLayer
{
	/// <summary>
	/// Generates code for Collection to be used in N-Hibernate
	/// </summary>
	public class NHibernateCollection
	{
		/// <summary>
		/// Supplies the class, factory and namespace names, the options and the table, and is set
		/// once in the constructor.
		/// </summary>
		TableTemplateTpl _tpl;

		string _fileName = string.Empty;

		/// <summary>
		/// Every Gen method adds its members to this one builder, so it must be created before any
		/// of them runs.
		/// </summary>
		ClassBuilder _classBuilder;

		/// <summary>
		/// The name of the factory field. It is a helper property.
		/// It is actually just GetFieldName("factory");
		/// </summary>
		public string FieldFactory
		{
			// Used both by the factory constructor's assignment and by the generated Delete call
			// in RemoveItem.
			get{ return EldaLio.Framework.Utils.GetFieldName( "factory" ); }
		}

		/// <summary>
		/// The Name of the File
		/// </summary>
		public string FileName
		{
			get{ return _fileName; }
			set{ _fileName = value; }
		}

		/// <summary>
		/// The entity Name
		/// </summary>
		public string EntityName
		{
			get{ return _tpl.ClassName; }
		}

		/// <summary>
		/// Constructs the Code
		/// </summary>
		public NHibernateCollection ( TableTemplateTpl pTemplate )
		{
			// Checked first because EntityName reads _tpl straight away.
			if (pTemplate == null)
			{
				throw new ArgumentNullException("pTemplate");
			}
			_tpl = pTemplate;

			// A class name of "Order" gives "OrderCollection", which is used as both the file name
			// and the generated class name.
			FileName = this.EntityName + "Collection";

			File _file = pTemplate.AddFile("Collection", FileName , "NHibernate Collection for Table:" + FileName, "cs", true);
			_file.FileDir += pTemplate.BoLayerTpl.Options.CollectionSubDir;

			CodeBlock _codeBlock = _tpl.CodeBlock.AddFile(_file);

			_classBuilder = new ClassBuilder(_codeBlock);
			_classBuilder.Name = FileName;
			_classBuilder.NameSpace = _tpl.NameSpace;
			// For "Order" this is "BindingList<Order>", which is why RemoveItem and InsertItem are
			// emitted as overrides.
			_classBuilder.BaseClass = "BindingList<" + this.EntityName + ">";


			// Code is generated during construction, so no separate call is needed.
			Generate();
		}

		#region IGenerator Methods

		/// <summary>
		/// Generates the NHibernateCollection
		/// </summary>
		public void Generate()
		{
			if ( _tpl.Options.CollectionIsSerializable )
			{
				_classBuilder.Attributes.Add( new ClassAttribute( "Serializable" ) );
				_classBuilder.NameSpaces.Add( new NameSpace( "System", "System" ) );
			}

			_classBuilder.NameSpaces.Add( new NameSpace( "System", "System" ) );
			_classBuilder.NameSpaces.Add( new NameSpace( "System.Collections", "System" ) );
			_classBuilder.NameSpaces.Add( new NameSpace( "System.ComponentModel", "System" ) );

			// Members reach the builder in this call order.
			GenFields();
			GenConstructors();
			GenAddRange();
			GenIBinding();
			GenRemoveItem();
			GenInsertItem();

			_classBuilder.Generate();
		}


		/// <summary>
		/// Generates the Fields of the collection
		/// </summary>
		public void GenFields()
		{
			// The generated factory field is built with the collection itself passed as its
			// argument.
			ClassObject _factory = new ClassObject( "factory", _tpl.FactoryClassName);
            _factory.Parameters.Add("this");
			if ( _tpl.Options.CollectionIsSerializable )
			{
				// Keeps the factory out of the serialized data when the collection is marked
				// Serializable.
				_factory.Attributes.Add( new ClassAttribute( "NonSerialized" ) );
			}

			_classBuilder.Objects.Add( _factory );
		}

		/// <summary>
		/// Generates the constructors
		/// </summary>
		public void GenConstructors()
		{
			_classBuilder.Methods.Add( new Constructor());

			Constructor _methodWithFactory = new Constructor();
			_methodWithFactory.MethodKey = "ConstructorWithFactory";
			Parameter _parameter = new Parameter( "factory", _tpl.FactoryClassName);
			_parameter.RelatedEntity = _tpl;
			_methodWithFactory.Parameters.Add( _parameter );
			// The generated body stores the factory argument in the factory field.
			_methodWithFactory.MethodSource.Add("{0} = {1};", FieldFactory, _parameter.Name );
			
			_classBuilder.Methods.Add( _methodWithFactory );
		}

		/// <summary>
		/// Generates the IBindingList sorting code
		/// </summary>
		public void GenIBinding()
		{
			_classBuilder.NameSpaces.Add( new NameSpace("System.Collections.Generic", "System"));
			// The resource text is a template: "<%ClassType%>" becomes the entity name, and
			// "<%Attributes%>" becomes either "[NonSerialized]" or nothing, matching the
			// collection's serializability.
			string comparerCode = Properties.Resources.IBindingList_Sorting.Replace( "<%ClassType%>", this.EntityName );
			if ( this._tpl.Options.CollectionIsSerializable )
			{
				comparerCode = comparerCode.Replace( "<%Attributes%>", "[NonSerialized]" );
			}
			else
			{
				comparerCode = comparerCode.Replace( "<%Attributes%>", "" );
			}

			// Appended verbatim after the generated members.
			_classBuilder.AtEnd.Add( comparerCode );
		}

		/// <summary>
		/// Adds a Range of the objects.
		/// </summary>
		public void GenAddRange()
		{
			Method _method = new Method( Accessibility.Public, "AddRange", "void" );
			_method.Help.Summary = "Adds a List of " + this.EntityName + " objects.";
			Parameter _parameter = new Parameter( "List", "IList" );
			_method.Parameters.Add( _parameter );
			_classBuilder.Methods.Add( _method );
			// The foreach over the non-generic IList casts each element to the entity type, so an
			// element of another type throws InvalidCastException at run time.
			_method.MethodSource.Add( "foreach( {0} _item in {1} ) ", EntityName, _parameter.Name );
			_method.MethodSource.OpenBracket();
			_method.MethodSource.Add( "   Add(_item);" );
			_method.MethodSource.CloseBracket();
			
		}

		/// <summary>
		/// Generates the code to remove the object corresponding
		/// to the index given, deleting it through the factory
		/// before calling the base class' RemoveItem
		/// </summary>
		public void GenRemoveItem()
		{
			// No override is generated unless the template's Table is a Table instance.
			if (!(_tpl.Table is Table)) return;

			Method _method = new Method( Accessibility.Protected, "RemoveItem", "void" );
			_method.Help.Summary = "Removes an item of type " + this.EntityName + " from the Collection.";
			_method.IsOverride = true;

			Parameter _parameter = new Parameter( "index", "int" );
			_method.Parameters.Add( _parameter );

			_classBuilder.Methods.Add( _method );

			string _varName = EldaLio.Framework.Utils.GetFieldName( EntityName );

			// The item is read before base.RemoveItem takes it out of the list, so it can still be
			// passed to the factory.
			_method.MethodSource.Add( "{0} {2} = Items[{1}];", EntityName, _parameter.Name , _varName);
			// Without a primary key the item is only removed from the list and no Delete call is
			// generated.
			if (_tpl.Table.PrimaryKey != null)
			{
                _method.MethodSource.Add(" {0}.Delete( {1} );", FieldFactory, _varName);
			}
			_method.MethodSource.Add( " base.RemoveItem({0});", _parameter.Name );
		}

		/// <summary>
		/// Generates the code to insert an item into the collection.
		/// </summary>
		public void GenInsertItem()
		{
            if (!(_tpl.Table is Table)) return;

			Method _method = new Method( Accessibility.Protected , "InsertItem", "void" );
			_method.Help.Summary =  "Adds an item of type " + this.EntityName + " to the Collection.";
			_method.IsOverride = true;

			Parameter _parameter = new Parameter( "index", "int" );
			_method.Parameters.Add( _parameter );

			Parameter _newItem = new Parameter( this._tpl );
			_method.Parameters.Add( _newItem );

			_classBuilder.Methods.Add( _method );

			// Puts a user code region labelled "InsertItem" ahead of the base call.
			_method.MethodSource.AddUser( "InsertItem", "Before calling BaseInsert" );
			// Index comes first and then the item, as the base InsertItem(int, T) signature
			// requires.
			_method.MethodSource.Add( " base.InsertItem({1},{0});", _newItem.Name, _parameter.Name );
		}

		#endregion

	}
}
