using System.Collections.Generic;

using static RalmeLia.Data.PostgreSql.PostgreSqlSqlKeywords;

namespace RalmeLia.Data.PostgreSql;
/// <summary>
/// Defines a custom class that inherits from <see cref="SqlSelectStatementGenerator"/> 
/// and is used by the parser to store a parsed PostgreSql SELECT statement.
/// </summary>
internal class PostgreSqlSqlSelectStatementGenerator : SqlSelectStatementGenerator
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PostgreSqlSqlSelectStatementGenerator"/> class.
    /// </summary>
    public PostgreSqlSqlSelectStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
        : base(factory, helper, typeMapper)
    { }

    /// <summary>
    /// Clauses are emitted in SQL clause order, so moving a call changes the output; LIMIT and
    /// OFFSET must come after ORDER BY.
    /// </summary>
    protected override IReadOnlyList<SqlToken> SpliceStatement(SqlStatement statement)
    {
        var tokens = new List<SqlToken>();
        SqlSelectStatement select = (SqlSelectStatement)statement;

        // first create the proper select kind of query
        CreateSelectKeyword(tokens, select);

        // then the list of columns to select
        CreateSelectColumns(tokens, select);

        //then the from clause
        CreateFrom(tokens, select);

        //where clause
        CreateWhere(tokens, select);

        // Group by
        CreateGroupBy(tokens, select);

        // Having clause
        CreateHaving(tokens, select);

        // Union clause
        CreateUnions(tokens, select);

        //order by
        CreateOrderBy(tokens, select);

        // we may have to take or skip x amount of records
        CreateLimitKeyword(tokens, select);

        return tokens;
    }

    /// <inheritdoc />
    protected override void CreateSelectKeyword(List<SqlToken> tokens, SqlSelectStatement select)
    {
        tokens.Add(new SqlKeywordToken(SqlKeywords.SELECT));

        //Create DISTINCT keyword
        if (select.IsDistinst)
        {
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlKeywordToken(SqlKeywords.DISTINCT));
        }

        // The trailing space separates the keyword from the first column added next.
        tokens.Add(SqlWhitespaceToken.Whitespace);
    }

    /// <summary>
    /// Creates the limit keywords with the take skip parts if present.
    /// </summary>
    /// <param name="tokens">The tokens.</param>
    /// <param name="select">The select.</param>
    private void CreateLimitKeyword(List<SqlToken> tokens, SqlSelectStatement select)
    {
        //Use LIMIT
        if (select.Take > -1)
        {
            // A Take or Skip of -1 leaves out its clause. Take 10 and Skip 20 give LIMIT 10 OFFSET
            // 20.
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlKeywordToken(PostgreSqlSqlKeywords.LIMIT));
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlNumericToken(select.Take.ToString()));
            tokens.Add(SqlWhitespaceToken.Whitespace);
        }

        //Use OFFSET
        if (select.Skip > -1)
        {
            // Each clause adds leading and trailing whitespace, so when both are present two
            // whitespace tokens lie between them.
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlKeywordToken(PostgreSqlSqlKeywords.OFFSET));
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlNumericToken(select.Skip.ToString()));
            tokens.Add(SqlWhitespaceToken.Whitespace);
        }
    }
}
