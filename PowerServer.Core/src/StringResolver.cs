using System.Globalization;

/// <summary>
/// Gives the text of one of the code's own strings by its id. The texts are not held here: each id
/// stands for a text made of the id's own digits, so a setting or header read under such a name
/// is written under that same text.
/// </summary>
internal static class StringResolver
{
    public static string Resolve(int id) => id.ToString(CultureInfo.InvariantCulture);

    public static string Get(int id) => Resolve(id);

    public static string GetString(int id) => Resolve(id);

    public static string ffg(int id) => Resolve(id);
}
