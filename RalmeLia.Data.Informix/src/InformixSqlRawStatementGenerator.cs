/*
 * Adds no behaviour to the base raw statement generator and only forwards factory, helper and type
 * mapper.
 */
namespace RalmeLia.Data.Informix
{
    internal class InformixSqlRawStatementGenerator : SqlRawStatementGenerator
    {
        public InformixSqlRawStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper) : base(factory, helper, typeMapper)
        {

        }
    }
}
