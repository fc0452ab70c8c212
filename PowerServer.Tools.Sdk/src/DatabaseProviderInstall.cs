using System.IO.Compression;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// Installs and finds a database driver (a provider package) for a connector: the driver assembly
/// lives in the work directory providers/&lt;folder&gt;/&lt;version&gt; under the user's local
/// application data, or beside the application when the application ships it.
/// </summary>
public class DatabaseProviderInstall
{
    protected readonly string _workDir;
    private readonly string _fileName;
    private readonly string _platform;

    public DatabaseProviderInstall(string folderName, string fileName, string version, string platform)
    {
        _fileName = fileName;
        _platform = platform;
        _workDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PowerServer", "providers", folderName, version);
    }

    private string InstalledPath => Path.Combine(_workDir, _fileName + ".dll");

    /// <summary>
    /// The path of the driver assembly: the installed one, else the one beside the application; an
    /// empty string when there is none.
    /// </summary>
    public string CheckProviderLoaction()
    {
        if (File.Exists(InstalledPath))
        {
            return InstalledPath;
        }
        var appPath = Path.Combine(AppContext.BaseDirectory, _fileName + ".dll");
        return File.Exists(appPath) ? appPath : string.Empty;
    }

    /// <summary>
    /// Downloads the package from the url and extracts its driver assembly (lib/&lt;platform&gt;/) and
    /// any other files the connector needs into the work directory. False when the package holds no
    /// such assembly.
    /// </summary>
    public async Task<bool> InstallProviderAsync(string url, CancellationToken cancellationToken)
    {
        using var client = new HttpClient();
        using var response = await client.GetAsync(url, cancellationToken);
        response.EnsureSuccessStatusCode();
        using var stream = new MemoryStream(await response.Content.ReadAsByteArrayAsync(cancellationToken));
        using var zipArchive = new ZipArchive(stream, ZipArchiveMode.Read);
        var entry = zipArchive.Entries.FirstOrDefault(m => m.FullName.Equals($"lib/{_platform}/{_fileName}.dll", StringComparison.OrdinalIgnoreCase));
        if (entry == null)
        {
            return false;
        }
        Directory.CreateDirectory(_workDir);
        entry.ExtractToFile(InstalledPath, true);
        ExtrackOtherFile(zipArchive);
        return true;
    }

    /// <summary>
    /// Extracts the files besides the driver assembly that the connector needs; none by default.
    /// </summary>
    protected virtual void ExtrackOtherFile(ZipArchive zipArchive)
    {
    }

    /// <summary>
    /// Installs the given driver assembly file as the connector's driver, replacing an installed one.
    /// </summary>
    public void SaveUseAssignProvider(string filePath)
    {
        Directory.CreateDirectory(_workDir);
        File.Copy(filePath, InstalledPath, true);
    }
}
