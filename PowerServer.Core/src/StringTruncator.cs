using System;
using System.Collections.Generic;

/// <summary>
/// Text helpers: shortening for logs, reading DBParm strings and naming types.
/// </summary>
internal static class StringTruncator
{
    public static string Truncate(string text, int maxLength) => text is null || text.Length <= maxLength ? text : text.Substring(0, maxLength);

    public static string ReturnValidMaxLengthTextWithTrail(string text, int maxLength) => text is null || text.Length <= maxLength ? text : text.Substring(0, maxLength) + "...";

    /// <summary>
    /// Reads a DBParm string, name='value' pairs separated by commas, into its values by name.
    /// </summary>
    public static IDictionary<string, string> ParseDbParm(string dbParm)
    {
        var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        if (string.IsNullOrWhiteSpace(dbParm))
        {
            return values;
        }
        var inQuote = false;
        var start = 0;
        for (var i = 0; i <= dbParm.Length; i++)
        {
            if (i < dbParm.Length && dbParm[i] == '\'')
            {
                inQuote = !inQuote;
            }
            else if (i == dbParm.Length || (dbParm[i] == ',' && !inQuote))
            {
                var pair = dbParm.Substring(start, i - start);
                var equals = pair.IndexOf('=');
                if (equals > 0)
                {
                    values[pair.Substring(0, equals).Trim()] = pair.Substring(equals + 1).Trim().Trim('\'');
                }
                start = i + 1;
            }
        }
        return values;
    }

    /// <summary>
    /// The .NET type a parameter type names, by full or System name; object when none matches.
    /// </summary>
    public static Type ToDataType(string typeName)
    {
        if (string.IsNullOrWhiteSpace(typeName))
        {
            return typeof(object);
        }
        return Type.GetType(typeName, false, true) ?? Type.GetType("System." + typeName, false, true) ?? typeof(object);
    }
}
