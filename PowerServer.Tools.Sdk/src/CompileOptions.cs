/*
 * Adds an extra-parameters list, empty by default, to the shared options.
 */
namespace PowerServer.Tools.Sdk;

public class CompileOptions : CommonOptions
{
    public  IReadOnlyList<string> ExtraParameters { get; set; } = new List<string>();
}
