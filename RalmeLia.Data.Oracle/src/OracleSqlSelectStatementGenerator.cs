/*
 * Builds Oracle SELECT token lists and, when Skip or Take is above -1, pages the result by nesting
 * the query three levels deep. The CreateSelectKeyword override opens an outer SELECT of bare
 * column names, and CreateSelectColumns opens a middle SELECT that adds a ROW_NUMBER() column. The
 * base methods write the full inner query, and CreateWhere writes the inner GROUP BY, HAVING,
 * unions and ORDER BY, closes both subqueries and filters on the row number. The calls must run in
 * the order SpliceStatement makes them, since each step leaves parentheses open for a later one.
 */
using System;
using System.Collections.Generic;

namespace RalmeLia.Data.Oracle
{
    internal class OracleSqlSelectStatementGenerator : SqlSelectStatementGenerator
    {
        /// <summary>
        /// The middle query names its row-number column with this alias, and the outer WHERE
        /// filters on that same name; TABLEALIAS names the middle subquery in the outer FROM.
        /// </summary>
        private const string ROWNUMBERALIAS = "P_P_H_S_ROW_NUMBER_P_P_H_E";
        private const string TABLEALIAS = "P_P_H_S_TABLE_ALIAS_P_P_H_E";

        public OracleSqlSelectStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }

        protected override IReadOnlyList<SqlToken> SpliceStatement(SqlStatement statement)
        {
            var result = new List<SqlToken>();
            var select = (SqlSelectStatement)statement;
            CreateSelectKeyword(result, select);
            CreateSelectColumns(result, select);
            CreateFrom(result, select);
            CreateWhere(result, select);
            // With paging, CreateWhere has already written these clauses inside the inner
            // subquery, so here they are written only when neither Skip nor Take is set.
            if (select.Skip == -1 && select.Take == -1)
            {
                CreateGroupBy(result, select);
                CreateHaving(result, select);
                CreateUnions(result, select);
                CreateOrderBy(result, select);
            }

            return result;
        }

        protected override void CreateSelectKeyword(List<SqlToken> tokens, SqlSelectStatement select)
        {
            tokens.Add(new SqlKeywordToken(SqlKeywords.SELECT));
            tokens.Add(SqlWhitespaceToken.Whitespace);
            if (select.IsDistinst)
            {
                tokens.Add(new SqlKeywordToken(SqlKeywords.DISTINCT));
                tokens.Add(SqlWhitespaceToken.Whitespace);
            }

            // When paging, an extra outer SELECT lists only the column names, which leaves the
            // row-number column out of the result.
            if (select.Skip > -1 || select.Take > -1)
            {
                // This is false only when the column list is empty, and then the outer FROM( and
                // the next SELECT keyword are not written.
                if (InternalCreateSelectColumns(tokens, select))
                {
                    tokens.Add(SqlWhitespaceToken.Whitespace);
                    tokens.Add(new SqlKeywordToken(SqlKeywords.FROM));
                    tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
                    base.CreateSelectKeyword(tokens, select);
                }
            }
        }

        /// <summary>
        /// Writes a bare column list: for each comma it writes the last non-blank token seen before
        /// it, then the comma, and after the loop it writes the final such token. Column tokens
        /// a.Id, AS, Id, a comma and Name become Id, the comma and Name, so table prefixes and AS
        /// clauses drop out.
        /// </summary>
        private bool InternalCreateSelectColumns(List<SqlToken> tokens, SqlSelectStatement select)
        {
            if (select.Select.Count > 0)
            {
                SqlToken lastToken = null;
                foreach (SqlToken token in select.Select)
                    if (token != null)
                        if (!string.IsNullOrWhiteSpace(token.Text) && token.Text.Equals(","))
                        {
                            tokens.Add(lastToken);
                            tokens.Add(token);
                        }
                        else if (!string.IsNullOrWhiteSpace(token.Text))
                            lastToken = token;

                if (lastToken != null) tokens.Add(lastToken);
                // This is true for any non-empty Select, even one that held only blank tokens.
                return true;
            }

            return false;
        }

        protected override bool CreateSelectColumns(List<SqlToken> tokens, SqlSelectStatement select)
        {
            // With paging, this writes the middle query's column list plus ROW_NUMBER() OVER(ORDER
            // BY 1) under the row-number alias, then FROM( and the inner query's keyword; the base
            // call below writes the inner query's full columns.
            if (select.Skip > -1 || select.Take > -1)
            {
                InternalCreateSelectColumns(tokens, select);
                tokens.Add(new SqlCharacterToken(SqlCharacters.Comma));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlFunctionToken("ROW_NUMBER()"));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(OracleSqlKeywords.OVER));
                tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
                tokens.Add(new SqlKeywordToken(SqlKeywords.ORDER));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.BY));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlNumericToken("1"));
                tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.AS));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlOtherToken(ROWNUMBERALIAS));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.FROM));
                tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
                base.CreateSelectKeyword(tokens, select);
            }

            return base.CreateSelectColumns(tokens, select);
        }

        protected override bool CreateWhere(List<SqlToken> tokens, SqlSelectStatement select)
        {
            var result = base.CreateWhere(tokens, select);
            if (select.Skip > -1 || select.Take > -1)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                CreateGroupBy(tokens, select);
                CreateHaving(tokens, select);
                CreateUnions(tokens, select);
                // Without unions, ORDER BY goes inside the inner subquery; with unions it is
                // written after the inner subquery closes, inside the middle query.
                if (select.Unions.Count < 1) CreateOrderBy(tokens, select);
                tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                if (select.Unions.Count > 0) CreateOrderBy(tokens, select);
                tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                // The alias names the middle subquery, and the WHERE that follows it filters the
                // outer query on the row-number column.
                tokens.Add(new SqlIdentifierToken(TABLEALIAS));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.WHERE));
                tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));

                // Without Take, only the lower bound is written.
                if (select.Skip > 0 || select.Take < 0)
                {
                    tokens.Add(SqlWhitespaceToken.Whitespace);
                    tokens.Add(new SqlOtherToken(ROWNUMBERALIAS));
                    tokens.Add(new SqlOperatorToken(SqlOperator.GreaterThanOrEquals));
                    tokens.Add(new SqlNumericToken((select.Skip + 1).ToString()));
                    if (select.Take > -1)
                    {
                        tokens.Add(SqlWhitespaceToken.Whitespace);
                        tokens.Add(new SqlKeywordToken(SqlKeywords.AND));
                        tokens.Add(SqlWhitespaceToken.Whitespace);
                        tokens.Add(new SqlOtherToken(ROWNUMBERALIAS));
                        tokens.Add(new SqlOperatorToken(SqlOperator.LessThanOrEquals));
                        tokens.Add(new SqlNumericToken((select.Skip + select.Take).ToString()));
                    }
                }
                else if (select.Take > 0)
                {
                    tokens.Add(SqlWhitespaceToken.Whitespace);
                    tokens.Add(new SqlOtherToken(ROWNUMBERALIAS));
                    tokens.Add(new SqlOperatorToken(SqlOperator.LessThanOrEquals));
                    tokens.Add(new SqlNumericToken(select.Take.ToString()));
                }

                tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
            }

            return result;
        }
    }
}
