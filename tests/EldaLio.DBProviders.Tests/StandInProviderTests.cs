using System;
using System.IO;
using System.Linq;
using EldaLio.Database.DB2;
using EldaLio.Framework.Config;
using EldaLio.Framework.DBProvider;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Services;
using Npgsql;
using Xunit;

namespace EldaLio.DBProviders.Tests
{
	/// <summary>
	/// The SQL Anywhere, Sybase ASE and DB2 providers read a PostgreSQL schema through their stand-in clients (stubs/),
	/// whose catalogs are PostgreSQL's (see .ci/setup and standin.settings.xml).
	/// </summary>
	public class StandInProviderTests
	{
		private const string DDL =
			"CREATE TABLE client (id serial PRIMARY KEY, name varchar(40) NOT NULL, email varchar(80), balance numeric(10,2));" +
			"CREATE UNIQUE INDEX ux_client_email ON client (email);" +
			"CREATE TABLE purchase (purchase_id serial PRIMARY KEY, client_id int NOT NULL REFERENCES client(id) ON DELETE CASCADE, placed date);" +
			"CREATE INDEX ix_purchase_placed ON purchase (placed DESC, client_id);" +
			"CREATE VIEW client_purchases AS SELECT c.name, o.placed FROM client c JOIN purchase o ON o.client_id = c.id;" +
			"INSERT INTO client (name) VALUES ('ann'), ('bob'), ('ann'), ('cy');";

		private readonly SettingsManager _settings = new SettingsManager(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "standin.settings.xml"));

		public StandInProviderTests()
		{
			if (ServiceManager.Services.GetService<IProgressBarService>() == null)
				ServiceManager.Services.AddService<IProgressBarService>(new SilentServices());
		}

		/// <summary>Makes the schema pSchema with DDL in the local PostgreSQL and imports it through pProvider.</summary>
		private static DataStore Import(DBProvider pProvider, string pSchema)
		{
			using (NpgsqlConnection vConnection = new NpgsqlConnection(new SettingsManager(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "postgres.settings.xml")).GetValue("Database.Postgres.ConnectionString", null)))
			{
				vConnection.Open();
				new NpgsqlCommand(string.Format("DROP SCHEMA IF EXISTS {0} CASCADE; CREATE SCHEMA {0}; SET search_path TO {0}; ", pSchema) + DDL, vConnection).ExecuteNonQuery();
			}
			DataStore vOriginal = new DataStore();
			vOriginal.DBExtendedOptions.ExtendedProperties.Table["Schema"] = pSchema;
			return pProvider.ImportDataStore(new EldaLio.Framework.Database.Database(pProvider), vOriginal);
		}

		/// <summary>Checks what every provider reads of the schema; returns the one relation.</summary>
		private static Relation AssertSchema(DBProvider pProvider, DataStore pStore, string pVarchar)
		{
			Assert.Equal(new[] { "client", "client_purchases", "purchase" }, pStore.Tables.Select(t => t.DbName).OrderBy(n => n));
			Assert.IsType<View>(pStore.Tables.FindByDbName("client_purchases"));
			Table vCustomer = pStore.Tables.FindByDbName("client");
			Assert.Equal(new[] { "id", "name", "email", "balance" }, vCustomer.Columns.Select(c => c.DbName));
			Column vName = vCustomer.Columns.GetColumnByDbName("name");
			Assert.Equal(pVarchar, vName.DbType.Value);
			Assert.Equal(GwType.String, vName.GwType.Value);
			Assert.Equal(40, vName.DataLength.Value);
			Assert.False(vName.IsNullable.Value);
			Assert.True(vCustomer.Columns.GetColumnByDbName("email").IsNullable.Value);
			Column vBalance = vCustomer.Columns.GetColumnByDbName("balance");
			Assert.Equal(GwType.Numeric, vBalance.GwType.Value);
			Assert.Equal(10, vBalance.Precision.Value);
			Assert.Equal(2, vBalance.Scale.Value);

			Assert.Equal(new[] { "id" }, vCustomer.PrimaryKey.ColumnNames);
			Key vUnique = vCustomer.Keys["ux_client_email"];
			Assert.True(vUnique.IsUnique);
			Assert.False(vUnique.IsPrimary);
			Table vOrders = pStore.Tables.FindByDbName("purchase");
			Key vIndex = vOrders.Keys["ix_purchase_placed"];
			Assert.False(vIndex.IsUnique);
			Assert.Equal(new[] { "placed", "client_id" }, vIndex.ColumnNames);
			Assert.Equal(new[] { Direction.Descending, Direction.Ascending }, vIndex.Columns.Select(c => c.Direction).ToArray());

			Relation vRelation = Assert.Single(pStore.Relations);
			Assert.Equal(RelationCardinality.OneToMany, vRelation.Cardinality);
			RelationAssociation vAssociation = Assert.Single(vRelation.Associations);
			Assert.Same(vCustomer.Columns.GetColumnByDbName("id"), vAssociation.PrimaryColumn);
			Assert.Same(vOrders.Columns.GetColumnByDbName("client_id"), vAssociation.ForeignColumn);

			Assert.Equal(new object[] { "ann", "bob", "cy" }, pProvider.SampleColumn(vName, 10).OrderBy(v => v));
			Assert.Equal(2, pProvider.SampleColumn(vName, 2).Length);
			return vRelation;
		}

		[Fact]
		public void AsaProviderImportsThroughTheAsaClientStandIn()
		{
			ASAProvider vProvider = new ASAProvider { ConnectionString = _settings.GetValue("Database.Asa.ConnectionString", null) };

			DataStore vStore = Import(vProvider, "gw_asa");

			Relation vRelation = AssertSchema(vProvider, vStore, "varchar");
			Assert.Equal(IntegrityAction.Cascade, vRelation.OnDelete);
			Column vId = vStore.Tables.FindByDbName("client").Columns.GetColumnByDbName("id");
			Assert.Equal("integer", vId.DbType.Value);
			Assert.True(vId.IsAutoNumber.Value);
			Assert.Equal("gw_asa.client", vStore.Tables.FindByDbName("client").FullDbName);
		}

		[Fact]
		public void SybaseProviderImportsThroughTheAseClientStandIn()
		{
			SybaseProvider vProvider = new SybaseProvider { ConnectionString = _settings.GetValue("Database.Sybase.ConnectionString", null) };

			DataStore vStore = Import(vProvider, "gw_ase");

			AssertSchema(vProvider, vStore, "varchar");
			Column vId = vStore.Tables.FindByDbName("client").Columns.GetColumnByDbName("id");
			Assert.Equal("int identity", vId.DbType.Value);
			Assert.True(vId.IsAutoNumber.Value);
			Assert.Equal("client_pkey", vStore.Tables.FindByDbName("client").PrimaryKey.DbName);
		}

		[Fact]
		public void DB2ProviderImportsThroughTheDB2ClientStandIn()
		{
			DB2Provider vProvider = new DB2Provider { ConnectionString = _settings.GetValue("Database.DB2.ConnectionString", null) };

			DataStore vStore = Import(vProvider, "gw_db2");

			Relation vRelation = AssertSchema(vProvider, vStore, "VARCHAR");
			Assert.Equal(IntegrityAction.Cascade, vRelation.OnDelete);
			Assert.Equal(IntegrityAction.NoAction, vRelation.OnUpdate);
		}
	}
}
