/*
 * Converts the DWExportOptions of a service request into a DWConverterParameter and runs
 * DWExportExecutor with this service's logger. Connections come from an encrypted configuration
 * string: the active environment's list is used, and sqlserver connection strings that lack an
 * Encrypt keyword get one first. When the configuration is missing or unreadable, a warning or
 * error is logged and parsing goes ahead with a null connection list.
 */
using System.Transactions;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using PowerBuilder.CodeAnalysis;
using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.DWExport;

[Injection(typeof(IDWExportService))]
internal class DWExportService : IDWExportService
{
    private readonly DWExportExecutor _executor;
    private readonly ILogger _logger;

    public DWExportService(DWExportExecutor executor, ILogger<DWExportExecutor> logger)
    {
        _executor = executor;
        _logger = logger;
    }

    public async Task<bool> ExportAsync(DWExportOptions options, CancellationToken cancellationToken)
    {
        var parameter = GetDWConverterParameter(options);
        return await _executor.ExecuteAsync(_logger, parameter, cancellationToken);
    }

    private DWConverterParameter GetDWConverterParameter(DWExportOptions options)
    {
        var connections = GetConnection(options.DBConfig);
        // IsPowerCloudService is always true here, so the executor skips the IgnoreAttributes
        // switches. CreatePbtDirectory, SaveModel and NamespaceModel keep their defaults: false,
        // Overwrite and the enum's default value.
        var parameter = new DWConverterParameter
        {
            Namespace = options.Namespace,
            Republish = options.Republish,
            IsPowerCloudService = true,
            CreatePblDirectory = options.CreatePblDirectory,
            CacheDirectory = options.CacheDirectory,
            GeneralColumnsPlaceholder = options.GeneralColumnsPlaceholder
        };

        var appModelsDir = options.GetAppModelsProjectDirectory();
        // Model files go to the app models directory, then ApplicationName, then "Models". This
        // path is also part of the executor's cache key.
        parameter.ModelTargetDirectory = Path.Combine(appModelsDir, options.ApplicationName, "Models");
        parameter.ParseSources = new List<ParseSource>
        {
            new()
            {
                Connection = connections,
                SourcePath = options.SourcePath,
                Type = "PBLFOLDER".Equals(options.SourceType, StringComparison.OrdinalIgnoreCase)
                    ? ParseSourceType.PbmFolder
                    : ParseSourceType.PbworkspaceFile
            }
        };
        // A workspace source is loaded as the export's workspace, with all of its targets.
        parameter.PbwPath = parameter.ParseSources[0].Type == ParseSourceType.PbworkspaceFile ? options.SourcePath : null;
        return parameter;
    }

    /// <summary>
    /// Returns null on every failure path (blank input, failed decryption, an active environment
    /// missing from Environments, or an exception), logging each one.
    /// </summary>
    private List<ConnectionModel>? GetConnection(string dbconfig)
    {
        if (!string.IsNullOrWhiteSpace(dbconfig))
        {
            try
            {
                var result =
                    DataProtector.Decrypt<DBConfigModel>(dbconfig,
                        "<DATA_PROTECTOR_KEY>");
                if (result.Succeeded)
                {
                    // The connection list is edited in place and then returned.
                    if (result.Data.Environments.TryGetValue(result.Data.ActiveEnvironment, out var environment))
                    {
                        RebuildConnection(environment.Connections);
                        return environment.Connections;
                    }

                    _logger.LogWarning(Lang.DATAWINDOW_CONNECTION_ERROR4);
                }
                else if (!string.IsNullOrWhiteSpace(result.ErrorMessage))
                {
                    _logger.LogError(result.ErrorMessage);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(string.Format(Lang.DATAWINDOW_CONNECTION_ERROR, ex.Message));
            }
        }
        else
        {
            _logger.LogWarning(Lang.DATAWINDOW_CONNECTION_ERROR4);
        }

        return null;
    }

    /// <summary>
    /// Rewrites only entries whose Type is "sqlserver" in any letter case; all other entries are
    /// left unchanged.
    /// </summary>
    private void RebuildConnection(IList<ConnectionModel> connections)
    {
        foreach (var cmodel in connections)
        {
            if ("sqlserver".Equals(cmodel.Type, StringComparison.OrdinalIgnoreCase))
            {
                var sb = new SqlConnectionStringBuilder(cmodel.ConnectionString);

                var hasEncryptKey = false;
                // Looks for an Encrypt key among the builder's entries. If none is found, Encrypt
                // is set to false so the saved string carries an explicit value.
                foreach (var o in sb)
                {
                    if (o is KeyValuePair<string, object> de)
                    {
                        if ("encrypt".Equals(de.Key, StringComparison.OrdinalIgnoreCase))
                        {
                            hasEncryptKey = true;
                            break;
                        }
                    }
                }

                if (!hasEncryptKey)
                {
                    sb.Encrypt = false;
                }

                cmodel.ConnectionString = sb.ConnectionString;
            }
        }
    }
}
