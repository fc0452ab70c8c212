/*
 * Builds Oracle SQL for function calls in one of two shapes. When any parameter is Output,
 * InputOutput or ReturnValue, Create emits a PL/SQL anonymous block with colon placeholders for
 * the result and arguments. Otherwise it defers to the base generator. The CreateFrom override
 * here supplies the FROM clause. A scalar function selects from DUAL, and any other function is
 * used as a row source followed by its parameter list.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace RalmeLia.Data.Oracle
{
    internal class OracleSqlFunctionStatementGenerator : SqlFunctionStatementGenerator
    {
        public OracleSqlFunctionStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }

        public override SqlSyntaxDescription Create(SqlStatement statement)
        {
            var function = (SqlFunctionStatement)statement;

            // FirstOrDefault over the parameter pairs yields a default pair with a null key when
            // nothing matches, so IsNullOrWhiteSpace routes input-only calls to the base
            // generator.
            if (String.IsNullOrWhiteSpace(function.Parameters.FirstOrDefault(m => m.Value.Direction == ParameterDirection.Output || m.Value.Direction == ParameterDirection.InputOutput || m.Value.Direction == ParameterDirection.ReturnValue).Key))
                return base.Create(statement);

            return InternalCreate(function);
        }

        protected override void CreateFrom(StringBuilder sqlBuilder, SqlStatement statement, string functionName)
        {
            // Each Append of a token object writes that token's ToString text.
            if (((SqlFunctionStatement)statement).ReturnType == FunctionReturnType.Scalar)
            {
                sqlBuilder.Append(SqlWhitespaceToken.Whitespace);
                sqlBuilder.Append(new SqlKeywordToken(SqlKeywords.FROM));
                sqlBuilder.Append(SqlWhitespaceToken.Whitespace);
                // Scalar results are selected from Oracle's one-row DUAL table.
                sqlBuilder.Append("DUAL");
            }
            else
            {
                sqlBuilder.Append(SqlWhitespaceToken.Whitespace);
                sqlBuilder.Append(new SqlKeywordToken(SqlKeywords.FROM));
                sqlBuilder.Append(SqlWhitespaceToken.Whitespace);
                // A non-scalar function is the row source, so its name is followed by the argument
                // list that the inherited CreateParameters builds.
                sqlBuilder.Append(functionName);
                CreateParameters(sqlBuilder, statement);
            }
        }

        private SqlSyntaxDescription InternalCreate(SqlFunctionStatement function)
        {
            var statementTokens = SpliceStatement(function);

            var sqlBuilder = new StringBuilder();

            // Identifier tokens from SpliceStatement are delimited by the helper, and all other
            // tokens are copied verbatim.
            foreach (var token in statementTokens)
            {
                if (token.Type == SqlTokenType.Identifier)
                    sqlBuilder.Append(_helper.DelimitIdentifier(token.Text));
                else
                    sqlBuilder.Append(token.Text);
            }

            var isFirstParameter = true;

            foreach (var kv in function.Parameters)
            {
                // A return value becomes ':name := ' at the front; both inserts go to index 0, so
                // they run in reverse to leave the name before the operator.
                if (kv.Value.Direction == ParameterDirection.ReturnValue)
                {
                    sqlBuilder.Insert(0, " := ");
                    sqlBuilder.Insert(0, ":" + kv.Value.Name);
                }
                else
                {
                    // The first ordinary parameter opens the argument list and later ones are
                    // comma-separated, each preceded by whitespace.
                    if (!isFirstParameter)
                    {
                        sqlBuilder.Append(",");
                    }
                    else
                    {
                        sqlBuilder.Append(SqlCharacters.OpenParentheses);
                        isFirstParameter = false;
                    }

                    sqlBuilder.Append(SqlWhitespaceToken.Whitespace);

                    sqlBuilder.Append(":" + kv.Value.Name);
                }
            }

            // Inserting this after the loop places 'begin' ahead of any return-value assignment.
            sqlBuilder.Insert(0, "begin ");

            // With no ordinary parameters the open parenthesis is still added, which gives an
            // empty '()' call.
            if (isFirstParameter)
                sqlBuilder.Append(SqlCharacters.OpenParentheses);

            sqlBuilder.Append(SqlCharacters.CloseParentheses);
            sqlBuilder.Append(_helper.StatementTerminator);
            // For return value r and inputs a and b, with statement terminator T and spliced text
            // F, the result reads 'begin :r := F( :a, :b)T endT'.
            sqlBuilder.Append(" end");
            sqlBuilder.Append(_helper.StatementTerminator);

            // Placeholders above use each parameter's Name, while this map is keyed by the
            // dictionary key and takes its names from the helper.
            var parameters = function.Parameters.ToDictionary(m => m.Key, m => _helper.GenerateParameterName(m.Key));
            return new SqlSyntaxDescription(sqlBuilder.ToString(), parameters, true);
        }
    }
}
