// Stand-in for IBM.Data.DB2, the ADO.NET client of IBM DB2, which has no package for .NET Framework and no server
// here (Mono's old IBM.Data.DB2 1.0 needs DB2's CLI library and has no GetSchema). It hands every call on to the
// local PostgreSQL through Npgsql (connection string: Server=host:port, Database, UID, PWD), a schema standing for a
// DB2 schema. GetSchema's collections Tables, Columns, Indexes, PrimaryKeys and ForeignKeys are computed from
// PostgreSQL's catalog, types named in DB2's words. Only the classes and members that the DB2 provider calls.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;
using NpgsqlTypes;
using StandIns;

namespace IBM.Data.DB2
{
	public class DB2Connection : IDbConnection
	{
		private const string TYPES = "int2=SMALLINT,int4=INTEGER,int8=BIGINT,numeric=DECIMAL,float4=REAL,float8=DOUBLE,varchar=VARCHAR," +
			"bpchar=CHARACTER,text=CLOB,bool=BOOLEAN,date=DATE,time=TIME,timestamp=TIMESTAMP,bytea=BLOB";

		// A restriction: {0} the column, {1} its number in the restrictions (null or "" restricts nothing).
		private const string RESTRICT = " AND (@r{1} IS NULL OR {0} = @r{1})";
		private const string CATALOG = "current_database()";

		private readonly NpgsqlConnection _connection;

