// Stand-in: the migration SQL generator of the small EF6 provider for PostgreSQL in stubs/. It writes the
// operations that these migrations and EF's history table produce as PostgreSQL DDL. EF runs a migration
// statement as SQL text alone, so the values that EF puts in it (history rows, column defaults) are literals.
namespace Npgsql
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Data.Entity.Migrations.Model;
    using System.Data.Entity.Migrations.Sql;
    using System.Linq;

    public class NpgsqlMigrationSqlGenerator : MigrationSqlGenerator
    {
        private static readonly NpgsqlProviderManifest Manifest = new NpgsqlProviderManifest();

        /// <summary>
        /// This stub ignores the manifest token, while the EF6 Npgsql provider reads a server
        /// version from it.
        /// </summary>
        public override IEnumerable<MigrationStatement> Generate(
            IEnumerable<MigrationOperation> migrationOperations, string providerManifestToken)
        {
            return migrationOperations.SelectMany(Generate).Select(sql => new MigrationStatement { Sql = sql }).ToList();
        }

        private static IEnumerable<string> Generate(MigrationOperation operation)
        {
            switch (operation)
            {
                case CreateTableOperation o:
                    return new[]
                        {
                            "CREATE SCHEMA IF NOT EXISTS " + Schema(o.Name),
                            "CREATE TABLE " + Name(o.Name) + " (" + string.Join(", ", o.Columns.Select(Column))
                            + ", CONSTRAINT " + Quote(o.PrimaryKey.Name) + " PRIMARY KEY " + Columns(o.PrimaryKey.Columns) + ")"
                        };
                case AddColumnOperation o:
                    // A required column takes its type's default in rows that already exist.
                    return new[]
                        {
                            "ALTER TABLE " + Name(o.Table) + " ADD " + Column(o.Column)
                            + (o.Column.IsNullable == false ? " DEFAULT " + NpgsqlSqlGenerator.Literal(o.Column.ClrDefaultValue) : "")
                        };
                case DropColumnOperation o:
                    return new[] { "ALTER TABLE " + Name(o.Table) + " DROP COLUMN " + Quote(o.Name) };
                case AlterColumnOperation o:
                    var column = "ALTER COLUMN " + Quote(o.Column.Name);
                    return new[]
                        {
                            "ALTER TABLE " + Name(o.Table) + " " + column + " TYPE " + Type(o.Column) + ", " + column
                            + (o.Column.IsNullable == false ? " SET NOT NULL" : " DROP NOT NULL")
                        };
                case AddForeignKeyOperation o:
                    return new[]
                        {
                            "ALTER TABLE " + Name(o.DependentTable) + " ADD CONSTRAINT " + Quote(o.Name) + " FOREIGN KEY "
                            + Columns(o.DependentColumns) + " REFERENCES " + Name(o.PrincipalTable) + " "
                            + Columns(o.PrincipalColumns) + (o.CascadeDelete ? " ON DELETE CASCADE" : "")
                        };
                case DropForeignKeyOperation o:
                    return new[] { "ALTER TABLE " + Name(o.DependentTable) + " DROP CONSTRAINT " + Quote(o.Name) };
                case CreateIndexOperation o:
                    return new[]
                        {
                            "CREATE " + (o.IsUnique ? "UNIQUE " : "") + "INDEX " + Quote(IndexName(o.Table, o.Name)) + " ON "
                            + Name(o.Table) + " " + Columns(o.Columns)
                        };
                case DropIndexOperation o:
                    return new[] { "DROP INDEX " + Schema(o.Table) + "." + Quote(IndexName(o.Table, o.Name)) };
                case DropTableOperation o:
                    return new[] { "DROP TABLE " + Name(o.Name) };
                case HistoryOperation o:
                    return o.CommandTrees.Select(NpgsqlSqlGenerator.Generate);
                default:
                    // In this stub, operation types not matched above, including renames, table
                    // moves and raw SQL, throw. The EF6 Npgsql provider's generator writes SQL for
                    // them.
                    throw new NotSupportedException(operation.GetType().Name);
            }
        }

        private static string Quote(string name)
        {
            return NpgsqlSqlGenerator.Quote(name);
        }

        // "dbo.Objekt" is the table Objekt in the schema dbo.
        private static string Name(string name)
        {
            return string.Join(".", name.Split('.').Select(Quote));
        }

        private static string Schema(string table)
        {
            return Quote(table.Substring(0, table.IndexOf('.')));
        }

        // PostgreSQL index names are unique in a schema, and EF's (IX_ObjektId) repeat across tables.
        private static string IndexName(string table, string name)
        {
            return table.Substring(table.IndexOf('.') + 1) + "_" + name;
        }

        private static string Columns(IEnumerable<string> names)
        {
            return "(" + string.Join(", ", names.Select(Quote)) + ")";
        }

        private static string Column(ColumnModel column)
        {
            return Quote(column.Name) + " " + Type(column) + (column.IsNullable == false ? " NOT NULL" : "");
        }

        private static string Type(ColumnModel column)
        {
            if (column.IsIdentity)
            {
                return "serial";
            }

            var name = Manifest.GetStoreTypes().First(t => t.PrimitiveTypeKind == column.Type).Name;
            return column.Type == PrimitiveTypeKind.Decimal
                ? name + "(" + (column.Precision ?? 18) + ", " + (column.Scale ?? 2) + ")"
                : name;
        }
    }
}
