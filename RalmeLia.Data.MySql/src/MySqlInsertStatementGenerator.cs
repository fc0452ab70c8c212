/*
 * Provides the MySQL generator for insert statements; every step comes from the shared base
 * generator.
 */
namespace RalmeLia.Data.MySql
{
    internal class MySqlInsertStatementGenerator : SqlInsertStatementGenerator
    {
        public MySqlInsertStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }
    }
}
