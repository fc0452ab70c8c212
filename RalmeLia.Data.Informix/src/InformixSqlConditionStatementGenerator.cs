/*
 * Condition generator with no overrides; it only forwards factory, helper and type mapper to the
 * base.
 */
namespace RalmeLia.Data.Informix
{
    class InformixSqlConditionStatementGenerator : SqlConditionStatementGenerator
    {
        public InformixSqlConditionStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper) : base(factory, helper, typeMapper)
        {
        }

    }
}
