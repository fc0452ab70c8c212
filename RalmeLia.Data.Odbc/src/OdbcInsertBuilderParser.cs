using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// OdbcInsertBuilderParser.
    /// </summary>
    internal class OdbcInsertBuilderParser : InsertBuilderParser
    {
        /// <summary>
        /// Initializes a new instance of the OdbcInsertBuilderParser class.
        /// </summary>
        public OdbcInsertBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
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
            // The cast requires an IOdbcSqlStatementFactory. Tokens are copied into a list while
            // the tokenizer is still alive, because it is disposed on return.
            using (var tokenizer = ((IOdbcSqlStatementFactory)_factory).GetSqlTokenizer(rawString, _helper))
            {
                return tokenizer.ToList();
            }
        }
    }
}
