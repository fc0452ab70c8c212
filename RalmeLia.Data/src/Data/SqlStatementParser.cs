/*
 * Base for SQL statement parsers. ParseClause handles a nested statement by asking the factory for
 * the Select parser and running it with isClause true. IsStatementBracketEnd tracks parenthesis
 * depth in _bracket across calls, so a nested statement can tell when the closing parenthesis of
 * its enclosing bracket is reached.
 */
using System;
using System.Linq;

namespace RalmeLia.Data
{
    internal abstract class SqlStatementParser : ISqlStatementParser
    {
        protected ISqlStatementFactory _factory;
        protected ISqlGenerationHelper _helper;

        /// <summary>
        /// Net count of open minus close parentheses seen by IsStatementBracketEnd; nothing in this
        /// class resets it.
        /// </summary>
        protected int _bracket;
        /// <summary>
        /// When true, the statement being parsed is nested, so an unmatched close parenthesis ends
        /// it.
        /// </summary>
        protected Boolean _isClause;

        public SqlStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper)
        {
            _factory = factory;
            _helper = helper;
        }

        #region "abstract methods"

        public abstract SqlStatement Parse(String sqlText);

        public abstract SqlStatement ParseStatement(ISqlTokenizer tokenizer, Boolean isClause);
        #endregion

        protected virtual SqlStatement ParseClause(ISqlTokenizer tokenizer, SqlClause clause)
        {
            // Only a token whose trimmed text equals "select", ignoring case, starts a nested
            // statement; the parser is cast to this base class to reach ParseStatement.
            if (tokenizer.Current.Text.Trim().Equals("select", StringComparison.OrdinalIgnoreCase))
                return ((SqlStatementParser)_factory.GetSqlParser(SqlStatementType.Select)).ParseStatement(tokenizer, true);

            // Any other leading token, such as "update", throws with the token text as the
            // message.
            throw new NotSupportedException(tokenizer.Current.Text);
        }

        /// <summary>
        /// Example with _isClause true and _bracket 0: tokens "(", ")", ")" take the count to 1, 0,
        /// then -1, and only the third returns true. Tokens that are not character tokens leave the
        /// count unchanged and return false.
        /// </summary>
        protected Boolean IsStatementBracketEnd(ISqlTokenizer tokenizer)
        {
            SqlCharacterToken currentToken = tokenizer.Current as SqlCharacterToken;
            if (currentToken != null)
            {
                if (currentToken.Character == SqlCharacters.OpenParentheses)
                {
                    _bracket++;
                }
                else if (currentToken.Character == SqlCharacters.CloseParentheses)
                {
                    _bracket--;
                    if (_bracket < 0 && _isClause)
                        return true;
                }
            }

            return false;
        }
    }
}
