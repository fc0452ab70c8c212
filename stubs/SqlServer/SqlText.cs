// A stand-in for SQL Server, for the tests on this machine: splits a batch into its statements and
// rewrites only the SQL Server forms that the project's SQL Server code sends and PostgreSQL reads
// otherwise: [name] quoting, @@ROWCOUNT and the identity read back with scope_identity().
using System.Text;

namespace SqlServerStandIn;

internal static class SqlText
{
    internal enum Kind { Text, Bracket, Word, End }

    /// <summary>
    /// The statements of a batch, each as its tokens; a statement of blanks and comments only is dropped.
    /// </summary>
    public static List<List<(Kind Kind, string Text)>> Split(string sql)
    {
        var statements = new List<List<(Kind Kind, string Text)>>();
        var current = new List<(Kind Kind, string Text)>();
        var tokens = Tokens(sql).ToList();
        for (int i = 0; i < tokens.Count; i++)
        {
            if (tokens[i].Kind == Kind.End)
            {
                Flush();
                continue;
            }
            if (tokens[i].Kind == Kind.Word && IsSetOption(Words(tokens[i..].Take(5).ToList())))
            {
                // SqlClient appends "SET FMTONLY OFF;" to a statement without a semicolon before it.
                Flush();
            }
            current.Add(tokens[i]);
        }
        Flush();
        return statements;

        void Flush()
        {
            if (current.Any(t => t.Kind != Kind.Text || !IsBlank(t.Text)))
            {
                statements.Add(current);
            }
            current = [];
        }
    }

    /// <summary>
    /// The words of a statement, e.g. ["SET", "NOCOUNT", "ON"].
    /// </summary>
    public static List<string> Words(List<(Kind Kind, string Text)> statement) =>
        statement.Where(t => t.Kind == Kind.Word).Select(t => t.Text.ToUpperInvariant()).ToList();

    /// <summary>
    /// SET NOCOUNT, FMTONLY, NOEXEC or NO_BROWSETABLE ON or OFF: session options of SQL Server that
    /// PostgreSQL has not.
    /// </summary>
    public static bool IsSetOption(List<string> words) =>
        words is ["SET", "NOCOUNT" or "FMTONLY" or "NOEXEC" or "NO_BROWSETABLE", "ON" or "OFF", ..];

    /// <summary>
    /// The statement as PostgreSQL reads it: [Name] becomes "name" (SQL Server names are case-blind,
    /// as PostgreSQL's unquoted ones, which fold to lower case), @@ROWCOUNT the count of the statement
    /// before, and scope_identity() or @@IDENTITY the last identity taken in the session, lastval().
    /// </summary>
    public static string Rewrite(List<(Kind Kind, string Text)> statement, long rowCount)
    {
        var sql = new StringBuilder();
        foreach (var (kind, text) in statement)
        {
            sql.Append(kind switch
            {
                Kind.Bracket => "\"" + text[1..^1].Replace("]]", "]").ToLowerInvariant().Replace("\"", "\"\"") + "\"",
                Kind.Word when text.Equals("@@ROWCOUNT", StringComparison.OrdinalIgnoreCase) => rowCount.ToString(),
                Kind.Word when text.Equals("@@IDENTITY", StringComparison.OrdinalIgnoreCase) => "lastval()",
                Kind.Word when text.Equals("scope_identity", StringComparison.OrdinalIgnoreCase) => "lastval",
                _ => text,
            });
        }
        return sql.ToString();
    }

    private static bool IsBlank(string text) =>
        string.IsNullOrWhiteSpace(text) || text.StartsWith("--") || text.StartsWith("/*");

    private static IEnumerable<(Kind Kind, string Text)> Tokens(string sql)
    {
        int i = 0;
        while (i < sql.Length)
        {
            char c = sql[i];
            char next = i + 1 < sql.Length ? sql[i + 1] : '\0';
            int start = i;
            Kind kind = Kind.Text;
            if (c is '\'' or '"')
            {
                i = Close(sql, i, c.ToString());
            }
            else if (c == '[')
            {
                i = Close(sql, i, "]");
                kind = Kind.Bracket;
            }
            else if (c == '$' && next == '$')
            {
                i = Close(sql, i + 1, "$$");
            }
            else if (c == '-' && next == '-')
            {
                i = sql.IndexOf('\n', i) is int end and >= 0 ? end : sql.Length;
            }
            else if (c == '/' && next == '*')
            {
                i = sql.IndexOf("*/", i + 2, StringComparison.Ordinal) is int end and >= 0 ? end + 2 : sql.Length;
            }
            else if (c == ';')
            {
                i++;
                kind = Kind.End;
            }
            else if (char.IsLetterOrDigit(c) || c is '_' or '@' or '#')
            {
                while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] is '_' or '@' or '#' or '$'))
                {
                    i++;
                }
                kind = char.IsDigit(c) ? Kind.Text : Kind.Word;
            }
            else
            {
                i++;
            }
            yield return (kind, sql[start..i]);
        }
    }

    /// <summary>
    /// The index after the quote that closes the one at start; a doubled closing quote is part of the text.
    /// </summary>
    private static int Close(string sql, int start, string close)
    {
        int i = start + 1;
        while ((i = sql.IndexOf(close, i, StringComparison.Ordinal)) >= 0)
        {
            i += close.Length;
            if (close.Length > 1 || i >= sql.Length || sql[i] != close[0])
            {
                return i;
            }
            i++;
        }
        return sql.Length;
    }
}
