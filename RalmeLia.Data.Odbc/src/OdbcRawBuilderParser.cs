using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// OdbcRawBuilderParser.
    /// </summary>
    internal class OdbcRawBuilderParser : RawBuilderParser
    {
        /// <summary>
        /// Initializes a new instance of the OdbcRawBuilderParser class.
        /// </summary>
        public OdbcRawBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {            
        }

        /// <summary>
        /// ParseTokens.
        /// </summary>
        /// <param name="rawString">rawString.</param>
        /// <returns>Parsed raw string.</returns>
        protected override IEnumerable<SqlToken> ParseTokens(string rawString)
        {
            // The factory has to implement IOdbcSqlStatementFactory. ToList reads all tokens
            // before the using block disposes the tokenizer.
            using (var tokenizer = ((IOdbcSqlStatementFactory)_factory).GetSqlTokenizer(rawString, _helper))
            {
                return tokenizer.ToList();
            }
        }
    }
}
