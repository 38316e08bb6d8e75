/*
 * Emits C# source statements as CodeBlock objects for generated pages that work with one data
 * object. Every identifier is derived from the DataObject's Name, so a name like Customer yields
 * the types CustomerFactory and CustomerCollection, with instance names produced by GetFieldName
 * on each. The emitted statements refer to each other's variables: the fetch, GetAll and filter
 * blocks use the factory variable, so the block from GenFactoryInstance has to appear earlier in
 * the generated code, and GenFetch assigns to the variable declared by GenBOInstance.
 */
using System;

using EldaLio.Framework;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
    // Helper Class to Gen BO Related Code
    public class BOHelper
    {
        /// <summary>
        /// Source of every generated name; it is set once in the constructor and is never null
        /// afterwards.
        /// </summary>
        private DataObject _do;
        public string BOClassName { get { return _do.Name; } }
        public string BOInstance { get { return _do.Name.GetFieldName(); } }
        public string FactoryClassName { get { return _do.Name + "Factory"; } }
        public string FactoryInstance { get { return (_do.Name + "Factory").GetFieldName(); ; } }
        public string CollectionClass { get { return _do.Name + "Collection"; } }
        public string CollectionInstance { get { return (_do.Name + "Collection").GetFieldName(); ; } }

        #region Constructor
        public BOHelper(DataObject pDataObject)
        {
            //Check parameters
            if (pDataObject == null) throw new ArgumentNullException("pDataObject");
            _do = pDataObject;
        }
        #endregion


        public CodeBlock GenFactoryInstance()
        {
            CodeBlock cb = new CodeBlock("FactoryInstance", "Create a new Factory for Class " + BOClassName);
            // With a BO named Customer this emits "CustomerFactory x = new CustomerFactory();",
            // where x is FactoryInstance; placeholder {0} is reused for both the type and the
            // constructor.
            cb.Add("{0} {1} = new {0}();", FactoryClassName, FactoryInstance);
            return cb;
        }


        public CodeBlock GenFetch(string pFetchParameters)
        {
            CodeBlock cb = new CodeBlock("FactoryInstance", "Generates Fetch on Current BO");
            // pFetchParameters is pasted verbatim into the argument list, so it must already be
            // valid C# source text.
            cb.Add("{0} = {1}.Fetch({2});", BOInstance, FactoryInstance, pFetchParameters);
            return cb;
        }

        public CodeBlock GenGetAll()
        {
            CodeBlock cb = new CodeBlock("GetAll", "Generates GetAll on Current BO");
            cb.AddUser("BeforeGetAll", "Before the GetAll");
            cb.Add("{0} {1} = {2}.GetAll();", CollectionClass, CollectionInstance, FactoryInstance);
            return cb;
        }
        public CodeBlock GenGetAllForEach()
        {
            CodeBlock cb = new CodeBlock("GetAll", "Generates GetAll on Current BO");
            cb.AddUser("BeforeGetAll", "Before the GetAll");
            cb.Add(CodeBlockHelper.ForEach(FactoryInstance + ".GetAll()", BOClassName ));
            return cb;
        }
        public CodeBlock GenBOInstance()
        {
            CodeBlock cb = new CodeBlock("NewBO", "Generates a new BO object");
            cb.Add("{0} {1} = new {0}();", BOClassName, BOInstance);
            return cb;
        }

        public CodeBlock GenAddFilter(IDataProperty pDataProperty, string pValue)
        {
            if (pDataProperty == null) throw new ArgumentNullException("pDataProperty");
            // An empty string is rejected like null, because pValue becomes the second constructor
            // argument in the emitted expression and must be source text, such as an already
            // quoted literal or a variable name.
            if (string.IsNullOrEmpty(pValue)) throw new ArgumentNullException("pValue");
            string s = string.Format("new NHibernate.Expression.EqExpression({0},{1})", pDataProperty.Name.Quote(), pValue);
            CodeBlock cb = new CodeBlock(pDataProperty, "Filter " + pDataProperty.Name, "Generates a new Fitter for Property " + pDataProperty.Name); ;
            cb.Add("{0}.Filters.Add( {1} );", FactoryInstance, s);
            return cb;
        }
        public CodeBlock GenAddNullFilter(IDataProperty pDataProperty)
        {
            if (pDataProperty == null) throw new ArgumentNullException("pDataProperty");
            string s = string.Format("new NHibernate.Expression.NullExpression({0})", pDataProperty.Name.Quote());
            CodeBlock cb = new CodeBlock(pDataProperty, "Filter " + pDataProperty.Name, "Generates a new Fitter Null for Property " + pDataProperty.Name); ;
            cb.Add("{0}.Filters.Add( {1} );", FactoryInstance, s);
            return cb;
        }
    }
    }
