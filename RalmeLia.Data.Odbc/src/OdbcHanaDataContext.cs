/*
 * Sets up a HANA data context over ODBC. Both constructors fill the same get-only overrides in the
 * same order: the provider factory, the SQL provider, the schema provider, then the three syntax
 * parsers. AdoDbSqlProvider must be assigned before the CRUD parser, because that parser takes the
 * SQL provider's generation helper and type mapper. CreateAdoDbConnection wraps either a
 * connection string or an existing connection, and an existing connection must be an
 * OdbcConnection.
 */
using System.Data.Common;
using System.Data.Odbc;

namespace RalmeLia.Data.Odbc
{
    public class OdbcHanaDataContext : DataContext
    {
        public OdbcHanaDataContext(IDataContextOptions dataContextOptions) : base(dataContextOptions)
        {
            this.AdoDbProviderFactory = new OdbcHanaAdoDbProviderFactory(this);
            this.AdoDbSqlProvider = new OdbcHanaAdoDbSqlProvider(ContextOptions);
            this.AdoDbSchemaProvider = new OdbcHanaAdoDbSchemaProvider(this);

            this.PbFunctionSyntaxParser = new OdbcHanaFunctionSyntaxParser(this);
            this.PbProcedureSyntaxParser = new OdbcHanaProcedureSyntaxParser(this);
            this.PbCrudSqlSyntaxParser = new OdbcHanaPbCrudSqlSyntaxParser(AdoDbSqlProvider.SqlGenerationHelper,
                AdoDbSqlProvider.TypeMapper, this.ContextOptions);
        }

        /// <summary>
        /// The options get an empty connection string; the given connection goes to the base
        /// instead.
        /// </summary>
        public OdbcHanaDataContext(OdbcConnection dbConnection) : base(dbConnection,
            new OdbcHanaDataContextOptions(string.Empty))
        {
            this.AdoDbProviderFactory = new OdbcHanaAdoDbProviderFactory(this);
            this.AdoDbSqlProvider = new OdbcHanaAdoDbSqlProvider(ContextOptions);
            this.AdoDbSchemaProvider = new OdbcHanaAdoDbSchemaProvider(this);

            this.PbFunctionSyntaxParser = new OdbcHanaFunctionSyntaxParser(this);
            this.PbProcedureSyntaxParser = new OdbcHanaProcedureSyntaxParser(this);
            this.PbCrudSqlSyntaxParser = new OdbcHanaPbCrudSqlSyntaxParser(AdoDbSqlProvider.SqlGenerationHelper,
                AdoDbSqlProvider.TypeMapper, this.ContextOptions);
        }

        internal override IAdoDbProviderFactory AdoDbProviderFactory { get; }

        internal override IAdoDbSchemaProvider AdoDbSchemaProvider { get; }

        internal override IAdoDbSqlProvider AdoDbSqlProvider { get; }

        internal override FunctionSyntaxParser PbFunctionSyntaxParser { get; }

        internal override ProcedureSyntaxParser PbProcedureSyntaxParser { get; }

        internal override IPbCrudSqlSyntaxParser PbCrudSqlSyntaxParser { get; }

        internal override IAdoDbConnection CreateAdoDbConnection(string connectionString)
        {
            return new OdbcHanaAdoDbConnection(connectionString, this.ContextOptions);
        }

        internal override IAdoDbConnection CreateAdoDbConnection(DbConnection dbConnection)
        {
            // Throws InvalidCastException when the connection is not an OdbcConnection.
            return new OdbcHanaAdoDbConnection((OdbcConnection)dbConnection, this.ContextOptions);
        }
    }
}
