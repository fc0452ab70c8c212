/*
 * Builds MySQL SELECT text as a token list, clause by clause, ending with LIMIT and OFFSET rather
 * than a TOP form. Union members are spliced recursively through the same method, and row limits
 * come from Take and Skip, where -1 or less means unset.
 */
using System.Collections.Generic;

namespace RalmeLia.Data.MySql
{
    internal class MySqlSelectStatementGenerator : SqlSelectStatementGenerator
    {
        public MySqlSelectStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }

        /// <summary>
        /// The cast means any other statement type throws InvalidCastException. Each Create step
        /// appends to the same list, so the call order here is the clause order in the output.
        /// </summary>
        protected override IReadOnlyList<SqlToken> SpliceStatement(SqlStatement statement)
        {
            List<SqlToken> list = new List<SqlToken>();
            SqlSelectStatement select = (SqlSelectStatement)statement;

            CreateSelectKeyword(list, select);
            CreateSelectColumns(list, select);
            CreateFrom(list, select);
            CreateWhere(list, select);
            CreateGroupBy(list, select);
            CreateHaving(list, select);
            CreateUnions(list, select);
            // CreateOrderBy runs after CreateUnions so the ORDER BY follows the parenthesized
            // union members and applies to the combined rows.
            CreateOrderBy(list, select);
            // Paging goes last, after ORDER BY, because MySQL expects LIMIT and OFFSET at the end
            // of a query.
            GreateTakeAndSkip(list, select);

            return list;
        }

        /// <summary>
        /// Always ends with one whitespace token, so the first column follows without adding its
        /// own separator; IsDistinst puts DISTINCT between.
        /// </summary>
        protected override void CreateSelectKeyword(List<SqlToken> tokens, SqlSelectStatement select)
        {
            tokens.Add(new SqlKeywordToken(SqlKeywords.SELECT));

            if (select.IsDistinst)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.DISTINCT));
            }

            tokens.Add(SqlWhitespaceToken.Whitespace);
        }

        /// <summary>
        /// Each union member goes back through SpliceStatement, so its own ORDER BY, LIMIT and
        /// OFFSET are written inside that member's parentheses. Returns true only when at least one
        /// union was written.
        /// </summary>
        protected override bool CreateUnions(List<SqlToken> tokens, SqlSelectStatement select)
        {
            foreach (var union in select.Unions)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);

                // UNION ALL is written as two keyword tokens with a space between.
                switch (union.Value)
                {
                    case SqlUnionType.Union:
                        tokens.Add(new SqlKeywordToken(SqlKeywords.UNION));
                        break;

                    case SqlUnionType.UnionAll:
                        tokens.Add(new SqlKeywordToken(SqlKeywords.UNION));
                        tokens.Add(SqlWhitespaceToken.Whitespace);
                        tokens.Add(new SqlKeywordToken(SqlKeywords.ALL));
                        break;
                }

                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
                tokens.AddRange(SpliceStatement(union.Key));
                tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
            }

            return select.Unions.Count > 0;
        }

        /// <summary>
        /// A value of -1 or less means unset; OFFSET always comes with a LIMIT. Example: Take 10
        /// and Skip 20 give "LIMIT 10 OFFSET 20"; Take -1 and Skip 20 give the largest LIMIT and "OFFSET 20".
        /// </summary>
        protected void GreateTakeAndSkip(List<SqlToken> tokens, SqlSelectStatement select)
        {
            // Any set Take or Skip opens a LIMIT, since MySQL accepts OFFSET only after a LIMIT.
            if (select.Take > -1 || select.Skip > -1)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(MySqlKeywords.LIMIT));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                // 2^64 − 1, the largest unsigned 64-bit value, serves as an in-effect unbounded
                // LIMIT when only Skip is set.
                tokens.Add(new SqlNumericToken(select.Take > -1 ? select.Take.ToString() : "18446744073709551615"));
                tokens.Add(SqlWhitespaceToken.Whitespace);
            }

            // A Skip of 0 still writes OFFSET 0; only values of -1 or less omit it.
            if (select.Skip > -1)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(MySqlKeywords.OFFSET));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlNumericToken(select.Skip.ToString()));
                tokens.Add(SqlWhitespaceToken.Whitespace);
            }
        }
    }
}
