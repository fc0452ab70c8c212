using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// OdbcQueryBuilderParser.
    /// </summary>
    internal class OdbcQueryBuilderParser : QueryBuilderParser
    {
        /// <summary>
        /// Initializes a new instance of the OdbcQueryBuilderParser class.
        /// </summary>
        public OdbcQueryBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper mapper)
            : base(factory, helper, mapper)
        {            
        }

        /// <summary>
        /// ParseTokens.
        /// </summary>
        /// <param name="rawString">rawString.</param>
        /// <returns>Parsed raw string.</returns>
        protected override IEnumerable<SqlToken> ParseTokens(string rawString)
        {           
            // The cast throws for any factory other than an IOdbcSqlStatementFactory. The list is
            // filled before disposal, so callers get tokens that are independent of the tokenizer.
            using (var tokenizer = ((IOdbcSqlStatementFactory)_factory).GetSqlTokenizer(rawString, _helper))
            {
                return tokenizer.ToList();
            }            
        }
    }
}
