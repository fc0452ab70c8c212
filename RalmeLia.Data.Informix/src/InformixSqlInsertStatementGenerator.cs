using System.Data.Common;

namespace RalmeLia.Data.Informix
{
    /// <summary>
    /// Adds no Informix behaviour; all insert generation comes from the base class.
    /// </summary>
    class InformixSqlInsertStatementGenerator : SqlInsertStatementGenerator
    {

        public InformixSqlInsertStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper) : base(factory, helper, typeMapper)
        {
        }
    }
}
