/*
 * Provides the MySQL generator for condition statements, passing the factory, helper and type
 * mapper to the shared base.
 */
namespace RalmeLia.Data.MySql
{
    internal class MySqlConditionStatementGenerator : SqlConditionStatementGenerator
    {
        public MySqlConditionStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }
    }
}
