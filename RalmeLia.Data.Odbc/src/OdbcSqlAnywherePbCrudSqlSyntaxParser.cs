namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// OdbcSqlAnywherePbCrudSqlSyntaxParser.
    /// </summary>
    internal class OdbcSqlAnywherePbCrudSqlSyntaxParser : PbCrudSqlSyntaxParser
    {
        /// <summary>
        /// Initializes a new instance of the OdbcSqlAnywherePbCrudSqlSyntaxParser class.
        /// </summary>
        public OdbcSqlAnywherePbCrudSqlSyntaxParser(ISqlGenerationHelper helper, ITypeMapper typeMapper, IDataContextOptions contextOptions) : 
            base(helper, typeMapper, contextOptions)
        {            
        }   
    }
}
