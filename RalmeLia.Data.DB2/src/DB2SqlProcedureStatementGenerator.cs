namespace RalmeLia.Data.DB2;
/// <summary>
/// Defines a custom class that inherits from <see cref="SqlProcedureStatementGenerator"/> 
/// and is used by the parser to store a parsed DB2 PROCEDURE statement.
/// </summary>
internal class DB2SqlProcedureStatementGenerator : SqlProcedureStatementGenerator
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DB2SqlProcedureStatementGenerator"/> class.
    /// </summary>
    public DB2SqlProcedureStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
        : base(factory, helper, typeMapper)
    { }
}
