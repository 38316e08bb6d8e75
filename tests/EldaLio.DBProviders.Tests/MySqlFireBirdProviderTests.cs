using System;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using EldaLio.Database.FireBird;
using EldaLio.Database.MySql;
using EldaLio.Framework.Config;
using EldaLio.Framework.DBProvider;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Services;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

// The providers' tests share the framework's services and the local servers: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EldaLio.DBProviders.Tests
{
	/// <summary>MySqlProvider (ODBC) against the local MariaDB, FireBirdProvider against the local Firebird 3 (see .ci/setup).</summary>
	public class MySqlFireBirdProviderTests
	{
		private readonly AnsweringMsgService _msgService = new AnsweringMsgService { Answer = true };

		public MySqlFireBirdProviderTests()
		{
			ServiceManager.Services.AddService<IMsgService>(_msgService);
			ServiceManager.Services.AddService<IProgressBarService>(new SilentServices());
		}

		private static string ConnectionString(string pProvider)
		{
			string vFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, pProvider.ToLower() + ".settings.xml");
			return new SettingsManager(vFile).GetValue("Database." + pProvider + ".ConnectionString", null);
		}

		private static void Execute(IDbConnection pConnection, params string[] pStatements)
		{
			pConnection.Open();
			foreach (string vSql in pStatements)
			{
				IDbCommand vCommand = pConnection.CreateCommand();
				vCommand.CommandText = vSql;
				vCommand.ExecuteNonQuery();
			}
			pConnection.Close();
		}

		private static DataStore Import(DBProvider pProvider, string pVersion, string pDatabase)
		{
			DataStore vOriginal = new DataStore();
			vOriginal.DBExtendedOptions.ExtendedProperties.Table["Database"] = pDatabase;
			return pProvider.ImportDataStore(new EldaLio.Framework.Database.Database(pProvider) { DbVersion = pVersion }, vOriginal);
		}

		/// <summary>Checks the two tables, their keys, the index and the foreign key that both tests create.</summary>
		private static void AssertSchema(DataStore pStore, Func<string, string> pName, IntegrityAction pOnUpdate)
		{
			Assert.Equal(new[] { "customer", "customer_orders", "orders" }.Select(pName), pStore.Tables.Select(t => t.DbName).OrderBy(n => n));
			Assert.IsType<View>(pStore.Tables.FindByDbName(pName("customer_orders")));
			Table vCustomer = pStore.Tables.FindByDbName(pName("customer"));
			Assert.Equal(new[] { "id", "name", "email", "balance" }.Select(pName), vCustomer.Columns.Take(4).Select(c => c.DbName));
			Column vName = vCustomer.Columns.GetColumnByDbName(pName("name"));
			Assert.Equal("varchar", vName.DbType.Value);
			Assert.Equal(40, vName.DataLength.Value);
			Assert.False(vName.IsNullable.Value);
			Assert.Equal(GwType.String, vName.GwType.Value);
			Column vBalance = vCustomer.Columns.GetColumnByDbName(pName("balance"));
			Assert.Equal(new int?[] { 10, 2 }, new[] { vBalance.Precision.Value, vBalance.Scale.Value });

			Assert.Equal(new[] { pName("id") }, vCustomer.PrimaryKey.ColumnNames);
			Key vUnique = vCustomer.Keys.Single(k => k.DbName.ToLower() == "ux_customer_email");
			Assert.True(vUnique.IsUnique);
			Assert.False(vUnique.IsPrimary);
			Assert.Equal(new[] { pName("email") }, vUnique.ColumnNames);
			Table vOrders = pStore.Tables.FindByDbName(pName("orders"));
			Key vIndex = vOrders.Keys.Single(k => k.DbName.ToLower() == "ix_orders_placed");
			Assert.False(vIndex.IsUnique);
			Assert.Equal(new[] { "customer_id", "placed" }.Select(pName), vIndex.ColumnNames);

			Relation vRelation = Assert.Single(pStore.Relations);
			Assert.Equal(RelationCardinality.OneToMany, vRelation.Cardinality);
			Assert.Equal(pOnUpdate, vRelation.OnUpdate);
			RelationAssociation vAssociation = Assert.Single(vRelation.Associations);
			Assert.Same(vCustomer.Columns.GetColumnByDbName(pName("id")), vAssociation.PrimaryColumn);
			Assert.Same(vOrders.Columns.GetColumnByDbName(pName("customer_id")), vAssociation.ForeignColumn);
		}

		[Fact]
		public void MySqlImportDataStoreReadsTablesKeysIndexesAndForeignKeysThroughOdbc()
		{
			string vConnectionString = ConnectionString("MySql");
			Execute(new OdbcConnection(vConnectionString), "DROP VIEW IF EXISTS customer_orders", "DROP TABLE IF EXISTS orders, customer",
				"CREATE TABLE customer (id int AUTO_INCREMENT PRIMARY KEY, name varchar(40) NOT NULL, email varchar(80), balance decimal(10,2), location point, notes longtext) ENGINE=InnoDB",
				"CREATE UNIQUE INDEX ux_customer_email ON customer (email)",
				"CREATE TABLE orders (order_id int AUTO_INCREMENT PRIMARY KEY, customer_id int NOT NULL, placed date, INDEX ix_orders_placed (customer_id, placed)," +
				" CONSTRAINT fk_orders_customer FOREIGN KEY (customer_id) REFERENCES customer (id) ON DELETE CASCADE) ENGINE=InnoDB",
				"CREATE VIEW customer_orders AS SELECT c.name, o.placed FROM customer c JOIN orders o ON o.customer_id = c.id",
				"INSERT INTO customer (name) VALUES ('Ann'), ('Bob'), ('Ann')");
			MySqlProvider vProvider = new MySqlProvider { ConnectionString = vConnectionString };

			DataStore vStore = Import(vProvider, "5.x", "eldalio");

			AssertSchema(vStore, n => n, IntegrityAction.NoAction);
			Column vId = vStore.Tables.FindByDbName("customer").Columns.GetColumnByDbName("id");
			Assert.True(vId.IsAutoNumber.Value);
			Assert.Equal(AutoNumberType.Identity, vId.AutoNumberType.Value);
			Assert.Equal("Name", vStore.Tables.FindByDbName("customer").Columns.GetColumnByDbName("name").Label.Value);
			Assert.Contains("point", Assert.Single(_msgService.Questions));
			Assert.True(vStore.Tables.FindByDbName("customer").Columns.GetColumnByDbName("location").IsExcluded.Value);
			// a longtext's length is beyond an int
			Assert.Equal(int.MaxValue, vStore.Tables.FindByDbName("customer").Columns.GetColumnByDbName("notes").DataLength.Value);
			Assert.Equal(ConnectionState.Closed, vProvider.Connection.State);
			Assert.Equal(new object[] { "Ann", "Bob" }, vProvider.SampleColumn(vStore.Tables.FindByDbName("customer").Columns.GetColumnByDbName("name"), 5).OrderBy(v => v));
		}

		[Fact]
		public void FireBirdImportDataStoreReadsTablesKeysIndexesAndForeignKeys()
		{
			string vConnectionString = ConnectionString("Firebird");
			FbConnection.ClearAllPools();
			FbConnection.CreateDatabase(vConnectionString, overwrite: true);
			Execute(new FbConnection(vConnectionString),
				"CREATE TABLE customer (id integer NOT NULL PRIMARY KEY, name varchar(40) NOT NULL, email varchar(80), balance numeric(10,2))",
				"CREATE UNIQUE INDEX ux_customer_email ON customer (email)",
				"CREATE TABLE orders (order_id integer NOT NULL PRIMARY KEY, customer_id integer, placed date," +
				" CONSTRAINT fk_orders_customer FOREIGN KEY (customer_id) REFERENCES customer (id) ON DELETE CASCADE ON UPDATE SET NULL)",
				"CREATE DESCENDING INDEX ix_orders_placed ON orders (customer_id, placed)",
				"CREATE VIEW customer_orders AS SELECT c.name, o.placed FROM customer c JOIN orders o ON o.customer_id = c.id",
				"INSERT INTO customer VALUES (1, 'Ann', NULL, 0)", "INSERT INTO customer VALUES (2, 'Bob', NULL, 0)", "INSERT INTO customer VALUES (3, 'Cid', NULL, 0)");
			FireBirdProvider vProvider = new FireBirdProvider { ConnectionString = vConnectionString };

			DataStore vStore = Import(vProvider, null, "");

			AssertSchema(vStore, n => n.ToUpper(), IntegrityAction.SetNull);
			Assert.Equal(IntegrityAction.Cascade, vStore.Relations[0].OnDelete);
			Key vIndex = vStore.Tables.FindByDbName("ORDERS").Keys["IX_ORDERS_PLACED"];
			Assert.Equal(new[] { 1, 2 }, new[] { vIndex.Columns[0].OrderNro, vIndex.Columns[1].OrderNro });
			Assert.Equal(Direction.Descending, vIndex.Columns[1].Direction);
			Assert.Equal(ConnectionState.Closed, vProvider.Connection.State);
			Assert.Equal(2, vProvider.SampleColumn(vStore.Tables.FindByDbName("CUSTOMER").Columns.GetColumnByDbName("NAME"), 2).Length);
		}
	}
}
