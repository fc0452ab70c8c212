namespace RalmeLia.Data.Odbc
{
    /// <summary>    
    /// Parse supplied SqlText to create an ISqlStatement object model
    /// </summary>
    internal class OdbcSqlSelectStatementParser : SqlSelectStatementParser
    {
        /// <summary>
        /// Initializes a new instance of the OdbcSqlSelectStatementParser class.
        /// </summary>
        public OdbcSqlSelectStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper)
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
                // Text that yields no token returns null. The tokenizer is not rewound here, so
                // ParseStatement receives it already positioned on the first token.
                if (tokenizer.MoveNext())
                {
                    sqlStatement = this.ParseStatement(tokenizer, false);
                }
            }
            return sqlStatement;
        }
    }
}
