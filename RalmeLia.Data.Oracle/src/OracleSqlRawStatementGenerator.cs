/*
 * Oracle raw-statement generator that passes its factory, helper and type mapper to the base class
 * and adds nothing of its own.
 */
using RalmeLia.Data;

namespace RalmeLia.Data.Oracle
{
    internal class OracleSqlRawStatementGenerator : SqlRawStatementGenerator
    {
        public OracleSqlRawStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }
    }
}
