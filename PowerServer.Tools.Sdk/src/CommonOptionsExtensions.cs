/*
 * Works out project locations from the options. A directory that is set wins; a blank or
 * whitespace one falls back to a fixed folder name joined to SolutionDirectory.
 * GetServerAPIsProjectFileName builds on the server API directory to find its project file.
 */
namespace PowerServer.Tools.Sdk;

public static class CommonOptionsExtensions
{
    public static string GetAppModelsProjectDirectory(this CommonOptions options)
    {
        var dir = options.AppModelsProjectDirectory;
        // Example: SolutionDirectory "C:\sln" with no AppModels setting gives "C:\sln\AppModels";
        // an empty SolutionDirectory gives just "AppModels".
        if (String.IsNullOrWhiteSpace(dir))
            dir = Path.Combine(options.SolutionDirectory, "AppModels");
        return dir;
    }

    public static string GetServerAPIsProjectDirectory(this CommonOptions options)
    {
        var dir = options.ServerAPIsProjectDirectory;
        if (String.IsNullOrWhiteSpace(dir))
            dir = Path.Combine(options.SolutionDirectory, "ServerAPIs");
        return dir;
    }
    
    public static string GetUserExtensionsProjectDirectory(this CommonOptions options)
    {
        var dir = options.UserExtensionsProjectDirectory;
        if (String.IsNullOrWhiteSpace(dir))
            dir = Path.Combine(options.SolutionDirectory, "UserExtensions");
        return dir;
    }

    /// <summary>
    /// The test project sits beside the server API project, named for it with ".Tests": a set
    /// ServerAPIsProjectDirectory "C:\app\Apis" gives "C:\app\Apis.Tests", a blank one
    /// &lt;SolutionDirectory&gt;/ServerAPIs.Tests.
    /// </summary>
    public static string GetServerAPIsTestProjectDirectory(this CommonOptions options)
    {
        var dir = options.ServerAPIsProjectDirectory;
        if (String.IsNullOrWhiteSpace(dir))
            dir = Path.Combine(options.SolutionDirectory, "ServerAPIs.Tests");
        else
            dir = Path.TrimEndingDirectorySeparator(dir) + ".Tests";
        return dir;
    }

    public static string GetServerAPIsProjectFileName(this CommonOptions options) { 
        string? dir = options.GetServerAPIsProjectDirectory();
        if (!String.IsNullOrWhiteSpace(dir) && Directory.Exists(dir)) { 
           // Takes the first .csproj at the directory's top level, matching case-insensitively. If
           // there is none, or the directory does not exist, the directory path itself is
           // returned, so callers may get a folder rather than a file.
           return Directory.GetFiles(dir).FirstOrDefault(m => m.EndsWith(".csproj", StringComparison.OrdinalIgnoreCase)) ?? dir;
        }
        return dir;
    }
}
