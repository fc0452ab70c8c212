/*
 * Parses update statement text with a SQL Server tokenizer and the inherited ParseStatement. Text
 * with no tokens yields null.
 */
namespace RalmeLia.Data.SqlServer;

internal class SqlServerSqlUpdateStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : SqlUpdateStatementParser(factory, helper)
{
    public override SqlStatement Parse(string sqlText)
    {
        SqlStatement statement = null;
        using SqlServerSqlTokenizer tokenizer = new(sqlText, _helper);
        if (tokenizer.MoveNext())
        {
            // Rewinds after the emptiness probe. The using declaration disposes the tokenizer when
            // Parse returns.
            tokenizer.Reset();
            statement = ParseStatement(tokenizer, false);
        }

        return statement;
    }
}
