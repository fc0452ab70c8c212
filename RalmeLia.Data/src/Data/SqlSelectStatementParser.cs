/*
 * Parses a SELECT statement, alone or as a nested clause, into a SqlSelectStatement. After
 * skipping leading comments and whitespace, it requires the SELECT keyword, then runs the SELECT,
 * FROM, WHERE, GROUP BY, HAVING, ORDER BY and UNION readers in that order on one shared tokenizer.
 * Each reader acts only when the current token is its keyword and stops on the keyword of a later
 * clause, leaving it current, so missing clauses are skipped. A nested SELECT found inside a
 * clause goes through ParseClause and is stored as a single entry of that clause.
 */
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data;

internal abstract class SqlSelectStatementParser : SqlQueryStatementParser
{
    #region Constructors
    public SqlSelectStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) :
        base(factory, helper)
    { }
    #endregion

    /// <summary>
    /// Unlike the INSERT, UPDATE and raw parsers, this starts from the tokenizer's current token
    /// before moving, so the caller must leave it on SELECT or on comments or whitespace before it.
    /// </summary>
    public override SqlStatement ParseStatement(ISqlTokenizer tokenizer, bool isClause)
    {
        SqlSelectStatement statement = new();

        _isClause = isClause;

        // Ignore comment & white spaces
        do
        {
            if (tokenizer.Current is SqlCommentToken ||
                tokenizer.Current is SqlWhitespaceToken)
            {
                // In a do-while, continue jumps to the MoveNext condition, so skipped tokens are
                // consumed, not read again.
                continue;
            }

            #region Parse
            if (tokenizer.Current is SqlKeywordToken token)
            {
                if (token.Keyword == SqlKeywords.SELECT && tokenizer.MoveNext())
                {
                    ParseSelect(tokenizer, statement);
                    ParseFrom(tokenizer, statement);
                    ParseWhere(tokenizer, statement);
                    ParseGroupBy(tokenizer, statement);
                    ParseHaving(tokenizer, statement);
                    ParseOrderBy(tokenizer, statement);
                    ParseUnion(tokenizer, statement);

                    // The break ends after one statement without reading further, leaving the
                    // tokenizer where the readers stopped so that a caller parsing this as a
                    // nested clause can go on from there.
                    break;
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
            #endregion

        } while (tokenizer.MoveNext());

        return statement;
    }

    #region Methods / Functions
    /// <summary>
    /// Starts on the token right after SELECT, which is examined before the first MoveNext. Column
    /// tokens are stored until FROM, WHERE, HAVING, ORDER or UNION, which stays current for the
    /// next reader. After each comma one whitespace token is added, so a,b is stored as a, comma,
    /// added space, b.
    /// </summary>
    protected virtual bool ParseSelect(ISqlTokenizer tokenizer, SqlSelectStatement statement)
    {
        bool result = false;

        do
        {
            if (tokenizer.Current is SqlKeywordToken token)
            {
                if (token.Keyword == SqlKeywords.SELECT)
                {
                    SqlStatement statementToken = ParseClause(tokenizer, statement.Select);
                    statement.Select.Add(statementToken);

                    // A null Current after the subquery means input ended. Otherwise continue
                    // reaches MoveNext, so the token ParseClause stopped on is not stored.
                    if (tokenizer.Current == null)
                    {
                        break;
                    }

                    continue;
                }
                else if (token.Keyword == SqlKeywords.FROM || token.Keyword == SqlKeywords.WHERE || 
                    token.Keyword == SqlKeywords.HAVING || token.Keyword == SqlKeywords.ORDER || 
                    token.Keyword == SqlKeywords.UNION)
                {
                    result = true;
                    break;
                }
            }

            if (IsStatementBracketEnd(tokenizer))
            {
                break;
            }

            statement.Select.Add(tokenizer.Current);

            if (tokenizer.Current is SqlCharacterToken character && character.Character == SqlCharacters.Comma)
            {
                statement.Select.Add(SqlWhitespaceToken.Whitespace);
            }

        } while (tokenizer.MoveNext());

        return result;
    }

    protected virtual bool ParseGroupBy(ISqlTokenizer tokenizer, SqlSelectStatement statement)
    {
        bool result = false;

        // Needs GROUP, then exactly one token, normally whitespace, then BY. If the second token
        // after GROUP is not BY, the method returns false with both moves already made.
        if (tokenizer.Current.IsKeyword(SqlKeywords.GROUP) && tokenizer.MoveNext() && tokenizer.MoveNext() &&
            tokenizer.Current.IsKeyword(SqlKeywords.BY))
        {
            while (tokenizer.MoveNext())
            {
                if (tokenizer.Current is SqlKeywordToken token)
                {
                    if (token.Keyword == SqlKeywords.SELECT)
                    {
                        SqlStatement statementToken = ParseClause(tokenizer, statement.GroupBy);
                        statement.GroupBy.Add(statementToken);

                        if (tokenizer.Current == null)
                        {
                            break;
                        }

                        continue;
                    }
                    else if (token.Keyword == SqlKeywords.HAVING || token.Keyword == SqlKeywords.ORDER || token.Keyword == SqlKeywords.UNION)
                    {
                        // Stop keywords are only those of later clauses, so the list shrinks as
                        // the readers advance: HAVING, ORDER and UNION end GROUP BY.
                        result = true;
                        break;
                    }
                }

                if (IsStatementBracketEnd(tokenizer))
                {
                    break;
                }

                statement.GroupBy.Add(tokenizer.Current);

                if (tokenizer.Current is SqlCharacterToken character && character.Character == SqlCharacters.Comma)
                {
                    statement.GroupBy.Add(SqlWhitespaceToken.Whitespace);
                }
            }
        }

        return result;
    }
        
    /// <summary>
    /// Reads the HAVING condition up to ORDER or UNION; unlike the list readers, it adds no space
    /// after commas.
    /// </summary>
    protected virtual bool ParseHaving(ISqlTokenizer tokenizer, SqlSelectStatement statement)
    {
        bool result = false;

        if (tokenizer.Current.IsKeyword(SqlKeywords.HAVING))
        {
            while (tokenizer.MoveNext())
            {
                if (tokenizer.Current is SqlKeywordToken token)
                {
                    if (token.Keyword == SqlKeywords.SELECT)
                    {
                        SqlStatement statementToken = ParseClause(tokenizer, statement.Having);
                        statement.Having.Add(statementToken);

                        if (tokenizer.Current == null)
                        {
                            break;
                        }

                        continue;
                    }
                    else if (token.Keyword == SqlKeywords.ORDER || token.Keyword == SqlKeywords.UNION)
                    {
                        result = true;
                        break;
                    }
                }

                if (IsStatementBracketEnd(tokenizer))
                {
                    break;
                }

                statement.Having.Add(tokenizer.Current);
            }
        }

        return result;
    }

    /// <summary>
    /// Follows the GROUP BY pattern with ORDER and BY, has UNION as its only stop keyword, and adds
    /// the same space after commas.
    /// </summary>
    protected virtual bool ParseOrderBy(ISqlTokenizer tokenizer, SqlSelectStatement statement)
    {
        bool result = false;

        if (tokenizer.Current.IsKeyword(SqlKeywords.ORDER) && tokenizer.MoveNext() && tokenizer.MoveNext() && tokenizer.Current.IsKeyword(SqlKeywords.BY))
        {
            while (tokenizer.MoveNext())
            {
                if (tokenizer.Current is SqlKeywordToken token)
                {
                    if (token.Keyword == SqlKeywords.SELECT)
                    {
                        SqlStatement statementToken = ParseClause(tokenizer, statement.OrderBy);
                        statement.OrderBy.Add(statementToken);

                        if (tokenizer.Current == null)
                        {
                            break;
                        }

                        continue;
                    }
                    else if (token.Keyword == SqlKeywords.UNION)
                    {
                        result = true;
                        break;
                    }
                }

                if (IsStatementBracketEnd(tokenizer))
                {
                    break;
                }

                statement.OrderBy.Add(tokenizer.Current);

                if (tokenizer.Current is SqlCharacterToken character && character.Character == SqlCharacters.Comma)
                {
                    statement.OrderBy.Add(SqlWhitespaceToken.Whitespace);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Reads each SELECT after UNION through ParseClause and records it as UnionAll when ALL came
    /// before it since the last branch, otherwise as Union. The cast to SqlSelectStatement throws
    /// InvalidCastException if ParseClause returns another statement type. Tokens of type None and
    /// keywords other than ALL and SELECT are passed over; a character token other than a
    /// parenthesis or semicolon throws. Returns true once at least one branch is read.
    /// </summary>
    protected virtual bool ParseUnion(ISqlTokenizer tokenizer, SqlSelectStatement statement)
    {
        bool result = false;
        bool unionAll = false;

        if (tokenizer.Current.IsKeyword(SqlKeywords.UNION))
        {
            while (tokenizer.MoveNext())
            {
                if (tokenizer.Current is SqlKeywordToken token && token.IsKeyword(SqlKeywords.SELECT))
                {
                    SqlSelectStatement statementToken = (SqlSelectStatement)ParseClause(tokenizer, null);
                    
                    if (unionAll)
                    {
                        statement.Unions.Add(statementToken, SqlUnionType.UnionAll);
                    }
                    else
                    {
                        statement.Unions.Add(statementToken, SqlUnionType.Union);
                    }

                    // ORDER BY is kept on the outer statement: its list is replaced with the
                    // branch's, and the branch's list is emptied. If the branch in SELECT a FROM t
                    // ORDER BY x UNION SELECT a FROM u ORDER BY y holds ORDER BY y in its own
                    // OrderBy, the outer OrderBy ends as the y tokens and x is dropped.
                    statement.OrderBy.RemoveAll(token => true);
                    statement.OrderBy.AddRange(statementToken.OrderBy);
                    statementToken.OrderBy.RemoveAll(token => true);

                    result = true;
                    // ALL applies to one branch only, so the flag resets after each SELECT.
                    unionAll = false;
                }
                else if (tokenizer.Current.Type != SqlTokenType.None)
                {
                    if (tokenizer.Current is SqlKeywordToken keywordToken && keywordToken.Keyword == SqlKeywords.ALL)
                    {
                        unionAll = true;
                    }
                    else
                    {
                        if (tokenizer.Current is SqlCharacterToken characterToken)
                        {
                            if (characterToken.IsCharacter(SqlCharacters.OpenParentheses) == false &&
                                characterToken.IsCharacter(SqlCharacters.CloseParentheses) == false &&
                                characterToken.IsCharacter(SqlCharacters.Semicolon) == false)
                            {
                                throw new InvalidCastException(tokenizer.Current.Text);
                            }
                        }
                    }
                }

                // This check runs for every token, even right after a branch, so the scan ends
                // wherever IsStatementBracketEnd reports true.
                if (IsStatementBracketEnd(tokenizer))
                {
                    break;
                }
            }
        }

        return result;
    }
    #endregion
}
