/*
 * Turns SQL text into typed tokens and acts as its own enumerator. The constructor stores the
 * helper and splits the text once through GetTokens. MoveNext then advances _index and classifies
 * each raw string through ParseToken. GetEnumerator returns this same instance, so every
 * enumeration shares one cursor, and a finished enumeration yields nothing again until Reset is
 * called. Keyword classification looks at the neighbouring raw strings through _index, so
 * ParseToken depends on being reached from MoveNext with _index pointing at the text being parsed.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data
{
    public abstract class SqlTokenizer : SqlTokenizerBase, ISqlTokenizer, IEnumerator<SqlToken>, System.Collections.IEnumerator, System.IDisposable, IEnumerable<SqlToken>, System.Collections.IEnumerable
    {
        #region fields

        /// <summary>
        /// Supplies the parameter prefix character that IsParameter and IsGlobalVariable compare
        /// against.
        /// </summary>
        protected ISqlGenerationHelper _helper;

        /// <summary>
        /// Raw token strings produced once by GetTokens; MoveNext and CheckKeywordIegality index
        /// into this list.
        /// </summary>
        protected IList<string> _tokens;

        /// <summary>
        /// Position of Current in _tokens; -1 means no token has been read yet.
        /// </summary>
        protected int _index = -1;

        #endregion
        public SqlTokenizer(string sqlText, ISqlGenerationHelper helper) : base(sqlText)
        {
            _helper = helper;

            _tokens = GetTokens();
        }

        #region Enumerator

        public SqlToken Current { get; set; }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        /// <summary>
        /// Returns this instance rather than a fresh enumerator, so all callers advance the same
        /// _index.
        /// </summary>
        public System.Collections.Generic.IEnumerator<SqlToken> GetEnumerator() => this;

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        public void Reset()
        {
            _index = -1;

            Current = null;
        }

        /// <summary>
        /// Example: with tokens ["SELECT", " ", "a"], the first call sets _index to 0 and Current
        /// to the parsed SELECT. The fourth call sets _index to 3, clears Current and returns
        /// false, and _index keeps growing on any further calls.
        /// </summary>
        public bool MoveNext()
        {
            _index++;

            if (_index <= _tokens.Count - 1)
            {
                var text = _tokens[_index];

                Current = ParseToken(text);

                return true;
            }

            Current = null;

            return false;
        }

        #endregion Enumerator

        #region utilities

        protected virtual bool IsKeyword(string text, out SqlKeywordToken keyword)
        {
            if (SqlKeywords.IsKeyword(text))
            {
                keyword = new SqlKeywordToken(text);

                return true;
            }

            keyword = null;

            return false;
        }

        protected virtual bool IsCharacter(string text, out SqlCharacterToken character)
        {
            if (SqlCharacters.IsCharacter(text))
            {
                character = new SqlCharacterToken(text);

                return true;
            }

            character = null;

            return false;
        }

        protected virtual bool IsParameter(string text) => 
            text.Length > 1 && text[0].Equals(_helper.ParameterIdentifier) && !text[1].Equals(_helper.ParameterIdentifier);

        protected virtual bool IsGlobalVariable(string text) => 
            text.Length > 2 && text[0].Equals(_helper.ParameterIdentifier) && text[1].Equals(_helper.ParameterIdentifier) && !text[2].Equals(_helper.ParameterIdentifier);

        /// <summary>
        /// Expects non-empty text, since text[0] is read first. The order of the checks decides the
        /// type; for example, "0x1F" is caught as binary before the numeric test sees its leading
        /// digit.
        /// </summary>
        protected virtual SqlToken ParseToken(string text)
        {
            // Any whitespace run maps to the one shared single-space token, so the original
            // whitespace characters are not kept.
            if (char.IsWhiteSpace(text[0])) return SqlWhitespaceToken.Whitespace;

            // parse strings
            if (text.StartsWith("'") || text.StartsWith("N'") || text.StartsWith("[") && text.EndsWith("]"))
            {
                // Bracketed names such as [Order] are classed as strings here. Because && binds
                // tighter than ||, the EndsWith check applies only to the bracket case.
                return new SqlStringToken(text);
            }

            // parse comment (/*, --)
            if (text.StartsWith("/*") || text.StartsWith("--"))
            {
                return new SqlCommentToken(text);
            }

            if (text.StartsWith("//"))
            {
                // C-style line comments are rewritten in SQL style, so "//note" becomes "--note".
                text = text.Remove(0, 2);

                text = "--" + text;

                return new SqlCommentToken(text);
            }
            else if (text[0] == '$')
            {
                // "$action" becomes an identifier, while "$10" or a lone "$" becomes money.
                if (text.Length > 1 && char.IsLetter(text[1]))
                    return new SqlIdentifierToken(text);
                else
                    return new SqlMoneyToken(text);
            }
            else if (IsCurrencySymbol(text[0]))
            {
                return new SqlMoneyToken(text);
            }
            else if (text.StartsWith("0x", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return new SqlBinaryToken(text);
            }
            else if (char.IsDigit(text[0]) || (text[0].Equals('.') && (text.Length > 1) && char.IsDigit(text[1])))
            {
                // Matches "12" and ".5" but not a bare ".", which falls through to the later
                // checks.
                return new SqlNumericToken(text);
            }
            else if (SqlTokenizerBase._operators.Contains(text[0]) || text.StartsWith("::"))
            {
                // Only the first character is tested against _operators, so any text beginning
                // with an operator character becomes an operator token.
                return new SqlOperatorToken(text);
            }
            else if (IsCharacter(text, out var character))
            {
                return character;
            }
            else if (IsKeyword(text, out var keyword))
            {
                // A keyword-like word outside keyword position, such as the column in "t.select",
                // becomes an identifier.
                if (CheckKeywordIegality(text))
                {
                    return keyword;
                }
                else
                {
                    return new SqlIdentifierToken(text);
                }
            }
            else if (IsGlobalVariable(text))
            {
                return new SqlGlobalVariableToken(text);
            }
            else if (IsParameter(text))
            {
                // The prefix is stripped before construction, so "@id" yields a token built from
                // "id"; its constructor then sees a letter first and leaves IsDelimit false.
                return new SqlParameterToken(text.Substring(1));
            }
            else
            {
                return new SqlIdentifierToken(text);
            }
        }

        /// <summary>
        /// Raw tokens allowed directly before a keyword.
        /// </summary>
        private readonly string[] prevChars = [" ", "\r", "\n", ")", "(", ",", "{", "="];

        /// <summary>
        /// Raw tokens allowed directly after a keyword.
        /// </summary>
        private readonly string[] nextChars = [" ", "(", ")", "\r", "\n", ",", ";"];

        /// <summary>
        /// Judges from the raw tokens at _index-1 and _index+1 whether a keyword stands in keyword
        /// position; NULL always counts. Example: in ["a", ".", "from"], the "." before it returns
        /// false. In ["(", "select", " "], both neighbours are in the allowed lists, so it returns
        /// true.
        /// </summary>
        protected virtual bool CheckKeywordIegality(string text)
        {
            if (text.Equals("null", System.StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            var prevIndex = _index -1;

            var nextIndex = _index + 1;

            var prevChar = prevIndex > -1 ? _tokens[prevIndex] : string.Empty;

            var nextChar = nextIndex < _tokens.Count ? _tokens[nextIndex] : string.Empty;

            if (prevChar.Equals(".") || nextChar.Equals("."))
            {
                return false;
            }
            else if (prevChar == string.Empty || nextChar == string.Empty)
            {
                // A keyword at either end of the token list counts as a keyword.
                return true;
            }
            else if (prevChars.Contains(prevChar) || string.IsNullOrWhiteSpace(prevChar))
            {
                if (nextChars.Contains(nextChar) || string.IsNullOrWhiteSpace(nextChar))
                {
                    return true;
                }
            }

            // Fallback cases: directly after a quoted string, before a double-quoted name when
            // preceded by whitespace, or after a block comment or a CRLF.
            if ((prevChar.StartsWith("'") && prevChar.EndsWith("'")))
            {
                return true;
            }
            else if (string.IsNullOrWhiteSpace(prevChar) && nextChar.StartsWith("\""))
            {
                return true;
            }
            else if (prevChar.EndsWith("*/") || prevChar.EndsWith("\r\n"))
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
