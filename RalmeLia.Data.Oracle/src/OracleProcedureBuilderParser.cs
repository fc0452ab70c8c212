/*
 * Parses procedure builder statements with inherited logic, changing only tokenization to use the
 * Oracle SQL tokenizer built from the raw string and shared helper.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

namespace RalmeLia.Data.Oracle
{
    internal class OracleProcedureBuilderParser : ProcedureBuilderParser
    {
        public OracleProcedureBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper) 
            : base(factory,helper,typeMapper)
        {

        }

        protected override IEnumerable<SqlToken> ParseTokens(string rawString)
        {
            using (ISqlTokenizer tokenizer = new OracleSqlTokenizer(rawString, _helper))
            {
                // ToList pulls all tokens before the using block disposes the tokenizer.
                return tokenizer.ToList();
            }
        }
    }
}
