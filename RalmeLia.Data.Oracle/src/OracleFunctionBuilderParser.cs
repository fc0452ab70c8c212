/*
 * Parses function builder statements through the base parser with Oracle tokenization. It then
 * carries each builder parameter's direction onto the matching parameter token of the parsed
 * function statement.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

namespace RalmeLia.Data.Oracle
{
    internal class OracleFunctionBuilderParser: FunctionBuilderParser
    {
        public OracleFunctionBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {

        }

        protected override IEnumerable<SqlToken> ParseTokens(string rawString)
        {
            using (ISqlTokenizer tokenizer = new OracleSqlTokenizer(rawString, _helper))
            {
                // ToList finishes reading tokens while the tokenizer is still undisposed.
                return tokenizer.ToList();
            }
        }

        /// <summary>
        /// Runs the base parse first, so parameter tokens already exist before any direction is
        /// assigned.
        /// </summary>
        public override SqlStatement Parse(SqlBuildStatement statement)
        {
            SqlStatement baseStatement = base.Parse(statement);
            // Results that are not function statements are returned unchanged.
            if (baseStatement is SqlFunctionStatement stmt) { 
                foreach (ISqlBuilderParameter p in statement.Parameters)
                {
                    // Matches by parameter name; builder parameters with no token of that name are
                    // skipped.
                    if (stmt.Parameters.TryGetValue(p.Name, out SqlParameterToken oParameter))
                    {
                        oParameter.Direction = p.Direction;
                    }
                }
            }
            return baseStatement;
            
        }
    }
}
