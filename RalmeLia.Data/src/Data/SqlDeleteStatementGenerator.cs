using System.Collections.Generic;

namespace RalmeLia.Data;

/// <summary>
/// Base statement generator for delete statements used in SQL construction. (i.e 'DELETE' queries)
/// </summary>
abstract class SqlDeleteStatementGenerator : SqlStatementGenerator
{
    public SqlDeleteStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
        : base(factory, helper, typeMapper)
    {
    }

    protected override IReadOnlyList<SqlToken> SpliceStatement(SqlStatement statement)
    {
        List<SqlToken> tokens = new List<SqlToken>();

        if (statement.StatementType == SqlStatementType.Delete)
        {
            SqlDeleteStatement delete = (SqlDeleteStatement)statement;

            // Order matters. ParseDelete adds no whitespace after the table or FROM list, so
            // ParseDeleteWhere adds its own leading space.
            ParseDelete(tokens, delete);
            ParseDeleteWhere(tokens, delete);
        }
        else
        {
            tokens.AddRange(base.SpliceStatement(statement));
        }

        return tokens;
    }

    /// <summary>
    /// Parses a <see cref="SqlDeleteStatement"/> as a sequence of <see cref="SqlToken"/>.
    /// </summary>
    /// <param name="tokens">The list of <see cref="SqlToken"/> that is being constructed.</param>
    /// <param name="delete">The <see cref="SqlDeleteStatement"/> object that is being parsed.</param>
    protected virtual void ParseDelete(List<SqlToken> tokens, SqlDeleteStatement delete)
    {
        tokens.Add(new SqlKeywordToken(SqlKeywords.DELETE));
        tokens.Add(SqlWhitespaceToken.Whitespace);

        // With a FROM list, the target table sits between DELETE and FROM ("DELETE target FROM
        // sources"). Without one, the plain "DELETE FROM target" form is emitted.
        if (delete.From.Count > 0)
        {
            tokens.AddRange(SpliceClause(delete.Table));
            tokens.Add(SqlWhitespaceToken.Whitespace);

            tokens.Add(new SqlKeywordToken(SqlKeywords.FROM));
            tokens.Add(SqlWhitespaceToken.Whitespace);

            tokens.AddRange(SpliceClause(delete.From));
        }
        else
        {
            tokens.Add(new SqlKeywordToken(SqlKeywords.FROM));
            tokens.Add(SqlWhitespaceToken.Whitespace);

            tokens.AddRange(SpliceClause(delete.Table));
        }
    }

    /// <summary>
    /// Parses a <see cref="SqlDeleteStatement"/> as a sequence of <see cref="SqlToken"/>.
    /// </summary>
    /// <param name="tokens">The list of <see cref="SqlToken"/> that is being constructed.</param>
    /// <param name="delete">The <see cref="SqlDeleteStatement"/> object that is being parsed.</param>
    protected virtual void ParseDeleteWhere(List<SqlToken> tokens, SqlDeleteStatement delete)
    {
        // An empty Where list emits nothing, not even whitespace, so the text ends at the table or
        // FROM list.
        if (delete.Where.Count > 0)
        {
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlKeywordToken(SqlKeywords.WHERE));
            tokens.Add(SqlWhitespaceToken.Whitespace);
            
            tokens.AddRange(SpliceClause(delete.Where));
        }
    }
}
