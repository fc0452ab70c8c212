/*
 * Provides the MySQL generator for delete statements; all generation comes from the shared base.
 */
namespace RalmeLia.Data.MySql
{
    internal class MySqlDeleteStatementGenerator : SqlDeleteStatementGenerator
    {
        public MySqlDeleteStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }
    }
}
