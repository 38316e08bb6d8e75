using System;
using System.Data;
using System.IO;
using System.Linq;
using EldaLio.Database.Postgres;
using EldaLio.Framework.Config;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Services;
using Npgsql;
using Xunit;

namespace EldaLio.DBProviders.Tests
{
	/// <summary>PostgresProvider against the local PostgreSQL (see .ci/setup and postgres.settings.xml).</summary>
	public class PostgresProviderTests
	{
		private readonly string _connectionString;
		private readonly AnsweringMsgService _msgService = new AnsweringMsgService();

		public PostgresProviderTests()
		{
			string vFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "postgres.settings.xml");
			_connectionString = new SettingsManager(vFile).GetValue("Database.Postgres.ConnectionString", null);
			ServiceManager.Services.AddService<IMsgService>(_msgService);
			ServiceManager.Services.AddService<IProgressBarService>(new SilentServices());
		}

		private void CreateSchema(string pSchema, string pDdl)
		{
			using (NpgsqlConnection vConnection = new NpgsqlConnection(_connectionString))
			{
				vConnection.Open();
				string vSql = string.Format("DROP SCHEMA IF EXISTS {0} CASCADE; CREATE SCHEMA {0}; SET search_path TO {0}; ", pSchema) + pDdl;
				new NpgsqlCommand(vSql, vConnection).ExecuteNonQuery();
			}
		}

		private DataStore Import(PostgresProvider pProvider, string pSchema)
		{
			DataStore vOriginal = new DataStore();
			vOriginal.DBExtendedOptions.ExtendedProperties.Table["Schema"] = pSchema;
			return pProvider.ImportDataStore(new EldaLio.Framework.Database.Database(pProvider), vOriginal);
		}

		[Fact]
		public void ImportDataStoreReadsTablesViewColumnsKeysAndRelations()
		{
			string vDdl =
				"CREATE TABLE customer (id serial PRIMARY KEY, name varchar(40) NOT NULL, email varchar(80), balance numeric(10,2));" +
				"CREATE UNIQUE INDEX ux_customer_email ON customer (email);" +
				"CREATE TABLE orders (order_id serial PRIMARY KEY, customer_id int NOT NULL REFERENCES customer(id) ON DELETE CASCADE, placed date);" +
				"CREATE INDEX ix_orders_placed ON orders (customer_id, placed DESC);" +
				"CREATE VIEW customer_orders AS SELECT c.name, o.placed FROM customer c JOIN orders o ON o.customer_id = c.id;";
			CreateSchema("gw_import", vDdl);
			CreateSchema("gw_import_twin", vDdl); // same constraint names in another schema must not be read
			PostgresProvider vProvider = new PostgresProvider { ConnectionString = _connectionString };

			DataStore vStore = Import(vProvider, "gw_import");

			Assert.Equal(new[] { "customer", "customer_orders", "orders" }, vStore.Tables.Select(t => t.DbName).OrderBy(n => n));
			Assert.IsType<View>(vStore.Tables.FindByDbName("customer_orders"));
			Assert.Equal(new[] { "name", "placed" }, vStore.Tables.FindByDbName("customer_orders").Columns.Select(c => c.DbName));

			Table vCustomer = vStore.Tables.FindByDbName("customer");
			Assert.Equal(new[] { "id", "name", "email", "balance" }, vCustomer.Columns.Select(c => c.DbName));
			Column vId = vCustomer.Columns.GetColumnByDbName("id");
			Assert.True(vId.IsAutoNumber.Value);
			Assert.Equal(AutoNumberType.Identity, vId.AutoNumberType.Value);
			Assert.Equal(GwType.Numeric, vId.GwType.Value);
			Column vName = vCustomer.Columns.GetColumnByDbName("name");
			Assert.Equal("varchar", vName.DbType.Value);
			Assert.Equal(40, vName.DataLength.Value);
			Assert.False(vName.IsNullable.Value);
			Assert.True(vCustomer.Columns.GetColumnByDbName("email").IsNullable.Value);
			Column vBalance = vCustomer.Columns.GetColumnByDbName("balance");
			Assert.Equal(10, vBalance.Precision.Value);
			Assert.Equal(2, vBalance.Scale.Value);

			Assert.Equal(new[] { "id" }, vCustomer.PrimaryKey.ColumnNames);
			Key vUnique = vCustomer.Keys["ux_customer_email"];
			Assert.True(vUnique.IsUnique);
			Assert.False(vUnique.IsPrimary);
			Assert.Equal(new[] { "email" }, vUnique.ColumnNames);

			Key vIndex = vStore.Tables.FindByDbName("orders").Keys["ix_orders_placed"];
			Assert.False(vIndex.IsUnique);
			Assert.Equal(new[] { "customer_id", "placed" }, vIndex.ColumnNames);
			Assert.Equal(Direction.Ascending, vIndex.Columns[0].Direction);
			Assert.Equal(Direction.Descending, vIndex.Columns[1].Direction);

			Relation vRelation = Assert.Single(vStore.Relations);
			Assert.Equal(RelationCardinality.OneToMany, vRelation.Cardinality);
			Assert.Equal(IntegrityAction.Cascade, vRelation.OnDelete);
			Assert.Equal(IntegrityAction.NoAction, vRelation.OnUpdate);
			RelationAssociation vAssociation = Assert.Single(vRelation.Associations);
			Assert.Same(vId, vAssociation.PrimaryColumn);
			Assert.Same(vStore.Tables.FindByDbName("orders").Columns.GetColumnByDbName("customer_id"), vAssociation.ForeignColumn);
			Assert.Equal(ConnectionState.Closed, vProvider.Connection.State);
		}

