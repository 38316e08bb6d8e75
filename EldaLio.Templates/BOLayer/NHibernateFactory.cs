using System;
using System.Collections.Generic;
using EldaLio.Framework;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Templates;
using FrameworkUtils = EldaLio.Framework.Utils;

namespace EldaLio.Templates.BOLayer
{
	/// <summary>
	/// Generates the factory of a table's class: Fetch by the primary key, FetchBy&lt;Key&gt; by each other unique key,
	/// GetAll (with criterion, order, paging, and the Filters of the factory), Save and Delete, each an NHibernate action (the writes in a transaction);
	/// and what the generated web pages' object data sources call: GetAll and Count with a criteria, a sort expression
	/// and paging, Insert, Dummy (the object being inserted as the form's data), the basic criteria and the current
	/// transaction. A factory made with SessionScope.FactoryScope leaves the transaction of its writes to the page,
	/// which commits it (SessionFactory.CommitTransaction).
	/// </summary>
	public class NHibernateFactory
	{
		private readonly TableTemplateTpl _tpl;
		private ClassBuilder _classBuilder;

		public NHibernateFactory(TableTemplateTpl pTemplate)
		{
			if (pTemplate == null)
			{
				throw new ArgumentNullException("pTemplate");
			}
			_tpl = pTemplate;
		}

		private string ClassName { get { return _tpl.ClassName; } }

		public void Generate()
		{
			File file = _tpl.AddFile("Factory", _tpl.FactoryClassName, "NHibernate Factory for Table:" + _tpl.Table.Name, "cs", true);
			file.FileDir += _tpl.BoLayerTpl.Options.FactorySubDir;
			_classBuilder = new ClassBuilder(_tpl.CodeBlock.AddFile(file));
			_classBuilder.Name = _tpl.FactoryClassName;
			_classBuilder.NameSpace = _tpl.NameSpace;
			_classBuilder.Help.Summary = "Reads and writes " + ClassName + " objects through NHibernate.";
			_classBuilder.NameSpaces.Add(new NameSpace("System", "System"));
			_classBuilder.NameSpaces.Add(new NameSpace("System.Collections.Generic", "System"));
			_classBuilder.NameSpaces.Add(new NameSpace("System.ComponentModel", "System"));
			_classBuilder.NameSpaces.Add(new NameSpace("NHibernate", "NHibernate", EldaLio.Templates.Utils.NHibernateUtils.DefaultBinPath()));
			_classBuilder.NameSpaces.Add(new NameSpace("NHibernate.Expression"));
			_classBuilder.Attributes.Add(new ClassAttribute("DataObject"));

			GenConstructors();
			GenSessionHelpers();
			if (_tpl.Table.PrimaryKey != null)
			{
				GenFetch();
				foreach (Key key in _tpl.Table.Keys)
				{
					if (key.IsUnique && !key.IsPrimary && key.Columns.Count > 0)
					{
						GenFetchBy(key);
					}
				}
			}
			GenGetAll();
			GenDataSourceMembers();
			if (_tpl.IsMutable)
			{
				GenWrite("Save", "SaveOrUpdate", "Inserts or updates the object.");
				GenWrite("Insert", "SaveOrUpdate", "Inserts the object.");
				GenWrite("Delete", "Delete", "Deletes the object.");
			}
			_classBuilder.Generate();
		}

		private void GenConstructors()
		{
			ClassObject collection = new ClassObject("collection", _tpl.CollectionClassName);
			_classBuilder.Objects.Add(collection);
			ClassObject scope = new ClassObject("sessionScope", "SessionScope");
			scope.DefaultValue = "SessionScope.PerOperation";
			_classBuilder.Objects.Add(scope);
			_classBuilder.Methods.Add(new Constructor());
			Constructor withScope = new Constructor();
			withScope.MethodKey = "ConstructorWithScope";
			withScope.Parameters.Add(new Parameter("SessionScope", "SessionScope"));
			withScope.MethodSource.Add("{0} = pSessionScope;", scope.Name);
			_classBuilder.Methods.Add(withScope);
			Constructor withCollection = new Constructor();
			withCollection.MethodKey = "ConstructorWithCollection";
			Parameter parameter = new Parameter("Collection", _tpl.CollectionClassName);
			withCollection.Parameters.Add(parameter);
			withCollection.MethodSource.Add("{0} = {1};", collection.Name, parameter.Name);
			_classBuilder.Methods.Add(withCollection);
		}

