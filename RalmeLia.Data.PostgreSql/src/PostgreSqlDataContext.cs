using Npgsql;
using System.Data.Common;

namespace RalmeLia.Data.PostgreSql
{
    /// <summary>
    /// Data context on a PostgreSQL database through Npgsql.
    /// </summary>
    public class PostgreSqlDataContext : DataContext
    {
        public PostgreSqlDataContext(IDataContextOptions dataContextOptions)
            : base(dataContextOptions)
        {
            // The SQL provider must be created before the CRUD parser, which takes its generation
            // helper and type mapper.
            AdoDbProviderFactory = new PostgreSqlAdoDbProviderFactory(this);
            AdoDbSqlProvider = new PostgreSqlAdoDbSqlProvider(ContextOptions);
            AdoDbSchemaProvider = new PostgreSqlAdoDbSchemaProvider(this);
            PbFunctionSyntaxParser = new PostgreSqlFunctionSyntaxParser(this);
            PbProcedureSyntaxParser = new PostgreSqlProcedureSyntaxParser(this);
            // The parser reads the helper and mapper from the SQL provider, so it shares those
            // instances.
            PbCrudSqlSyntaxParser = new PostgreSqlPbCrudSqlSyntaxParser(AdoDbSqlProvider.SqlGenerationHelper,
                AdoDbSqlProvider.TypeMapper, ContextOptions);
        }

        internal override IAdoDbProviderFactory AdoDbProviderFactory { get; }

        internal override IAdoDbSchemaProvider AdoDbSchemaProvider { get; }

        internal override IAdoDbSqlProvider AdoDbSqlProvider { get; }

        internal override FunctionSyntaxParser PbFunctionSyntaxParser { get; }

        internal override ProcedureSyntaxParser PbProcedureSyntaxParser { get; }

        internal override IPbCrudSqlSyntaxParser PbCrudSqlSyntaxParser { get; }

        internal override IAdoDbConnection CreateAdoDbConnection(string connectionString)
        {
            return new PostgreSqlAdoDbConnection(connectionString);
        }

        internal override IAdoDbConnection CreateAdoDbConnection(DbConnection dbConnection)
        {
            // A connection that is not an NpgsqlConnection fails this cast with
            // InvalidCastException.
            return new PostgreSqlAdoDbConnection((NpgsqlConnection)dbConnection);
        }
    }
}
