using static RalmeLia.Data.DB2.DB2SqlKeywords;

namespace RalmeLia.Data.DB2;
/// <summary>
/// Defines a custom class that inherits from <see cref="SqlInsertStatementParser"/> 
/// and is used by the enumerator to parse an input string consisting of DB2 INSERT commands.
/// </summary>
class DB2SqlInsertStatementParser : SqlInsertStatementParser
{

    public DB2SqlInsertStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper)
        : base(factory, helper)
    { }

    /// <inheritdoc />
    public override SqlStatement Parse(string sqlText)
    {
        SqlStatement statement = null;
        using (var tokenizer = new DB2SqlTokenizer(sqlText, _helper))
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