		/// <summary>
		/// The session and transaction helpers the actions call (through the generated SessionFactory).
		/// </summary>
		private void GenSessionHelpers()
		{
			ClassProperty session = new ClassProperty("Session", "Session", "ISession", true, false);
			session.Accessibility = Accessibility.Protected;
			session.HasPrivateField = false;
			session.GetterCode = "return SessionFactory.GetSession();";
			_classBuilder.Properties.Add(session);
			AddHelper("BeginTransaction", "NewSession", "if (pNewSession) SessionFactory.OpenSession();", "SessionFactory.BeginTransaction();");
			AddHelper("Commit", "KeepSession", "if (_sessionScope != SessionScope.FactoryScope) SessionFactory.CommitTransaction();");
			AddHelper("RollBack", null, "SessionFactory.RollBackTransaction();");
			AddHelper("CloseSession", "Force", "if (pForce) SessionFactory.CloseSession();");
		}

		private void AddHelper(string pName, string pBoolParameter, params string[] pLines)
		{
			Method method = new Method(Accessibility.Protected, pName, "void");
			if (pBoolParameter != null)
			{
				method.Parameters.Add(new Parameter(pBoolParameter, "bool"));
			}
			foreach (string line in pLines)
			{
				method.MethodSource.Add(line);
			}
			_classBuilder.Methods.Add(method);
		}

		/// <summary>
		/// An action; a read runs without a transaction of its own (the objects it reads stay in the session, whose
		/// lazy references a page reads while it renders).
		/// </summary>
		private NHibernateAction NewAction(string pActionName, bool pReturnsObject)
		{
			NHibernateAction action = new NHibernateAction(ClassName, pActionName);
			action.UseTransaction = !pActionName.StartsWith("Fetch") && pActionName != "GetAll";
			if (pReturnsObject)
			{
				action.BOReturn = true;
			}
			return action;
		}

		private void GenFetch()
		{
			Method method = new Method(Accessibility.Public, "Fetch", ClassName);
			method.IsVirtual = true;
			method.Help.Summary = "Reads the " + ClassName + " of the primary key (null when there is none).";
			method.Parameters.AddRange(NHibernate.GetKeyAsParameter(_tpl.Table.PrimaryKey));
			NHibernateAction action = NewAction("Fetch", true);
			if (_tpl.Table.PrimaryKey.IsComposite)
			{
				action.AtAction.Add("{0} _key = new {0}();", ClassName);
				foreach (KeyColumn keyColumn in _tpl.Table.PrimaryKey.Columns.GetSorted())
				{
					action.AtAction.Add("_key.{0} = {1};", FrameworkUtils.GetPropertyName(keyColumn.Column.Name), NHibernate.GetParameterName(keyColumn.Column));
				}
				action.AtAction.Add("_bo = ({0})Session.Get(typeof({0}), _key);", ClassName);
			}
			else
			{
				action.AtAction.Add("_bo = ({0})Session.Get(typeof({0}), {1});", ClassName, NHibernate.GetParameterName(_tpl.Table.PrimaryKey.GetColumns()[0]));
			}
			method.MethodSource.Add(action.CodeBlock);
			_classBuilder.Methods.Add(method);
		}

		private void GenFetchBy(Key pKey)
		{
			Method method = new Method(Accessibility.Public, "FetchBy" + pKey.Name, ClassName);
			method.IsVirtual = true;
			method.Help.Summary = "Reads the " + ClassName + " of the unique key " + pKey.Name + " (null when there is none).";
			method.Parameters.AddRange(NHibernate.GetKeyAsParameter(pKey));
			NHibernateAction action = NewAction("FetchBy" + pKey.Name, true);
			action.AtAction.Add("ICriteria _criteria = Session.CreateCriteria(typeof({0}));", ClassName);
			foreach (Column column in pKey.GetColumns())
			{
				action.AtAction.Add("_criteria.Add(Expression.Eq({0}, {1}));", FrameworkUtils.Quote(_tpl.GetPropertyName(column)), NHibernate.GetParameterName(column));
			}
			action.AtAction.Add("_bo = ({0})_criteria.UniqueResult();", ClassName);
			method.MethodSource.Add(action.CodeBlock);
			_classBuilder.Methods.Add(method);
		}

