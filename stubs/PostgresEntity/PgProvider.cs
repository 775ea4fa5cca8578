// Stand-in for an Entity Framework (System.Data.Entity) provider for PostgreSQL: turns EF's command trees into SQL run through Npgsql.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Common.CommandTrees;
using System.Data.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;
using Npgsql;

namespace PostgresEntity
{
    public sealed class PgProviderFactory : DbProviderFactory, IServiceProvider
    {
        public static readonly PgProviderFactory Instance = new PgProviderFactory();

        public override DbConnection CreateConnection() => new NpgsqlConnection();

        public object GetService(Type serviceType) => serviceType == typeof(DbProviderServices) ? PgProviderServices.Instance : null;
    }

    sealed class PgProviderServices : DbProviderServices
    {
        public static readonly PgProviderServices Instance = new PgProviderServices();

        protected override string GetDbProviderManifestToken(DbConnection connection) => "15";

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => new PgProviderManifest();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = new NpgsqlCommand();
            foreach (var p in commandTree.Parameters)
                command.Parameters.Add(new NpgsqlParameter { ParameterName = p.Key });
            command.CommandText = new PgSqlGenerator(command).Sql(commandTree);
            return CreateCommandDefinition(command);
        }
    }

    sealed class PgProviderManifest : DbXmlEnabledProviderManifest
    {
        /// <summary>
        /// Only int4, int8 and text are mapped, so GetStoreType throws for any other model type; a
        /// full PostgreSQL provider maps many more types.
        /// </summary>
        const string Xml = @"<ProviderManifest Namespace=""PostgreSql"" xmlns=""http://schemas.microsoft.com/ado/2006/04/edm/providermanifest""><Types>
<Type Name=""int4"" PrimitiveTypeKind=""Int32"" /><Type Name=""int8"" PrimitiveTypeKind=""Int64"" />
<Type Name=""text"" PrimitiveTypeKind=""String""><FacetDescriptions><MaxLength Minimum=""1"" Maximum=""1073741823"" DefaultValue=""1073741823"" Constant=""false"" /><Unicode DefaultValue=""true"" Constant=""true"" /><FixedLength DefaultValue=""false"" Constant=""true"" /></FacetDescriptions></Type>
</Types></ProviderManifest>";

        public PgProviderManifest() : base(XmlReader.Create(new StringReader(Xml))) { }

        public override TypeUsage GetEdmType(TypeUsage storeType) => Usage(PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind));

        public override TypeUsage GetStoreType(TypeUsage edmType) => Usage(GetStoreTypes().First(t => t.PrimitiveTypeKind == ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind));

        static TypeUsage Usage(PrimitiveType type) => type.PrimitiveTypeKind == PrimitiveTypeKind.String ? TypeUsage.CreateStringTypeUsage(type, true, false) : TypeUsage.CreateDefaultTypeUsage(type);

        /// <summary>
        /// Asking for store schema information throws here, where a full provider returns its
        /// schema definition and mapping documents.
        /// </summary>
        protected override XmlReader GetDbInformation(string informationType) => throw new NotSupportedException(informationType);
    }

    // SQL for the trees EF sends for a single table: rows (all or filtered on equality), insert returning, update.
    sealed class PgSqlGenerator
    {
        readonly NpgsqlCommand command;

        public PgSqlGenerator(NpgsqlCommand command) { this.command = command; }

        public string Sql(DbCommandTree tree)
        {
            switch (tree)
            {
                case DbQueryCommandTree q:
                    return Sql(q.Query);
                case DbInsertCommandTree i:
                    return "INSERT INTO " + Target(i.Target) + " (" + List(i.SetClauses, s => Column(s.Property))
                        + ") VALUES (" + List(i.SetClauses, s => Sql(s.Value)) + ")" + Returning(i.Returning);
                case DbUpdateCommandTree u:
                    return "UPDATE " + Target(u.Target) + " SET " + List(u.SetClauses, s => Column(s.Property) + " = " + Sql(s.Value))
                        + " WHERE " + Sql(u.Predicate) + Returning(u.Returning);
            }
            // Delete and function trees throw NotSupportedException here, while a full provider
            // turns them into SQL.
            throw new NotSupportedException(tree.GetType().Name);
        }

        string Sql(DbExpression e)
        {
            switch (e)
            {
                case DbScanExpression s:
                    return "SELECT * FROM " + Name(s.Target.Name);
                case DbFilterExpression f:
                    return "SELECT * FROM " + From(f.Input) + " WHERE " + Sql(f.Predicate);
                case DbProjectExpression p when p.Projection is DbNewInstanceExpression row:
                    return "SELECT " + Columns(row) + " FROM " + From(p.Input);
                case DbComparisonExpression c when c.ExpressionKind == DbExpressionKind.Equals:
                    return Sql(c.Left) + " = " + Sql(c.Right);
                case DbPropertyExpression p:
                    return Sql(p.Instance) + "." + Name(p.Property.Name);
                case DbVariableReferenceExpression v:
                    return Name(v.VariableName);
                case DbParameterReferenceExpression r:
                    return "@" + r.ParameterName;
                case DbNullExpression _:
                    return "NULL";
                case DbConstantExpression k:
                    var name = "c" + command.Parameters.Count;
                    command.Parameters.AddWithValue(name, k.Value);
                    return "@" + name;
            }
            // Anything beyond scans, filters, projections and equality throws, including joins,
            // sorts and other comparisons.
            throw new NotSupportedException(e.ExpressionKind.ToString());
        }

        static string List(IEnumerable<DbModificationClause> clauses, Func<DbSetClause, string> item) => string.Join(", ", clauses.Cast<DbSetClause>().Select(item));

        string From(DbExpressionBinding b) => "(" + Sql(b.Expression) + ") AS " + Name(b.VariableName);

        static string Target(DbExpressionBinding b) => Name(((DbScanExpression)b.Expression).Target.Name) + " AS " + Name(b.VariableName);

        string Columns(DbNewInstanceExpression row) => string.Join(", ", row.Arguments.Select((a, i) => Sql(a) + " AS " + Name(((RowType)row.ResultType.EdmType).Properties[i].Name)));

        string Returning(DbExpression returning) => returning == null ? "" : " RETURNING " + Columns((DbNewInstanceExpression)returning);

        static string Column(DbExpression property) => Name(((DbPropertyExpression)property).Property.Name);

        static string Name(string name) => "\"" + name + "\"";
    }
}
