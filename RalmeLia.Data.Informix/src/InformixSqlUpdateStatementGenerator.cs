/*
 * Forwards factory, helper and type mapper to the base update statement generator and adds no
 * behaviour of its own.
 */
namespace RalmeLia.Data.Informix
{
    internal class InformixSqlUpdateStatementGenerator : SqlUpdateStatementGenerator
    {
        public InformixSqlUpdateStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper) : base(factory, helper, typeMapper)
        {

        }
    }
}
