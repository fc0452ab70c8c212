using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

namespace RalmeLia.Data.DB2
{
    internal class DB2RawBuilderParser : RawBuilderParser
    {
        public DB2RawBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper) : base(factory, helper, typeMapper)
        {
        }

        protected override IEnumerable<SqlToken> ParseTokens(string rawString)
        {
            using ISqlTokenizer tokenizer = new DB2SqlTokenizer(rawString, _helper);

            // ToList reads every token before the using block disposes the tokenizer, so callers
            // never enumerate a disposed tokenizer.
            return tokenizer.ToList();
        }
    }
}
