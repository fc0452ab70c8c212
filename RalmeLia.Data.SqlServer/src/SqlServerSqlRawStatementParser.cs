/*
 * Parses raw statement text with a SQL Server tokenizer and the inherited ParseStatement,
 * returning null when no token is found.
 */
namespace RalmeLia.Data.SqlServer
{
    internal class SqlServerSqlRawStatementParser : SqlRawStatementParser
    {
        public SqlServerSqlRawStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper)
            : base(factory, helper)
        { }

        public override SqlStatement Parse(string sqlText)
        {
            SqlStatement statement = null;
            using (SqlServerSqlTokenizer tokenizer = new SqlServerSqlTokenizer(sqlText, _helper))
            {
                if (tokenizer.MoveNext())
                {
                    // Rewinds after the emptiness probe so that ParseStatement begins at the first
                    // token.
                    tokenizer.Reset();
                    statement = ParseStatement(tokenizer, false);
                }
            }

            return statement;
        }
    }
}
