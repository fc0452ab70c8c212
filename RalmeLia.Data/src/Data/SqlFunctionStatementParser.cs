/*
 * Reads a function call from tokens into a SqlFunctionStatement. Non-whitespace tokens before the
 * first parameter are concatenated into one string, which becomes the single Function token. Each
 * parameter token is stored in Parameters under its text, and every non-parameter token after the
 * first parameter is dropped. When no name text is collected, the result is null.
 */
using System;

namespace RalmeLia.Data
{
    internal abstract class SqlFunctionStatementParser : SqlStatementParser
    {
        public abstract SqlStatement Parse(string sqlText, FunctionReturnType returnType);

        public SqlFunctionStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : base(factory, helper) { }

        #region ISqlStatementParser Overrides

        public override SqlStatement ParseStatement(ISqlTokenizer tokenizer, bool isClause)
        {
            // Without a return type the function is treated as scalar.
            return ParseStatement(tokenizer, isClause, FunctionReturnType.Scalar);
        }

        public virtual SqlStatement ParseStatement(ISqlTokenizer tokenizer, bool isClause, FunctionReturnType returnType)
        {
            var statement = new SqlFunctionStatement(returnType);
            var rawSql = String.Empty;
            var firstParam = false;
            while (tokenizer.MoveNext())
            {
                if (tokenizer.Current.Type == SqlTokenType.Parameter
                    && tokenizer.Current is SqlParameterToken parameterToken)
                {
                    statement.Parameters.Add(tokenizer.Current.Text, parameterToken);
                    // From here on only parameter tokens are kept, because firstParam stays true
                    // for the rest of the stream.
                    firstParam = true;
                    continue;
                }

                if (tokenizer.Current.Type != SqlTokenType.Whitespace
                    && !firstParam)
                {
                    // Tokens are joined with no separator, so spacing in the name is not kept; for
                    // example dbo, . and fn become "dbo.fn".
                    rawSql += tokenizer.Current.Text;
                }
            }

            if (!String.IsNullOrEmpty(rawSql))
            {
                statement.Function.Add(new SqlStringToken(rawSql));
            }
            else
            {
                // Callers must handle a null result, which occurs when the stream is empty or
                // holds only whitespace and parameters.
                statement = null;
            }

            return statement;
        }

        #endregion
    }
}
