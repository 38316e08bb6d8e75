// Stand-in for NHibernate 1.2: the members the generated BO layer and web pages call (configuration, session
// factory, session, transaction, criteria with their expressions and orders, the classic lifecycle), each handed on
// to NHibernate 5.2.5, which this assembly carries as resources and loads (with its dependencies) when the first
// Configuration is made. Only objects made after that point hold NHibernate 5 objects: Mono would look for their
// types in this assembly, which has the same name, if they were loaded earlier. Written from the callers; not
// NHibernate's code.
extern alias NH5;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;
using System.Reflection;
using System.Xml;
using NHibernate.Expression;
using Real = NH5::NHibernate;

[assembly: AssemblyVersion("1.2.1.4000")]

namespace NHibernate
{
	public enum FlushMode
	{
		Never = 0,
		Commit = 5,
		Auto = 10,
		Always = 20
	}

	public enum FetchMode
	{
		Default = 0,
		Select = 1,
		Join = 2,
		Lazy = Select,
		Eager = Join
	}

	public interface ISessionFactory
	{
		ISession OpenSession();
		void Close();
	}

	public interface ISession
	{
		FlushMode FlushMode { get; set; }
		IDbConnection Connection { get; }
		bool IsOpen { get; }
		ITransaction Transaction { get; }
		ITransaction BeginTransaction();
		object Get(Type pClass, object pId);
		ICriteria CreateCriteria(Type pPersistentClass);
		void SaveOrUpdate(object pObject);
		void Delete(object pObject);
		void Flush();
		IDbConnection Close();
	}

	public interface ITransaction
	{
		bool IsActive { get; }
		bool WasCommitted { get; }
		bool WasRolledBack { get; }
		void Commit();
		void Rollback();
	}

	public interface ICriteria
	{
		ICriteria Add(ICriterion pExpression);
		ICriteria AddOrder(Order pOrder);
		ICriteria SetFirstResult(int pFirstResult);
		ICriteria SetMaxResults(int pMaxResults);
		ICriteria SetFetchMode(string pAssociationPath, FetchMode pMode);
		ICriteria CreateCriteria(string pAssociationPath, string pAlias, SqlCommand.JoinType pJoinType);
		ICriteria SetProjection(IProjection pProjection);
		IList List();
		object UniqueResult();
	}

	/// <summary>
	/// Loads NHibernate 5 and its dependencies from the resources of this assembly, once.
	/// </summary>
	internal static class Engine
	{
		private static bool _loaded;

		internal static void Load()
		{
			lock (typeof(Engine))
			{
				if (_loaded)
				{
					return;
				}
				// the dependencies first: NHibernate 5 finds them among the loaded assemblies
				foreach (string name in new string[] { "Iesi.Collections", "Antlr3.Runtime", "Remotion.Linq", "Remotion.Linq.EagerFetching", "NHibernate" })
				{
					using (Stream stream = typeof(Engine).Assembly.GetManifestResourceStream(name + ".dll"))
					using (MemoryStream bytes = new MemoryStream())
					{
						stream.CopyTo(bytes);
						Assembly.Load(bytes.ToArray());
					}
				}
				_loaded = true;
			}
		}
	}

	internal class SessionFactoryImpl : ISessionFactory
	{
		private readonly Real.ISessionFactory _real;

		internal SessionFactoryImpl(Real.ISessionFactory pReal)
		{
			_real = pReal;
		}

		public ISession OpenSession()
		{
			return new SessionImpl(_real.OpenSession());
		}

		public void Close()
		{
			_real.Close();
		}
	}

	internal class SessionImpl : ISession
	{
		private readonly Real.ISession _real;

		internal SessionImpl(Real.ISession pReal)
		{
			_real = pReal;
		}

		public FlushMode FlushMode
		{
			get { return (FlushMode)(int)_real.FlushMode; }
			set { _real.FlushMode = (Real.FlushMode)(int)value; }
		}

		public IDbConnection Connection { get { return _real.Connection; } }
		public bool IsOpen { get { return _real.IsOpen; } }
		public ITransaction Transaction { get { return new TransactionImpl(_real.Transaction); } }

		public ITransaction BeginTransaction()
		{
			return new TransactionImpl(_real.BeginTransaction());
		}

		public object Get(Type pClass, object pId)
		{
			object result = _real.Get(pClass, pId);
			OnLoad(result, pId);
			return result;
		}

