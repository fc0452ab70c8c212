namespace RalmeLia.Data.DB2;

/// <summary>
/// Defines a custom class that inherits from <see cref="SqlRawStatementGenerator"/> 
/// and is used by the parser to store a parsed DB2 unsupported DDL or DML statement.
/// </summary>
internal class DB2SqlRawStatementGenerator : SqlRawStatementGenerator
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DB2SqlRawStatementGenerator"/> class.
    /// </summary>
    public DB2SqlRawStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
        : base(factory, helper, typeMapper)
    { }
}
