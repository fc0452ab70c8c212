using System.Collections.Generic;

namespace RalmeLia.Data.Odbc;

/// <summary>
/// SQL Anywhere paging: SELECT TOP take START AT skip + 1; a skip without a take gives TOP ALL.
/// </summary>
internal class OdbcSqlAnywhereSqlSelectStatementGenerator : SqlSelectStatementGenerator
{
    public OdbcSqlAnywhereSqlSelectStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
        : base(factory, helper, typeMapper)
    {
    }

    protected override void CreateSelectKeyword(List<SqlToken> tokens, SqlSelectStatement select)
    {
        tokens.Add(new SqlKeywordToken(SqlKeywords.SELECT));
        if (select.IsDistinst)
        {
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlKeywordToken(SqlKeywords.DISTINCT));
        }

        // A value of -1 or below means unset. Take 10 with Skip 20 gives "SELECT TOP 10 START AT
        // 21"; with neither set, no TOP is written. DISTINCT comes before TOP.
        if (select.Take > -1 || select.Skip > -1)
        {
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlKeywordToken(OdbcSqlAnywhereSqlKeywords.TOP));
            tokens.Add(SqlWhitespaceToken.Whitespace);
            if (select.Take > -1)
            {
                tokens.Add(new SqlNumericToken(select.Take.ToString()));
            }
            else
            {
                tokens.Add(new SqlKeywordToken(SqlKeywords.ALL));
            }

            // START AT counts from 1, so skipping 20 rows starts at row 21.
            if (select.Skip > -1)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(OdbcSqlAnywhereSqlKeywords.START));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.AT));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlNumericToken((select.Skip + 1).ToString()));
            }
        }

        // The trailing space is always added, so the select list that follows is separated from
        // the keywords.
        tokens.Add(SqlWhitespaceToken.Whitespace);
    }
}
