namespace RalmeLia.Data.Odbc
{
    /// <summary>    
    /// Parse supplied SqlText to create an ISqlStatement object model
    /// </summary>
    internal class OdbcSqlInsertStatementParser : SqlInsertStatementParser
    {
        /// <summary>
        /// Initializes a new instance of the OdbcSqlInsertStatementParser class.
        /// </summary>
        public OdbcSqlInsertStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper)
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
                // If the text yields no token, null is returned. Reset undoes the probing MoveNext
                // so ParseStatement sees the first token.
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
