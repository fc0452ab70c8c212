/*
 * Renders a SqlProcedureStatement from its procedure tokens without wrapping them in a SELECT,
 * unlike the function generator. Identifier tokens are delimited through the helper and all others
 * are copied as text. The description maps each parameter key to the name GenerateParameterName
 * gives it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;

namespace RalmeLia.Data
{
    internal abstract class SqlProcedureStatementGenerator : SqlStatementGenerator
    {
        public SqlProcedureStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper) : base(factory, helper, typeMapper) { }

        #region SqlStatementGenerator Overrides

        public override SqlSyntaxDescription Create(SqlStatement statement)
        {
            var concrete = (SqlProcedureStatement)statement;
            var inlineTokens = SpliceStatement(concrete);
            var inlineStrBuilder = new StringBuilder();
            foreach (var token in inlineTokens)
            {
                // Only identifiers are delimited; all other token text is appended as is.
                if (token.Type == SqlTokenType.Identifier)
                {
                    inlineStrBuilder.Append(_helper.DelimitIdentifier(token.Text));
                }
                else
                {
                    inlineStrBuilder.Append(token.Text);
                }
            }

            var description = concrete.Parameters.ToDictionary(m => m.Key, m => _helper.GenerateParameterName(m.Key));

            return new SqlSyntaxDescription(inlineStrBuilder.ToString(), description, true);
        }

        protected override IReadOnlyList<SqlToken> SpliceStatement(SqlStatement statement)
        {
            var concrete = (SqlProcedureStatement)statement;
            // ToList copies the token sequence into a new list, so later edits to the result leave
            // Procedure unchanged.
            return concrete.Procedure.ToList();
        }

        #endregion
    }
}