		public ICriteria CreateCriteria(Type pPersistentClass)
		{
			return new CriteriaImpl(this, _real.CreateCriteria(pPersistentClass));
		}

		/// <summary>
		/// Saves a new object and updates a known one, unless its lifecycle vetoes it.
		/// </summary>
		public void SaveOrUpdate(object pObject)
		{
			Classic.ILifecycle lifecycle = pObject as Classic.ILifecycle;
			if (lifecycle != null)
			{
				Real.Engine.ISessionImplementor session = _real.GetSessionImplementation();
				bool isNew = session.GetEntityPersister(null, pObject).IsTransient(pObject, session) ?? !_real.Contains(pObject);
				if ((isNew ? lifecycle.OnSave(this) : lifecycle.OnUpdate(this)) == Classic.LifecycleVeto.Veto)
				{
					return;
				}
			}
			_real.SaveOrUpdate(pObject);
		}

		public void Delete(object pObject)
		{
			Classic.ILifecycle lifecycle = pObject as Classic.ILifecycle;
			if (lifecycle == null || lifecycle.OnDelete(this) == Classic.LifecycleVeto.NoVeto)
			{
				_real.Delete(pObject);
			}
		}

		public void Flush()
		{
			_real.Flush();
		}

		public IDbConnection Close()
		{
			return _real.Close();
		}

		internal void OnLoad(object pObject, object pId)
		{
			Classic.ILifecycle lifecycle = pObject as Classic.ILifecycle;
			if (lifecycle != null)
			{
				lifecycle.OnLoad(this, pId ?? _real.GetIdentifier(pObject));
			}
		}
	}

	internal class TransactionImpl : ITransaction
	{
		private readonly Real.ITransaction _real;

		internal TransactionImpl(Real.ITransaction pReal)
		{
			_real = pReal;
		}

		public bool IsActive { get { return _real.IsActive; } }
		public bool WasCommitted { get { return _real.WasCommitted; } }
		public bool WasRolledBack { get { return _real.WasRolledBack; } }

		public void Commit()
		{
			_real.Commit();
		}

		public void Rollback()
		{
			_real.Rollback();
		}
	}

	internal class CriteriaImpl : ICriteria
	{
		private readonly SessionImpl _session;
		private readonly Real.ICriteria _real;

		internal CriteriaImpl(SessionImpl pSession, Real.ICriteria pReal)
		{
			_session = pSession;
			_real = pReal;
		}

		public ICriteria Add(ICriterion pExpression)
		{
			_real.Add((Real.Criterion.ICriterion)((AbstractCriterion)pExpression).ToReal());
			return this;
		}

		public ICriteria AddOrder(Order pOrder)
		{
			_real.AddOrder(new Real.Criterion.Order(pOrder.PropertyName, pOrder.Ascending));
			return this;
		}

		public ICriteria SetFirstResult(int pFirstResult)
		{
			_real.SetFirstResult(pFirstResult);
			return this;
		}

		public ICriteria SetMaxResults(int pMaxResults)
		{
			_real.SetMaxResults(pMaxResults);
			return this;
		}

		public ICriteria SetFetchMode(string pAssociationPath, FetchMode pMode)
		{
			_real.SetFetchMode(pAssociationPath, (Real.FetchMode)(int)pMode);
			return this;
		}

		/// <summary>
		/// The criteria of the association, joined under the alias (the root's restrictions and orders can name its
		/// properties through the alias).
		/// </summary>
		public ICriteria CreateCriteria(string pAssociationPath, string pAlias, SqlCommand.JoinType pJoinType)
		{
			return new CriteriaImpl(_session, _real.CreateCriteria(pAssociationPath, pAlias, (Real.SqlCommand.JoinType)(int)pJoinType));
		}

		public ICriteria SetProjection(IProjection pProjection)
		{
			_real.SetProjection((Real.Criterion.IProjection)((Projection)pProjection).ToReal());
			return this;
		}

		public IList List()
		{
			IList result = _real.List();
			foreach (object item in result)
			{
				_session.OnLoad(item, null);
			}
			return result;
		}

		public object UniqueResult()
		{
			object result = _real.UniqueResult();
			if (result != null && !(result is ValueType) && !(result is string))
			{
				_session.OnLoad(result, null);
			}
			return result;
		}
	}
}