		[Fact]
		public void ImportDataStoreGoesOnPastRelationsToTablesOutsideTheSchema()
		{
			CreateSchema("gw_remote", "CREATE TABLE remote_parent (id int PRIMARY KEY);");
			CreateSchema("gw_cross",
				"CREATE TABLE a_ref (id int PRIMARY KEY, parent_id int REFERENCES gw_remote.remote_parent(id));" +
				"CREATE TABLE customer (id serial PRIMARY KEY, name varchar(40));" +
				"CREATE TABLE orders (order_id serial PRIMARY KEY, customer_id int REFERENCES customer(id));" +
				"CREATE TABLE z_ref (id int PRIMARY KEY, parent_id int REFERENCES gw_remote.remote_parent(id));");

			DataStore vStore = Import(new PostgresProvider { ConnectionString = _connectionString }, "gw_cross");

			Relation vRelation = Assert.Single(vStore.Relations);
			Assert.Same(vStore.Tables.FindByDbName("orders"), vRelation.ChildTable);
		}

		[Fact]
		public void ImportDataStorePairsTheColumnsOfACompositeForeignKeyByTheirPlace()
		{
			CreateSchema("gw_composite", "CREATE TABLE shelf (room int, slot int, PRIMARY KEY (room, slot));" +
				"CREATE TABLE book (id int PRIMARY KEY, shelf_room int, shelf_slot int, FOREIGN KEY (shelf_room, shelf_slot) REFERENCES shelf (room, slot));");

			DataStore vStore = Import(new PostgresProvider { ConnectionString = _connectionString }, "gw_composite");

			Relation vRelation = Assert.Single(vStore.Relations);
			Assert.Equal(new[] { "room shelf_room", "slot shelf_slot" }, vRelation.Associations.Select(a => a.PrimaryColumn.DbName + " " + a.ForeignColumn.DbName));
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void UnknownColumnTypeAsksWhetherToMapItToUnsupported(bool pAnswer)
		{
			CreateSchema("gw_mapping", "CREATE TABLE host (id int PRIMARY KEY, address inet, name text);");
			_msgService.Answer = pAnswer;

			Table vHost = Import(new PostgresProvider { ConnectionString = _connectionString }, "gw_mapping").Tables.FindByDbName("host");

			Assert.Contains("inet", Assert.Single(_msgService.Questions));
			Column vAddress = vHost.Columns.GetColumnByDbName("address");
			if (pAnswer)
			{
				Assert.Equal(GwType.Unsupported, vAddress.GwType.Value);
				Assert.True(vAddress.IsExcluded.Value);
			}
			else
				Assert.Null(vAddress);
			Assert.Equal(GwType.String, vHost.Columns.GetColumnByDbName("name").GwType.Value);
		}

		[Fact]
		public void SampleColumnAndDataAdapterReadTheRows()
		{
			CreateSchema("gw_sample", "CREATE TABLE item (id int PRIMARY KEY, color varchar(10));" +
				"INSERT INTO item VALUES (1, 'red'), (2, 'red'), (3, 'blue'), (4, 'green');");
			PostgresProvider vProvider = new PostgresProvider { ConnectionString = _connectionString };
			Table vItem = Import(vProvider, "gw_sample").Tables.FindByDbName("item");

			object[] vAll = vProvider.SampleColumn(vItem.Columns.GetColumnByDbName("color"), 10);
			Assert.Equal(new object[] { "blue", "green", "red" }, vAll.OrderBy(v => v));
			Assert.Equal(2, vProvider.SampleColumn(vItem.Columns.GetColumnByDbName("color"), 2).Length);

			DataSet vData = new DataSet();
			vProvider.GetDataAdapter("SELECT * FROM gw_sample.item ORDER BY id", true).Fill(vData);
			Assert.Equal(4, vData.Tables[0].Rows.Count);
			Assert.Equal("green", vData.Tables[0].Rows[3]["color"]);
		}
	}
}
