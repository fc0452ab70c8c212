namespace RalmeLia.Data.PostgreSql;
/// <summary>
/// Defines a custom class that inherits from <see cref="SqlInsertStatementGenerator"/> 
/// and is used by the parser to store a parsed PostgreSql INSERT statement.
/// </summary>
internal class PostgreSqlSqlInsertStatementGenerator : SqlInsertStatementGenerator
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PostgreSqlSqlInsertStatementGenerator"/> class.
    /// </summary>
    public PostgreSqlSqlInsertStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
        : base(factory, helper, typeMapper)
    { }
}
