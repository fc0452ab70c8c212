using System.Text.RegularExpressions;

internal sealed partial class SqlStatementAnalyzer
{
    /// <summary>
    /// Drops block comments and line comments; quoted text is not looked into.
    /// </summary>
    private static string RemoveComments(string sql)
    {
        sql = Regex.Replace(sql, @"/\*.*?\*/", " ", RegexOptions.Singleline);
        return Regex.Replace(sql, @"--[^\r\n]*", " ").Trim();
    }

    /// <summary>
    /// The procedure call as the provider runs it: trimmed, without a closing semicolon.
    /// </summary>
    private static string PrepareProcedureText(string sqlText) => (sqlText ?? string.Empty).Trim().TrimEnd(';').TrimEnd();
}
