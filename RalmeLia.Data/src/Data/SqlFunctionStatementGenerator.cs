/*
 * Turns a SqlFunctionStatement into a SELECT that calls the function. Create first renders the
 * function-name tokens from SpliceStatement into one string, delimiting identifier tokens through
 * the helper. It then clears the builder and lets CreateSelectColumns and CreateFrom wrap that
 * name. A scalar function is called in the column list, as SELECT name(p1,p2); any other return
 * type is read as a row source, as SELECT * FROM name(p1,p2). CreateParameters writes the argument
 * list in both cases, and the description maps each parameter key to the same generated name used
 * there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RalmeLia.Data
{
    internal abstract class SqlFunctionStatementGenerator : SqlStatementGenerator
    {
        public SqlFunctionStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper) : base(factory, helper, typeMapper) { }

        #region SqlStatementGenerator Overrides

        public override SqlSyntaxDescription Create(SqlStatement statement)
        {
            var concrete = (SqlFunctionStatement)statement;
            var inlineTokens = SpliceStatement(concrete);
            var inlineStrBuilder = new StringBuilder();
            foreach (var token in inlineTokens)
            {
                if (token.Type == SqlTokenType.Identifier)
                {
                    // Only identifier tokens are delimited; every other token's text is copied
                    // unchanged.
                    inlineStrBuilder.Append(_helper.DelimitIdentifier(token.Text));
                }
                else
                {
                    inlineStrBuilder.Append(token.Text);
                }
            }
            var functionName = inlineStrBuilder.ToString();
            
            // Regenerate full description with the select statement.
            inlineStrBuilder.Clear();
            // The builder is reused, so the name must be captured by ToString before Clear. The
            // two calls must run in this order because CreateFrom appends after the column list.
            CreateSelectColumns(inlineStrBuilder, statement, functionName);
            CreateFrom(inlineStrBuilder, statement, functionName);

            // Update parameter description.
            var description = concrete.Parameters.ToDictionary(m => m.Key, m => _helper.GenerateParameterName(m.Key));
            return new SqlSyntaxDescription(inlineStrBuilder.ToString(), description, true);
        }

        protected override IReadOnlyList<SqlToken> SpliceStatement(SqlStatement statement)
        {
            var concrete = (SqlFunctionStatement)statement;
            // ToList returns a new list, so callers may change it without altering Function.
            return concrete.Function.ToList();
        }

        #endregion

        #region Inline Construction

        protected virtual void CreateSelectColumns(StringBuilder sqlBuilder, SqlStatement statement, string functionName)
        {
            var concrete = (SqlFunctionStatement)statement;
            // StringBuilder.Append(object) writes the token's ToString result, here and for the
            // whitespace token.
            sqlBuilder.Append(new SqlKeywordToken(SqlKeywords.SELECT));
            sqlBuilder.Append(SqlWhitespaceToken.Whitespace);
            if (concrete.ReturnType == FunctionReturnType.Scalar)
            {
                sqlBuilder.Append(functionName);
                CreateParameters(sqlBuilder, statement);
            }
            else
            {
                // Non-scalar returns select every column and leave the call itself to CreateFrom.
                sqlBuilder.Append("*");
            }
        }

        protected virtual void CreateFrom(StringBuilder sqlBuilder, SqlStatement statement, string functionName)
        {
            var concrete = (SqlFunctionStatement)statement;
            // For a scalar return nothing is written, since the call already sits in the column
            // list.
            if (concrete.ReturnType != FunctionReturnType.Scalar)
            {
                sqlBuilder.Append(SqlWhitespaceToken.Whitespace);
                sqlBuilder.Append(new SqlKeywordToken(SqlKeywords.FROM));
                sqlBuilder.Append(SqlWhitespaceToken.Whitespace);
                sqlBuilder.Append(functionName);
                CreateParameters(sqlBuilder, statement);
            }
        }

        protected virtual void CreateParameters(StringBuilder sqlBuilder, SqlStatement statement)
        {
            var concrete = (SqlFunctionStatement)statement;
            var parameters = concrete.Parameters;
            sqlBuilder.Append(SqlCharacters.OpenParentheses);
            var first = true;
            // Names are separated by a bare comma with no space, and with no parameters the output
            // is "()". For keys a and b it writes "(", the name for a, ",", the name for b, then
            // ")".
            foreach (var m in parameters)
            {
                if (!first) { sqlBuilder.Append(SqlCharacters.Comma); }
                var parameterText = _helper.GenerateParameterName(m.Key);
                sqlBuilder.Append(parameterText);
                first = false;
            }
            sqlBuilder.Append(SqlCharacters.CloseParentheses);
        }

        #endregion
    }
}
