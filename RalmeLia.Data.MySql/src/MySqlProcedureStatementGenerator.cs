/*
 * Provides the MySQL generator for procedure calls; it adds nothing to the shared base generator.
 */
namespace RalmeLia.Data.MySql
{
    internal class MySqlProcedureStatementGenerator : SqlProcedureStatementGenerator
    {
        public MySqlProcedureStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }
    }
}
