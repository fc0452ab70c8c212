using System.Globalization;

namespace PowerServer.NetBuild.Cli;

/// <summary>
/// The command line as read by OptionsParser: the commands in the order given, the "--Name value"
/// parameters (names ignore case) and the arguments after a bare "--".
/// </summary>
class CommandOptions
{
    public List<CommandType> Commands { get; } = new List<CommandType>();

    public Dictionary<string, string> Parameters { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    public List<string> ExtraParameters { get; } = new List<string>();

    /// <summary>
    /// Creates a service's options, setting each writable property from the parameter of the same
    /// name; properties without a parameter keep their defaults.
    /// </summary>
    public T GetOptions<T>() where T : new()
    {
        var result = new T();
        foreach (var property in typeof(T).GetProperties()) {
            if (property.CanWrite && Parameters.TryGetValue(property.Name, out string? value)) {
                property.SetValue(result, Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture));
            }
        }
        return result;
    }
}
