/*
 * Builds the token list for a DB2 SELECT statement by overriding the clause-splicing steps of the
 * base select generator. SpliceStatement casts the statement to SqlSelectStatement and then calls
 * each clause builder in SQL clause order. Every builder appends to the same token list. Union
 * members are spliced recursively inside parentheses, and paging is emitted last as LIMIT and
 * OFFSET.
 */
using System.Collections.Generic;
using RalmeLia.Data;


namespace RalmeLia.Data.DB2
{
    /// <summary>
    /// Implementation of the ISqlStatementGenerator interface for creating a StatementGenerator for an DB2 database connection
    /// </summary>
    /// <seealso cref="ISqlStatementGenerator" />
    internal class DB2SqlSelectStatementGenerator : SqlSelectStatementGenerator
    {
        private readonly string _rowNumberName = "__P_P_H_S__ROW_NUMBER__P_P_H_E__";

        #region Ctor

        /// <summary>
        /// Passes the factory, helper and type mapper straight to the base class and sets up no
        /// DB2-specific state.
        /// </summary>
        public DB2SqlSelectStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
          
        }

        #endregion Ctor

        /// <summary>
        /// The cast is unchecked, so a statement that is not a SqlSelectStatement throws
        /// InvalidCastException. Unions are spliced after HAVING and before ORDER BY, so the ORDER
        /// BY and paging that follow apply to the combined union result.
        /// </summary>
        protected override IReadOnlyList<SqlToken> SpliceStatement(SqlStatement statement)
        {
            var tokens = new List<SqlToken>();
            var select = (SqlSelectStatement)statement;

            CreateSelectKeyword(tokens, select);
            CreateSelectColumns(tokens, select);
            CreateFrom(tokens, select);
            CreateWhere(tokens, select);
            CreateGroupBy(tokens, select);
            CreateHaving(tokens, select);
            CreateUnions(tokens, select);
            CreateOrderBy(tokens, select);
            GreateTakeAndSkip(tokens, select);

            return tokens;
        }

        #region Statement Splicing

        /// <summary>
        /// Always ends with a whitespace token, so the column tokens can follow directly, giving
        /// "SELECT " or "SELECT DISTINCT ".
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
        /// Each entry's key is the member statement and its value is the union type. A union type
        /// other than Union or UnionAll gets no keyword, leaving only whitespace before the
        /// parenthesised member. Returns true only when at least one union was written.
        /// </summary>
        protected override bool CreateUnions(List<SqlToken> tokens, SqlSelectStatement select)
        {
            foreach (var kvp in select.Unions)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);

                switch (kvp.Value)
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
                // Each union member is spliced recursively with this same method, so it gets its
                // own WHERE, GROUP BY, nested unions and even its own ORDER BY and LIMIT/OFFSET
                // tokens, kept to the member by its parentheses.
                tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
                tokens.AddRange(SpliceStatement(kvp.Key));
                tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
            }

            return select.Unions.Count > 0;
        }


        /// <summary>
        /// Any value of -1 or below means the clause is left out, while zero is still emitted. For
        /// example, Take 10 and Skip 20 give " LIMIT 10  OFFSET 20 ", with two whitespace tokens
        /// between the clauses because each block pads both of its sides.
        /// </summary>
        protected void GreateTakeAndSkip(List<SqlToken> tokens, SqlSelectStatement select)
        {
            if (select.Take > -1)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(DB2SqlKeywords.LIMIT));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlNumericToken(select.Take.ToString()));
                tokens.Add(SqlWhitespaceToken.Whitespace);
            }
            if (select.Skip > -1)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(DB2SqlKeywords.OFFSET));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlNumericToken(select.Skip.ToString()));
                tokens.Add(SqlWhitespaceToken.Whitespace);
            }
          }




        #endregion Statement Splicing

    }

}
