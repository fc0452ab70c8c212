/*
 * Lets the delete builder parser read Informix SQL by handing token parsing to the Informix
 * tokenizer, which shares the base class's generation helper.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data.Informix
{
    internal class InformixDeleteBuilderParser : DeleteBuilderParser
    {
        public InformixDeleteBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper,
            ITypeMapper typeMapper) : base(factory, helper, typeMapper)
        {
        }

        protected override IEnumerable<SqlToken> ParseTokens(string rawString)
        {
            using ISqlTokenizer tokenizer = new InformixSqlTokenizer(rawString, _helper);
            // ToList reads every token before the using declaration disposes the tokenizer at
            // return.
            return tokenizer.ToList();
        }
    }
}
