/*
 * Supplies the FROM and WHERE readers shared by the SELECT and UPDATE parsers. Each runs only when
 * the current token is its clause keyword and copies the tokens after that keyword into the
 * clause's list. A nested SELECT goes to ParseClause, and the returned statement is stored as one
 * entry. A reader stops on the next clause keyword, leaving it current for the following reader
 * and returning true. It returns false when IsStatementBracketEnd reports true or input runs out.
 */
using System.Data;
using System.Data.Common;

namespace RalmeLia.Data;

internal abstract class SqlQueryStatementParser : SqlStatementParser
{
    #region Constructors
    public SqlQueryStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper)
        : base(factory, helper)
    { }
    #endregion

    #region Methods / Functions
    protected virtual bool ParseFrom(ISqlTokenizer tokenizer, SqlQueryStatement statement)
    {
        bool result = false;

        if (tokenizer.Current.IsKeyword(SqlKeywords.FROM))
        {
            while (tokenizer.MoveNext())
            {
                if (tokenizer.Current is SqlKeywordToken token)
                {
                    if (token.Keyword == SqlKeywords.SELECT)
                    {
                        // The continue goes back to MoveNext, so the token ParseClause leaves
                        // current is not added to From; a null Current means input ended inside
                        // the subquery.
                        SqlStatement statementToken = ParseClause(tokenizer, statement.From);
                        statement.From.Add(statementToken);

                        if (tokenizer.Current == null)
                        {
                            break;
                        }

                        continue;
                    }
                    else if (token.Keyword == SqlKeywords.WHERE || token.Keyword == SqlKeywords.GROUP ||
                        token.Keyword == SqlKeywords.HAVING || token.Keyword == SqlKeywords.ORDER || 
                        token.Keyword == SqlKeywords.UNION)
                    {
                        // Keywords not listed here are copied into From like any other token.
                        result = true;
                        break;
                    }
                }

                // This check comes before the add, so the token at which IsStatementBracketEnd
                // reports true is not stored and stays current for the caller.
                if (IsStatementBracketEnd(tokenizer))
                {
                    break;
                }

                statement.From.Add(tokenizer.Current);
            }
        }

        return result;
    }
    
    /// <summary>
    /// Uses the same scan as ParseFrom, but FROM is not a stop keyword, so the WHERE text runs
    /// until GROUP, HAVING, ORDER or UNION.
    /// </summary>
    protected virtual bool ParseWhere(ISqlTokenizer tokenizer, SqlQueryStatement statement)
    {
        bool result = false;

        if (tokenizer.Current.IsKeyword(SqlKeywords.WHERE))
        {
            while (tokenizer.MoveNext())
            {
                if (tokenizer.Current is SqlKeywordToken token)
                {
                    if (token.Keyword == SqlKeywords.SELECT)
                    {
                        SqlStatement statementToken = ParseClause(tokenizer, statement.Where);
                        statement.Where.Add(statementToken);

                        if (tokenizer.Current == null)
                        {
                            break;
                        }

                        continue;
                    }
                    else if (token.Keyword == SqlKeywords.GROUP || token.Keyword == SqlKeywords.HAVING ||
                        token.Keyword == SqlKeywords.ORDER || token.Keyword == SqlKeywords.UNION)
                    {
                        result = true;
                        break;
                    }
                }

                if (IsStatementBracketEnd(tokenizer))
                {
                    break;
                }

                statement.Where.Add(tokenizer.Current);
            }
        }

        return result;
    }
    #endregion
}
