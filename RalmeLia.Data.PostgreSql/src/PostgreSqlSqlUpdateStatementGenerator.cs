namespace RalmeLia.Data.PostgreSql;
/// <summary>
/// Defines a custom class that inherits from <see cref="SqlUpdateStatementGenerator"/> 
/// and is used by the parser to store a parsed PostgreSql UPDATE statement.
/// </summary>
internal class PostgreSqlSqlUpdateStatementGenerator : SqlUpdateStatementGenerator
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PostgreSqlSqlUpdateStatementGenerator"/> class.
    /// </summary>
    public PostgreSqlSqlUpdateStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
        : base(factory, helper, typeMapper)
    { }
}
