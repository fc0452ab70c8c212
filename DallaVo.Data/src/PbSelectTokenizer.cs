/*
 * Splits select-statement text into SQL tokens for enumeration. MoveNext reads characters through
 * a CharacterReader, gathering either a whitespace run or one token via SetCurrentToken, and
 * GetCurrentToken classifies the text. MoveNext then recurses past whitespace, so callers never
 * receive whitespace tokens. The tokenizer is its own enumerator, because GetEnumerator returns
 * this, and enumerating it twice shares one position until Reset rebuilds the reader from SqlText.
 */
using System.Collections;
using System.Data;
using System.Text;
using RalmeLia.Commons;
using RalmeLia.Data;

namespace DallaVo.Data;

internal class PbSelectTokenizer : ISqlTokenizer
{
    protected CharacterReader _character;

    protected SqlToken _current;

    public PbSelectTokenizer(string sqlText)
    {
        SqlText = sqlText;
        _character = new CharacterReader(sqlText);
    }

    public SqlToken Current => _current;

    object IEnumerator.Current => _current;
    
    public string SqlText { get; }

    public bool MoveNext()
    {
        if (_character.Read())
        {
            var builder = new StringBuilder();
            if (char.IsWhiteSpace(_character.Current))
            {
                do
                {
                    builder.Append(_character.Current);
                } while (_character.Read() && char.IsWhiteSpace(_character.Current));
                // The first non-space character is handed back so the next MoveNext starts on it.
                // At end of input there is nothing to hand back.
                if (!_character.EOF)
                {
                    _character.Putback();
                }
            }
            else
            {
                SetCurrentToken(builder);
            }

            _current = GetCurrentToken(builder.ToString());
        }
        else
        {
            _current = null;
        }

        if (_current is SqlWhitespaceToken)
        {
            // A whitespace run is consumed whole, so each run costs one recursive call.
            return MoveNext();
        }
        return _current != null;
    }

    public void Reset()
    {
        // The old reader is disposed and a fresh one is built over the same SqlText, which
        // restarts tokenizing from the beginning.
        _current = null;
        _character.Dispose();
        _character = new CharacterReader(SqlText);
    }

    public IEnumerator<SqlToken> GetEnumerator() { return this; }

    IEnumerator IEnumerable.GetEnumerator() { return this; }

    public void Dispose()
    {
        if (_character != null)
        {
            _character.Dispose();
        }
    }
    
    private void SetCurrentToken(StringBuilder builder)
    {
        // The first character is always appended. The characters ( ) . , = each form a
        // one-character token. For example, "t.col" gives "t", ".", "col".
        builder.Clear();
        while (true)
        {
            builder.Append(_character.Current);
            switch (_character.Current)
            {
                case '(':
                case ')':
                case '.':
                case ',':
                case '=':
                    return;
                case '"':
                case '\'':
                    var flag = _character.Current;
                    var lastChar = _character.Current;
                    while (_character.Read())
                    {
                        builder.Append(_character.Current);
                        // A quote preceded by a backslash does not close the string. An unclosed
                        // string runs to the end of input, and the surrounding quotes stay in the
                        // token text.
                        if (_character.Current == flag && lastChar != '\\')
                        {
                            return;
                        }
                        lastChar = _character.Current;
                    }
                    return;
                default:
                    {
                        if (!_character.Read())
                        {
                            return;
                        }
                        if (_character.Current == '(' || (_character.Current == ')' || _character.Current == '=') ||
                            (_character.Current == '.' || _character.Current == ',' || char.IsWhiteSpace(_character.Current)))
                        {
                            // A delimiter or whitespace ends the token and is put back to start
                            // the next one.
                            _character.Putback();
                            return;
                        }
                        if (_character.Current == ';')
                        {
                            // A ';' ends the token but is consumed without being appended, because
                            // appending happens only at the top of the loop.
                            return;
                        }
                        break;
                    }
            }
        }
    }

    private SqlToken GetCurrentToken(string text)
    {
        // The tests run in order, and the first match decides the token type.
        if (char.IsWhiteSpace(text[0]))
        {
            return SqlWhitespaceToken.Whitespace;
        }

        if (text.StartsWith("'") || text.StartsWith("\""))
        {
            return new SqlStringToken(text.TrimQuotation());
        }

        // This test comes before the digit test because "0x1F" also starts with a digit.
        if (text.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase))
        {
            return new SqlBinaryToken(text);
        }

        // A leading dot counts as a number only when a digit follows, as in ".5". A lone "." falls
        // through.
        if (char.IsDigit(text[0]) || (text[0] == '.' && text.Length > 1 && char.IsDigit(text[1])))
        {
            return new SqlNumericToken(text);
        }

        if (text[0] == '=' || text[0] == '-' || text[0] == '+' || text[0] == '*' || text[0] == '/' || text[0] == '<' ||
            text[0] == '>' || text[0] == '!' || text[0] == '&' || text[0] == '|' || text[0] == '^' || text[0] == '%')
        {
            return new SqlOperatorToken(text);
        }

        if (SqlCharacters.IsCharacter(text))
        {
            return new SqlCharacterToken(text);
        }

        // The parse ignores case, so any casing of an enum name matches.
        if (Enum.TryParse<PbSelectKeywords>(text, true, out var keyword))
        {
            return new PbSelectKeyword(text, keyword);
        }
        
        // Plain "OUTER" is already taken by the keyword test above. This branch catches forms with
        // a number attached, such as "OUTER2", which the enum parse rejects.
        if (text.StartsWith("OUTER") && Enum.TryParse<PbSelectKeywords>("OUTER", true, out var keywordOuter))
        {
            return new PbSelectOuter(text, keywordOuter);
        }

        if (char.IsPunctuation(text[0]))
        {
            // For example, ":ids" becomes an output parameter named ids after
            // TrimStartPunctuation.
            return new SqlParameterToken(text.TrimStartPunctuation())
            {
                Direction = ParameterDirection.Output
            };
        }

        return new SqlIdentifierToken(text);
    }
}
