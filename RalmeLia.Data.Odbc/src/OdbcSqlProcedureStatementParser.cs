namespace RalmeLia.Data.Odbc
{
    /// <summary>    
    /// Parse supplied SqlText to create an ISqlStatement object model
    /// </summary>
    internal class OdbcSqlProcedureStatementParser : SqlProcedureStatementParser
    {
        /// <summary>
        /// Initializes a new instance of the OdbcSqlProcedureStatementParser class.
        /// </summary>
        public OdbcSqlProcedureStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper)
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
            using (var tokenizer = ((IOdbcSqlStatementFactory)this._factory).GetSqlTokenizer(sqlText, this._helper))
            {
                // The MoveNext probe returns null for text with no tokens. Reset then puts the
                // tokenizer back before the first token for ParseStatement.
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
