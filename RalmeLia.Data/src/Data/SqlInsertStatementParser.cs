/*
 * Parses a tokenized INSERT statement into a SqlInsertStatement by passing one tokenizer to four
 * readers in a fixed order: table, column list, values, then the trailing tokens. Each reader
 * starts from the token the previous one left current. It acts only when that token is the one it
 * expects, and it stops on the token the next reader needs, so an omitted part such as the column
 * list is skipped. Every token the outer loop reads must be the INSERT keyword; any other token
 * throws InvalidCastException carrying its text.
 */
using System.Data.Common;

namespace RalmeLia.Data;

internal abstract class SqlInsertStatementParser : SqlStatementParser
{
    #region Constructors
    public SqlInsertStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) :
        base(factory, helper)
    { }
    #endregion

    public override SqlStatement ParseStatement(ISqlTokenizer tokenizer, bool isClause)
    {
        _isClause = isClause;
        SqlInsertStatement statement = new();

        #region Parse
        // When ParseInsertTerminator runs, it reads to the end of input, so this MoveNext then
        // returns false and the loop ends after one statement.
        while (tokenizer.MoveNext())
        {
            if (tokenizer.Current is SqlKeywordToken token)
            {
                // An INSERT that is the last token fails the MoveNext test and falls through to
                // the throw as well.
                if (token.Keyword == SqlKeywords.INSERT && tokenizer.MoveNext())
                {
                    // For INSERT INTO t VALUES (1), the table reader stops on VALUES, the column
                    // reader finds no '(' and does nothing, and the values reader starts from
                    // VALUES.
                    ParseInsertTable(tokenizer, statement);
                    ParseInsertColumns(tokenizer, statement);
                    ParseInsertValues(tokenizer, statement);
                    ParseInsertTerminator(tokenizer, statement);
                }
                else
                {
                    throw new InvalidCastException(tokenizer.Current.Text);
                }
            }
            else
            {
                throw new InvalidCastException(tokenizer.Current.Text);            
            }
        }
        #endregion

        return statement;
    }

    #region Methods / Functions
    /// <summary>
    /// INTO must be the second token after INSERT, since ParseStatement has already advanced once.
    /// Tokens up to '(' or VALUES, whitespace included, form the table; if neither is reached,
    /// false is returned.
    /// </summary>
    protected virtual bool ParseInsertTable(ISqlTokenizer tokenizer, SqlInsertStatement statement)
    {
        bool result = false;

        if (tokenizer.MoveNext())
        {
            if (tokenizer.Current is SqlKeywordToken token && token.Keyword == SqlKeywords.INTO)
            {
                while (tokenizer.MoveNext())
                {                    
                    if (tokenizer.Current is SqlCharacterToken characterToken && characterToken.Character == SqlCharacters.OpenParentheses ||
                        tokenizer.Current is SqlKeywordToken keywordToken && keywordToken.Keyword == SqlKeywords.VALUES)
                    {
                        result = true;
                        break;
                    }

                    if (string.IsNullOrEmpty(tokenizer.Current.Text) == false)
                    { 
                        statement.Table.Add(tokenizer.Current);
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Runs only when the table reader stopped on '('. Every token up to VALUES goes into Into
    /// except whitespace and ')', so (a, b) yields a, comma, b with the comma kept. VALUES stays
    /// current for ParseInsertValues, and reaching it is the only case that returns true; running
    /// out of tokens returns false.
    /// </summary>
    protected virtual bool ParseInsertColumns(ISqlTokenizer tokenizer, SqlInsertStatement statement)
    {
        bool result = false;

        if (tokenizer.Current is SqlCharacterToken token && token.Character == SqlCharacters.OpenParentheses)
        {
            while (tokenizer.MoveNext())
            {
                if (tokenizer.Current is SqlKeywordToken keywordToken && keywordToken.Keyword == SqlKeywords.VALUES)
                {
                    result = true;
                    break;
                }

                if (tokenizer.Current is SqlCharacterToken characterToken && characterToken.Character == SqlCharacters.CloseParentheses)
                {
                    continue;
                }

                if (string.IsNullOrWhiteSpace(tokenizer.Current.Text) == false)
                {
                    statement.Into.Add(tokenizer.Current);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Needs VALUES as the current token, then moves to the first non-whitespace token, which must
    /// be '(' for any values to be read; the '(' itself is not stored.
    /// </summary>
    protected virtual bool ParseInsertValues(ISqlTokenizer tokenizer, SqlInsertStatement statement)
    {
        bool result = false;

        if (tokenizer.Current is SqlKeywordToken token && token.Keyword == SqlKeywords.VALUES && MoveToNotWhitespaceToken(tokenizer))
        {
            if (tokenizer.Current is SqlCharacterToken characterToken && characterToken.Character == SqlCharacters.OpenParentheses)
            {
                while (tokenizer.MoveNext())
                {
                    // Collection ends at the first ')', which stays current for
                    // ParseInsertTerminator. Like Table and unlike Into, Values keeps whitespace.
                    if (tokenizer.Current is SqlCharacterToken closeToken && closeToken.Character == SqlCharacters.CloseParentheses)
                    {
                        result = true;
                        break;
                    }                    
                    
                    statement.Values.Add(tokenizer.Current);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Runs only when ParseInsertValues left its closing ')' current, and that ')' is not stored.
    /// It copies every remaining token, whitespace included, into Terminator, which empties the
    /// tokenizer and ends the loop in ParseStatement.
    /// </summary>
    protected virtual bool ParseInsertTerminator(ISqlTokenizer tokenizer, SqlInsertStatement statement)
    {
        bool result = false;

        if (tokenizer.Current is SqlCharacterToken token && token.Character == SqlCharacters.CloseParentheses)
        {
            while (tokenizer.MoveNext())
            {
                statement.Terminator.Add(tokenizer.Current);
            }
        }

        return result;
    }

    /// <summary>
    /// Advances once. If that token is whitespace, it keeps going until it reaches a character
    /// token other than a space. It returns false only when input runs out during that skip.
    /// </summary>
    private bool MoveToNotWhitespaceToken(ISqlTokenizer tokenizer)
    {
        #region Move whitespace tokens
        tokenizer.MoveNext();
        SqlToken token = tokenizer.Current;

        if (token != null && token.Type == SqlTokenType.Whitespace)
        {
            while (tokenizer.MoveNext())
            {
                // Only character tokens can end the skip, so a keyword or other token met after
                // the whitespace is passed over rather than returned.
                if (tokenizer.Current is SqlCharacterToken characterToken && characterToken.Character != SqlCharacters.Space)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        return true;
    }
    #endregion
    }
