/*
 * Builds the token list for an UPDATE statement: UPDATE, the table, SET with its assignments, an
 * optional FROM source, then an optional WHERE. Statements of any other type are passed to the
 * base splice. ParseUpdateSet and ParseUpdateWhere append to the same list, so the SET part must
 * come first.
 */
using System.Collections.Generic;

namespace RalmeLia.Data
{
    internal abstract class SqlUpdateStatementGenerator : SqlStatementGenerator
    {
        public SqlUpdateStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper) : base(factory, helper, typeMapper) { }

        #region SqlStatementGenerator Overrides

        protected override IReadOnlyList<SqlToken> SpliceStatement(SqlStatement statement)
        {
            var tokens = new List<SqlToken>();
            if (statement.StatementType == SqlStatementType.Update)
            {
                var insert = (SqlUpdateStatement)statement;
                ParseUpdateSet(tokens, insert);
                ParseUpdateWhere(tokens, insert);
            }
            else
            {
                tokens.AddRange(base.SpliceStatement(statement));
            }
            return tokens;
        }

        #endregion

        #region Statement Parsing

        protected virtual void ParseUpdateSet(List<SqlToken> tokens, SqlUpdateStatement update)
        {
            // UPDATE Table_xxx SET Column = 'XXX'
            tokens.Add(new SqlKeywordToken(SqlKeywords.UPDATE));
            tokens.Add(SqlWhitespaceToken.Whitespace);
            // Both branches write the same UPDATE table SET assignments; the From branch then adds
            // FROM and its source.
            if (update.From.Count > 0)
            {
                tokens.AddRange(SpliceClause(update.Table));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.SET));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.AddRange(SpliceClause(update.Set));
                // No whitespace token comes before FROM, so the Set tokens decide how it is
                // separated from them.
                tokens.Add(new SqlKeywordToken(SqlKeywords.FROM));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.AddRange(SpliceClause(update.From));
            }
            else
            {
                tokens.AddRange(SpliceClause(update.Table));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.Add(new SqlKeywordToken(SqlKeywords.SET));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.AddRange(SpliceClause(update.Set));
            }
        }

        protected virtual void ParseUpdateWhere(List<SqlToken> tokens, SqlUpdateStatement update)
        {
            // WHERE (XXX)
            if (update.Where.Count > 0)
            {
                tokens.Add(new SqlKeywordToken(SqlKeywords.WHERE));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.AddRange(SpliceClause(update.Where));
            }
        }

        #endregion
    }
}
