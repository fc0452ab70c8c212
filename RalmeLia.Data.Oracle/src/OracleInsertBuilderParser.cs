/*
 * Parses insert builder statements through the base parser, with Oracle tokenization and
 * Oracle-style table aliases.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

namespace RalmeLia.Data.Oracle
{
    internal class OracleInsertBuilderParser : InsertBuilderParser
    {
        public OracleInsertBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper,ITypeMapper typeMapper) 
            : base(factory,helper,typeMapper)
        {

        }

        protected override IEnumerable<SqlToken> ParseTokens(string rawString)
        {
            using (ISqlTokenizer tokenizer = new OracleSqlTokenizer(rawString, _helper))
            {
                // Materializing the list before disposal keeps the returned tokens readable after
                // the using block ends.
                return tokenizer.ToList();
            }
        }

        /// <summary>
        /// Writes the alias as a space followed by a bare identifier, without AS, so alias "t"
        /// yields "table t".
        /// </summary>
        protected override void ParseTableAlias(List<SqlToken> tokens, string tableAlias)
        {
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlIdentifierToken(tableAlias));
        }
    }
}