		private void GenGetAll()
		{
			Method all = new Method(Accessibility.Public, "GetAll", _tpl.CollectionClassName);
			all.IsVirtual = true;
			all.Help.Summary = "Reads all " + ClassName + " objects.";
			all.MethodSource.Add("return GetAll(null, null, null, 0, 0);");
			_classBuilder.Methods.Add(all);

			ClassProperty filters = new ClassProperty("Filters", "Filters", "List<ICriterion>", true, false);
			filters.InitialValue = "new List<ICriterion>()";
			filters.Help.Summary = "The criteria every GetAll adds (the BO-layer security providers filter the users by name).";
			_classBuilder.Properties.Add(filters);

			Method method = new Method(Accessibility.Public, "GetAll", _tpl.CollectionClassName);
			method.MethodKey = "GetAllPaged";
			method.IsVirtual = true;
			method.Help.Summary = "Reads the " + ClassName + " objects that meet the criterion, in the order given, from pFirstResult on (at most pMaxResults when above 0).";
			method.Parameters.Add(new Parameter("Criterion", "ICriterion"));
			method.Parameters.Add(new Parameter("Order", "Order"));
			method.Parameters.Add(new Parameter("FetchMode", "FetchMode?"));
			method.Parameters.Add(new Parameter("FirstResult", "int"));
			method.Parameters.Add(new Parameter("MaxResults", "int"));
			method.MethodSource.Add("{0} _list = new {0}(this);", _tpl.CollectionClassName);
			NHibernateAction action = NewAction("GetAll", false);
			action.AtAction.Add("ICriteria _criteria = Session.CreateCriteria(typeof({0}));", ClassName);
			action.AtAction.Add("if (pCriterion != null) _criteria.Add(pCriterion);");
			action.AtAction.Add("foreach (ICriterion _filter in Filters) _criteria.Add(_filter);");
			action.AtAction.Add("if (pOrder != null) _criteria.AddOrder(pOrder);");
			action.AtAction.Add("if (pFirstResult > 0) _criteria.SetFirstResult(pFirstResult);");
			action.AtAction.Add("if (pMaxResults > 0) _criteria.SetMaxResults(pMaxResults);");
			action.AtAction.Add("foreach ({0} _item in _criteria.List()) _list.Add(_item);", ClassName);
			method.MethodSource.Add(action.CodeBlock);
			method.MethodSource.Add("return _list;");
			_classBuilder.Methods.Add(method);
		}

