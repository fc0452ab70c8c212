/*
 * Splits a SQL text into tokens once, when constructed, and can join them back into one string.
 */
using System.Collections.Generic;

namespace RalmeLia.Data;

internal class SqlSyntaxTokenizer : SqlTokenizerBase
{
    public SqlSyntaxTokenizer(string sqlText)
        : base(sqlText)
    {
        Tokens = GetTokens();
    }

    public IList<string> Tokens { get; }

    public string GetSqlString()
    {
        return string.Join("", Tokens);
    }
}
