/*
 * Parses condition builder text for PostgreSQL by running it through the PostgreSQL SQL tokenizer,
 * while all other parsing comes from the ConditionBuilderParser base.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

namespace RalmeLia.Data.PostgreSql
{
    internal class PostgreSqlConditionBuilderParser : ConditionBuilderParser
    {
        public PostgreSqlConditionBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }

        protected override IEnumerable<SqlToken> ParseTokens(string rawString)
        {
            using ISqlTokenizer tokenizer = new PostgreSqlSqlTokenizer(rawString, _helper);
            // ToList reads every token before the using declaration disposes the tokenizer at
            // method exit, so callers get a finished list.
            return tokenizer.ToList();
        }
    }
}