namespace NHibernate.SqlCommand
{
	public enum JoinType
	{
		None = -666,
		InnerJoin = 0,
		LeftOuterJoin = 1,
		RightOuterJoin = 2,
		FullJoin = 4
	}
}

namespace NHibernate.Cfg
{
	public class Configuration
	{
		// an NHibernate 5 Configuration, typed object: this class is loaded before NHibernate 5 is
		private readonly object _real;

		public Configuration()
		{
			Engine.Load();
			_real = Create();
		}

		// not inlined into the constructor: the JIT would look for NHibernate 5 before it is loaded
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static object Create()
		{
			// the generated classes raise PropertyChanged through events that are not virtual, which NHibernate 5's
			// check of the lazy (proxied) classes refuses; NHibernate 1.2 read no reserved words from the database (MySql.Data's
			// list makes NHibernate 5 throw)
			return new Real.Cfg.Configuration().SetProperty(Real.Cfg.Environment.UseProxyValidator, "false").SetProperty(Real.Cfg.Environment.Hbm2ddlKeyWords, "none");
		}

		/// <summary>
		/// Reads the session factory's properties and mappings from the XML file (hibernate-configuration).
		/// </summary>
		public Configuration Configure(string pFileName)
		{
			XmlDocument document = new XmlDocument();
			document.Load(pFileName);
			foreach (XmlElement property in new List<XmlNode>(document.GetElementsByTagName("property").Cast<XmlNode>()))
			{
				string name;
				string value = Translate(property.GetAttribute("name"), property.InnerText, out name);
				if (name == null)
				{
					property.ParentNode.RemoveChild(property);
				}
				else
				{
					property.SetAttribute("name", name);
					property.InnerText = value;
				}
			}
			((Real.Cfg.Configuration)_real).Configure(XmlReader.Create(new StringReader(document.OuterXml)));
			return this;
		}

		public Configuration SetProperty(string pName, string pValue)
		{
			string name;
			string value = Translate(pName, pValue, out name);
			if (name != null)
			{
				((Real.Cfg.Configuration)_real).SetProperty(name, value);
			}
			return this;
		}

		public Configuration AddAssembly(string pAssemblyName)
		{
			((Real.Cfg.Configuration)_real).AddAssembly(pAssemblyName);
			return this;
		}

		/// <summary>
		/// The NHibernate 5 name (none where it has no such property) and value of an NHibernate 1.2 property.
		/// </summary>
		private static string Translate(string pName, string pValue, out string pNewName)
		{
			pNewName = pName.StartsWith("hibernate.") ? pName.Substring("hibernate.".Length) : pName;
			if (pNewName == "use_outer_join")
			{
				// no outer-join fetching is a fetch depth of 0
				pNewName = bool.Parse(pValue) ? null : "max_fetch_depth";
				return "0";
			}
			if (pNewName == "isolation")
			{
				pNewName = "connection.isolation";
			}
			if (pValue == "NHibernate.Driver.FirebirdDriver")
			{
				// NHibernate 1.2's driver of Firebird's old client; NHibernate 5's is for FirebirdClient
				return "NHibernate.Driver.FirebirdClientDriver";
			}
			return pValue;
		}

		public ISessionFactory BuildSessionFactory()
		{
			return new SessionFactoryImpl(((Real.Cfg.Configuration)_real).BuildSessionFactory());
		}
	}
}

namespace NHibernate.Classic
{
	public enum LifecycleVeto
	{
		Veto,
		NoVeto
	}

	/// <summary>
	/// Called by the session when an object is saved, updated, deleted or loaded; a veto skips the action.
	/// </summary>
	public interface ILifecycle
	{
		LifecycleVeto OnSave(ISession pSession);
		LifecycleVeto OnUpdate(ISession pSession);
		LifecycleVeto OnDelete(ISession pSession);
		void OnLoad(ISession pSession, object pId);
	}
}

namespace NHibernate.Expression
{
	public interface ICriterion
	{
	}

	public enum MatchMode
	{
		Exact,
		Start,
		End,
		Anywhere
	}

	/// <summary>
	/// A restriction of a criteria; it makes its NHibernate 5 criterion when the criteria is run.
	/// </summary>
	public abstract class AbstractCriterion : ICriterion
	{
		internal abstract object ToReal();
	}

	public abstract class SimpleExpression : AbstractCriterion
	{
		private readonly string _propertyName;
		private readonly object _value;
		private bool _ignoreCase;

