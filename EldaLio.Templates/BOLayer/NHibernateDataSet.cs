/*
 * Generates the C# source of a DataSet wrapper class for one table's NHibernate entities, using
 * the table template and its matching collection template. The constructor registers the output
 * file, binds a ClassBuilder to that file's code block and runs Generate at once, so building an
 * instance produces the class. Generate adds namespaces, fields, a constructor and the
 * CreateDataSet, FillFrom, AddRow, ClearRows and optional GetSampleData methods, then renders. The
 * field, CreateDataSet and AddRow generators each filter columns with the same CheckColumn test,
 * so every generated DataColumn is declared, created and filled together.
 */
using System;

using System.Data;
using System.Data.OleDb;
using System.ComponentModel;

using EldaLio.Framework;
using EldaLio.Framework.Exceptions;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Framework.DBRepository;

namespace EldaLio.Templates.BOLayer
{
    using Utils = EldaLio.Framework.Utils;
    public class NHibernateDataSet
    {
        #region Members
        /// <summary>
        /// Source of the table name, class names, columns and options used by every generator.
        /// </summary>
        private TableTemplateTpl _tableTpl;
        /// <summary>
        /// Supplies the collection type name used as the FillFrom parameter type.
        /// </summary>
        private NHibernateCollection _collectionTpl;
        /// <summary>
        /// Accumulates the generated members; nothing is written until its Generate call at the end
        /// of Generate.
        /// </summary>
        private ClassBuilder _classBuilder;
        #endregion

        /// <summary>
        /// Constructor NHibernateDataSet 
        /// </summary>
        /// <param name="pTemplate"></param>
        /// <param name="pCollection"></param>
        public NHibernateDataSet(TableTemplateTpl pTemplate, NHibernateCollection pCollection)
        {
            // Both arguments are dereferenced below, so null is rejected up front rather than
            // failing partway through file registration.
            if (pTemplate == null) { 
                throw new ArgumentNullException("pTemplate"); 
            }
            if (pCollection == null)
            { 
                throw new ArgumentNullException("pCollection"); 
            }
            _tableTpl = pTemplate;
            _collectionTpl = pCollection;

            EldaLio.Framework.Templates.File _file;
            _file = pTemplate.AddFile("DataSet", _tableTpl.DataSetClassName, "NHibernate DataSet for Table:" + _tableTpl.DataSetClassName, "cs", true);
            // The output file goes under the factory subdirectory configured on the BO layer
            // options, appended to the directory AddFile assigned.
            _file.FileDir += pTemplate.BoLayerTpl.Options.FactorySubDir;
            CodeBlock _codeBlock;
            _codeBlock = _tableTpl.CodeBlock.AddFile(_file);
            _classBuilder = new ClassBuilder(_codeBlock);
            _classBuilder.Name = _tableTpl.DataSetClassName;
            _classBuilder.NameSpace = _tableTpl.NameSpace;

            // Generation runs inside the constructor, so the template is complete as soon as the
            // object exists.
            Generate();
        }

        /// <summary>
        /// Generate template
        /// </summary>
        public void Generate()
        {
            GenAddNameSpaces();
            // DataObject refers to System.ComponentModel's DataObjectAttribute, which marks the
            // generated class for data-source designers.
            _classBuilder.Attributes.Add(new ClassAttribute("DataObject"));
            GenFields();
            GenConstructors();
            GenCreateDataSet();
            GenFillFromMethod();
            GenAddRowMethod();
            GenClearRowsMethod();

            // Sample data is emitted only when the table's options request it.
            if (_tableTpl.Options.GenGetSampleData)
            {
                GenGetSampleData();
            }
            // Must run after every member is added, since it renders whatever the builder holds at
            // that moment.
            _classBuilder.Generate();
        }

