namespace RalmeLia.Data.PostgreSql;

/// <summary>
/// Defines a custom class that inherits from <see cref="SqlRawStatementGenerator"/> 
/// and is used by the parser to store a parsed PostgreSql unsupported DDL or DML statement.
/// </summary>
internal class PostgreSqlSqlRawStatementGenerator : SqlRawStatementGenerator
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PostgreSqlSqlRawStatementGenerator"/> class.
    /// </summary>
    public PostgreSqlSqlRawStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
        : base(factory, helper, typeMapper)
    { }
}
