namespace RalmeLia.Data.DB2
{
    /// <summary>
    /// This class overrides nothing, so DB2 condition SQL comes entirely from the base
    /// generator.
    /// </summary>
    class DB2SqlConditionStatementGenerator : SqlConditionStatementGenerator
    {
        public DB2SqlConditionStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }
    }
}
