/*
 * Parses update builder text for PostgreSQL by tokenizing it with the PostgreSQL SQL tokenizer,
 * while the UpdateBuilderParser base does the rest.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

namespace RalmeLia.Data.PostgreSql
{
    internal class PostgreSqlUpdateBuilderParser : UpdateBuilderParser
    {
        public PostgreSqlUpdateBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper) : base(factory, helper, typeMapper)
        {
        }

        protected override IEnumerable<SqlToken> ParseTokens(string rawString)
        {
            using ISqlTokenizer tokenizer = new PostgreSqlSqlTokenizer(rawString, _helper);

            // ToList reads every token while the tokenizer is still alive, because the using
            // declaration disposes it when the method returns.
            return tokenizer.ToList();
        }
    }
}
