namespace RalmeLia.Data.PostgreSql;
/// <summary>
/// Defines a custom class that inherits from <see cref="SqlProcedureStatementGenerator"/> 
/// and is used by the parser to store a parsed PostgreSql PROCEDURE statement.
/// </summary>
internal class PostgreSqlSqlProcedureStatementGenerator : SqlProcedureStatementGenerator
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PostgreSqlSqlProcedureStatementGenerator"/> class.
    /// </summary>
    public PostgreSqlSqlProcedureStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
        : base(factory, helper, typeMapper)
    { }
}