		public DB2Connection(string pConnectionString)
		{
			try
			{
				_connection = new NpgsqlConnection(PostgresHandOn.ToNpgsql(pConnectionString, "Database"));
			}
			catch (ArgumentException vExc)
			{
				throw new DB2Exception(vExc.Message, vExc);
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

		public void Open()
		{
			try
			{
				_connection.Open();
			}
			catch (NpgsqlException vExc)
			{
				throw new DB2Exception(vExc.Message, vExc);
			}
		}

		public void Close() { _connection.Close(); }
		public void Dispose() { _connection.Dispose(); }
		public void ChangeDatabase(string pDatabaseName) { _connection.ChangeDatabase(pDatabaseName); }
		public IDbTransaction BeginTransaction() { return _connection.BeginTransaction(); }
		public IDbTransaction BeginTransaction(IsolationLevel pLevel) { return _connection.BeginTransaction(pLevel); }
		public IDbCommand CreateCommand() { return _connection.CreateCommand(); }

		internal NpgsqlConnection Connection { get { return _connection; } }

		/// <summary>
		/// The rows of a schema collection, restricted by catalog, schema and table (in that order; ForeignKeys: those of
		/// the primary key's table, then those of the foreign key's table). A restriction in double quotes is taken as is.
		/// </summary>
		public DataTable GetSchema(string pCollectionName, string[] pRestrictionValues)
		{
			string vSql;
			switch (pCollectionName)
			{
				case "Tables":
					vSql = "SELECT " + CATALOG + " AS \"TABLE_CATALOG\", n.nspname::text AS \"TABLE_SCHEMA\", c.relname::text AS \"TABLE_NAME\", " +
						"CASE WHEN n.nspname IN ('pg_catalog', 'information_schema') THEN 'SYSTEM TABLE' WHEN c.relkind = 'v' THEN 'VIEW' " +
						"ELSE 'TABLE' END AS \"TABLE_TYPE\", obj_description(c.oid, 'pg_class') AS \"REMARKS\" " +
						"FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace WHERE c.relkind IN ('r', 'p', 'v')" +
						Restrict(CATALOG, 0) + Restrict("n.nspname", 1) + Restrict("c.relname", 2) + " ORDER BY 2, 3";
					break;
				case "Columns":
					vSql = "SELECT n.nspname::text AS \"TABLE_SCHEMA\", c.relname::text AS \"TABLE_NAME\", a.attname::text AS \"COLUMN_NAME\", " +
						PostgresHandOn.TypeName("t", TYPES) + " AS \"DATA_TYPE_NAME\", " +
						"COALESCE(information_schema._pg_char_max_length(a.atttypid, a.atttypmod), " +
						"information_schema._pg_numeric_precision(a.atttypid, a.atttypmod), t.typlen)::int AS \"COLUMN_SIZE\", " +
						"information_schema._pg_numeric_scale(a.atttypid, a.atttypmod)::int2 AS \"DECIMAL_DIGITS\", " +
						"information_schema._pg_numeric_precision_radix(a.atttypid, a.atttypmod)::int2 AS \"NUM_PREC_RADIX\", " +
						"CASE WHEN a.attnotnull THEN 'NO' ELSE 'YES' END AS \"IS_NULLABLE\", col_description(c.oid, a.attnum) AS \"REMARKS\", " +
						"a.attnum::int AS \"ORDINAL_POSITION\" FROM pg_attribute a JOIN pg_class c ON c.oid = a.attrelid " +
						"JOIN pg_namespace n ON n.oid = c.relnamespace JOIN pg_type t ON t.oid = a.atttypid " +
						"WHERE a.attnum > 0 AND NOT a.attisdropped AND c.relkind IN ('r', 'p', 'v')" +
						Restrict(CATALOG, 0) + Restrict("n.nspname", 1) + Restrict("c.relname", 2) + Restrict("a.attname", 3) + " ORDER BY 1, 2, 10";
					break;
				case "Indexes":
					// ORDINAL_POSITION counts from 0 (the provider adds 1).
					vSql = "SELECT n.nspname::text AS \"TABLE_SCHEMA\", c.relname::text AS \"TABLE_NAME\", x.relname::text AS \"INDEX_NAME\", " +
						"a.attname::text AS \"COLUMN_NAME\", (k.n - 1)::int AS \"ORDINAL_POSITION\", " +
						"CASE WHEN i.indoption[k.n - 1] & 1 = 1 THEN 'D' ELSE 'A' END AS \"ASC_OR_DESC\", " +
						"(NOT i.indisunique)::int::int2 AS \"NON_UNIQUE\" FROM pg_index i JOIN pg_class c ON c.oid = i.indrelid " +
						"JOIN pg_namespace n ON n.oid = c.relnamespace JOIN pg_class x ON x.oid = i.indexrelid " +
						"CROSS JOIN unnest(i.indkey::int2[]) WITH ORDINALITY k(attnum, n) " +
						"JOIN pg_attribute a ON a.attrelid = c.oid AND a.attnum = k.attnum WHERE k.n <= i.indnkeyatts" +
						Restrict(CATALOG, 0) + Restrict("n.nspname", 1) + Restrict("c.relname", 2) + " ORDER BY 1, 2, 3, 5";
					break;
				case "PrimaryKeys":
					vSql = "SELECT n.nspname::text AS \"TABLE_SCHEMA\", c.relname::text AS \"TABLE_NAME\", a.attname::text AS \"COLUMN_NAME\", " +
						"k.n::int2 AS \"KEY_SEQ\", p.conname::text AS \"PK_NAME\" FROM pg_constraint p JOIN pg_class c ON c.oid = p.conrelid " +
						"JOIN pg_namespace n ON n.oid = c.relnamespace CROSS JOIN unnest(p.conkey) WITH ORDINALITY k(attnum, n) " +
						"JOIN pg_attribute a ON a.attrelid = c.oid AND a.attnum = k.attnum WHERE p.contype = 'p'" +
						Restrict(CATALOG, 0) + Restrict("n.nspname", 1) + Restrict("c.relname", 2) + " ORDER BY 1, 2, 4";
					break;
				case "ForeignKeys":
					// The rules as numbers: 0 cascade, 1 restrict, 2 set null, 3 no action, 4 set default.
					string vRule = "(strpos('crnad', {0}::text) - 1)::int2";
					vSql = "SELECT pn.nspname::text AS \"PKTABLE_SCHEMA\", pc.relname::text AS \"PKTABLE_NAME\", pa.attname::text AS \"PKCOLUMN_NAME\", " +
						"fn.nspname::text AS \"FKTABLE_SCHEMA\", fc.relname::text AS \"FKTABLE_NAME\", fa.attname::text AS \"FKCOLUMN_NAME\", " +
						"k.n::int2 AS \"KEY_SEQ\", " + string.Format(vRule, "f.confupdtype") + " AS \"UPDATE_RULE\", " +
						string.Format(vRule, "f.confdeltype") + " AS \"DELETE_RULE\", f.conname::text AS \"FK_NAME\", x.relname::text AS \"PK_NAME\" " +
						"FROM pg_constraint f JOIN pg_class fc ON fc.oid = f.conrelid JOIN pg_namespace fn ON fn.oid = fc.relnamespace " +
						"JOIN pg_class pc ON pc.oid = f.confrelid JOIN pg_namespace pn ON pn.oid = pc.relnamespace JOIN pg_class x ON x.oid = f.conindid " +
						"CROSS JOIN unnest(f.conkey, f.confkey) WITH ORDINALITY k(fk, pk, n) " +
						"JOIN pg_attribute fa ON fa.attrelid = fc.oid AND fa.attnum = k.fk JOIN pg_attribute pa ON pa.attrelid = pc.oid AND pa.attnum = k.pk " +
						"WHERE f.contype = 'f'" + Restrict(CATALOG, 0) + Restrict("pn.nspname", 1) + Restrict("pc.relname", 2) +
						Restrict(CATALOG, 3) + Restrict("fn.nspname", 4) + Restrict("fc.relname", 5) + " ORDER BY 2, 5, 7";
					break;
				default:
					throw new ArgumentException("The collection " + pCollectionName + " is not one of this client's.", "pCollectionName");
			}

			NpgsqlCommand vCommand = new NpgsqlCommand(vSql, _connection);
			for (int i = 0; i < 6; i++)
			{
				string vValue = pRestrictionValues != null && i < pRestrictionValues.Length ? pRestrictionValues[i] : null;
				vCommand.Parameters.AddWithValue("r" + i, NpgsqlDbType.Text, string.IsNullOrEmpty(vValue) ? (object)DBNull.Value : vValue.Trim('"'));
			}
			DataTable vResult = new DataTable(pCollectionName);
			try
			{
				new NpgsqlDataAdapter(vCommand).Fill(vResult);
			}
			catch (NpgsqlException vExc)
			{
				throw new DB2Exception(vExc.Message, vExc);
			}
			return vResult;
		}

		private static string Restrict(string pColumn, int pNumber)
		{
			return string.Format(RESTRICT, pColumn, pNumber);
		}
	}

	public class DB2Command
	{
		private readonly NpgsqlCommand _command;

		public DB2Command(string pCommandText, DB2Connection pConnection)
		{
			_command = new NpgsqlCommand(pCommandText, pConnection.Connection);
		}

		public DB2DataReader ExecuteReader()
		{
			try
			{
				return new DB2DataReader(_command.ExecuteReader());
			}
			catch (NpgsqlException vExc)
			{
				throw new DB2Exception(vExc.Message, vExc);
			}
		}
	}

	public class DB2DataReader
	{
		private readonly NpgsqlDataReader _reader;

		internal DB2DataReader(NpgsqlDataReader pReader)
		{
			_reader = pReader;
		}

		public object this[int pIndex] { get { return _reader[pIndex]; } }
		public bool Read() { return _reader.Read(); }
		public bool IsDBNull(int pIndex) { return _reader.IsDBNull(pIndex); }
		public void Close() { _reader.Close(); }
	}

	public class DB2DataAdapter : PostgresDataAdapter
	{
		public DB2DataAdapter(string pSelectCommandText, DB2Connection pConnection) : base(new NpgsqlCommand(pSelectCommandText, pConnection.Connection))
		{
		}

		protected override DbException VendorException(NpgsqlException pException)
		{
			return new DB2Exception(pException.Message, pException);
		}
	}

	/// <summary>Gives the adapter the insert, update and delete commands of its select.</summary>
	public class DB2CommandBuilder
	{
		private readonly NpgsqlCommandBuilder _builder;

		public DB2CommandBuilder(DB2DataAdapter pAdapter)
		{
			_builder = new NpgsqlCommandBuilder(pAdapter.Adapter);
		}
	}

	public class DB2Exception : DbException
	{
		public DB2Exception(string pMessage, Exception pInner) : base(pMessage, pInner)
		{
		}
	}
}
