/*
 * Drives the app's migrations with EF's DbMigrator against PostgreSQL and checks the outcome by
 * reading the system catalogs. xUnit builds a new instance for each test, so each test gets a new
 * database name; the first Update has the provider create that database, and Dispose drops it.
 * Query runs catalog SQL against schema dbo and returns one string per row, such as the
 * table-and-columns lines of Tables. GetDatabaseMigrations lists the applied migrations newest
 * first, which the First() checks rely on.
 */
namespace dipl.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Migrations;
    using System.Linq;
    using dipl.Migrations;
    using Npgsql;
    using Xunit;

    // Each test runs EF's DbMigrator on a database of its own, on the server that DIPL_TEST_CONNECTION names.
    public class MigrationTests : IDisposable
    {
        /// <summary>
        /// Falls back to a local server when the variable is unset. The string names no database,
        /// because the field below adds one.
        /// </summary>
        private static readonly string Server
            = Environment.GetEnvironmentVariable("DIPL_TEST_CONNECTION") ?? "Host=localhost;Username=dipl;Password=dipl";

        /// <summary>
        /// The name is dipl_test_ plus 32 hex digits with no dashes, 42 characters in all, which is
        /// within PostgreSQL's 63-byte identifier limit.
        /// </summary>
        private readonly string connectionString = new NpgsqlConnectionStringBuilder(Server)
            { Database = "dipl_test_" + Guid.NewGuid().ToString("N") }.ConnectionString;

        [Fact]
        public void Update_to_latest_builds_the_schema_of_the_migrations()
        {
            // Passing null migrates to the latest migration, so every migration of the assembly
            // should appear in the history.
            Update(null);

            Assert.Equal(12, Migrator().GetDatabaseMigrations().Count());
            // Nullable columns carry no suffix. The serial keys show as integer not null, and the
            // nullable coordinates show as numeric(12,6) from HasPrecision.
            Assert.Equal(
                new[]
                    {
                        "Adresa(ID integer not null, Longitude numeric(12,6), Latitude numeric(12,6))",
                        "Kontakt(ID integer not null, KontaktTypID integer not null, ObjektID integer not null, Hodnota text)",
                        "KontaktTyp(ID integer not null, Nazev text)",
                        "Objekt(ID integer not null, Skryto boolean not null)",
                        "ObjektPristupnost(ObjektId integer not null, PristupnostID integer not null)",
                        "ObjektStitek(ObjektId integer not null, StitekId integer not null)",
                        "Oprojektu(ID integer not null, Popis text)",
                        "Pristup(ID integer not null, PristupCol text, PocetBoduCol text, ImgID integer not null, ImgSize integer not null, ImgName text, ImgData bytea)",
                        "Stitek(ID integer not null, Nazev text, Popis text)",
                        "__MigrationHistory(MigrationId text not null, ContextKey text not null, Model bytea not null, ProductVersion text not null)",
                    },
                Query(Tables));
            // Double quotes are stripped from pg_get_constraintdef so that quoted names compare
            // bare. Each foreign key shows ON DELETE CASCADE, which the AddForeignKey case writes
            // when CascadeDelete is set.
            Assert.Equal(
                new[]
                    {
                        "FK_dbo.Kontakt_dbo.KontaktTyp_KontaktTypID FOREIGN KEY (KontaktTypID) REFERENCES dbo.KontaktTyp(ID) ON DELETE CASCADE",
                        "FK_dbo.Kontakt_dbo.Objekt_ObjektID FOREIGN KEY (ObjektID) REFERENCES dbo.Objekt(ID) ON DELETE CASCADE",
                        "FK_dbo.ObjektPristupnost_dbo.Objekt_ObjektId FOREIGN KEY (ObjektId) REFERENCES dbo.Objekt(ID) ON DELETE CASCADE",
                        "FK_dbo.ObjektPristupnost_dbo.Pristup_PristupnostID FOREIGN KEY (PristupnostID) REFERENCES dbo.Pristup(ID) ON DELETE CASCADE",
                        "FK_dbo.ObjektStitek_dbo.Objekt_ObjektId FOREIGN KEY (ObjektId) REFERENCES dbo.Objekt(ID) ON DELETE CASCADE",
                        "FK_dbo.ObjektStitek_dbo.Stitek_StitekId FOREIGN KEY (StitekId) REFERENCES dbo.Stitek(ID) ON DELETE CASCADE",
                        "PK_dbo.Adresa PRIMARY KEY (ID)",
                        "PK_dbo.Kontakt PRIMARY KEY (ID)",
                        "PK_dbo.KontaktTyp PRIMARY KEY (ID)",
                        "PK_dbo.Objekt PRIMARY KEY (ID)",
                        "PK_dbo.ObjektPristupnost PRIMARY KEY (ObjektId, PristupnostID)",
                        "PK_dbo.ObjektStitek PRIMARY KEY (ObjektId, StitekId)",
                        "PK_dbo.Oprojektu PRIMARY KEY (ID)",
                        "PK_dbo.Pristup PRIMARY KEY (ID)",
                        "PK_dbo.Stitek PRIMARY KEY (ID)",
                        "PK_dbo.__MigrationHistory PRIMARY KEY (MigrationId, ContextKey)",
                    },
                Query(
                    "SELECT conname || ' ' || replace(pg_get_constraintdef(oid), '\"', '') FROM pg_constraint"
                    + " WHERE connamespace = @schema::regnamespace ORDER BY 1"));
            // Primary key indexes are skipped by their PK prefix. The regex keeps the
            // parenthesised column list of indexdef, so an index on "KontaktTypID" of Kontakt
            // reads Kontakt (KontaktTypID).
            Assert.Equal(
                new[]
                    {
                        "Kontakt (KontaktTypID)", "Kontakt (ObjektID)", "ObjektPristupnost (ObjektId)",
                        "ObjektPristupnost (PristupnostID)", "ObjektStitek (ObjektId)", "ObjektStitek (StitekId)",
                    },
                Query(
                    "SELECT tablename || ' ' || replace(substring(indexdef from '\\(.*\\)'), '\"', '') FROM pg_indexes"
                    + " WHERE schemaname = @schema AND indexname NOT LIKE 'PK%' ORDER BY 1"));
        }

        [Fact]
        public void Update_to_a_named_migration_moves_up_and_down()
        {
            // Going up in two steps checks that Update continues correctly from a partly migrated
            // database.
            Update("ObjektStitky");
            Update("Oprojektu");

            Assert.Equal("201602262153506_Oprojektu", Migrator().GetDatabaseMigrations().First());
            Assert.Contains("Oprojektu(ID integer not null, Popis text)", Query(Tables));

            // A target older than the current one makes DbMigrator run the Down methods of the
            // later migrations, newest first.
            Update("ObjektStitky");

            Assert.Equal("201601312129341_ObjektStitky", Migrator().GetDatabaseMigrations().First());
            // At ObjektStitky the schema still holds Pristupnost and Spojeni and has none of the
            // Kontakt or Oprojektu tables.
            Assert.Equal(
                new[] { "Adresa", "Objekt", "ObjektStitek", "Pristupnost", "Spojeni", "Stitek", "__MigrationHistory" },
                Query(Tables).Select(t => t.Substring(0, t.IndexOf('('))));
        }

        [Fact]
        public void Update_to_0_rolls_everything_back()
        {
            Update(null);

            // The target "0" means the state before any migration. The history table goes too, so
            // Tables returns no rows.
            Update("0");

            Assert.Empty(Migrator().GetDatabaseMigrations());
            Assert.Empty(Query(Tables));
        }

        [Fact]
        public void Required_columns_added_to_existing_rows_take_the_default_of_their_type()
        {
            Update("ObjektPristupnosti");
            // The rows exist before the later migrations add the required Skryto, ImgID and
            // ImgSize columns. The AddColumn case gives those columns DEFAULT FALSE and DEFAULT 0
            // through Literal of the CLR default.
            Query("INSERT INTO dbo.\"Objekt\" DEFAULT VALUES; INSERT INTO dbo.\"Pristup\" DEFAULT VALUES");

            Update("ImagePristupnost");

            Assert.Equal(new[] { "false" }, Query("SELECT \"Skryto\"::text FROM dbo.\"Objekt\""));
            // Concatenating with || turns both ints into text, so the single row reads "0 0".
            Assert.Equal(new[] { "0 0" }, Query("SELECT \"ImgID\" || ' ' || \"ImgSize\" FROM dbo.\"Pristup\""));
        }

        [Fact]
        public void A_failing_Down_leaves_the_database_as_it_was()
        {
            Update(null);
            // This row is what makes the Down of DeleteSpojeni fail.
            Query("INSERT INTO dbo.\"Objekt\" DEFAULT VALUES");
            var before = Query(Tables);

            // DeleteSpojeni's Down gives the existing object SpojeniID 0, which no Spojeni row has.
            Assert.ThrowsAny<Exception>(() => Update("Kontakt_KontaktTyp_Objekt"));

            // The failed Update must leave the same tables and columns and the same 12 applied
            // migrations as before it ran.
            Assert.Equal(before, Query(Tables));
            Assert.Equal(12, Migrator().GetDatabaseMigrations().Count());
        }

        public void Dispose()
        {
            // Pooled connections to the test database would otherwise stay open, and PostgreSQL
            // refuses to drop a database that has connections.
            NpgsqlConnection.ClearAllPools();
            // Drops from the postgres maintenance database, since a database cannot be dropped
            // while connected to it. IF EXISTS covers a test that failed before its database was
            // created.
            using (var server = new NpgsqlConnection(new NpgsqlConnectionStringBuilder(Server) { Database = "postgres" }.ConnectionString))
            using (var command = new NpgsqlCommand(
                "DROP DATABASE IF EXISTS " + new NpgsqlCommandBuilder().QuoteIdentifier(new NpgsqlConnectionStringBuilder(connectionString).Database), server))
            {
                server.Open();
                command.ExecuteNonQuery();
            }
        }

        // Each table of the schema dbo with its columns, in their order.
        private const string Tables
            = "SELECT c.relname || '(' || string_agg(a.attname || ' ' || format_type(a.atttypid, a.atttypmod)"
              + " || CASE WHEN a.attnotnull THEN ' not null' ELSE '' END, ', ' ORDER BY a.attnum) || ')'"
              + " FROM pg_attribute a JOIN pg_class c ON c.oid = a.attrelid"
              + " WHERE c.relnamespace = @schema::regnamespace AND c.relkind = 'r' AND a.attnum > 0 AND NOT a.attisdropped"
              + " GROUP BY c.relname ORDER BY 1";

        private DbMigrator Migrator()
        {
            // Each call builds a new migrator whose Configuration targets this test's database
            // under the invariant name Npgsql, which NpgsqlDbConfiguration registers.
            return new DbMigrator(new Configuration { TargetDatabase = new DbConnectionInfo(connectionString, "Npgsql") });
        }

        private void Update(string targetMigration)
        {
            Migrator().Update(targetMigration);
        }

        private List<string> Query(string sql)
        {
            using (var connection = new NpgsqlConnection(connectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                command.Parameters.AddWithValue("schema", "dbo");
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    var rows = new List<string>();
                    while (reader.Read())
                    {
                        rows.Add(reader.GetString(0));
                    }

                    return rows;
                }
            }
        }
    }
}
