/*
 * Splits DataWindow source text into typed DwToken values on demand. MoveNext takes the next
 * character from the reader, skipping whitespace unless IncludeWhitespace is set; SetCurrent
 * extends it into one token's text, and DetermineTokenType classifies that text. The instance is
 * its own enumerator, so it can be walked only once, and ParseText materialises the whole stream
 * as a list. The last keyword seen is remembered; while it is PBExportComments, whitespace other
 * than '\r' stops ending tokens, so comment text stays together.
 */
using DallaVo.Data;
using RalmeLia.Commons;
using System.Linq;
using System.Text;

namespace PowerScript.Bridge;

internal class DwTokenizer : IDwTokenizer, IEnumerator<DwToken>, IEnumerable<DwToken>
{
    /// <summary>
    /// Once the reader runs out this stays false, and later MoveNext calls return false without
    /// touching the reader.
    /// </summary>
    private bool _hasMore = true;
    private CharacterReader? _character;
    private readonly StringBuilder _builder = new StringBuilder();
    /// <summary>
    /// The current token read from the DataWindow syntax text.
    /// </summary>
    /// <value>The current token.</value>
    public DwToken? Current { get; private set; }
    /// <summary>
    /// Holds the last keyword token produced; it changes how SetCurrent splits text until another
    /// keyword is read.
    /// </summary>
    private DwToken? _preKeyWord;

    public DwTokenizer(string dwText) : this(new StringReader(dwText)) { }

    public DwTokenizer(System.IO.StringReader reader)
    {
        _character = new CharacterReader(reader);
    }

