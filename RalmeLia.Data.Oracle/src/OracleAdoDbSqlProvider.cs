/*
 * Assembles the Oracle SQL provider around a single generation helper, which the base class, the
 * update SQL generator and the statement factory all share.
 */
namespace RalmeLia.Data.Oracle;

internal class OracleAdoDbSqlProvider : AdoDbSqlProvider
{
    /// <summary>
    /// Chaining to the private constructor lets one helper instance reach both the base and the
    /// update generator.
    /// </summary>
    public OracleAdoDbSqlProvider(IDataContextOptions options) : 
        this(new OracleSqlGenerationHelper(options), new OracleTypeMapper(options)){        
    }

    private OracleAdoDbSqlProvider(OracleSqlGenerationHelper oracleSqlGenerationHelper, ITypeMapper typeMapper) :
        base(oracleSqlGenerationHelper, new OracleUpdateSqlGenerator(oracleSqlGenerationHelper), typeMapper)
    {
        // Assigned in the constructor body, after the base constructor has run, and reads
        // SqlGenerationHelper and TypeMapper from this instance.
        SqlStatementFactory = new OracleSqlStatementFactory(SqlGenerationHelper, TypeMapper);
    }

    public override ISqlStatementFactory SqlStatementFactory { get; }
}
