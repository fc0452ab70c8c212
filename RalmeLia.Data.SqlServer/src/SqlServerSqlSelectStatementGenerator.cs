using RalmeLia.Commons;

using System;
using System.Collections.Generic;

namespace RalmeLia.Data.SqlServer;

/// <summary>
/// Generador de instruccion SELECT para Microsoft SQL Server.
/// </summary>
internal class SqlServerSqlSelectStatementGenerator : SqlSelectStatementGenerator
{
    /// <summary>
    /// Alias of the ROW_NUMBER column. It must match in the inner select list and in the WHERE
    /// filter.
    /// </summary>
    private readonly string _rowNumberName = "__P_P_H_S__ROW_NUMBER__P_P_H_E__";

    #region Constructors

    /// <summary>
    /// Inicializa una nueva instancia de la clase <see cref="SqlServerSqlSelectStatementGenerator"/>.
    /// </summary>
    /// <param name="factory">Clase Factory para generar los diferentes tokens SQL.</param>
    /// <param name="helper">Clase con funciones para generar datos Sql.</param>
    /// <param name="typeMapper">Convierte un DataType Sql a un Type Clr y viceversa.</param>
    public SqlServerSqlSelectStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper) 
        : base(factory, helper, typeMapper)
    {
    }

    #endregion

    #region Protected Methods

    protected override void CreateSelectKeyword(List<SqlToken> tokens, SqlSelectStatement select)
    {
        tokens.Add(new SqlKeywordToken(SqlKeywords.SELECT));

        if (select.IsDistinst)
        {
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlKeywordToken(SqlKeywords.DISTINCT));
        }

        // -1 means no limit, and TOP is emitted only for zero or more.
        if (select.Take > -1)
        {
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlKeywordToken(SqlServerSqlKeywords.TOP));
            tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
            tokens.Add(new SqlNumericToken(select.Take.ToString()));
            tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
        }
        else
        {
            // Without TOP, the only thing separating SELECT from the column list is this space.
            tokens.Add(SqlWhitespaceToken.Whitespace);
        }

        // With Skip, the query is wrapped, with or without TOP. For example, Take 10 and Skip 20
        // yields SELECT TOP(10) cols FROM (SELECT cols, ROW_NUMBER() ... AS alias ... WHERE ...) AS
        // __TABLE_NAME__ WHERE alias > 20 ORDER BY alias. The base column list is written for
        // the outer level, and the inner level gets the numbered column.
        if (select.Skip > -1 && base.CreateSelectColumns(tokens, select))
        {
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlKeywordToken(SqlKeywords.FROM));
            tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
            // Calls the base method so the inner SELECT has no TOP and does not nest again.
            base.CreateSelectKeyword(tokens, select);
        }
    }

    protected override bool CreateSelectColumns(List<SqlToken> tokens, SqlSelectStatement select)
    {
        if (base.CreateSelectColumns(tokens, select))
        {
            if (select.Skip > -1)
            {
                tokens.Add(new SqlCharacterToken(SqlCharacters.Comma));
                tokens.Add(SqlWhitespaceToken.Whitespace);

                // The row number is added only when Skip is set, and only if the base wrote a
                // column list.
                tokens.Add(new SqlFunctionToken("ROW_NUMBER()"));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlServerSqlKeywords.OVER));
                tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
                if (select.OrderBy.Count > 0)
                {
                    CreateOrderBy(tokens, select);
                }
                else
                {
                    // ROW_NUMBER requires ORDER BY inside OVER. ORDER BY (SELECT 1) satisfies that
                    // without any particular order, so which rows are skipped is then not defined.
                    tokens.Add(new SqlKeywordToken(SqlKeywords.ORDER));
                    tokens.Add(SqlWhitespaceToken.Whitespace);
                    tokens.Add(new SqlKeywordToken(SqlKeywords.BY));
                    tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
                    tokens.Add(new SqlKeywordToken(SqlKeywords.SELECT));
                    tokens.Add(SqlWhitespaceToken.Whitespace);
                    tokens.Add(new SqlNumericToken("1"));
                    tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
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

    protected override bool CreateHaving(List<SqlToken> tokens, SqlSelectStatement select)
    {
        bool result = base.CreateHaving(tokens, select);

        // Closes the derived table opened in CreateSelectKeyword after its own WHERE, GROUP BY
        // and HAVING, so the rows are numbered after the filter. SQL Server requires an alias for
        // a derived table, and this one is fixed.
        if (select.Skip > -1)
        {
            tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlKeywordToken(SqlKeywords.AS));
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlOtherToken("__TABLE_NAME__"));

            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlKeywordToken(SqlKeywords.WHERE));
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.Add(new SqlOtherToken(_rowNumberName));
            tokens.Add(new SqlOperatorToken(SqlOperator.GreaterThan));
            // Row numbers start at 1, so "> Skip" drops exactly Skip rows. For example, with
            // Skip 20 the first row kept is row 21. Skip 0 keeps every row.
            tokens.Add(new SqlNumericToken(select.Skip.ToString()));

            // TOP keeps the page in row-number order; a union member after it takes no ORDER BY.
            if (select.Unions.Count == 0)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.ORDER));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.BY));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlOtherToken(_rowNumberName));
            }
        }

        return result;
    }

    #endregion
}
