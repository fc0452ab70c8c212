/*
 * Oracle insert generator that passes its factory, helper and type mapper unchanged to the base
 * class.
 */
namespace RalmeLia.Data.Oracle
{
    internal class OracleSqlInsertStatementGenerator : SqlInsertStatementGenerator
    {
        public OracleSqlInsertStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper) : base(factory, helper, typeMapper)
        {
        }
    }
}
