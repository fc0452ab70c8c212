/*
 * Parses function statement text with a SQL Server tokenizer, with or without a return type. The
 * one-argument overload delegates to the two-argument one, which returns null when the text has no
 * tokens.
 */
namespace RalmeLia.Data.SqlServer
{
    internal class SqlServerSqlFunctionStatementParser : SqlFunctionStatementParser
    {
        public SqlServerSqlFunctionStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper)
            : base(factory, helper)
        { }

        /// <summary>
        /// No return type supplied, so the statement is parsed with FunctionReturnType.None.
        /// </summary>
        public override SqlStatement Parse(string sqlText)
        {
            return Parse(sqlText, FunctionReturnType.None);
        }

        public override SqlStatement Parse(string sqlText, FunctionReturnType returnType)
        {
            SqlStatement statement = null;
            using (SqlServerSqlTokenizer tokenizer = new SqlServerSqlTokenizer(sqlText, _helper))
            {
                if (tokenizer.MoveNext())
                {
                    // The probing MoveNext advanced the tokenizer, so it is rewound before
                    // ParseStatement reads from the first token.
                    tokenizer.Reset();
                    statement = ParseStatement(tokenizer, false, returnType);
                }
            }

            return statement;
        }
    }
}
