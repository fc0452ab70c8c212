/*
 * Builds call text from a function statement: the keyword call and a space, then the spliced
 * tokens, then whatever CreateParameters appends, returned with a parameter-name map.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Text;

namespace RalmeLia.Data.Informix
{
    class InformixSqlFunctionStatementGenerator : SqlFunctionStatementGenerator
    {

        public InformixSqlFunctionStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper) : base(factory, helper, typeMapper)
        {
        }

        public override SqlSyntaxDescription Create(SqlStatement statement)
        {
            var function = (SqlFunctionStatement)statement;
            var tokens = SpliceStatement(function);

            var sb = new StringBuilder();
            sb.Append("call");
            sb.Append(SqlWhitespaceToken.Whitespace);

            foreach(var token in tokens)
            {
                // Only identifier tokens go through DelimitIdentifier; punctuation and other
                // tokens are copied verbatim.
                if(token.Type == SqlTokenType.Identifier)
                {
                    sb.Append(_helper.DelimitIdentifier(token.Text));
                }
                else
                {
                    sb.Append(token.Text);
                }
            }

            // Each parameter key is paired with the name the helper generates for it, and this map
            // travels with the finished SQL text.
            var parameters = function.Parameters.ToDictionary(m => m.Key, m => _helper.GenerateParameterName(m.Key));

            CreateParameters(sb, statement);

            return new SqlSyntaxDescription(sb.ToString(), parameters, true);
        }
    }
}
