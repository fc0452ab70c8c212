/*
 * Parses query builder text for PostgreSQL by tokenizing it with the PostgreSQL SQL tokenizer,
 * while the QueryBuilderParser base does the rest.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

namespace RalmeLia.Data.PostgreSql
{
    internal class PostgreSqlQueryBuilderParser : QueryBuilderParser
    {
        public PostgreSqlQueryBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper mapper)
            : base(factory, helper, mapper)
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
