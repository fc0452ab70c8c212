/*
 * Supplies the Oracle update generator, which adds no behaviour and passes its factory, helper and
 * type mapper to the base generator.
 */
namespace RalmeLia.Data.Oracle
{
    #region Using Directives


    #endregion

    internal class OracleSqlUpdateStatementGenerator : SqlUpdateStatementGenerator
    {
        public OracleSqlUpdateStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }
    }
}
