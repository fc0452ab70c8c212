/*
 * Provides the MySQL generator for function calls, relying on the shared base with the given
 * factory, helper and mapper.
 */
namespace RalmeLia.Data.MySql
{
    internal class MySqlFunctionStatementGenerator: SqlFunctionStatementGenerator
    {
        public MySqlFunctionStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }
    }
}
