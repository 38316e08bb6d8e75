// Shared by the stand-in clients of stubs/ (iAnywhere.Data.AsaClient, Sybase.Data.AseClient, IBM.Data.DB2): the
// vendor's data adapter over Npgsql's, which throws PostgreSQL's errors as the vendor's exception. Compiled into each.
using System.Data;
using System.Data.Common;
using Npgsql;

namespace StandIns
{
	public abstract class PostgresDataAdapter : IDataAdapter
	{
		private readonly NpgsqlDataAdapter _adapter;

		protected PostgresDataAdapter(NpgsqlCommand pSelectCommand)
		{
			_adapter = new NpgsqlDataAdapter(pSelectCommand);
		}

		internal NpgsqlDataAdapter Adapter { get { return _adapter; } }

		/// <summary>PostgreSQL's error as the vendor's exception.</summary>
		protected abstract DbException VendorException(NpgsqlException pException);

		public MissingMappingAction MissingMappingAction
		{
			get { return _adapter.MissingMappingAction; }
			set { _adapter.MissingMappingAction = value; }
		}

		public MissingSchemaAction MissingSchemaAction
		{
			get { return _adapter.MissingSchemaAction; }
			set { _adapter.MissingSchemaAction = value; }
		}

		public ITableMappingCollection TableMappings { get { return _adapter.TableMappings; } }
		public DataTable[] FillSchema(DataSet pDataSet, SchemaType pSchemaType) { return _adapter.FillSchema(pDataSet, pSchemaType); }
		public IDataParameter[] GetFillParameters() { return _adapter.GetFillParameters(); }
		public int Update(DataSet pDataSet) { return _adapter.Update(pDataSet); }

		public int Fill(DataSet pDataSet)
		{
			try
			{
				return _adapter.Fill(pDataSet);
			}
			catch (NpgsqlException vExc)
			{
				throw VendorException(vExc);
			}
		}
	}
}
