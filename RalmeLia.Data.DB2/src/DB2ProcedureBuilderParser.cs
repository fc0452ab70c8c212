using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

namespace RalmeLia.Data.DB2
{
    internal class DB2ProcedureBuilderParser : ProcedureBuilderParser
    {
        public DB2ProcedureBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }

        protected override IEnumerable<SqlToken> ParseTokens(string rawString)
        {
            using ISqlTokenizer tokenizer = new DB2SqlTokenizer(rawString, _helper);
            // The tokens are copied into a list first, because the tokenizer is disposed as soon
            // as this method returns.
            return tokenizer.ToList();
        }
    }
}
