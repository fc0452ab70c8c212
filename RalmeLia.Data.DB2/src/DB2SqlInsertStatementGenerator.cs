namespace RalmeLia.Data.DB2;
/// <summary>
/// Defines a custom class that inherits from <see cref="SqlInsertStatementGenerator"/> 
/// and is used by the parser to store a parsed DB2 INSERT statement.
/// </summary>
internal class DB2SqlInsertStatementGenerator : SqlInsertStatementGenerator
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DB2SqlInsertStatementGenerator"/> class.
    /// </summary>
    public DB2SqlInsertStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
        : base(factory, helper, typeMapper)
    { }
}
