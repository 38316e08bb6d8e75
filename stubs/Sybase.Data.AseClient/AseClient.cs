// Stand-in for Sybase.Data.AseClient, the ADO.NET client of Sybase Adaptive Server Enterprise (ASE), which has neither
// a package nor a server here. It hands every call on to the local PostgreSQL through Npgsql (connection string:
// Data Source, Port, Database, UID, PWD). The server is the PostgreSQL database named after the user, an ASE database
// one of its schemas (the search path). What the Sybase provider reads is computed from PostgreSQL's
// catalog: the sysobjects table, and the procedures sp_columns, sp_helpindex and sp_helpconstraint ("exec sp_x 'table'");
// TOP n is given as LIMIT n. Only the classes and members that the provider and its connection dialog call.
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Npgsql;
using StandIns;

namespace Sybase.Data.AseClient
{
	public class AseConnection : IDbConnection
	{
		// The Npgsql keyword that the ASE database is given as.
		private const string SEARCH_PATH = "Search Path";

		private const string TYPES = "int2=smallint,int4=int,int8=bigint,float4=real,float8=float,bpchar=char,bool=bit," +
			"timestamp=datetime,timestamptz=datetime,bytea=image";

		// The sysobjects table: tables (U), views (V) and system tables (S) of the schemas on the search path.
		private const string SYSOBJECTS = "WITH sysobjects AS (SELECT c.oid::int AS id, c.relname::text AS name, c.relnamespace::int AS uid, " +
			"CASE WHEN n.nspname IN ('pg_catalog', 'information_schema') THEN 'S' WHEN c.relkind = 'v' THEN 'V' ELSE 'U' END AS type " +
			"FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace WHERE c.relkind IN ('r', 'p', 'v') " +
			"AND n.nspname = ANY (current_schemas(true))) ";

		// The columns of an index or constraint: {0} the array of column numbers, {1} the table.
		private const string COLUMNS = "(SELECT string_agg(a.attname, ', ' ORDER BY k.n) FROM unnest({0}) WITH ORDINALITY k(attnum, n) " +
			"JOIN pg_attribute a ON a.attrelid = {1} AND a.attnum = k.attnum)";

		// The procedures, by name, as queries of PostgreSQL's catalog on the table @objname.
		private static readonly string[,] _procedures =
		{
			{ "sp_columns", "SELECT a.attname::text AS column_name, " + PostgresHandOn.TypeName("t", TYPES) +
				" || CASE WHEN a.attidentity <> '' OR pg_get_expr(d.adbin, d.adrelid) LIKE 'nextval(%' THEN ' identity' ELSE '' END AS type_name, " +
				"COALESCE(information_schema._pg_char_max_length(a.atttypid, a.atttypmod), NULLIF(t.typlen, -1), " +
				"information_schema._pg_numeric_precision(a.atttypid, a.atttypmod), 0) AS length, " +
				"information_schema._pg_numeric_precision(a.atttypid, a.atttypmod) AS precision, " +
				"information_schema._pg_numeric_scale(a.atttypid, a.atttypmod) AS scale, " +
				"CASE WHEN a.attnotnull THEN 'NO' ELSE 'YES' END AS is_nullable " +
				"FROM pg_attribute a JOIN pg_type t ON t.oid = a.atttypid LEFT JOIN pg_attrdef d ON d.adrelid = a.attrelid AND d.adnum = a.attnum " +
				"WHERE a.attrelid = to_regclass(quote_ident(@objname)) AND a.attnum > 0 AND NOT a.attisdropped ORDER BY a.attnum" },
			{ "sp_helpindex", "SELECT x.relname::text AS index_name, " +
				"(SELECT string_agg(a.attname || CASE WHEN i.indoption[k.n - 1] & 1 = 1 THEN ' DESC' ELSE '' END, ', ' ORDER BY k.n) " +
				"FROM unnest(i.indkey::int2[]) WITH ORDINALITY k(attnum, n) JOIN pg_attribute a ON a.attrelid = i.indrelid AND a.attnum = k.attnum " +
				"WHERE k.n <= i.indnkeyatts) AS index_keys, " +
				"CASE WHEN i.indisclustered THEN 'clustered' ELSE 'nonclustered' END || CASE WHEN i.indisunique THEN ', unique' ELSE '' END " +
				"|| ' located on default' AS index_description " +
				"FROM pg_index i JOIN pg_class x ON x.oid = i.indexrelid WHERE i.indrelid = to_regclass(quote_ident(@objname)) ORDER BY 1" },
			{ "sp_helpconstraint", "SELECT c.conname::text AS name, CASE c.contype " +
				"WHEN 'p' THEN 'PRIMARY KEY INDEX ( ' || " + string.Format(COLUMNS, "c.conkey", "c.conrelid") + " || ') : ' || CASE WHEN x.indisclustered THEN 'CLUSTERED' ELSE 'NONCLUSTERED' END " +
				"WHEN 'u' THEN 'UNIQUE INDEX ( ' || " + string.Format(COLUMNS, "c.conkey", "c.conrelid") + " || ') : ' || CASE WHEN x.indisclustered THEN 'CLUSTERED' ELSE 'NONCLUSTERED' END " +
				"WHEN 'f' THEN c.conrelid::regclass::text || ' FOREIGN KEY (' || " + string.Format(COLUMNS, "c.conkey", "c.conrelid") + " || ') REFERENCES ' || c.confrelid::regclass::text " +
				"|| '(' || " + string.Format(COLUMNS, "c.confkey", "c.confrelid") + " || ')' " +
				"ELSE pg_get_constraintdef(c.oid) END AS definition " +
				"FROM pg_constraint c LEFT JOIN pg_index x ON x.indexrelid = c.conindid AND c.contype IN ('p', 'u') " +
				"WHERE to_regclass(quote_ident(@objname)) IN (c.conrelid, c.confrelid) ORDER BY 1" }
		};

