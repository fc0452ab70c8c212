using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

namespace RalmeLia.Data.DB2
{
    internal class DB2FunctionBuilderParser : FunctionBuilderParser
    {
        public DB2FunctionBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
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
