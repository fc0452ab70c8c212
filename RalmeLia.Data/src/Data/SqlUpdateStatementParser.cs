/*
 * Parses an UPDATE statement into a SqlUpdateStatement. It reads the target up to SET and the
 * assignments up to FROM or WHERE, then runs an optional FROM through the shared reader, then
 * WHERE. Each reader leaves the keyword that stopped it current for the next one. Any token the
 * outer loop reads after the readers finish must again be UPDATE; anything else throws
 * InvalidCastException with its text.
 */
using System.Data.Common;

namespace RalmeLia.Data;

internal abstract class SqlUpdateStatementParser : SqlQueryStatementParser
{
    #region Constructors
    public SqlUpdateStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) :
        base(factory, helper)
    { }
    #endregion

    public override SqlStatement ParseStatement(ISqlTokenizer tokenizer, bool isClause)
    {
        _isClause = isClause;
        SqlUpdateStatement statement = new();

        #region Parse
        while (tokenizer.MoveNext())
        {
            if (tokenizer.Current is SqlKeywordToken token)
            {
                // A statement that ends inside SET or WHERE exhausts the tokenizer, so the outer
                // MoveNext fails and the loop ends.
                if (token.Keyword == SqlKeywords.UPDATE)
                {
                    ParseUpdate(tokenizer, statement);
                    ParseSet(tokenizer, statement); 
                    
                    if (tokenizer.Current is SqlKeywordToken fromToken && fromToken.Keyword == SqlKeywords.FROM)
                    { 
                        ParseFrom(tokenizer, statement);
                    }
                    
                    ParseWhere(tokenizer, statement);                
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
    /// Starts by moving past UPDATE. Table, like Set, keeps its whitespace tokens, so a table and
    /// its alias, or the words of an assignment, stay apart.
    /// </summary>
    protected virtual bool ParseUpdate(ISqlTokenizer tokenizer, SqlUpdateStatement statement)
    {
        bool result = false;

        while (tokenizer.MoveNext())
        {
            if (tokenizer.Current is SqlKeywordToken token && token.Keyword == SqlKeywords.SET)
            {
                result = true;
                break;
            }
            if (string.IsNullOrEmpty(tokenizer.Current.Text) == false)
            {
                statement.Table.Add(tokenizer.Current);
            }
        }

        return result;
    }

    /// <summary>
    /// Begins after the SET keyword that ParseUpdate left current and copies tokens, whitespace
    /// included, until FROM or WHERE. With one whitespace token between words, SET a = 1 WHERE x =
    /// 2 stores a, space, =, space, 1, space in Set, and WHERE stays current for ParseWhere.
    /// </summary>
    protected virtual bool ParseSet(ISqlTokenizer tokenizer, SqlUpdateStatement statement)
    {
        bool result = false;

        while (tokenizer.MoveNext())
        {
            if (tokenizer.Current is SqlKeywordToken token)
            {
                if (token.Keyword == SqlKeywords.FROM || token.Keyword == SqlKeywords.WHERE)
                {
                    result = true;
                    break;
                }
            }

            if (string.IsNullOrEmpty(tokenizer.Current.Text) == false)
            {
                statement.Set.Add(tokenizer.Current);
            }
        }

        return result;
    }
    #endregion
}
