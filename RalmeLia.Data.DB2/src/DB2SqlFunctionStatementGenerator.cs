namespace RalmeLia.Data.DB2
{
    /// <summary>
    /// This class overrides nothing, so DB2 function SQL comes entirely from the base
    /// generator.
    /// </summary>
    class DB2SqlFunctionStatementGenerator : SqlFunctionStatementGenerator
    {
        public DB2SqlFunctionStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }
    }
}
