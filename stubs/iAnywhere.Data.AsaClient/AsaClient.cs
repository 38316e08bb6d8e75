// Stand-in for iAnywhere.Data.AsaClient, the ADO.NET client of SQL Anywhere (ASA), which has neither a package nor a
// server here. It hands every call on to the local PostgreSQL through Npgsql (connection string: Host=host:port,
// DBN, UID, PWD). ASA's catalog tables that the ASA provider reads (systable, sysuserperm, sysusers, sysgroup,
// syscolumn, sysdomain, sysindex, sysixcol, sysforeignkey, sysfkcol, sysconstraint, systrigger) are computed from PostgreSQL's
// catalog, a schema standing for an ASA user (owner); queries are given ASA's "sys." prefix, quoted aliases, key join
// of systable and sysuserperm, and TOP n. Only the classes and members that the provider calls.
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using StandIns;

namespace iAnywhere.Data.AsaClient
{
	public class AsaConnection : IDbConnection
	{
		private const string TYPES = "int2=smallint,int4=integer,int8=bigint,float4=real,float8=double,bpchar=char,text=long varchar," +
			"bool=bit,timestamptz=timestamp,bytea=long binary,uuid=uniqueidentifier";

		// The catalog tables, by name, as queries of PostgreSQL's catalog.
		private static readonly string[,] _catalog =
		{
			{ "systable", "SELECT c.oid::int AS table_id, c.relname::text AS table_name, c.relnamespace::int AS creator, " +
				"CASE c.relkind WHEN 'v' THEN 'VIEW' ELSE 'BASE' END AS table_type FROM pg_class c WHERE c.relkind IN ('r', 'p', 'v')" },
			{ "sysuserperm", "SELECT n.oid::int AS user_id, n.nspname::text AS user_name FROM pg_namespace n" },
			{ "sysusers", "SELECT n.oid::int AS uid, n.nspname::text AS name FROM pg_namespace n" },
			{ "sysgroup", "SELECT 0 AS group_id, 0 AS group_member WHERE false" },
			{ "syscolumn", "SELECT a.attrelid::int AS table_id, a.attnum::int AS column_id, a.attname::text AS column_name, " +
				"a.atttypid::int AS domain_id, CASE WHEN a.attnotnull THEN 'N' ELSE 'Y' END AS nulls, " +
				"CASE WHEN t.typname = 'numeric' THEN information_schema._pg_numeric_precision(a.atttypid, a.atttypmod) " +
				"ELSE COALESCE(information_schema._pg_char_max_length(a.atttypid, a.atttypmod), t.typlen) END AS width, " +
				"information_schema._pg_numeric_scale(a.atttypid, a.atttypmod) AS scale, " +
				"CASE WHEN a.attidentity <> '' OR pg_get_expr(d.adbin, d.adrelid) LIKE 'nextval(%' THEN 'autoincrement' " +
				"ELSE pg_get_expr(d.adbin, d.adrelid) END AS \"default\", col_description(a.attrelid, a.attnum) AS remarks, " +
				"CASE WHEN EXISTS (SELECT 1 FROM pg_constraint p WHERE p.conrelid = a.attrelid AND p.contype = 'p' " +
				"AND a.attnum = ANY (p.conkey)) THEN 'Y' ELSE 'N' END AS pkey " +
				"FROM pg_attribute a JOIN pg_type t ON t.oid = a.atttypid " +
				"LEFT JOIN pg_attrdef d ON d.adrelid = a.attrelid AND d.adnum = a.attnum WHERE a.attnum > 0 AND NOT a.attisdropped" },
			{ "sysdomain", "SELECT t.oid::int AS domain_id, " + PostgresHandOn.TypeName("t", TYPES) + " AS domain_name FROM pg_type t" },
			{ "sysindex", "SELECT i.indrelid::int AS table_id, i.indexrelid::int AS index_id, x.relname::text AS index_name, " +
				"x.relnamespace::int AS creator, CASE WHEN EXISTS (SELECT 1 FROM pg_constraint u WHERE u.conindid = i.indexrelid " +
				"AND u.contype = 'u') THEN 'U' WHEN i.indisunique THEN 'Y' ELSE 'N' END AS \"unique\" " +
				"FROM pg_index i JOIN pg_class x ON x.oid = i.indexrelid WHERE NOT i.indisprimary" },
			{ "sysixcol", "SELECT i.indrelid::int AS table_id, i.indexrelid::int AS index_id, (k.n - 1)::int AS sequence, " +
				"k.attnum::int AS column_id, CASE WHEN i.indoption[k.n - 1] & 1 = 1 THEN 'D' ELSE 'A' END AS \"order\" " +
				"FROM pg_index i, unnest(i.indkey::int2[]) WITH ORDINALITY k(attnum, n) WHERE k.n <= i.indnkeyatts AND k.attnum > 0" },
			{ "sysforeignkey", "SELECT c.conrelid::int AS foreign_table_id, c.oid::int AS foreign_key_id, " +
				"c.confrelid::int AS primary_table_id FROM pg_constraint c WHERE c.contype = 'f'" },
			{ "sysfkcol", "SELECT c.conrelid::int AS foreign_table_id, c.oid::int AS foreign_key_id, k.fk::int AS foreign_column_id, " +
				"k.pk::int AS primary_column_id FROM pg_constraint c, unnest(c.conkey, c.confkey) k(fk, pk) WHERE c.contype = 'f'" },
			{ "sysconstraint", "SELECT c.oid::int AS constraint_id, c.conrelid::int AS table_id, c.conname::text AS constraint_name " +
				"FROM pg_constraint c" },
			// the referential actions of the foreign keys: their delete rules (event D)
			{ "systrigger", "SELECT c.conrelid::int AS foreign_table_id, c.oid::int AS foreign_key_id, 'D'::text AS event, " +
				"upper(c.confdeltype::text) AS referential_action FROM pg_constraint c WHERE c.contype = 'f' AND c.confdeltype <> 'a'" }
		};

