using System.Reflection;
using System.Resources;


namespace RalmeLia.Data.Oracle;

/// <summary>
/// Represents a collection of exception messages exposed by this sub-provider.
/// </summary>
public static class OracleStrings
{
    /// <summary>
    /// Returns the string "{dataType}".
    /// </summary>
    /// <param name="dataType"> Type was incorrect. </param>
    /// <returns> The error message. </returns>
    public static string UnqualifiedDataType(object dataType)
        => string.Format(GetString("UnqualifiedDataType", nameof(dataType)), dataType);

    /// <summary>
    /// Rewrites named placeholders into positional ones for string.Format; for example "{dataType}"
    /// becomes "{0}" when dataType is the first formatter name.
    /// </summary>
    private static string GetString(string name, params string[] formatterNames)
    {
        // A resource name that is missing yields null here, and the Replace call then throws.
        var value = _resourceManager.GetString(name);
        for (var i = 0; i < formatterNames.Length; i++)
        {
            value = value.Replace("{" + formatterNames[i] + "}", "{" + i + "}");
        }

        return value;
    }

    private static readonly ResourceManager _resourceManager
        = new("RalmeLia.Data.Properties.OracleStrings", typeof(OracleStrings).GetTypeInfo().Assembly);
}