        #region Methods Generators
        /// <summary>
        /// Emits a method that loads all entities through a new factory instance, fills a new
        /// instance of this DataSet class from them and returns its DataSet property. It returns
        /// the Method after adding it so overrides can reuse or adjust it.
        /// </summary>
        protected virtual Method GenGetSampleData()
        {
            Method _method = new Method(Accessibility.Public, "GetSampleData", "DataSet");
            _method.Help.Summary = "method that will return a DataSet with sample records.";

            _method.MethodSource.Add("{0} {1} = new {0}(); ", _tableTpl.FactoryClassName, _tableTpl.FactoryInstance );
            _method.MethodSource.Add("{0} {1}= {2}.GetAll();", _tableTpl.CollectionClassName, _tableTpl.CollectionInstance, _tableTpl.FactoryInstance);
            string _fieldName ;
            // The local variable name in the generated code is derived from the DataSet class
            // name.
            _fieldName = Utils.GetFieldName(_tableTpl.DataSetClassName);


            _method.MethodSource.Add("{0} {1} = new {0}();", _tableTpl.DataSetClassName, _fieldName);
            _method.MethodSource.Add("{0}.FillFrom({1});", _fieldName, _tableTpl.CollectionInstance);
            _method.MethodSource.Add("return {0}.DataSet;", _fieldName);
            _classBuilder.Methods.Add(_method);
            return _method;
        }

        private void GenConstructors()
        {
            GenConstructorBasic();            
        }

        private void GenCreateDataSet()
        {
            Method _method;
            // Protected, so only the generated constructor and subclasses build the structure.
            _method = new Method(Accessibility.Protected, "CreateDataSet", "void");
            _method.Help.Summary = "Creates the structure of the DataSet, DataTable and DataColumns";
            _classBuilder.Methods.Add(_method);
            

            string _name = Utils.GetFieldName(_collectionTpl.FileName);
            _method.MethodSource.Add("DataSet = new DataSet();");
            _method.MethodSource.Add("DataTable = new DataTable({0});", Utils.Quote(_tableTpl.Name));
            // Turning constraint checking off keeps row additions from being checked against
            // constraints while the table is filled.
            _method.MethodSource.Add("DataSet.EnforceConstraints = false;");
            _method.MethodSource.Add("DataSet.Tables.Add(DataTable);");
            // For each accepted column, assigns the DataColumn field declared in GenFields, typed
            // by the column's .NET type, and adds it to the table.
            foreach (Column _col in _tableTpl.Table.DbColumns)
            {
                if (_tableTpl.CheckColumn(_col))
                {
                    _method.MethodSource.LineBreak();
                    _method.MethodSource.Add("{0}= new DataColumn({1},typeof({2}));", Utils.GetFieldName(_col.Name), Utils.Quote(_col.Name), _col.DotNetType);
                    _method.MethodSource.Add("DataTable.Columns.Add({0});", Utils.GetFieldName(_col.Name));
                }
            }
        }

        private void GenConstructorBasic()
        {
            EldaLio.Framework.Templates.Constructor _constructor = new EldaLio.Framework.Templates.Constructor();

            // Generated instances build their DataSet and columns on construction, so AddRow and
            // FillFrom can use them immediately.
            _constructor.MethodSource.Add("CreateDataSet();");


            _classBuilder.Methods.Add(_constructor);
        }

        private void GenAddNameSpaces()
        {
            _classBuilder.NameSpaces.Add(new NameSpace("System", "System"));
            _classBuilder.NameSpaces.Add(new NameSpace("System.Data", "System.Data"));
            _classBuilder.NameSpaces.Add(new NameSpace("System.ComponentModel", "System.Data"));
            
            _classBuilder.NameSpaces.Add(new NameSpace("NHibernate.Expression"));

            
        }

