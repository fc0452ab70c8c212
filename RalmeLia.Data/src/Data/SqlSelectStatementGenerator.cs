/*
 * Assembles a SELECT statement's tokens clause by clause. SpliceStatement calls the Create methods
 * in this order: SELECT, columns, FROM, WHERE, GROUP BY, HAVING, then unions, with ORDER BY last
 * so it applies after the unions. Each clause method adds nothing when its token list is empty and
 * returns whether it wrote anything. Union members are spliced recursively through the same
 * virtual SpliceStatement. CreateTerminator is an empty hook that derived generators can fill at
 * the point right after FROM.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data
{
    internal abstract class SqlSelectStatementGenerator : SqlStatementGenerator
    {
        public SqlSelectStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper) : base(factory, helper, typeMapper) { }

        #region SqlStatementGenerator Overrides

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
            // ORDER BY is written here only when Skip is -1; for any other Skip value this method
            // produces no ORDER BY tokens.
            if (select.Skip == -1)
            {
                CreateOrderBy(tokens, select);
            }

            return tokens;
        }

        #endregion

        #region Statement Parsing

        protected virtual void CreateSelectKeyword(List<SqlToken> tokens, SqlSelectStatement select)
        {
            tokens.Add(new SqlKeywordToken(SqlKeywords.SELECT));
            // CreateSelectColumns adds its own leading whitespace, so two whitespace tokens end up
            // between SELECT and the first column.
            tokens.Add(SqlWhitespaceToken.Whitespace);
        }

        protected virtual bool CreateSelectColumns(List<SqlToken> tokens, SqlSelectStatement select)
        {
            // With no columns, only the SELECT keyword and its whitespace are written.
            if (select.Select.Count > 0)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.AddRange(SpliceClause(select.Select));
                return true;
            }
            return false;
        }

        protected virtual bool CreateFrom(List<SqlToken> tokens, SqlSelectStatement select)
        {
            if (select.From.Count > 0)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.FROM));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.AddRange(SpliceClause(select.From));
                // The hook runs right after the FROM list and before WHERE, so any tokens an
                // override adds sit between those clauses; it is not called when From is empty.
                CreateTerminator(tokens, select);
                return true;
            }
            return false;
        }

        protected virtual bool CreateWhere(List<SqlToken> tokens, SqlSelectStatement select)
        {
            if (select.Where.Count > 0)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.WHERE));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.AddRange(SpliceClause(select.Where));
                return true;
            }
            return false;
        }

        protected virtual bool CreateGroupBy(List<SqlToken> tokens, SqlSelectStatement select)
        {
            if (select.GroupBy.Count > 0)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                // GROUP and BY are separate keyword tokens joined by a whitespace token, and ORDER
                // BY below follows the same pattern.
                tokens.Add(new SqlKeywordToken(SqlKeywords.GROUP));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.BY));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.AddRange(SpliceClause(select.GroupBy));
                return true;
            }
            return false;
        }

        protected virtual bool CreateHaving(List<SqlToken> tokens, SqlSelectStatement select)
        {
            if (select.Having.Count > 0)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.HAVING));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.AddRange(SpliceClause(select.Having));
                return true;
            }
            return false;
        }

        protected virtual bool CreateOrderBy(List<SqlToken> tokens, SqlSelectStatement select)
        {
            if (select.OrderBy.Count > 0)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.ORDER));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.BY));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.AddRange(SpliceClause(select.OrderBy));
                return true;
            }
            return false;
        }

        protected virtual bool CreateUnions(List<SqlToken> tokens, SqlSelectStatement select)
        {
            // Each entry pairs the member statement (Key) with its union kind (Value).
            foreach (var union in select.Unions)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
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
                tokens.Add(SqlWhitespaceToken.Whitespace);
                // The member is spliced by the same virtual method, so its own unions and ORDER BY
                // appear inside the parentheses.
                tokens.AddRange(SpliceStatement(union.Key));

                // If the output ended with a semicolon, the closing parenthesis is inserted before
                // it so the semicolon stays last: tokens ending x ; become x ) ;. Otherwise the
                // parenthesis is appended.
                if (tokens.Count > 0
                    && tokens[tokens.Count - 1] is SqlCharacterToken
                    && ((SqlCharacterToken)tokens[tokens.Count - 1]).Character == SqlCharacters.Semicolon)
                {
                    tokens.Insert(tokens.Count - 1, new SqlCharacterToken(SqlCharacters.CloseParentheses));
                }
                else
                {
                    tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
                }
            }
            // True when at least one union was written.
            return select.Unions.Count > 0;
        }

        /// <summary>
        /// The default adds nothing; overrides decide what follows the FROM list.
        /// </summary>
        protected virtual void CreateTerminator(List<SqlToken> tokens, SqlSelectStatement select) { }

        #endregion
    }
}
