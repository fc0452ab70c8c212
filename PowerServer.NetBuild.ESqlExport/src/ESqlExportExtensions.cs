/*
 * Extension helpers for SQL export: one turns raw SQL text into the body of a C# string literal,
 * one resolves tilde escapes, and one buckets metadata by group code. The two string transforms
 * stand alone. Group depends on the static code-to-name table below, so every GroupName it sees
 * must be a key of that table.
 */
using System.Text;
using PowerServer.NetBuild.Tools;

namespace PowerServer.NetBuild.ESqlExport;

/// <summary>
/// 导出sql语句扩展类
/// </summary>
public static class ESqlExportExtensions
{
    public static string SqlFormatExpression(this string text)
    {
        if (!string.IsNullOrEmpty(text))
        {
            // Backslashes are doubled and double quotes escaped before splitting, so each piece
            // can sit inside a C# quoted string. Only the trailing CR/LF of the whole text is
            // removed here; a CR left at the end of each piece is dropped later by the per-line
            // Trim.
            var sqls = text.TrimEnd('\r', '\n').Replace("\\", "\\\\").Replace("\"", "\\\"").Split('\n');
            if (sqls.Length > 1)
            {
                string newText = "";
                for (int i = 0; i < sqls.Length; i++)
                {
                    string sql = sqls[i].Trim().TrimEnd('\r', '\n');
                    // For "select a\nfrom t" the result is `select a \r\n "` plus a real CRLF,
                    // then 18 spaces and `+"from t`. The \r\n is written as literal backslash
                    // characters, and the output has no opening quote before the first line and no
                    // closing quote after the last.
                    if (i == 0)
                    {
                        newText += sql + " \\r\\n \"\r\n";
                    }
                    else if (i == sqls.Length - 1)
                    {
                        newText += "                  +\"" + sql;
                    }
                    else
                    {
                        newText += "                  +\"" + sql + " \\r\\n \"\r\n";
                    }
                }

                return newText;
            }
            else
            {
                // A single line is returned without Trim, so its leading whitespace stays.
                return sqls[0];
            }
        }

        // Null or empty input gives an empty string.
        return string.Empty;
    }

    /// <summary>
    /// Replaces the tilde escapes: "~t" becomes a tab, "~r" a CR, "~n" an LF, any other "~x" x. A run of two or more
    /// tildes is copied as is together with the next character. A trailing lone '~' at the end of
    /// the input is dropped.
    /// </summary>
    public static string TrimEscapeCharacter(this string sourceText)
    {
        var builder = new StringBuilder();
        var waitText = string.Empty;
        for (int i = 0; i < sourceText.Length; i++)
        {
            if (sourceText[i] == '~')
            {
                // Tildes are buffered, and the buffer is resolved only when a non-tilde character
                // arrives, so tildes at the very end are never appended.
                waitText += "~";
            }
            else if (waitText.Length > 0)
            {
                if (waitText.Length == 1)
                {
                    waitText += sourceText[i].ToString();
                    waitText = waitText
                        .Replace("~'", "'")
                        .Replace("~t", "\t")
                        .Replace("~r", "\r")
                        .Replace("~n", "\n")
                        .Replace("~", "");
                }
                else
                {
                    waitText += sourceText[i].ToString();
                }

                builder.Append(waitText);
                waitText = string.Empty;
            }
            else
            {
                builder.Append(sourceText[i]);
            }
        }

        return builder.ToString();
    }

    /// <summary>
    /// Maps two-digit group codes to names; lookups ignore case.
    /// </summary>
    private static readonly IDictionary<string, string> _sqlHandleGroupValue =
        new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["00"] = "Nothing",
            ["01"] = "Select",
            ["02"] = "Insert",
            ["03"] = "Update",
            ["04"] = "Delete",
            ["05"] = "Selectblob",
            ["06"] = "Updateblob",
            ["07"] = "Procedure",
            ["08"] = "Execute",
            ["09"] = "End"
        };

    /// <summary>
    /// 导出分组扩展
    /// </summary>
    /// <param name="metadatas"></param>
    /// <returns></returns>
    public static IReadOnlyDictionary<string, IReadOnlyList<ESqlMetadata>> Group(this IEnumerable<ESqlMetadata> metadatas)
    {
        var groups = metadatas.GroupBy(x => x.GroupName);
        var list = new Dictionary<string, IReadOnlyList<ESqlMetadata>>();
        foreach (var obj in groups)
        {
            // A GroupName outside the table's keys makes the indexer throw KeyNotFoundException,
            // so no partial result is returned.
            list.Add(_sqlHandleGroupValue[obj.Key], obj.ToList());
        }

        return list;
    }
}
