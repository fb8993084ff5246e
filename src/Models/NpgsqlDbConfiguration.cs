namespace dipl.Models
{
    using System.Data.Entity;
    using Npgsql;

    // Connects EF to PostgreSQL under the invariant name that the connection names: Npgsql.
    public class NpgsqlDbConfiguration : DbConfiguration
    {
        public NpgsqlDbConfiguration()
        {
            SetProviderFactory("Npgsql", NpgsqlFactory.Instance);
            SetProviderServices("Npgsql", NpgsqlServices.Instance);
            SetMigrationSqlGenerator("Npgsql", () => new NpgsqlMigrationSqlGenerator());
        }
    }
}
