using static RalmeLia.Data.PostgreSql.PostgreSqlSqlKeywords;

namespace RalmeLia.Data.PostgreSql;
/// <summary>
/// Defines a custom class that inherits from <see cref="SqlUpdateStatementParser"/> 
/// and is used by the enumerator to parse an input string consisting of PostgreSql UPDATE commands.
/// </summary>
class PostgreSqlSqlUpdateStatementParser : SqlUpdateStatementParser
{

    public PostgreSqlSqlUpdateStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper)
        : base(factory, helper)
    { }

    /// <inheritdoc />
    public override SqlStatement Parse(string sqlText)
    {
        SqlStatement statement = null;
        using (var tokenizer = new PostgreSqlSqlTokenizer(sqlText, _helper))
        {
            // Input that yields no token makes the method return null.
            if (tokenizer.MoveNext())
            {
                // Rewinds after the MoveNext probe so ParseStatement starts at the first token.
                tokenizer.Reset();
                statement = ParseStatement(tokenizer, false);
            }
        }

        return statement;
    }
}
