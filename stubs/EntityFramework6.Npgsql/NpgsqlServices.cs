// Stand-in for EntityFramework6.Npgsql (not served): EF6 provider services over Npgsql, with SQL
// for only the command trees that the MyStore model produces.
using System;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;

namespace Npgsql
{
    public class NpgsqlServices : DbProviderServices
    {
        public static readonly NpgsqlServices Instance = new NpgsqlServices();

        protected override string GetDbProviderManifestToken(DbConnection connection) => throw new NotSupportedException();

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => new Manifest();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = new NpgsqlCommand();
            // Only the expression kinds listed here get SQL, and any other throws
            // NotSupportedException, while the real Npgsql provider translates whole EF query
            // trees, including filters and joins.
            string Sql(DbExpression e) => e switch
            {
                DbProjectExpression p => $"SELECT {Sql(p.Projection)} FROM {Sql(p.Input.Expression)}",
                DbNewInstanceExpression n => string.Join(", ", n.Arguments.Select(Sql)),
                DbScanExpression s => $"\"{s.Target.Name}\"",
                DbPropertyExpression p => $"\"{p.Property.Name}\"",
                DbComparisonExpression c when c.ExpressionKind == DbExpressionKind.Equals => $"{Sql(c.Left)} = {Sql(c.Right)}",
                DbNullExpression _ => "NULL",
                DbConstantExpression c => "@" + command.Parameters.AddWithValue("p" + command.Parameters.Count, c.Value).ParameterName,
                _ => throw new NotSupportedException(e.ExpressionKind.ToString())
            };
            var sets = (commandTree as DbInsertCommandTree)?.SetClauses ?? (commandTree as DbUpdateCommandTree)?.SetClauses;
            string Join(Func<DbSetClause, string> part) => string.Join(", ", sets.Cast<DbSetClause>().Select(part));
            command.CommandText = commandTree switch
            {
                DbQueryCommandTree q => Sql(q.Query),
                DbInsertCommandTree i => $"INSERT INTO {Sql(i.Target.Expression)} ({Join(s => Sql(s.Property))}) VALUES ({Join(s => Sql(s.Value))})"
                    + (i.Returning == null ? "" : " RETURNING " + Sql(i.Returning)),
                DbUpdateCommandTree u => $"UPDATE {Sql(u.Target.Expression)} SET {Join(s => Sql(s.Property) + " = " + Sql(s.Value))} WHERE {Sql(u.Predicate)}",
                DbDeleteCommandTree d => $"DELETE FROM {Sql(d.Target.Expression)} WHERE {Sql(d.Predicate)}",
                _ => throw new NotSupportedException(commandTree.CommandTreeKind.ToString())
            };
            return CreateCommandDefinition(command);
        }

        class Manifest : DbXmlEnabledProviderManifest
        {
            public Manifest() : base(XmlReader.Create(new StringReader(
                "<ProviderManifest Namespace='Npgsql' xmlns='http://schemas.microsoft.com/ado/2006/04/edm/providermanifest'><Types>"
                + "<Type Name='int4' PrimitiveTypeKind='Int32' /><Type Name='text' PrimitiveTypeKind='String'><FacetDescriptions><MaxLength DefaultValue='1073741823' Constant='true' />"
                + "<Unicode DefaultValue='true' Constant='true' /><FixedLength DefaultValue='false' Constant='true' /></FacetDescriptions></Type></Types></ProviderManifest>"))) { }

            public override TypeUsage GetEdmType(TypeUsage storeType) =>
                TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind));

            /// <summary>
            /// This always throws in this stub, while the real manifest maps each EDM type to an
            /// Npgsql store type.
            /// </summary>
            public override TypeUsage GetStoreType(TypeUsage edmType) => throw new NotSupportedException();

            protected override XmlReader GetDbInformation(string informationType) => throw new NotSupportedException(informationType);
        }
    }
}
