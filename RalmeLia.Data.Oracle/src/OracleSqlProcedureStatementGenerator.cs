/*
 * Oracle procedure generator that passes its factory, helper and type mapper to the base class and
 * adds nothing of its own.
 */
namespace RalmeLia.Data.Oracle
{
    internal class OracleSqlProcedureStatementGenerator : SqlProcedureStatementGenerator
    {
        public OracleSqlProcedureStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }
    }
}
