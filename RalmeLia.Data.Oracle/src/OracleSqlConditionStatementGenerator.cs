/*
 * Oracle condition generator that passes its factory, helper and type mapper to the base class and
 * adds nothing of its own.
 */
namespace RalmeLia.Data.Oracle
{
    internal class OracleSqlConditionStatementGenerator : SqlConditionStatementGenerator
    {
        public OracleSqlConditionStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }
    }
}
