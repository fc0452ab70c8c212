using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// OdbcProcedureBuilderParser.
    /// </summary>
    internal class OdbcProcedureBuilderParser : ProcedureBuilderParser
    {
        /// <summary>
        /// Initializes a new instance of the OdbcProcedureBuilderParser class.
        /// </summary>
        public OdbcProcedureBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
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
            // The factory must be an IOdbcSqlStatementFactory, otherwise the cast throws. ToList
            // consumes the tokenizer completely before it is disposed.
            using (var tokenizer = ((IOdbcSqlStatementFactory)_factory).GetSqlTokenizer(rawString, _helper))
            {
                return tokenizer.ToList();
            }
        }
    }
}
