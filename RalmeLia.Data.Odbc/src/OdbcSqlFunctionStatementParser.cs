namespace RalmeLia.Data.Odbc
{
    /// <summary>    
    /// Parse supplied SqlText to create an ISqlStatement object model
    /// </summary>
    internal class OdbcSqlFunctionStatementParser : SqlFunctionStatementParser
    {
        /// <summary>
        /// Initializes a new instance of the OdbcSqlFunctionStatementParser class.
        /// </summary>
        public OdbcSqlFunctionStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper)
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
            // When no return type is given, FunctionReturnType.None is used.
            return this.Parse(sqlText, FunctionReturnType.None);
        }

        /// <summary>
        /// Parse SqlText
        /// </summary>
        /// <param name="sqlText">SqlText to Parse</param>
        /// <returns>IPbCrudSqlStatement</returns>
        public override SqlStatement Parse(string sqlText, FunctionReturnType returnType)
        {
            SqlStatement sqlStatement = null;
            
            using (var tokenizer = ((IOdbcSqlStatementFactory)this._factory).GetSqlTokenizer(sqlText, this._helper))
            {
                // This probes for at least one token, and text that yields none returns null
                // without parsing. Reset rewinds the tokenizer so parsing begins at the first
                // token with the requested return type.
                if (tokenizer.MoveNext())
                {
                    tokenizer.Reset();
                    sqlStatement = this.ParseStatement(tokenizer, false, returnType);
                }
            }
            return sqlStatement;
        }
    }
}
