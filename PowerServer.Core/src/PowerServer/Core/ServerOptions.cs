/*
 * Server settings: the names of the assemblies with app models, plus version info.
 */
namespace PowerServer.Core;

public class ServerOptions
{
    /// <summary>
    /// By default there is a single assembly name, "App".
    /// </summary>
    private string[] _appModelsAssemblyNames = new[] { "App" };
    private VersionInfo _versionInfo = new VersionInfo();

    public ServerOptions()
    {
    }

    public string[] AppModelsAssemblyNames
    {
        get { return _appModelsAssemblyNames; }
        set { _appModelsAssemblyNames = value; }
    }

    public VersionInfo VersionInfo
    {
        get { return _versionInfo; }
        set { _versionInfo = value; }
    }
}
