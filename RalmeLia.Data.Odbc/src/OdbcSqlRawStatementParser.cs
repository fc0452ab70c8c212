namespace RalmeLia.Data.Odbc
{
    /// <summary>    
    /// Parse supplied SQL text to create an IPbCrudSqlStatement object model
    /// </summary>
	internal class OdbcSqlRawStatementParser : SqlRawStatementParser
    {
        /// <summary>
        /// Initializes a new instance of the OdbcSqlRawStatementParser class.
        /// </summary>
        public OdbcSqlRawStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper)
            : base(factory, helper)
        {
        }

        /// <summary>
        /// Parse SqlText
        /// </summary>
        /// <param name="sqlText">SqlText to Parse</param>
        /// <returns>IPbCrudSqlStatement</returns>
        public override SqlStatement Parse(string sqlText)
        {
            SqlStatement sqlStatement = null;
            
            using (var tokenizer = ((IOdbcSqlStatementFactory)_factory).GetSqlTokenizer(sqlText, _helper))
            {
                // Text that produces no token returns null without parsing. The Reset afterwards
                // rewinds the probe so ParseStatement reads from the first token.
                if (tokenizer.MoveNext())
                {
                    tokenizer.Reset();
                    sqlStatement = this.ParseStatement(tokenizer, false);
                }
            }
            return sqlStatement;
        }
    }
}
