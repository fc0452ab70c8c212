/*
 * Splits a SQL string into raw string tokens by peeking at one character at a time from a
 * StringReader and collecting characters in the shared Buffer. NextToken clears the Buffer, picks
 * a reading routine from the current character, and returns what that routine read. GetTokens
 * calls NextToken until the reader is empty. The reader is consumed as it goes, so a second
 * GetTokens call on the same instance finds nothing left to read, and Dispose closes the reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RalmeLia.Data;

public abstract class SqlTokenizerBase : IDisposable
{
    protected readonly StringReader _sourceReader;
    /// <summary>
    /// These characters end a word read by ReadUntilDelimiter. Together with _operators, they also
    /// form one-character tokens in NextToken.
    /// </summary>
    protected static HashSet<char> _delimiters = new() { ' ', '\t', '\r', '\n', '.', '\'', '\"', ',', ';', '(', ')', '[', ']', '{', '}' };
    protected static HashSet<char> _operators = new() { '=', '~', '-', '+', '*', '/', '<', '>', '!', '&', '|', '^', '%' };
    /// <summary>
    /// When true, ReadBlank drops blank characters and GetTokens drops tokens that are only
    /// whitespace.
    /// </summary>
    private readonly bool _skipBlank;

    public SqlTokenizerBase(string sqlText)
        : this(sqlText, false)
    {
    }

    public SqlTokenizerBase(string sqlText, bool skipBlank)
    {
        this._skipBlank = skipBlank;
        this._sourceReader = new StringReader(sqlText);
        this.SqlText = sqlText;
        this.Buffer = new();
    }

    public string SqlText { get; }

    protected bool IsEnd()
    {
        return this._sourceReader.Peek() == -1;
    }

    protected bool IsDelimiter(char source)
    {
        return _delimiters.Contains(source) || _operators.Contains(source);
    }

    protected bool IsCurrencySymbol(char source)
    {
        return char.GetUnicodeCategory(source) == System.Globalization.UnicodeCategory.CurrencySymbol;
    }

    /// <summary>
    /// Counts '+', '-' and '.' as digits so that ReadNumber can start with a sign or point. In
    /// NextToken, '+' and '.' are caught first by IsDelimiter and '-' by its own branch, so only
    /// true digits reach the IsDigit branch.
    /// </summary>
    protected bool IsDigit(char source)
    {
        return char.IsDigit(source) ||
            source == '+' ||
            source == '-' ||
            source == '.';
    }

    protected StringBuilder Buffer { get; }

    protected bool HasContent { get => this.Buffer!.Length > 0; }

    protected char CurrentCharacter
    {
        get
        {
            // Peeking does not consume the character. At the end it returns '\0', which is why the
            // loops also test IsEnd.
            int peek = this._sourceReader.Peek();
            if (peek != -1)
                return (char)peek;
            else
                return '\0';
        }
    }

    protected bool IsBlankCharacter(char blank)
    {
        return blank == ' ' || blank == '\r' || blank == '\n' || blank == '\t';
    }

    /// <summary>
    /// Every branch reads at least the current character, so each call moves the reader forward and
    /// GetTokens' loop ends.
    /// </summary>
    protected string NextToken()
    {
        this.Buffer.Clear();
        if (this.CurrentCharacter == '\"')
        {
            this.ReadCurrent();
            this.ReadUntil('\"');
            this.ReadCurrent();
        }
        else if (this.CurrentCharacter == 'N')
        {
            // 'N' followed by a quote is a national string literal, kept with its N prefix;
            // otherwise the N starts an ordinary word.
            this.ReadCurrent();
            if (this.CurrentCharacter == '\'')
            {
                do
                {
                    this.ReadCurrent();
                    this.ReadUntil('\'');
                    this.ReadCurrent();
                } while (this.CurrentCharacter == '\'');
            }
            else
            {
                this.ReadUntilDelimiter();
            }
        }
        else if (this.CurrentCharacter == '[')
        {
            // A bracketed name runs to the first ']', and the token keeps both brackets.
            this.ReadCurrent();
            this.ReadUntil(']');
            this.ReadCurrent();
        }
        else if (this.CurrentCharacter == '\'')
        {
            // A doubled quote stands for one quote inside the literal, so reading goes on past it.
            do
            {
                this.ReadCurrent();
                this.ReadUntil('\'');
                this.ReadCurrent();
            } while (this.CurrentCharacter == '\'');
        }
        else if (this.CurrentCharacter == '/')
        {
            this.ReadCurrent();
            if (this.CurrentCharacter == '*')
            {
                while (!this.IsEnd() && this.CurrentCharacter != '/')
                {
                    this.ReadUntil('*');
                    this.ReadCurrent();
                }
                this.ReadCurrent();
            }
            else if (this.CurrentCharacter == '/')
            {
                // A line comment runs to the end of the line and includes the newline when one is
                // there.
                this.ReadUntil('\n');
                if (!this.IsEnd())
                    this.ReadCurrent();
            }
        }
        else if (this.CurrentCharacter == '-')
        {
            // "--" starts a line comment. A single '-' acts as a sign, so "-5" becomes one token,
            // while '-' before a name stays a token of its own.
            this.ReadCurrent();
            if (this.CurrentCharacter == '-')
            {
                this.ReadUntil('\n');
                if (!this.IsEnd())
                    this.ReadCurrent();
            }
            else
            {
                this.ReadNumber();
            }
        }
        else if (this.IsBlankCharacter(this.CurrentCharacter))
        {
            this.ReadBlank(this._skipBlank);
        }
        else if (this.IsDelimiter(this.CurrentCharacter))
        {
            // A delimiter or operator is always a token by itself, so "<=" gives "<" and then "=".
            this.ReadCurrent();
        }
        else if (this.IsCurrencySymbol(this.CurrentCharacter))
        {
            // The symbol is kept with the number after it, so "$12.50" is one token.
            this.ReadCurrent();
            this.ReadNumber();
        }
        else if (this.IsDigit(this.CurrentCharacter))
        {
            this.ReadNumber();
        }
        else
        {
            // Names and keywords run until a delimiter or operator. Digits don't stop them, so
            // "col1" stays whole.
            this.ReadUntilDelimiter();
        }
        return this.Buffer.ToString();
    }

    private void ReadCurrent()
    {
        char current = (char)this._sourceReader.Read();
        this.Buffer.Append(current);
    }

    private void ReadBlank(bool skip)
    {
        while (!this.IsEnd())
        {
            if (this.IsBlankCharacter(this.CurrentCharacter))
            {
                var blank = (char)this._sourceReader.Read();
                if (!skip)
                    this.Buffer.Append(blank);
            }
            else
                break;
        }
    }

    private void ReadNumber()
    {
        // read counts only the characters this call has taken, so after a leading '-' or currency
        // symbol a sign is still allowed as the first character.
        var read = 0;
        var floating = false;
        var hex = false;
        while (!this.IsEnd())
        {
            var peek = this.CurrentCharacter;
            // Only the first character may be a sign. After that, only digits, one '.' and an 'x'
            // or 'X' right after a leading '0' are taken, then hex digits, so "1.2.3" stops before
            // the second '.', "-xpos" before the 'x', and "0x1F" is one token.
            if ((read == 0 && this.IsDigit(peek)) || char.IsDigit(peek) || (!floating && peek == '.') || (!hex && read == 1 && this.Buffer[^1] == '0' && (peek == 'x' || peek == 'X')) || (hex && char.IsAsciiHexDigit(peek)))
            {
                var number = (char)this._sourceReader.Read();
                this.Buffer.Append(number);
                if (number == '.')
                    floating = true;
                if (number == 'x' || number == 'X')
                    hex = true;
                read++;
            }
            else
                break;
        }
    }

    /// <summary>
    /// Stops before the target without taking it, or at the end of input. Callers then take the
    /// target with ReadCurrent.
    /// </summary>
    private void ReadUntil(char target)
    {
        while (!this.IsEnd())
        {
            var peek = this.CurrentCharacter;
            if (peek == target)
                break;
            else
            {
                var current = (char)this._sourceReader.Read();
                this.Buffer.Append(current);
            }
        }
    }

    /// <summary>
    /// Leaves the delimiter unread, so the next NextToken call returns it as its own token.
    /// </summary>
    private void ReadUntilDelimiter()
    {
        while (!this.IsEnd())
        {
            var peek = this.CurrentCharacter;
            if (this.IsDelimiter(peek))
                break;
            else
            {
                var current = (char)this._sourceReader.Read();
                this.Buffer.Append(current);
            }
        }
    }

    protected IList<string> GetTokens()
    {
        var tokens = new List<string>();
        while (!this.IsEnd())
        {
            var token = this.NextToken();
            // When blanks are skipped, a run of blanks gives an empty token, and this check
            // removes it.
            if (!this._skipBlank || !string.IsNullOrWhiteSpace(token))
                tokens.Add(token);
        }
        return tokens;
    }

    public void Dispose()
    {
        this._sourceReader.Dispose();
    }
}
