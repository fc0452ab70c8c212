/*
 * Reads message templates from the assembly's PostgreSqlStrings resources and formats them. Named
 * placeholders are first turned into positional ones, e.g. {dataType} becomes {0}, so
 * string.Format can fill them with the arguments in order.
 */
using System.Reflection;
using System.Resources;

namespace RalmeLia.Data.PostgreSql;

public static class PostgreSqlStrings
{
    private static readonly ResourceManager _resourceManager
        = new ResourceManager("RalmeLia.Data.Properties.PostgreSqlStrings", typeof(PostgreSqlStrings).GetTypeInfo().Assembly);

    public static string UnqualifiedDataType(object dataType)
        => string.Format(GetString("UnqualifiedDataType", nameof(dataType)), dataType);

    private static string GetString(string name, params string[] formatterNames)
    {
        var value = _resourceManager.GetString(name);
        for (var i = 0; i < formatterNames.Length; i++)
        {
            value = value.Replace("{" + formatterNames[i] + "}", "{" + i + "}");
        }

        return value;
    }
}