		protected SimpleExpression(string pPropertyName, object pValue)
		{
			_propertyName = pPropertyName;
			_value = pValue;
		}

		public string PropertyName { get { return _propertyName; } }
		public object Value { get { return _value; } }

		public SimpleExpression IgnoreCase()
		{
			_ignoreCase = true;
			return this;
		}

		internal abstract string Operator { get; }

		internal override object ToReal()
		{
			Real.Criterion.SimpleExpression real = new Real.Criterion.SimpleExpression(_propertyName, _value, Operator);
			return _ignoreCase ? real.IgnoreCase() : real;
		}
	}

	public class EqExpression : SimpleExpression
	{
		public EqExpression(string pPropertyName, object pValue) : base(pPropertyName, pValue) { }
		internal override string Operator { get { return " = "; } }
	}

	public class GtExpression : SimpleExpression
	{
		public GtExpression(string pPropertyName, object pValue) : base(pPropertyName, pValue) { }
		internal override string Operator { get { return " > "; } }
	}

	public class LtExpression : SimpleExpression
	{
		public LtExpression(string pPropertyName, object pValue) : base(pPropertyName, pValue) { }
		internal override string Operator { get { return " < "; } }
	}

	public class GeExpression : SimpleExpression
	{
		public GeExpression(string pPropertyName, object pValue) : base(pPropertyName, pValue) { }
		internal override string Operator { get { return " >= "; } }
	}

	public class LeExpression : SimpleExpression
	{
		public LeExpression(string pPropertyName, object pValue) : base(pPropertyName, pValue) { }
		internal override string Operator { get { return " <= "; } }
	}

	public class LikeExpression : SimpleExpression
	{
		public LikeExpression(string pPropertyName, string pValue, MatchMode pMatchMode)
			: base(pPropertyName, ToPattern(pValue, pMatchMode))
		{
		}

		internal override string Operator { get { return " like "; } }

		private static string ToPattern(string pValue, MatchMode pMatchMode)
		{
			switch (pMatchMode)
			{
				case MatchMode.Start:
					return pValue + "%";
				case MatchMode.End:
					return "%" + pValue;
				case MatchMode.Anywhere:
					return "%" + pValue + "%";
				default:
					return pValue;
			}
		}
	}

	public class NullExpression : AbstractCriterion
	{
		private readonly string _propertyName;

		public NullExpression(string pPropertyName)
		{
			_propertyName = pPropertyName;
		}

		internal override object ToReal()
		{
			return new Real.Criterion.NullExpression(_propertyName);
		}
	}

	public class NotExpression : AbstractCriterion
	{
		private readonly AbstractCriterion _criterion;

		public NotExpression(ICriterion pCriterion)
		{
			_criterion = (AbstractCriterion)pCriterion;
		}

		internal override object ToReal()
		{
			return new Real.Criterion.NotExpression((Real.Criterion.ICriterion)_criterion.ToReal());
		}
	}

	/// <summary>
	/// Factory of the expressions.
	/// </summary>
	public sealed class Expression
	{
		private Expression()
		{
		}

		public static SimpleExpression Eq(string pPropertyName, object pValue)
		{
			return new EqExpression(pPropertyName, pValue);
		}
	}

	public interface IProjection
	{
	}

	/// <summary>
	/// What a criteria returns instead of the objects; it makes its NHibernate 5 projection when the criteria is run.
	/// </summary>
	internal class Projection : IProjection
	{
		private readonly Func<object> _toReal;

		internal Projection(Func<object> pToReal)
		{
			_toReal = pToReal;
		}

		internal object ToReal()
		{
			return _toReal();
		}
	}

	public sealed class Projections
	{
		private Projections()
		{
		}

		public static IProjection RowCount()
		{
			return new Projection(delegate { return Real.Criterion.Projections.RowCount(); });
		}
	}

	public class Order
	{
		private readonly string _propertyName;
		private readonly bool _ascending;

		public Order(string pPropertyName, bool pAscending)
		{
			_propertyName = pPropertyName;
			_ascending = pAscending;
		}

		public string PropertyName { get { return _propertyName; } }
		public bool Ascending { get { return _ascending; } }

		public static Order Asc(string pPropertyName)
		{
			return new Order(pPropertyName, true);
		}

		public static Order Desc(string pPropertyName)
		{
			return new Order(pPropertyName, false);
		}
	}
}