		private readonly NpgsqlConnection _connection;

		public AsaConnection(string pConnectionString)
		{
			try
			{
				_connection = new NpgsqlConnection(PostgresHandOn.ToNpgsql(pConnectionString, "Database"));
			}
			catch (ArgumentException vExc)
			{
				throw new AsaException(vExc.Message, vExc);
			}
		}

		public string ConnectionString
		{
			get { return _connection.ConnectionString; }
			set { _connection.ConnectionString = PostgresHandOn.ToNpgsql(value, "Database"); }
		}

		public int ConnectionTimeout { get { return _connection.ConnectionTimeout; } }
		public string Database { get { return _connection.Database; } }
		public ConnectionState State { get { return _connection.State; } }

		/// <summary>Opens the connection; one that is open already stays as it is (the provider opens it at every step).</summary>
		public void Open()
		{
			if (_connection.State != ConnectionState.Open)
			{
				try
				{
					_connection.Open();
				}
				catch (NpgsqlException vExc)
				{
					throw new AsaException(vExc.Message, vExc);
				}
			}
		}

		public void Close() { _connection.Close(); }
		public void Dispose() { _connection.Dispose(); }
		public void ChangeDatabase(string pDatabaseName) { _connection.ChangeDatabase(pDatabaseName); }
		public IDbTransaction BeginTransaction() { return _connection.BeginTransaction(); }
		public IDbTransaction BeginTransaction(IsolationLevel pLevel) { return _connection.BeginTransaction(pLevel); }
		public IDbCommand CreateCommand() { return _connection.CreateCommand(); }

		/// <summary>The PostgreSQL command for an ASA query: ASA's words turned into PostgreSQL's, the catalog tables it names put in front.</summary>
		internal NpgsqlCommand CreateNpgsqlCommand(string pSql)
		{
			string vSql = Regex.Replace(pSql, @"\bsys\.", "", RegexOptions.IgnoreCase);
			vSql = Regex.Replace(vSql, @"(\w)\s+'(\w+)'(?=\s*,|\s+from\b)", "$1 AS \"$2\"", RegexOptions.IgnoreCase);
			vSql = Regex.Replace(vSql, @"\bJOIN\s+sysuserperm\s+(?!ON\b)", "JOIN sysuserperm ON systable.creator = sysuserperm.user_id ", RegexOptions.IgnoreCase);
			vSql = PostgresHandOn.TopToLimit(vSql);

			StringBuilder vWith = new StringBuilder();
			for (int i = 0; i < _catalog.GetLength(0); i++)
			{
				if (Regex.IsMatch(vSql, @"\b" + _catalog[i, 0] + @"\b", RegexOptions.IgnoreCase))
					vWith.Append(vWith.Length == 0 ? "WITH " : ", ").Append(_catalog[i, 0]).Append(" AS (").Append(_catalog[i, 1]).Append(") ");
			}
			return new NpgsqlCommand(vWith + vSql, _connection);
		}
	}

	public class AsaCommand
	{
		private readonly NpgsqlCommand _command;

		public AsaCommand(string pCommandText, AsaConnection pConnection)
		{
			_command = pConnection.CreateNpgsqlCommand(pCommandText);
		}

		public AsaDataReader ExecuteReader()
		{
			try
			{
				return new AsaDataReader(_command.ExecuteReader());
			}
			catch (NpgsqlException vExc)
			{
				throw new AsaException(vExc.Message, vExc);
			}
		}
	}

	public class AsaDataReader
	{
		private readonly NpgsqlDataReader _reader;

		internal AsaDataReader(NpgsqlDataReader pReader)
		{
			_reader = pReader;
		}

		public object this[int pIndex] { get { return _reader[pIndex]; } }
		public int RecordsAffected { get { return _reader.RecordsAffected; } }
		public bool Read() { return _reader.Read(); }
		public bool IsDBNull(int pIndex) { return _reader.IsDBNull(pIndex); }
		public string GetString(int pIndex) { return _reader.GetString(pIndex); }
		public object GetValue(int pIndex) { return _reader.GetValue(pIndex); }
		public void Close() { _reader.Close(); }
	}

	public class AsaDataAdapter : PostgresDataAdapter
	{
		public AsaDataAdapter(string pSelectCommandText, AsaConnection pConnection) : base(pConnection.CreateNpgsqlCommand(pSelectCommandText))
		{
		}

		protected override DbException VendorException(NpgsqlException pException)
		{
			return new AsaException(pException.Message, pException);
		}
	}

	/// <summary>Gives the adapter the insert, update and delete commands of its select.</summary>
	public class AsaCommandBuilder
	{
		private readonly NpgsqlCommandBuilder _builder;

		public AsaCommandBuilder(AsaDataAdapter pAdapter)
		{
			_builder = new NpgsqlCommandBuilder(pAdapter.Adapter);
		}
	}

	public class AsaException : DbException
	{
		public AsaException(string pMessage, Exception pInner) : base(pMessage, pInner)
		{
		}
	}
}
