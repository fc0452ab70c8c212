using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// OdbcFunctionBuilderParser.
    /// </summary>
    internal class OdbcFunctionBuilderParser : FunctionBuilderParser
    {
        /// <summary>
        /// Initializes a new instance of the OdbcFunctionBuilderParser class.
        /// </summary>
        public OdbcFunctionBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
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
            // ToList materialises all tokens before the using block disposes the tokenizer. The
            // cast throws if the factory is not an IOdbcSqlStatementFactory.
            using (var tokenizer = ((IOdbcSqlStatementFactory)_factory).GetSqlTokenizer(rawString, _helper))
            {
                return tokenizer.ToList();
            }
        }
    }
}