		/// <summary>
		/// The members the object data sources of the web pages call.
		/// </summary>
		private void GenDataSourceMembers()
		{
			Method criteria = new Method(Accessibility.Public, "GetBasicCriteria", "ICriteria");
			criteria.Help.Summary = "A criteria on all " + ClassName + " objects, for the filters of a page.";
			criteria.MethodSource.Add("return Session.CreateCriteria(typeof({0}));", ClassName);
			_classBuilder.Methods.Add(criteria);

			Method transaction = new Method(Accessibility.Public, "GetCurrentTransaction", "ITransaction");
			transaction.Help.Summary = "The transaction the writes of this factory run in (begun when there is none).";
			transaction.MethodSource.Add("return SessionFactory.BeginTransaction();");
			_classBuilder.Methods.Add(transaction);

			Method all = new Method(Accessibility.Public, "GetAll", _tpl.CollectionClassName);
			all.MethodKey = "GetAllSorted";
			all.Help.Summary = "The " + ClassName + " objects of the criteria in the order of the sort expression (a property, then DESC for a descending order).";
			all.Parameters.Add(new Parameter("SortExpression", "string"));
			all.Parameters.Add(new Parameter("Criteria", "ICriteria"));
			all.MethodSource.Add("return GetAll(pSortExpression, pCriteria, 0, 0);");
			_classBuilder.Methods.Add(all);

			Method paged = new Method(Accessibility.Public, "GetAll", _tpl.CollectionClassName);
			paged.MethodKey = "GetAllSortedPaged";
			paged.Help.Summary = "A page of them: from pFirstResult on, at most pMaxResult when above 0.";
			paged.Parameters.Add(new Parameter("SortExpression", "string"));
			paged.Parameters.Add(new Parameter("Criteria", "ICriteria"));
			paged.Parameters.Add(new Parameter("FirstResult", "int"));
			paged.Parameters.Add(new Parameter("MaxResult", "int"));
			paged.MethodSource.Add("if (!string.IsNullOrEmpty(pSortExpression))");
			paged.MethodSource.OpenBracket();
			paged.MethodSource.Add("string[] _sort = pSortExpression.Trim().Split(' ');");
			paged.MethodSource.Add("pCriteria.AddOrder(_sort.Length > 1 && _sort[_sort.Length - 1].ToUpper() == \"DESC\" ? Order.Desc(_sort[0]) : Order.Asc(_sort[0]));");
			paged.MethodSource.CloseBracket();
			paged.MethodSource.Add("if (pFirstResult > 0) pCriteria.SetFirstResult(pFirstResult);");
			paged.MethodSource.Add("if (pMaxResult > 0) pCriteria.SetMaxResults(pMaxResult);");
			paged.MethodSource.Add("{0} _list = new {0}(this);", _tpl.CollectionClassName);
			paged.MethodSource.Add("foreach ({0} _item in pCriteria.List()) _list.Add(_item);", ClassName);
			paged.MethodSource.Add("return _list;");
			_classBuilder.Methods.Add(paged);

			Method count = new Method(Accessibility.Public, "Count", "int");
			count.Help.Summary = "How many " + ClassName + " objects the criteria has (for the pager).";
			count.Parameters.Add(new Parameter("Criteria", "ICriteria"));
			count.MethodSource.Add("return System.Convert.ToInt32(pCriteria.SetProjection(Projections.RowCount()).UniqueResult());");
			_classBuilder.Methods.Add(count);

			Method dummy = new Method(Accessibility.Public, "Dummy", _tpl.CollectionClassName);
			dummy.Help.Summary = "The object alone (the new object a form inserts, as its data).";
			Parameter parameter = new Parameter(_tpl);
			dummy.Parameters.Add(parameter);
			dummy.MethodSource.Add("{0} _list = new {0}(this);", _tpl.CollectionClassName);
			dummy.MethodSource.Add("_list.Add({0});", parameter.Name);
			dummy.MethodSource.Add("return _list;");
			_classBuilder.Methods.Add(dummy);
		}

		private void GenWrite(string pName, string pSessionMethod, string pSummary)
		{
			Method method = new Method(Accessibility.Public, pName, "void");
			method.IsVirtual = true;
			method.Help.Summary = pSummary;
			Parameter parameter = new Parameter(_tpl);
			parameter.IsRequired = true;
			method.Parameters.Add(parameter);
			NHibernateAction action = NewAction(pName, false);
			action.AtAction.Add("Session.{0}({1});", pSessionMethod, parameter.Name);
			method.MethodSource.Add(action.CodeBlock);
			_classBuilder.Methods.Add(method);
		}
	}

	/// <summary>
	/// Makes a generated class raise PropertyChanged: the event and OnPropertyChanged.
	/// </summary>
	public class IPropertyChanged
	{
		public IPropertyChanged(ClassBuilder pClassBuilder)
		{
			if (pClassBuilder == null)
			{
				throw new ArgumentNullException("pClassBuilder");
			}
			pClassBuilder.NameSpaces.Add(new NameSpace("System.ComponentModel", "System"));
			pClassBuilder.AtEnd.Add("public event PropertyChangedEventHandler PropertyChanged;");
			Method raise = new Method(Accessibility.Protected, "OnPropertyChanged", "void");
			raise.IsVirtual = true;
			raise.Parameters.Add(new Parameter("PropertyName", "string"));
			raise.MethodSource.Add("if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(pPropertyName));");
			pClassBuilder.Methods.Add(raise);
		}
	}
}
