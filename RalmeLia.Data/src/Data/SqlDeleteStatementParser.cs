/*
 * Parses a token stream of DELETE statements into one SqlDeleteStatement. The outer loop requires
 * each statement to start with the DELETE keyword. ParseDelete collects the table tokens, and the
 * inherited ParseFrom and ParseWhere consume the clauses that follow. Successive DELETE statements
 * in the stream all fill the same statement object. Where DELETE is expected, any other token
 * raises InvalidCastException carrying that token's text.
 */
using System;
namespace RalmeLia.Data
{
    internal abstract class SqlDeleteStatementParser : SqlQueryStatementParser
    {
        public SqlDeleteStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : base(factory, helper) { }

        #region ISqlStatementParser Overrides

        public override SqlStatement ParseStatement(ISqlTokenizer tokenizer, bool isClause)
        {
            _isClause = isClause;
            var delete = new SqlDeleteStatement();
            // Each pass must start on a DELETE keyword; after ParseWhere returns, the next
            // MoveNext either ends the loop or must land on DELETE again.
            while (tokenizer.MoveNext())
            {
                if (tokenizer.Current is SqlKeywordToken keyword)
                {
                    if (keyword.Keyword == SqlKeywords.DELETE
                        && tokenizer.MoveNext())
                    {
                        // ParseDelete leaves the tokenizer on the FROM or WHERE keyword that
                        // stopped it, or on the last token when the input ran out.
                        ParseDelete(tokenizer, delete);
                        // The FROM clause is parsed only when the stop token is a keyword other
                        // than WHERE; when input ended on a non-keyword token, only ParseWhere is
                        // called.
                        if (tokenizer.Current is SqlKeywordToken tokenKeyword && tokenKeyword.Keyword != SqlKeywords.WHERE)
                        {
                            ParseFrom(tokenizer, delete);
                        }
                        ParseWhere(tokenizer, delete);
                    }
                    else
                    {
                        // Also reached when DELETE is the final token, because the MoveNext in the
                        // condition fails.
                        throw new InvalidCastException(tokenizer.Current.Text);
                    }
                }
                else
                {
                    throw new InvalidCastException(tokenizer.Current.Text);
                }
            }
            return delete;
        }

        #endregion

        #region Statement Parsing

        /// <summary>
        /// The first MoveNext passes over the token that is current on entry. Tokens, whitespace
        /// included, are collected as the table until FROM or WHERE. Returns true only if one of
        /// those keywords stopped the loop.
        /// </summary>
        protected virtual bool ParseDelete(ISqlTokenizer tokenizer, SqlDeleteStatement statement)
        {
            var hasMoreClauses = false;
            while (tokenizer.MoveNext())
            {
                if (tokenizer.Current is SqlKeywordToken keyword
                    && (keyword.Keyword == SqlKeywords.FROM || keyword.Keyword == SqlKeywords.WHERE))
                {
                    hasMoreClauses = true;
                    break;
                }
                if (!string.IsNullOrEmpty(tokenizer.Current.Text))
                {
                    statement.Table.Add(tokenizer.Current);
                }
            }
            return hasMoreClauses;
        }

        #endregion
    }
}
