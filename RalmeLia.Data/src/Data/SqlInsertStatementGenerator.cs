/*
 * Builds the token list for an INSERT statement in three fixed steps: the target with its optional
 * column list, the VALUES list, and the terminator. Each step appends to the same list, so they
 * must run in this order. Clause contents come from SpliceClause; this class only adds the
 * keywords, parentheses and whitespace around them.
 */
using System.Collections.Generic;

namespace RalmeLia.Data
{
    internal abstract class SqlInsertStatementGenerator : SqlStatementGenerator
    {
        public SqlInsertStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper) : base(factory, helper, typeMapper) { }

        #region SqlStatementGenerator Overrides

        /// <summary>
        /// Output order is INSERT INTO, the table, the optional column list, VALUES, the value
        /// list, then the terminator. Any other statement, such as a sub-query given as a value, is
        /// passed to the base splice.
        /// </summary>
        protected override IReadOnlyList<SqlToken> SpliceStatement(SqlStatement statement)
        {
            if (statement.StatementType != SqlStatementType.Insert)
                return base.SpliceStatement(statement);
            var tokens = new List<SqlToken>();
            var insert = (SqlInsertStatement)statement;
            ParseInsertInto(tokens, insert);
            ParseInsertValues(tokens, insert);
            ParseInsertTerminator(tokens, insert);
            return tokens;
        }

        #endregion

        #region Statement Parsing

        protected virtual void ParseInsertInto(List<SqlToken> tokens, SqlInsertStatement insert)
        {
            // INSERT [INTO] Table_xxx
            tokens.Add(new SqlKeywordToken(SqlKeywords.INSERT));
            tokens.Add(SqlWhitespaceToken.Whitespace);
            // INTO is always written, whether or not the parsed statement had it.
            tokens.Add(new SqlKeywordToken(SqlKeywords.INTO));
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.AddRange(SpliceClause(insert.Table));
            if (insert.Into.Count > 0)
            {
                // The column list follows the table with no whitespace token between them, as in
                // Table(a,b).
                tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
                tokens.AddRange(SpliceClause(insert.Into));
                tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
            }
            // This whitespace token is the only separator before VALUES.
            tokens.Add(SqlWhitespaceToken.Whitespace);
        }

        protected virtual void ParseInsertValues(List<SqlToken> tokens, SqlInsertStatement insert)
        {
            // VALUES ('XXX')
            tokens.Add(new SqlKeywordToken(SqlKeywords.VALUES));
            // The open parenthesis follows VALUES directly, and only one value list is written.
            tokens.Add(new SqlCharacterToken(SqlCharacters.OpenParentheses));
            tokens.AddRange(SpliceClause(insert.Values));
            tokens.Add(new SqlCharacterToken(SqlCharacters.CloseParentheses));
        }

        protected virtual void ParseInsertTerminator(List<SqlToken> tokens, SqlInsertStatement insert)
        {
            // The whitespace is added even when Terminator holds no tokens, so the output then
            // ends with it.
            tokens.Add(SqlWhitespaceToken.Whitespace);
            tokens.AddRange(SpliceClause(insert.Terminator));
        }

        #endregion
    }
}
