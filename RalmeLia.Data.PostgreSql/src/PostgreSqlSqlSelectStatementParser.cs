using System.Linq;

using static RalmeLia.Data.PostgreSql.PostgreSqlSqlKeywords;

namespace RalmeLia.Data.PostgreSql;
/// <summary>
/// Defines a custom class that inherits from <see cref="SqlSelectStatementParser"/> 
/// and is used by the enumerator to parse an input string consisting of SQL SELECT commands.
/// </summary>
class PostgreSqlSqlSelectStatementParser : SqlSelectStatementParser
{

    public PostgreSqlSqlSelectStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper)
        : base(factory, helper)
    { }

    /// <inheritdoc />
    public override SqlStatement Parse(string sqlText)
    {
        SqlStatement statement = null;
        using (var tokenizer = new PostgreSqlSqlTokenizer(sqlText, _helper))
        {
            // Input that yields no token makes the method return null. No Reset follows, so
            // ParseStatement gets the tokenizer already on the first token.
            if (tokenizer.MoveNext())
            {
                statement = ParseStatement(tokenizer, false);
            }
        }

        return statement;
    }
}
