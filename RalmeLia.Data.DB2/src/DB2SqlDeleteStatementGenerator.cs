namespace RalmeLia.Data.DB2
{
    /// <summary>
    /// This class overrides nothing, so DB2 delete SQL comes entirely from the base
    /// generator.
    /// </summary>
    class DB2SqlDeleteStatementGenerator : SqlDeleteStatementGenerator
    {
        public DB2SqlDeleteStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }
    }
}
