// Stand-in: the provider services of the small EF6 provider for PostgreSQL in stubs/. Connections and
// commands go through Npgsql; SQL comes from NpgsqlSqlGenerator.
namespace Npgsql
{
    using System.Data.Common;
    using System.Data.Entity.Core.Common;
    using System.Data.Entity.Core.Common.CommandTrees;
    using System.Data.Entity.Core.Metadata.Edm;

    public class NpgsqlServices : DbProviderServices
    {
        public static readonly NpgsqlServices Instance = new NpgsqlServices();

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            // This stub uses a fixed token, while the EF6 Npgsql provider takes it from the
            // server's version.
            return "PostgreSQL";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new NpgsqlProviderManifest();
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(
            DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = new NpgsqlCommand(NpgsqlSqlGenerator.Generate(commandTree));
            foreach (var parameter in commandTree.Parameters)
            {
                command.Parameters.Add(new NpgsqlParameter { ParameterName = parameter.Key });
            }

            return CreateCommandDefinition(command);
        }

        protected override bool DbDatabaseExists(
            DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            return ExecuteOnServer(connection, "SELECT 1 FROM pg_database WHERE datname = @name") != null;
        }

        protected override void DbCreateDatabase(
            DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            ExecuteOnServer(connection, "CREATE DATABASE " + NpgsqlSqlGenerator.Quote(connection.Database));
        }

        // Runs on the server's maintenance database, since the connection's own database may not exist yet.
        private static object ExecuteOnServer(DbConnection connection, string sql)
        {
            var builder = new NpgsqlConnectionStringBuilder(connection.ConnectionString) { Database = "postgres" };
            using (var server = new NpgsqlConnection(builder.ConnectionString))
            using (var command = new NpgsqlCommand(sql, server))
            {
                command.Parameters.AddWithValue("name", connection.Database);
                server.Open();
                return command.ExecuteScalar();
            }
        }
    }
}
