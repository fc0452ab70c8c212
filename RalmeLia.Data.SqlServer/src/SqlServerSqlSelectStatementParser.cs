/*
 * Parses select statement text with a SQL Server tokenizer, returning null for text without
 * tokens.
 */
namespace RalmeLia.Data.SqlServer
{
    internal class SqlServerSqlSelectStatementParser : SqlSelectStatementParser
    {
        public SqlServerSqlSelectStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper)
            : base(factory, helper)
        { }

        public override SqlStatement Parse(string sqlText)
        {
            SqlStatement statement = null;
            using (SqlServerSqlTokenizer tokenizer = new SqlServerSqlTokenizer(sqlText, _helper))
            {
                if (tokenizer.MoveNext())
                {
                    // The tokenizer is not reset here, so ParseStatement receives it already
                    // positioned on the first token.
                    statement = ParseStatement(tokenizer, false);
                }
            }

            return statement;
        }
    }
}