		private readonly NpgsqlConnection _connection;

		public AseConnection(string pConnectionString)
		{
			try
			{
				_connection = new NpgsqlConnection(PostgresHandOn.ToNpgsql(pConnectionString, SEARCH_PATH));
			}
			catch (ArgumentException vExc)
			{
				throw new AseException(vExc.Message, vExc);
			}
		}

		public string ConnectionString
		{
			get { return _connection.ConnectionString; }
			set { _connection.ConnectionString = PostgresHandOn.ToNpgsql(value, SEARCH_PATH); }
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
					throw new AseException(vExc.Message, vExc);
				}
			}
		}

		public void Close() { _connection.Close(); }
		public void Dispose() { _connection.Dispose(); }
		public void ChangeDatabase(string pDatabaseName) { _connection.ChangeDatabase(pDatabaseName); }
		public IDbTransaction BeginTransaction() { return _connection.BeginTransaction(); }
		public IDbTransaction BeginTransaction(IsolationLevel pLevel) { return _connection.BeginTransaction(pLevel); }
		public IDbCommand CreateCommand() { return _connection.CreateCommand(); }

		/// <summary>The PostgreSQL command for an ASE query or "exec procedure 'table'".</summary>
		internal NpgsqlCommand CreateNpgsqlCommand(string pSql)
		{
			Match vExec = Regex.Match(pSql, @"^\s*exec(?:ute)?\s+(\w+)\s+'((?:[^']|'')*)'\s*$", RegexOptions.IgnoreCase);
			if (!vExec.Success)
			{
				string vSql = PostgresHandOn.TopToLimit(pSql);
				return new NpgsqlCommand(Regex.IsMatch(vSql, @"\bsysobjects\b", RegexOptions.IgnoreCase) ? SYSOBJECTS + vSql : vSql, _connection);
			}

			for (int i = 0; i < _procedures.GetLength(0); i++)
			{
				if (string.Equals(_procedures[i, 0], vExec.Groups[1].Value, StringComparison.OrdinalIgnoreCase))
				{
					NpgsqlCommand vCommand = new NpgsqlCommand(_procedures[i, 1], _connection);
					vCommand.Parameters.AddWithValue("objname", vExec.Groups[2].Value.Replace("''", "'"));
					return vCommand;
				}
			}
			throw new AseException("Stored procedure '" + vExec.Groups[1].Value + "' not found.", null);
		}
	}

	public class AseCommand
	{
		private readonly NpgsqlCommand _command;

		public AseCommand(string pCommandText, AseConnection pConnection)
		{
			_command = pConnection.CreateNpgsqlCommand(pCommandText);
		}

		public AseDataReader ExecuteReader()
		{
			try
			{
				return new AseDataReader(_command.ExecuteReader());
			}
			catch (NpgsqlException vExc)
			{
				throw new AseException(vExc.Message, vExc);
			}
		}
	}

	public class AseDataReader
	{
		private readonly NpgsqlDataReader _reader;

		internal AseDataReader(NpgsqlDataReader pReader)
		{
			_reader = pReader;
		}

		public object this[int pIndex] { get { return _reader[pIndex]; } }
		public object this[string pName] { get { return _reader[pName]; } }
		public bool Read() { return _reader.Read(); }
		public bool IsDBNull(int pIndex) { return _reader.IsDBNull(pIndex); }
		public string GetString(int pIndex) { return _reader.GetString(pIndex); }
		public void Close() { _reader.Close(); }
	}

	public class AseDataAdapter : PostgresDataAdapter
	{
		public AseDataAdapter(string pSelectCommandText, AseConnection pConnection) : base(pConnection.CreateNpgsqlCommand(pSelectCommandText))
		{
		}

		protected override DbException VendorException(NpgsqlException pException)
		{
			return new AseException(pException.Message, pException);
		}
	}

	/// <summary>Gives the adapter the insert, update and delete commands of its select.</summary>
	public class AseCommandBuilder
	{
		private readonly NpgsqlCommandBuilder _builder;

		public AseCommandBuilder(AseDataAdapter pAdapter)
		{
			_builder = new NpgsqlCommandBuilder(pAdapter.Adapter);
		}
	}

	public class AseException : DbException
	{
		public AseException(string pMessage, Exception pInner) : base(pMessage, pInner)
		{
		}
	}
}
