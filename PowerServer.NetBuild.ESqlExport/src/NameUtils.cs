using System.Text;

namespace PowerServer.NetBuild.Tools;

/// <summary>
/// Turns free names (file names, handles) into C# identifiers.
/// </summary>
public static class NameUtils
{
    /// <summary>
    /// Every character that may not stand in an identifier becomes '_'; a leading digit gets a '_'
    /// in front. For example "w main-1" gives "w_main_1".
    /// </summary>
    public static string ReplaceIllegalClassName(string name)
    {
        var builder = new StringBuilder(name.Length + 1);
        foreach (var c in name)
        {
            builder.Append(char.IsLetterOrDigit(c) || c == '_' ? c : '_');
        }

        if (builder.Length == 0 || char.IsDigit(builder[0]))
        {
            builder.Insert(0, '_');
        }

        return builder.ToString();
    }

    /// <summary>
    /// Upper-cases the first letter, e.g. "app_sql" gives "App_sql".
    /// </summary>
    public static string ToUpperTitle(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return name;
        }

        return char.ToUpperInvariant(name[0]) + name.Substring(1);
    }

    /// <summary>
    /// The name, or the name with the first free suffix (_1, _2, ...), whose file with the given
    /// extension does not yet stand in the folder, e.g. "Orders" gives "Orders_1" when Orders.cs exists.
    /// </summary>
    public static string GetUniqueFileName(string directory, string name, string extension)
    {
        extension = extension.StartsWith('.') ? extension : "." + extension;
        var unique = name;
        for (var i = 1; File.Exists(Path.Combine(directory, unique + extension)); i++)
        {
            unique = $"{name}_{i}";
        }

        return unique;
    }
}
