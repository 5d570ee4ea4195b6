// Stand-in for an Entity Framework 6 provider for PostgreSQL, which NuGet does not serve here: only what EF calls
// for the shop's database-first model. It turns EF's command trees into SQL whose values are parameters,
// and Npgsql runs that SQL on the real database.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;
using Npgsql;

namespace Stubs
{
    public class PostgresProviderServices : DbProviderServices
    {
        public static readonly PostgresProviderServices Instance = new PostgresProviderServices();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = new NpgsqlCommand();
            foreach (var parameter in commandTree.Parameters)
                command.Parameters.Add(new NpgsqlParameter(parameter.Key, DbTypeOf(parameter.Value)));
            command.CommandText = new SqlWriter(command).Write(commandTree);
            return CreateCommandDefinition(command);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            // The token is fixed here and the connection is never opened; the Npgsql provider
            // derives it from the server version.
            return "15";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new Manifest();
        }

        internal static DbType DbTypeOf(TypeUsage type)
        {
            return (DbType)Enum.Parse(typeof(DbType), ((PrimitiveType)type.EdmType).PrimitiveTypeKind.ToString());
        }
    }

    // The store types of the schema: int4, float8 and text.
    class Manifest : DbXmlEnabledProviderManifest
    {
        const string Types = "<ProviderManifest Namespace=\"PostgreSQL\" xmlns=\"http://schemas.microsoft.com/ado/2006/04/edm/providermanifest\"><Types>"
            + "<Type Name=\"int4\" PrimitiveTypeKind=\"Int32\"/><Type Name=\"float8\" PrimitiveTypeKind=\"Double\"/>"
            + "<Type Name=\"text\" PrimitiveTypeKind=\"String\"><FacetDescriptions><MaxLength DefaultValue=\"1073741823\" Constant=\"true\"/>"
            + "<Unicode DefaultValue=\"true\" Constant=\"true\"/><FixedLength DefaultValue=\"false\" Constant=\"true\"/></FacetDescriptions></Type></Types></ProviderManifest>";

        public Manifest() : base(XmlReader.Create(new StringReader(Types))) { }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            var kind = ((PrimitiveType)storeType.EdmType).PrimitiveTypeKind;
            var edmType = PrimitiveType.GetEdmPrimitiveType(kind);
            return kind == PrimitiveTypeKind.String ? TypeUsage.CreateStringTypeUsage(edmType, true, false) : TypeUsage.CreateDefaultTypeUsage(edmType);
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            // Throws for any EDM type here, so whatever asks the provider to map a model type to a
            // store type, as Code First does, fails; a full provider returns the matching store
            // type.
            throw new NotSupportedException();
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            // Throws here; a full provider manifest returns the store schema definition and
            // mapping XML that Entity Framework's tools read.
            throw new NotSupportedException();
        }
    }

    class SqlWriter
    {
        static readonly Dictionary<DbExpressionKind, string> Operators = new Dictionary<DbExpressionKind, string>
        {
            { DbExpressionKind.Equals, " = " }, { DbExpressionKind.And, " AND " }, { DbExpressionKind.Or, " OR " }
        };

        readonly NpgsqlCommand command;

        public SqlWriter(NpgsqlCommand command)
        {
            this.command = command;
        }

        public string Write(DbCommandTree tree)
        {
            switch (tree)
            {
                case DbQueryCommandTree query:
                    return Sql(query.Query);
                case DbInsertCommandTree insert:
                    var clauses = insert.SetClauses.Cast<DbSetClause>().ToList();
                    return "INSERT INTO " + From(insert.Target) + " (" + string.Join(", ", clauses.Select(Column))
                        + ") VALUES (" + string.Join(", ", clauses.Select(c => Sql(c.Value))) + ")" + Returning(insert.Returning);
                case DbUpdateCommandTree update:
                    return "UPDATE " + From(update.Target) + " SET " + string.Join(", ", update.SetClauses.Cast<DbSetClause>().Select(c => Column(c) + " = " + Sql(c.Value)))
                        + " WHERE " + Sql(update.Predicate) + Returning(update.Returning);
                case DbDeleteCommandTree delete:
                    return "DELETE FROM " + From(delete.Target) + " WHERE " + Sql(delete.Predicate);
            }
            throw new NotSupportedException(tree.CommandTreeKind.ToString());
        }

        string Sql(DbExpression expression)
        {
            switch (expression)
            {
                case DbProjectExpression project:
                    return "SELECT " + Columns(project.Projection) + " FROM " + From(project.Input);
                case DbFilterExpression filter:
                    return "SELECT * FROM " + From(filter.Input) + " WHERE " + Sql(filter.Predicate);
                case DbPropertyExpression property:
                    return Sql(property.Instance) + "." + Name(property.Property.Name);
                case DbVariableReferenceExpression variable:
                    return Name(variable.VariableName);
                case DbParameterReferenceExpression parameter:
                    return "@" + parameter.ParameterName;
                case DbConstantExpression constant:
                    var name = "c" + command.Parameters.Count;
                    command.Parameters.Add(new NpgsqlParameter(name, PostgresProviderServices.DbTypeOf(constant.ResultType)) { Value = constant.Value });
                    return "@" + name;
                case DbNullExpression _:
                    return "NULL";
                case DbIsNullExpression isNull:
                    return "(" + Sql(isNull.Argument) + " IS NULL)";
                case DbBinaryExpression binary when Operators.ContainsKey(binary.ExpressionKind):
                    return "(" + Sql(binary.Left) + Operators[binary.ExpressionKind] + Sql(binary.Right) + ")";
            }
            // Any other expression, such as sorting, joins, limits, comparisons other than
            // equality or function calls, throws here, where a full provider translates it into
            // SQL.
            throw new NotSupportedException(expression.ExpressionKind.ToString());
        }

        string From(DbExpressionBinding binding)
        {
            var scan = binding.Expression as DbScanExpression;
            return (scan != null ? Name(scan.Target.Name) : "(" + Sql(binding.Expression) + ")") + " AS " + Name(binding.VariableName);
        }

        string Columns(DbExpression row)
        {
            var properties = ((RowType)row.ResultType.EdmType).Properties;
            return string.Join(", ", ((DbNewInstanceExpression)row).Arguments.Select((argument, i) => Sql(argument) + " AS " + Name(properties[i].Name)));
        }

        string Returning(DbExpression returning)
        {
            return returning == null ? "" : " RETURNING " + Columns(returning);
        }

        static string Column(DbSetClause clause)
        {
            return Name(((DbPropertyExpression)clause.Property).Property.Name);
        }

        static string Name(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }
}
