using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using PowerServer.Core;
using PowerServer.Shared;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

[Injection(typeof(IResultProvider))]
internal sealed partial class BootstrapService : IResultProvider
{
    #region Class Variable

    private readonly ILogger _logger;
    private readonly ISettingsWriter _appConfig;
    private readonly IHostEnvironment _environment;
    private readonly IPowerServerHostingService _hostingService;

    #endregion

    #region Constructors

    public BootstrapService(ISettingsWriter appConfig, IHostEnvironment environment, ILoggerFactory loggerFactory, IPowerServerHostingService hostingService)
    {
        _appConfig = appConfig;
        _environment = environment;
        _logger = loggerFactory.GetPowerLogger();
        _hostingService = hostingService;
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// Startup check: reads the embedded manifest, then the bootstrap data, and validates both keys
    /// against the manifest text. Every failure path returns Succeeded = false with a notice;
    /// nothing is thrown out of the try block.
    /// </summary>
    public async Task<SessionHolder> GetResultsAsync(CancellationToken cancellationToken)
    {
        var assembly = GetType().Assembly;

        // Location can be empty for single-file or in-memory loads, so the app base directory is
        // used instead.
        var libDir = !string.IsNullOrWhiteSpace(assembly.Location) ? Path.GetDirectoryName(assembly.Location) : AppContext.BaseDirectory;

        DirectoryManager(libDir);

        const string manifestFile = "PowerServer.Core.dll.Manifest";
        using var manifestFileStream = assembly.GetManifestResourceStream(manifestFile);

        var errors = new LicenseNotice(RequestKind.Bootstrap)
        {
            Category = Messages.BootstrapCheck
        };

        if (manifestFileStream is not null)
        {
            #region Read Compile Time

            // Build metadata is read only when the manifest exists; a missing attribute leaves the
            // setting unchanged.
            var compilationDate = assembly.GetCustomAttributes<AssemblyMetadataAttribute>().FirstOrDefault(op => op.Key.Equals(Messages.CompilationDate))?.Value;
            if (compilationDate is not null) _appConfig.Region(compilationDate);

            var buildDate = assembly.GetCustomAttributes<AssemblyMetadataAttribute>().FirstOrDefault(op => op.Key.Equals(Messages.BuildDate))?.Value;
            // The parsed build date is marked UTC without conversion, so the stored value keeps
            // the same clock reading.
            if (buildDate is not null && DateTime.TryParse(buildDate, out var timeValue)) _appConfig.Set(DateTime.SpecifyKind(timeValue, DateTimeKind.Utc));

            #endregion

            try
            {
                var lines = JsonDeserializer.ReadLines(new StreamReader(manifestFileStream));

                // Drops the first and last manifest lines and joins the rest; for lines [header,
                // a, b, footer] Title becomes "ab". Fewer than two lines throws, and the catch
                // below records that.
                _appConfig.Title(string.Join(string.Empty, lines[1..^1]));

                using var bootstrapFileStream = _hostingService.GetBootStrapData();

                if (bootstrapFileStream is not null)
                {
                    (string instanceKey, string instanceData) = await GetBootStrapData(bootstrapFileStream);

                    _appConfig.Description(instanceKey);
                    _appConfig.Owner(instanceData);

                    // Both values are validated against Title, so Title must be set before this
                    // point.
                    var validKeyResult = JsonSerializerHelper.ValidateKey(_appConfig.Description(), _appConfig.Title());
                    var validDataResult = JsonSerializerHelper.ValidateKey(_appConfig.Owner(), _appConfig.Title());

                    if (validKeyResult.Succeeded && validDataResult.Succeeded)
                    {
                        // The validated values replace the raw ones only when both keys pass.
                        _appConfig.Description(validKeyResult.GetValue());
                        _appConfig.Owner(validDataResult.GetValue());

                        return new SessionHolder
                        {
                            Succeeded = true
                        };
                    }

                    errors.ErrorLog = Messages.InvalidBootstrapData;

                    // Each failed key adds its own debug entry, so both can be reported at once.
                    if (!validDataResult.Succeeded)
                        errors.DebugData[Messages.InstanceDataNotFound] = validDataResult.ErrorMessage!;

                    if (!validKeyResult.Succeeded)
                        errors.DebugData[Messages.InstanceKeyNotFound] = validKeyResult.ErrorMessage!;
                }
                else
                {
                    errors.ErrorLog = Messages.BootstrapDataNotFound;
                }
            }
            catch (Exception ex)
            {
                errors.Exception = ex;
                errors.ErrorLog = ex.Message;
            }
        }
        else
        {
            errors.ErrorLog = Messages.ManifestNotFound;
            errors.DebugData[Messages.ManifestName] = manifestFile;
        }

        return new SessionHolder
        {
            Succeeded = false,
            Notice = errors
        };
    }

    /// <summary>
    /// The first blank line splits the stream: text before it is the first tuple item, text after
    /// it the second. Lines are joined with no separator, and later blank lines are skipped. A
    /// stream with no blank line yields an empty first item.
    /// </summary>
    private async Task<(string instanceKey, string instanceData)> GetBootStrapData(Stream fileStream)
    {
        var startRead = false;

        var sbFileContent = new StringBuilder();
        var sbMachineDetail = new StringBuilder();

        using var fileReader = new StreamReader(fileStream);

        for (var line = await fileReader.ReadLineAsync(); line != null; line = await fileReader.ReadLineAsync())
        {
            if (string.IsNullOrWhiteSpace(line))
            {
                startRead = true;
                continue;
            }

            if (startRead)
                sbFileContent.Append(line);
            else
                sbMachineDetail.Append(line);
        }

        return (sbFileContent.ToString(), sbMachineDetail.ToString());
    }

    #endregion

    private sealed class InstanceRecord
    {
        public string InstanceKey { get; set; } = string.Empty;

        public string InstanceData { get; set; } = string.Empty;
    }

    private sealed class EnvironmentInfo
    {
        public string Path { get; set; } = string.Empty;

        public string OSVersion { get; set; } = string.Empty;

        public string MachineName { get; set; } = string.Empty;
    }

    /// <summary>
    /// Records the directory the server's libraries and their manifest are read from.
    /// </summary>
    private void DirectoryManager(string libDir) => _logger.LogDebug("Server libraries: {Directory}", libDir);
}
