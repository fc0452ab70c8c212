/*
 * Generates paged SELECT statements for an ODBC HANA target by overriding hooks of the base
 * generator; Skip and Take count as set when above -1. Take becomes TOP n on the outermost SELECT.
 * When Skip is set, the query is nested. The outer SELECT lists the plain columns and reads from a
 * subquery whose column list adds ROW_NUMBER() under a fixed alias. The base WHERE goes inside
 * that subquery, and the outer WHERE keeps only rows numbered above Skip. The overrides share only
 * the statement's Skip value and the alias field, so they depend on the order in which the base
 * generator calls them.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data.Odbc
{
    internal class OdbcHanaSqlSelectStatementGenerator : SqlSelectStatementGenerator
    {
        /// <summary>
        /// The alias given to the ROW_NUMBER() column in CreateSelectColumns and filtered on in
        /// CreateWhere; both must use this same field.
        /// </summary>
        private readonly string _rowNumberName = "__P_P_H_S__ROW_NUMBER__P_P_H_E__";
        public OdbcHanaSqlSelectStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper) : base(factory, helper, typeMapper)
        {
        }

        /// <summary>
        /// With Skip set, this emits the outer "SELECT [TOP n] cols FROM (" and then
        /// the inner SELECT keyword, so the base column pass that follows fills the inner list.
        /// </summary>
        protected override void CreateSelectKeyword(List<SqlToken> tokens, SqlSelectStatement select)
        {
            tokens.Add(new SqlKeywordToken(SqlKeywords.SELECT));
            if (select.IsDistinst)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.DISTINCT));
            }
            if (select.Take > -1)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(OdbcAseSqlKeywords.TOP)); 
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlNumericToken(select.Take.ToString()));
            }
            else
            {
               
                // Without Take, this whitespace still separates SELECT (or DISTINCT) from what
                // follows.
                tokens.Add(SqlWhitespaceToken.Whitespace);
            }
            if (select.Skip > -1)
            {
                // The base column pass is used here, so the outer column list does not include the
                // row-number column; with no columns, no subquery is opened.
                if (base.CreateSelectColumns(tokens, select))
                {
                    tokens.Add(SqlWhitespaceToken.Whitespace);
                    tokens.Add(new SqlKeywordToken(SqlKeywords.FROM));
                    tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
                    // The base keyword writes the inner SELECT, without TOP, so the limit applies
                    // only to the outer query.
                    base.CreateSelectKeyword(tokens, select);
                }
            }


            

        }
        protected override bool CreateSelectColumns(List<SqlToken> tokens, SqlSelectStatement select)
        {
            // When the base wrote no columns, nothing is added and false is returned.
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
                    // Rows are numbered in the statement's own ORDER BY when it has one. Otherwise
                    // they are numbered by the first token that SpliceClause yields for the select
                    // list.
                    if (select.OrderBy.Count > 0)
                    {
                        CreateOrderBy(tokens, select);
                    }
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
                    // The outer filter in CreateWhere refers to this alias.
                    tokens.Add(new SqlOtherToken(_rowNumberName));
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// With Skip set, the base clause is already inside the subquery, so the Skip filter opens
        /// the outer WHERE; the returned flag reports only a base clause written here.
        /// </summary>
        protected override bool CreateWhere(List<SqlToken> tokens, SqlSelectStatement select)
        {
            // Short-circuit: with Skip set, the base WHERE is not written here but inside the
            // subquery by CreateTerminator.
            var hasWhere= select.Skip < 0 && base.CreateWhere(tokens, select);
            if (select.Skip > -1)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                if(hasWhere)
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
                // The comparison is strict and ROW_NUMBER() starts at 1, so Skip 10 keeps rows
                // numbered 11 and up. With Take 5, TOP then limits the output to at most five of
                // them.
                tokens.Add(new SqlNumericToken(select.Skip.ToString()));
            }
            return hasWhere;
        }

        /// <summary>
        /// Writes the base WHERE inside the subquery opened in CreateSelectKeyword, so rows are
        /// numbered after the filter, then closes it and gives it the alias the outer query needs.
        /// </summary>
        protected override void CreateTerminator(List<SqlToken> tokens, SqlSelectStatement select)
        {
            // Neither branch calls base.CreateTerminator, so nothing from the base terminator is
            // ever written.
            if (select.Skip > -1)
            {
                base.CreateWhere(tokens, select);
                tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.AS));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                // A fixed alias for the derived table, which the outer query needs in order to
                // select from the subquery.
                tokens.Add(new SqlOtherToken("__TABLE_NAME__"));

            }
        }
    }
}
