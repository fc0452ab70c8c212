using IBM.Data.Db2;
using RalmeLia.Data.DB2;
using System.Data.Common;

namespace RalmeLia.Data.Informix
{
    /// <summary>
    /// Data context on an Informix database through the IBM Db2 driver: the driver plumbing of
    /// the DB2 provider with the Informix dialect, type mapping and schema queries.
    /// </summary>
    public class InformixDataContext : DataContext
    {
        /// <summary>
        /// The DB2 provider factory and connection wrappers are reused unchanged. Only SQL
        /// generation, schema reading and routine parsing use Informix classes.
        /// </summary>
        public InformixDataContext(IDataContextOptions dataContextOptions)
            : base(dataContextOptions)
        {
            AdoDbProviderFactory = new DB2AdoDbProviderFactory(this);
            AdoDbSqlProvider = new InformixAdoDbSqlProvider(ContextOptions);
            AdoDbSchemaProvider = new InformixAdoDbSchemaProvider(this);
            PbFunctionSyntaxParser = new InformixFunctionSyntaxParser(this);
            PbProcedureSyntaxParser = new InformixProcedureSyntaxParser(this);
            // This must run after AdoDbSqlProvider is assigned, because it takes that provider's
            // generation helper and type mapper.
            PbCrudSqlSyntaxParser = new InformixPbCrudSqlSyntaxParser(AdoDbSqlProvider.SqlGenerationHelper,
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
            return new DB2AdoDbConnection(connectionString);
        }

        internal override IAdoDbConnection CreateAdoDbConnection(DbConnection dbConnection)
        {
            // The cast throws InvalidCastException for any connection that is not a DB2Connection.
            return new DB2AdoDbConnection((DB2Connection)dbConnection);
        }
    }

    internal class InformixAdoDbSqlProvider : AdoDbSqlProvider
    {
        public InformixAdoDbSqlProvider(IDataContextOptions options)
            : this(new InformixSqlGenerationHelper(options), new InformixTypeMapper(options))
        {
        }

        private InformixAdoDbSqlProvider(InformixSqlGenerationHelper sqlGenerationHelper, ITypeMapper typeMapper)
            : base(sqlGenerationHelper, new InformixUpdateSqlGenerator(sqlGenerationHelper), typeMapper)
        {
            // This is assigned after the base constructor has stored the helper and mapper, so it
            // reads them back through the base properties.
            SqlStatementFactory = new InformixSqlStatementFactory(SqlGenerationHelper, TypeMapper);
        }

        public override ISqlStatementFactory SqlStatementFactory { get; }
    }
}
