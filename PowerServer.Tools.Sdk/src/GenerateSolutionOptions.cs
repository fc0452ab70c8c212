/*
 * Extends the shared options with settings for generating a solution; both boolean flags default
 * to false.
 */
namespace PowerServer.Tools.Sdk;

public class GenerateSolutionOptions : CommonOptions
{
    /// <summary>
    /// v1 or v2
    /// </summary>
    public string? Type { get; set; }

    public string? SolutionName { get; set; }

    public bool SwitchAuthTemplate { get; set; }

    public bool IncludeAppConfigManagement { get; set; } = false;
}
