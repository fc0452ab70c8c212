namespace RalmeLia.Data.Odbc
{
    /// <summary>    
    /// Parse supplied SqlText to create an ISqlStatement object model
    /// </summary>
    internal class OdbcSqlDeleteStatementParser : SqlDeleteStatementParser
    {
        /// <summary>
        /// Initializes a new instance of the OdbcSqlDeleteStatementParser class.
        /// </summary>
        public OdbcSqlDeleteStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper)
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
                // MoveNext checks for at least one token, so text that yields none returns null.
                // Reset rewinds the tokenizer so ParseStatement starts at the first token.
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
