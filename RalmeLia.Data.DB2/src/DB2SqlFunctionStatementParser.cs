using static RalmeLia.Data.DB2.DB2SqlKeywords;

namespace RalmeLia.Data.DB2;
/// <summary>
/// Defines a custom class that inherits from <see cref="SqlFunctionStatementParser"/> 
/// and is used by the enumerator to parse an input string consisting of DB2 Function DDL commands.
/// </summary>
class DB2SqlFunctionStatementParser : SqlFunctionStatementParser
{
    public DB2SqlFunctionStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper)
        : base(factory, helper)
    { }

    /// <summary>
    /// Same as calling the two-argument overload with FunctionReturnType.None.
    /// </summary>
    public override SqlStatement Parse(string sqlText)
    {
        return Parse(sqlText, FunctionReturnType.None);
    }

    /// <inheritdoc />
    public override SqlStatement Parse(string sqlText, FunctionReturnType returnType)
    {
        SqlStatement statement = null;
        using (var tokenizer = new DB2SqlTokenizer(sqlText, _helper))
        {
            // Input that yields no token, such as an empty string, makes the method return null.
            if (tokenizer.MoveNext())
            {
                // Rewinds after the probe so ParseStatement starts at the first token.
                tokenizer.Reset();
                statement = ParseStatement(tokenizer, false, returnType);
            }
        }

        return statement;
    }
}
