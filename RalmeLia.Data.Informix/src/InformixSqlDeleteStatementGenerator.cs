/*
 * Delete generator with no overrides; it only forwards factory, helper and type mapper to the
 * base.
 */
using System.Data.Common;

namespace RalmeLia.Data.Informix
{
    class InformixSqlDeleteStatementGenerator : SqlDeleteStatementGenerator
    {
        public InformixSqlDeleteStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper) : base(factory, helper, typeMapper)
        {
        }
    }
}
