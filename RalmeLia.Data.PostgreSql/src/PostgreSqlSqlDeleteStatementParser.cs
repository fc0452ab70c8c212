/*
 * Parses delete SQL text with a PostgreSQL tokenizer, returning null when the text yields no token
 * and otherwise the statement built by the inherited ParseStatement.
 */
using System;

namespace RalmeLia.Data.PostgreSql
{
    class PostgreSqlSqlDeleteStatementParser : SqlDeleteStatementParser
    {
        public PostgreSqlSqlDeleteStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : base(factory, helper)
        {
        }

        public override SqlStatement Parse(String sqlText)
        {
            SqlStatement statement = null;
            using (var tokenizer = new PostgreSqlSqlTokenizer(sqlText, _helper))
            {
                // A single probe detects input with no tokens, and Reset rewinds so that
                // ParseStatement also sees the first token.
                bool hasToken = tokenizer.MoveNext();
                if (hasToken)
                {
                    tokenizer.Reset();
                    statement = this.ParseStatement(tokenizer, false);
                }
            }
            return statement;
        }
    }
}
