/*
 * Writes the UPDATE ... SET part of MySQL update statements. When the statement has From entries,
 * they take the place of the single target table; otherwise the Table clause names the target.
 * Other parts of the statement are left to the shared base generator.
 */
using System.Collections.Generic;

namespace RalmeLia.Data.MySql
{
    internal class MySqlUpdateStatementGenerator : SqlUpdateStatementGenerator
    {
        public MySqlUpdateStatementGenerator(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        {
        }

        protected override void ParseUpdateSet(List<SqlToken> tokens, SqlUpdateStatement update)
        {
            tokens.Add(new SqlKeywordToken(SqlKeywords.UPDATE));
            tokens.Add(SqlWhitespaceToken.Whitespace);

            // With From entries, update.Table is not written at all, and the From clause fills the
            // slot between UPDATE and SET.
            if (update.From.Count > 0)
            {
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.AddRange(SpliceClause(update.From));
                tokens.Add(SqlWhitespaceToken.Whitespace);

                tokens.Add(new SqlKeywordToken(SqlKeywords.SET));
                tokens.Add(SqlWhitespaceToken.Whitespace);
                tokens.AddRange(SpliceClause(update.Set));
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
    }
}
