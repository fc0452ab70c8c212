/*
 * Wires the Oracle components into a data context. Each constructor builds the provider factory,
 * the SQL provider, the schema provider and three syntax parsers, and the connection methods wrap
 * Oracle connections. Both constructors run the same wiring in the same order. The CRUD syntax
 * parser has to come after AdoDbSqlProvider because it reads that provider's helper and type
 * mapper. Several of these components are handed this while the context is still inside its
 * constructor.
 */
using Oracle.ManagedDataAccess.Client;
using System.Data.Common;

namespace RalmeLia.Data.Oracle;

public class OracleDataContext : DataContext
{
	public OracleDataContext(IDataContextOptions dataContextOptions) : base(dataContextOptions)
	{
        AdoDbProviderFactory = new OracleAdoDbProviderFactory(this);
        AdoDbSqlProvider = new OracleAdoDbSqlProvider(ContextOptions);
        AdoDbSchemaProvider = new OracleAdoDbSchemaProvider(this);
        PbFunctionSyntaxParser = new OracleFunctionSyntaxParser(this);
        PbProcedureSyntaxParser = new OracleProcedureSyntaxParser(this);
        PbCrudSqlSyntaxParser = new OraclePbCrudSqlSyntaxParser(AdoDbSqlProvider.SqlGenerationHelper, AdoDbSqlProvider.TypeMapper, ContextOptions);
    }

	/// <summary>
	/// Builds options with an empty connection string because the supplied connection is used
	/// instead; every other option keeps its Oracle default.
	/// </summary>
	public OracleDataContext(OracleConnection dbConnection) : base(dbConnection, new OracleDataContextOptions(string.Empty))
	{
        AdoDbProviderFactory = new OracleAdoDbProviderFactory(this);
        AdoDbSqlProvider = new OracleAdoDbSqlProvider(ContextOptions);
        AdoDbSchemaProvider = new OracleAdoDbSchemaProvider(this);
        PbFunctionSyntaxParser = new OracleFunctionSyntaxParser(this);
        PbProcedureSyntaxParser = new OracleProcedureSyntaxParser(this);
        PbCrudSqlSyntaxParser = new OraclePbCrudSqlSyntaxParser(AdoDbSqlProvider.SqlGenerationHelper, AdoDbSqlProvider.TypeMapper, ContextOptions);
	}

    internal override IAdoDbProviderFactory AdoDbProviderFactory { get; } 
	internal override IAdoDbSchemaProvider AdoDbSchemaProvider { get; }
	internal override IAdoDbSqlProvider AdoDbSqlProvider { get; }
	internal override FunctionSyntaxParser PbFunctionSyntaxParser { get; }
	internal override ProcedureSyntaxParser PbProcedureSyntaxParser { get; }
	internal override IPbCrudSqlSyntaxParser PbCrudSqlSyntaxParser { get; }

    internal override IAdoDbConnection CreateAdoDbConnection(string connectionString)
	{
		return new OracleAdoDbConnection(connectionString);
	}

	/// <summary>
	/// Casts to OracleConnection, so a DbConnection from another driver throws
	/// InvalidCastException.
	/// </summary>
	internal override IAdoDbConnection CreateAdoDbConnection(DbConnection dbConnection)
	{
		return new OracleAdoDbConnection((OracleConnection)dbConnection);
	}
}
