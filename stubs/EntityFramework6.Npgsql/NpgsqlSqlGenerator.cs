// Stand-in: turns the command trees that EF6 hands the provider in stubs/ (its history queries, and the
// insert and delete of history rows) into PostgreSQL SQL. Each relational node becomes a SELECT over the
// SELECT of its input, aliased by its variable's name.
namespace Npgsql
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity.Core.Common.CommandTrees;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Globalization;
    using System.Linq;

    internal static class NpgsqlSqlGenerator
    {
        public static string Generate(DbCommandTree commandTree)
        {
            var query = commandTree as DbQueryCommandTree;
            if (query != null)
            {
                return Sql(query.Query);
            }

            var insert = commandTree as DbInsertCommandTree;
            if (insert != null)
            {
                var clauses = insert.SetClauses.Cast<DbSetClause>().ToList();
                return "INSERT INTO " + Table(insert.Target.Expression) + " ("
                       + string.Join(", ", clauses.Select(c => Quote(((DbPropertyExpression)c.Property).Property.Name)))
                       + ") VALUES (" + string.Join(", ", clauses.Select(c => Sql(c.Value))) + ")";
            }

            // Any other tree is cast as a delete, so update trees throw an InvalidCastException in
            // this stub. The EF6 Npgsql provider writes SQL for them.
            var delete = (DbDeleteCommandTree)commandTree;
            return "DELETE FROM " + Table(delete.Target.Expression) + " AS " + Quote(delete.Target.VariableName)
                   + " WHERE " + Sql(delete.Predicate);
        }

        public static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        public static string Literal(object value)
        {
            if (value is bool)
            {
                return (bool)value ? "TRUE" : "FALSE";
            }

            if (value is string)
            {
                return "'" + ((string)value).Replace("'", "''") + "'";
            }

            if (value is byte[])
            {
                return "'\\x" + Convert.ToHexString((byte[])value) + "'::bytea";
            }

            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static string Table(DbExpression scan)
        {
            var set = ((DbScanExpression)scan).Target;
            return Quote(set.Schema) + "." + Quote(set.Table);
        }

        private static string From(DbExpression input, string variableName)
        {
            return "(" + Sql(input) + ") AS " + Quote(variableName);
        }

        private static string Columns(DbExpression row)
        {
            var names = ((RowType)row.ResultType.EdmType).Properties.Select(p => Quote(p.Name));
            return string.Join(", ", ((DbNewInstanceExpression)row).Arguments.Zip(names, (a, n) => Sql(a) + " AS " + n));
        }

        private static string Join(IEnumerable<DbExpression> arguments, string separator)
        {
            return "(" + string.Join(separator, arguments.Select(Sql)) + ")";
        }

        private static string Sql(DbExpression expression)
        {
            string separator;
            if (Operators.TryGetValue(expression.ExpressionKind, out separator))
            {
                var binary = expression as DbBinaryExpression;
                return Join(
                    binary != null ? new[] { binary.Left, binary.Right } : ((DbArithmeticExpression)expression).Arguments,
                    separator);
            }

            switch (expression.ExpressionKind)
            {
                case DbExpressionKind.Scan:
                    return "SELECT * FROM " + Table(expression);
                case DbExpressionKind.Filter:
                    var filter = (DbFilterExpression)expression;
                    return "SELECT * FROM " + From(filter.Input.Expression, filter.Input.VariableName)
                           + " WHERE " + Sql(filter.Predicate);
                case DbExpressionKind.Project:
                    var project = (DbProjectExpression)expression;
                    return "SELECT " + Columns(project.Projection) + " FROM "
                           + From(project.Input.Expression, project.Input.VariableName);
                case DbExpressionKind.Sort:
                    var sort = (DbSortExpression)expression;
                    return "SELECT * FROM " + From(sort.Input.Expression, sort.Input.VariableName) + " ORDER BY "
                           + string.Join(", ", sort.SortOrder.Select(k => Sql(k.Expression) + (k.Ascending ? "" : " DESC")));
                case DbExpressionKind.Limit:
                    var limit = (DbLimitExpression)expression;
                    return Sql(limit.Argument) + " LIMIT " + Sql(limit.Limit);
                case DbExpressionKind.GroupBy:
                    // EF's history queries only count, over the whole input. PostgreSQL's COUNT is bigint, and
                    // EF reads the count as int.
                    var groupBy = (DbGroupByExpression)expression;
                    var names = ((RowType)((CollectionType)groupBy.ResultType.EdmType).TypeUsage.EdmType).Properties;
                    // This stub ignores the group keys and writes each aggregate as COUNT,
                    // whatever its function. The EF6 Npgsql provider writes GROUP BY and the named
                    // aggregate.
                    return "SELECT " + string.Join(", ", groupBy.Aggregates.Zip(
                               names, (a, n) => "CAST(COUNT" + Join(a.Arguments, ", ") + " AS integer) AS " + Quote(n.Name)))
                           + " FROM " + From(groupBy.Input.Expression, groupBy.Input.VariableName);
                case DbExpressionKind.NewInstance:
                    // A single-row table: a collection that holds one value.
                    return "SELECT " + Sql(((DbNewInstanceExpression)expression).Arguments.Single());
                case DbExpressionKind.Constant:
                    return Literal(((DbConstantExpression)expression).Value);
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)expression).ParameterName;
                case DbExpressionKind.VariableReference:
                    return Quote(((DbVariableReferenceExpression)expression).VariableName);
                case DbExpressionKind.Property:
                    var property = (DbPropertyExpression)expression;
                    return Sql(property.Instance) + "." + Quote(property.Property.Name);
                case DbExpressionKind.Not:
                    return "(NOT " + Sql(((DbNotExpression)expression).Argument) + ")";
                case DbExpressionKind.IsNull:
                    return "(" + Sql(((DbIsNullExpression)expression).Argument) + " IS NULL)";
                case DbExpressionKind.IsEmpty:
                    return "(NOT EXISTS (" + Sql(((DbIsEmptyExpression)expression).Argument) + "))";
                case DbExpressionKind.Case:
                    var @case = (DbCaseExpression)expression;
                    return "CASE" + string.Concat(@case.When.Zip(@case.Then, (w, t) => " WHEN " + Sql(w) + " THEN " + Sql(t)))
                           + " ELSE " + Sql(@case.Else) + " END";
                case DbExpressionKind.Function:
                    var function = (DbFunctionExpression)expression;
                    return Functions[function.Function.FullName] + Join(function.Arguments, ", ");
                default:
                    // Kinds not listed, such as joins, throw in this stub, unlike in the EF6
                    // Npgsql provider.
                    throw new NotSupportedException(expression.ExpressionKind.ToString());
            }
        }

        private static readonly Dictionary<DbExpressionKind, string> Operators
            = new Dictionary<DbExpressionKind, string>
                  {
                      { DbExpressionKind.Equals, " = " },
                      { DbExpressionKind.GreaterThan, " > " },
                      { DbExpressionKind.And, " AND " },
                      { DbExpressionKind.Or, " OR " },
                      { DbExpressionKind.Plus, " + " },
                      { DbExpressionKind.Minus, " - " },
                  };

        private static readonly Dictionary<string, string> Functions
            = new Dictionary<string, string> { { "Edm.Substring", "substr" }, { "Edm.Length", "char_length" } };
    }
}
