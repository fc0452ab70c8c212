namespace RalmeLia.Data.Odbc
{
    /// <summary>    
    /// Parse supplied SqlText to create an ISqlStatement object model
    /// </summary>
    internal class OdbcSqlUpdateStatementParser : SqlUpdateStatementParser
    {
        /// <summary>
        /// Initializes a new instance of the OdbcSqlUpdateStatementParser class.
        /// </summary>
        public OdbcSqlUpdateStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper)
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
                // A null result means the text yielded no token. Reset rewinds past the probing
                // MoveNext so ParseStatement begins at the first token.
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
