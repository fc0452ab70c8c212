using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// OdbcConditionBuilderParser.
    /// </summary>
    internal class OdbcConditionBuilderParser : ConditionBuilderParser
    {
        /// <summary>
        /// Initializes a new instance of the OdbcConditionBuilderParser class.
        /// </summary>
        public OdbcConditionBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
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
            // The factory must implement IOdbcSqlStatementFactory or the cast throws. ToList reads
            // every token before the tokenizer is disposed, so the returned sequence never touches
            // a disposed tokenizer.
            using (var tokenizer = ((IOdbcSqlStatementFactory)_factory).GetSqlTokenizer(rawString, _helper))
            {
                return tokenizer.ToList();
            }
        }
    }
}
