/*
 * DB2 UPDATE generator that adds no behaviour, passing factory, helper and type mapper straight to
 * its base.
 */
namespace RalmeLia.Data.DB2
{
    internal class DB2SqlUpdateStatementGenerator : SqlUpdateStatementGenerator
    {
        public DB2SqlUpdateStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper) : base(factory, helper, typeMapper)
        {
        }
    }
}
