/*
 * Update SQL generator for ASE that adds nothing to OdbcUpdateSqlGeneratorBase beyond requiring
 * the ASE generation helper.
 */
namespace RalmeLia.Data.Odbc
{
    internal class OdbcAseUpdateSqlGenerator: OdbcUpdateSqlGeneratorBase
    {
        public OdbcAseUpdateSqlGenerator(OdbcAseSqlGenerationHelper aseSqlGenerationHelper, ITypeMapper typeMapper): base(aseSqlGenerationHelper, typeMapper)
        {
        }
    }
}