    public bool UseQuotedIdentifiers { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the <see cref="DwTokenizer" />
    /// instance should include white space in the token stream.
    /// </summary>
    public bool IncludeWhitespace { get; set; }

    object System.Collections.IEnumerator.Current => Current!;

    /// <summary>
    /// Moves to the next token instance.
    /// </summary>
    /// <returns><see langword="true" /> if a token was read; otherwise <see langword="false" />.</returns>
    public bool MoveNext()
    {
        if (_hasMore)
        {
            _hasMore = IncludeWhitespace ? _character!.Read() : _character!.ReadNextNonWhitespace();
            if (_hasMore)
            {
                // Build the current token.
                SetCurrent();
            }
            else
            {
                Current = null; // End tokenizer.
            }
        }
        return _hasMore;
    }

    /// <summary>
    /// Starts from the reader's current character and appends until a token ends. A delimiter that
    /// begins the token forms a one-character token. A '(', ')', '=', ';' or ',' met mid-token is
    /// put back for the next call, and ending whitespace is appended and later trimmed. For units=1
    /// the tokens are units, = and 1.
    /// </summary>
    private void SetCurrent()
    {
        // Clear the StringBuilder used to hold the current token.
        _builder.Length = 0;
        var beginPosition = _character!.Position;
        // A whitespace run becomes a single token and the first non-whitespace character after it
        // is put back; DetermineTokenType then makes it an unknown token.
        if (IncludeWhitespace && char.IsWhiteSpace(_character.Current))
        {
            do
            {
                _builder.Append(_character.Current);
            } while (_character.Read() && char.IsWhiteSpace(_character.Current));
            if (!_character.EOF) _character.Putback();
        }
        else
        {
            while (true)
            {
                _builder.Append(_character.Current);
                switch (_character.Current)
                {
                    // '$' is always a token of its own. If it ends a word, it is removed and put
                    // back, so $PBExportHeader$ yields $, the word and $.
                    case '$':
                        if (_builder.Length > 1)
                        {
                            _builder.Remove(_builder.Length - 1, 1);
                            _character.Putback();
                        }
                        goto end;
                    case '\t':
                    case '\n':
                    case '\r':
                    case ' ':
                    case '(':
                    case ')':
                    case ',':
                    case '=':
                        // In comment mode, whitespace other than '\r' (including '\n') no longer
                        // ends the token, and a leading '(', ')', ',' or '=' is read on as text.
                        // Mid-token, those characters and ';' still end the token through the
                        // default branch.
                        if (_preKeyWord?.IsKeyword(DwNodeType.PBExportComments) == true 
                            && _character.Current.Equals('\r') == false)
                        {
                            goto default;
                        }
                        goto end;
                    case '"':
                    case '\'':
                        // Reads up to the matching quote. A quote after an odd run of '~' is
                        // escaped and one after an even run closes, so "a~"b" continues past the
                        // inner quote and "x~~" closes. The tilde count restarts at any other
                        // character. The end of input, or a '\r' in comment mode, also ends the
                        // literal.
                        var startchar = _character.Current;
                        var prevchar = _character.Current;
                        var noOfTildes = 0;
                        while (_character.Read())
                        {
                            _builder.Append(_character.Current);
                            if (_character.Current == '~') noOfTildes++;
                            if ((_character.Current == startchar && 
                                (prevchar != '~' || 
                                (noOfTildes > 0 && noOfTildes % 2 == 0)))
                                //描述语法和语法签名 迷之
                                || (_preKeyWord?.IsKeyword(DwNodeType.PBExportComments) == true 
                                    && _character.Current.Equals('\r')))
                                goto end;
                            if (_character.Current != '~') noOfTildes = 0;
                            prevchar = _character.Current;
                        }
                        goto end;
                    default:
                        if (_character.Read())
                        {
                            // Stop before a delimiter character.
                            if (_character.Current == '(' || _character.Current == ')' || 
                                _character.Current == '=' || _character.Current == ';' || 
                                _character.Current == ',')
                            {
                                _character.Putback();
                            }
                            else
                            {
                                continue;
                            }
                        }
                        goto end;
                }
            }
        }
        end:
        Current = DetermineTokenType(_builder.ToString(), beginPosition, beginPosition + _builder.Length - 1);
        // Only keyword tokens replace _preKeyWord, so the comment mode lasts across every
        // following non-keyword token.
        if (Current.Type == DwTokenType.Keyword)
        {
            _preKeyWord = Current;
        }
    }

    /// <summary>
    /// Checks run in a fixed order: keyword lookup, then a leading quote (string literal with
    /// quotes trimmed), a leading letter (identifier), a leading digit, sign or '.' (numeric
    /// literal), and finally single-character operators and punctuation. Anything else, such as a
    /// word starting with '_', becomes an unknown token.
    /// </summary>
    private DwToken DetermineTokenType(string? tokenValue, int beginPosition, int endPosition)
    {
        var token = default(DwToken);
        // Trimming removes the whitespace delimiter that ended the token. A whitespace-only token
        // is kept as it is and becomes an unknown token.
        tokenValue = string.IsNullOrWhiteSpace(tokenValue) ? tokenValue : tokenValue.Trim();
        if (string.IsNullOrWhiteSpace(tokenValue))
        {
            token = new DwUnknow(tokenValue, beginPosition);
        }
        else if (DwKeywords.TryGetKeyword(tokenValue, beginPosition, out DwKeyword? keyword))
        {
            token = keyword;
        }
        else if (tokenValue[0] == '\'' || tokenValue[0] == '"')
        {
            token = new DwStringLiteral(tokenValue.TrimQuotation(), beginPosition);
        }
        else if (char.IsLetter(tokenValue[0]))
        {
            token = new DwIdentifier(tokenValue, beginPosition);
        }
        else if (char.IsDigit(tokenValue[0]) || tokenValue[0] == '-' || tokenValue[0] == '+' || tokenValue[0] == '.')
        {
            token = new DwNumericLiteral(tokenValue, beginPosition);
        }
        else if (tokenValue.Length == 1)
        {
            switch (tokenValue[0])
            {
                case '*':
                case '+':
                case '-':
                case '/':
                case '=':
                    token = new DwOperator(tokenValue, beginPosition);
                    break;
                case '$':
                case '(':
                case ')':
                case ',':
                case ';':
                    token = new DwCharacter(tokenValue, beginPosition);
                    break;
                default:
                    token = new DwUnknow(tokenValue, beginPosition);
                    break;
            }
        }
        else
        {
            token = new DwUnknow(tokenValue, beginPosition);
        }
        return token;
    }

    /// <summary>
    /// Reads the whole text eagerly, so the parser walks the resulting list rather than this
    /// tokenizer.
    /// </summary>
    public static List<DwToken> ParseText(string dwText, bool useQuotedIdentifiers = false, bool includeWhitespace = false)
    {
        return new DwTokenizer(dwText) { IncludeWhitespace = includeWhitespace, UseQuotedIdentifiers = useQuotedIdentifiers }.ToList();
    }

    public void Dispose()
    {
        if (_character != null)
        {
            _character.Dispose();
            _character = null;
        }
    }

    public void Reset()
    {
        throw new NotSupportedException("Reset is not currently supported by the IEnumerator implementation supplied by " + GetType().FullName + ".");
    }

    /// <summary>
    /// Returns this same instance, so every enumeration shares one position.
    /// </summary>
    public IEnumerator<DwToken> GetEnumerator() => this;

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}
