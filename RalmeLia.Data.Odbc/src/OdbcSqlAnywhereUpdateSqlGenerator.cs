namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// OdbcSqlAnywhere update data.
    /// </summary>
    internal class OdbcSqlAnywhereUpdateSqlGenerator : OdbcUpdateSqlGeneratorBase
    {
        /// <summary>
        /// Initializes a new instance of the OdbcSqlAnywhereUpdateSqlGenerator class.
        /// </summary>
        public OdbcSqlAnywhereUpdateSqlGenerator(OdbcSqlAnywhereSqlGenerationHelper odbcSqlGenerationHelper, ITypeMapper typeMapper)
            : base (odbcSqlGenerationHelper, typeMapper)
        {
        }
    }
}
