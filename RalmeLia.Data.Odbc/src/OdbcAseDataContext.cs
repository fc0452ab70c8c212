/*
 * Builds an ASE data context over ODBC and fills every provider and parser the base context uses,
 * either from options or around an existing OdbcConnection. Both constructors create the same set
 * in the same order. The connection factories hand the context's options to each
 * OdbcAseAdoDbConnection.
 */
using System.Data.Odbc;

namespace RalmeLia.Data.Odbc;

public class OdbcAseDataContext : DataContext
{
    public OdbcAseDataContext(IDataContextOptions dataContextOptions)
        : base(dataContextOptions)
    {
        this.AdoDbProviderFactory = new OdbcAseAdoDbProviderFactory(this);

        this.AdoDbSqlProvider = new OdbcAseAdoDbSqlProvider(this.ContextOptions);

        this.AdoDbSchemaProvider = new OdbcAseAdoDbSchemaProvider(this);

        this.PbFunctionSyntaxParser = new OdbcAseFunctionSyntaxParser(this);

        this.PbProcedureSyntaxParser = new OdbcAseProcedureSyntaxParser(this);

        // This must follow the AdoDbSqlProvider assignment, because the CRUD parser takes its SQL
        // generation helper and type mapper from that provider.
        this.PbCrudSqlSyntaxParser = new OdbcAsePbCrudSqlSyntaxParser(this.AdoDbSqlProvider.SqlGenerationHelper, this.AdoDbSqlProvider.TypeMapper, this.ContextOptions);
    }

    /// <summary>
    /// The options created here carry an empty connection string, and the given connection is
    /// passed to the base alongside them.
    /// </summary>
    public OdbcAseDataContext(OdbcConnection dbConnection)
        : base(dbConnection, new OdbcAseDataContextOptions(string.Empty))
    {
        this.AdoDbProviderFactory = new OdbcAseAdoDbProviderFactory(this);

        this.AdoDbSqlProvider = new OdbcAseAdoDbSqlProvider(this.ContextOptions);

        this.AdoDbSchemaProvider = new OdbcAseAdoDbSchemaProvider(this);

        this.PbFunctionSyntaxParser = new OdbcAseFunctionSyntaxParser(this);

        this.PbProcedureSyntaxParser = new OdbcAseProcedureSyntaxParser(this);

        this.PbCrudSqlSyntaxParser = new OdbcAsePbCrudSqlSyntaxParser(this.AdoDbSqlProvider.SqlGenerationHelper, this.AdoDbSqlProvider.TypeMapper, this.ContextOptions);
    }

    internal override IAdoDbProviderFactory AdoDbProviderFactory { get; }

    internal override IAdoDbSchemaProvider AdoDbSchemaProvider { get; }

    internal override IAdoDbSqlProvider AdoDbSqlProvider { get; }
    internal override FunctionSyntaxParser PbFunctionSyntaxParser { get; }

    internal override ProcedureSyntaxParser PbProcedureSyntaxParser { get; }

    internal override IPbCrudSqlSyntaxParser PbCrudSqlSyntaxParser { get; }

    internal override IAdoDbConnection CreateAdoDbConnection(string connectionString)
    {
        return new OdbcAseAdoDbConnection(connectionString, this.ContextOptions);

    }
    internal override IAdoDbConnection CreateAdoDbConnection(System.Data.Common.DbConnection dbConnection)
    {
        // The cast requires an OdbcConnection, so any other DbConnection throws
        // InvalidCastException here.
        return new OdbcAseAdoDbConnection((OdbcConnection)dbConnection, this.ContextOptions);
    }
}