        private void GenFields()
        { 
            // DataSet and DataTable are exposed as properties that CreateDataSet assigns and the
            // other generated methods use.
            _classBuilder.Properties.Add(new ClassProperty("DataSet", "DataSet", "DataSet"));
            _classBuilder.Properties.Add(new ClassProperty("DataTable", "DataTable", "DataTable"));
            ClassObject _obj;
            foreach (EldaLio.Framework.DBRepository.Column _col in _tableTpl.Table.DbColumns)
            {
                // Only columns passing CheckColumn get a DataColumn field, matching the columns
                // CreateDataSet creates and AddRow fills.
                if (_tableTpl.CheckColumn(_col))
                {
                    _obj = new ClassObject(_col.Name, "DataColumn");
                    _classBuilder.Objects.Add(_obj);
                }
            }
        }

        #endregion

        #region Methods Generators
        private void GenFillFromMethod()
        {
            Method _method = new Method(Accessibility.Public, "FillFrom", "void");
            // The parameter is typed by the collection template's file name, which is taken to be
            // its class name.
            _method.Help.Summary = string.Format("Given an object/instance of a {0} it fills the DataSet with it.", _collectionTpl.FileName);
            Parameter _param = new Parameter("Collection", _collectionTpl.FileName);
            _method.Parameters.Add(_param);

            _classBuilder.Methods.Add(_method);

            CodeBlock _block = new CodeBlock("FillFrom", "Fill the dataset from a " + _collectionTpl.EntityName + " collection");
            // The generated loop types each element by the table name, the same type AddRow
            // accepts.
            _block.Add("foreach ({0} _row in {1})", _tableTpl.Name, _param.Name);
            _block.Add("AddRow(_row);");
            _method.MethodSource.Add(_block);
        }

        private void GenAddRowMethod()
        {
            Method _method = new Method(Accessibility.Public, "AddRow", "void");
            _method.Help.Summary = string.Format("Given an object/instance of a {0} add it to the DataSet.", _tableTpl.Item.Name);
            Parameter _param = new Parameter("Row", _tableTpl.Name);
            _method.Parameters.Add(_param);

            _classBuilder.Methods.Add(_method);

            CodeBlock _block = new CodeBlock("AddRow", "Add a " + _tableTpl.Name + " row to the DataSet");
            // A new row is taken from DataTable so it carries the schema built by CreateDataSet.
            _block.Add("DataRow _dataRow = DataTable.NewRow();" );
            String _emptyValCheck;

            foreach (EldaLio.Framework.DBRepository.Column _col in _tableTpl.Table.DbColumns)
            {
                if (_tableTpl.CheckColumn(_col))
                {
                    
                    // For nullable columns a guard is emitted so the assignment on the next
                    // generated line runs only when the required-expression check is false.
                    if (_col.IsNullable.Value)
                    {
                        _emptyValCheck = _tableTpl.GetRequiredExpression(_col, TableTemplateTpl.ReplacementType.None);
                        // The required expression contains a {0} placeholder, replaced here with
                        // Row followed by a dot and the column's property name, so the check tests
                        // that entity property.
                        _emptyValCheck = string.Format(_emptyValCheck, _param.Name + "." + Utils.GetPropertyName(_col.Name));
                        _block.Add("if ( {0} == false) ", _emptyValCheck);
                    }
                    // Indexes the row by the DataColumn field whose name GetFieldName gives, the
                    // same name CreateDataSet assigns.
                    _block.Add("_dataRow[{0}] = {1}.{2};", Utils.GetFieldName(_col.Name), _param.Name, Utils.GetPropertyName(_col.Name));

                }
            }
            // The row joins the table only after all its column values are set.
            _block.Add("DataTable.Rows.Add(_dataRow);");
            _method.MethodSource.Add(_block);
        }

        private void GenClearRowsMethod()
        {
            Method _method = new Method(Accessibility.Public, "ClearRows", "void");
            _method.Help.Summary = "Clears all rows of the DataSet.";
            _classBuilder.Methods.Add(_method);

            CodeBlock _block = new CodeBlock("ClearRows", "Clears all rows of the DataSet");
            // Only rows are cleared; the DataSet, table and columns stay, so the instance can be
            // refilled with FillFrom.
            _block.Add("DataTable.Rows.Clear();");
            _method.MethodSource.Add(_block);
        }

        #endregion



    }
}
