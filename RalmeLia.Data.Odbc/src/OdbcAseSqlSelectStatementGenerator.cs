using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data.Odbc;

/// <summary>
/// Builds paged SELECTs with TOP and ROW_NUMBER(). When Skip &gt; -1 the statement takes the form
/// SELECT [TOP n] cols FROM (SELECT cols, ROW_NUMBER() OVER (...) AS rowname FROM ... [WHERE ...])
/// AS __TABLE_NAME__ WHERE rowname &gt; skip.
/// </summary>
internal class OdbcAseSqlSelectStatementGenerator : SqlSelectStatementGenerator
{
    /// <summary>
    /// Alias of the row-number column; the outer column list, the inner projection and the WHERE
    /// filter must all use this same name.
    /// </summary>
    private readonly string _rowNumberName = "__P_P_H_S__ROW_NUMBER__P_P_H_E__";
    public OdbcAseSqlSelectStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
        : base(factory, helper, typeMapper)
    {
    }

    /// <summary>
    /// 创建Select关键字
    /// </summary>
    /// <param name="tokens"></param>
    /// <param name="select"></param>
    protected override void CreateSelectKeyword(List<SqlToken> tokens, SqlSelectStatement select)
    {
        // SELECT
        tokens.Add(new SqlKeywordToken(SqlKeywords.SELECT));
        // DISTINCT
        if (select.IsDistinst)
        {
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlKeywordToken(SqlKeywords.DISTINCT));
        }
        // A Take of -1 means no limit, so TOP is emitted only for values of zero or more.
        if (select.Take > -1)
        {
            // Add SELECT TOP Clause
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlKeywordToken(OdbcAseSqlKeywords.TOP));
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlNumericToken(select.Take.ToString()));
        }
        else
        {
            // With no TOP, this keeps a space between SELECT or DISTINCT and the first column.
            tokens.Add(SqlWhitespaceToken.Whitespace);
        }
        // For paging, with or without TOP, the outer column list is written here and then FROM (
        // opens the inner query. CreateTerminator later closes it, so both must test the same
        // Skip condition.
        if (select.Skip > -1 && base.CreateSelectColumns(tokens, select))
        {
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlKeywordToken(SqlKeywords.FROM));
            tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
            // Starts the inner SELECT (with DISTINCT when set); its column list comes from the
            // overridden CreateSelectColumns, which appends the row number.
            base.CreateSelectKeyword(tokens, select);
        }
    }

    /// <summary>
    /// When Skip &gt; -1, appends ", ROW_NUMBER() OVER (ORDER BY ...) AS rowname" after the normal
    /// columns. Nothing is appended if the base wrote no columns.
    /// </summary>
    protected override bool CreateSelectColumns(List<SqlToken> tokens, SqlSelectStatement select)
    {
        if (base.CreateSelectColumns(tokens, select))
        {
            if (select.Skip > -1)
            {
                tokens.Add(new SqlCharacterToken(SqlCharacters.Comma));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlFunctionToken("ROW_NUMBER()"));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(OdbcSqlAnywhereSqlKeywords.OVER));
                tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
                // ROW_NUMBER needs an ORDER BY. With none given, the first token of the select
                // clause is used as the sort key.
                if (select.OrderBy.Count > 0)
                    CreateOrderBy(tokens, select);
                else
                {
                    tokens.Add(new SqlKeywordToken(SqlKeywords.ORDER));
                    tokens.Add(SqlWhitespaceToken.Whitespace);
                    tokens.Add(new SqlKeywordToken(SqlKeywords.BY));
                    tokens.Add(SqlWhitespaceToken.Whitespace);
                    tokens.Add(SpliceClause(select.Select).FirstOrDefault());
                }
                tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));

                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.AS));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlOtherToken(_rowNumberName));
            }
            return true;
        }
        return false;
    }

    protected override bool CreateWhere(List<SqlToken> tokens, SqlSelectStatement select)
    {
        // With Skip set, CreateTerminator has already written the base WHERE inside the subquery.
        bool hasWhere = select.Skip < 0 && base.CreateWhere(tokens, select);
        // The row filter is strict: with Skip = 20, rows numbered 1 to 20 are dropped, so
        // numbering starts at 21.
        if (select.Skip > -1)
        {
            tokens.Add(SqlWhitespaceToken.Whitespace);
            if (hasWhere)
            {
                tokens.Add(new SqlKeywordToken(SqlKeywords.AND));
            }
            else
            {
                tokens.Add(new SqlKeywordToken(SqlKeywords.WHERE));
            }
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlOtherToken(_rowNumberName));
            tokens.Add(new SqlOperatorToken(SqlOperator.GreaterThan));
            tokens.Add(new SqlNumericToken(select.Skip.ToString()));
        }
        // Returns whether the base wrote a WHERE, not whether the paging filter was added.
        return hasWhere;
    }

    /// <summary>
    /// Writes the base WHERE inside the parenthesis opened for paging, so rows are numbered after
    /// the filter, then closes it and gives the derived table the alias it needs.
    /// </summary>
    protected override void CreateTerminator(List<SqlToken> tokens, SqlSelectStatement select)
    {
        if (select.Skip > -1)
        {
            base.CreateWhere(tokens, select);
            tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlKeywordToken(SqlKeywords.AS));
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlOtherToken(@"__TABLE_NAME__"));
        }
    }
}
