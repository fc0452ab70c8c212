using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

namespace RalmeLia.Data.DB2
{
    internal class DB2QueryBuilderParser : QueryBuilderParser
    {
        public DB2QueryBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper mapper)
            : base(factory, helper, mapper)
        {
        }

        protected override IEnumerable<SqlToken> ParseTokens(string rawString)
        {
            using ISqlTokenizer tokenizer = new DB2SqlTokenizer(rawString, _helper);

            // Materialize the tokens now; a lazy sequence would be enumerated only after the using
            // block had disposed the tokenizer.
            return tokenizer.ToList();
        }
    }
}
