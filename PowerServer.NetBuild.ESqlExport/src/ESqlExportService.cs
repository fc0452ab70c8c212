using Microsoft.Extensions.Logging;
using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.ESqlExport;

/// <summary>
/// Exports the embedded SQL of one .est file (ESqlFile) or of every .est file in ESqlFolder into
/// one C# class each, under &lt;AppModels&gt;/&lt;ApplicationName&gt;/ESql.
/// An .est file holds one statement a line: handle, group code ("00" to "09") and SQL text,
/// separated by tabs, the SQL in PowerBuilder's tilde escapes (~r~n for a line break).
/// </summary>
[Injection(typeof(IESqlExportService))]
internal class ESqlExportService : IESqlExportService
{
    private const string ESQL_FILE_PATTERN = "*.est";
    private const string ESQL_DIRECTORY = "ESql";
    private const string CACHE_FILE_EXTENSION = ".cache";

    private readonly ILogger _logger;
    private readonly IESqlCodeGenerator _generator;

    public ESqlExportService(IT4TemplateGenerator templateGenerator, ILogger<ESqlExportService> logger)
    {
        _logger = logger;
        _generator = new ESqlCodeGenerator(templateGenerator);
    }

    public async Task<bool> ExportAsync(ESqlExportOptions options, CancellationToken cancellationToken)
    {
        var files = options.IsFastExport
            ? Directory.GetFiles(options.ESqlFolder, ESQL_FILE_PATTERN)
            : new[] { options.ESqlFile };
        var targetDirectory = Path.Combine(options.GetAppModelsProjectDirectory(), options.ApplicationName, ESQL_DIRECTORY);
        var exporter = new ESqlExporter(_generator, _logger);

        foreach (var file in files)
        {
            if (!File.Exists(file))
            {
                _logger.LogError(string.Format(Lang.DWSQL_EXPORT_SQL_FILE_NOTFOUND, file));
                return false;
            }

            var fileName = Path.GetFileNameWithoutExtension(file);
            // The cache remembers the handles already exported, so that a later run without
            // Republish appends only the new statements.
            var cache = string.IsNullOrWhiteSpace(options.CacheDirectory)
                ? null
                : new ESqlHandleCacheManager(Path.Combine(options.CacheDirectory, fileName + CACHE_FILE_EXTENSION));
            var isIncrementExport = !options.Republish && cache != null && cache.CacheFileExists;

            var metadatas = ReadSqlMetadatas(file);
            if (isIncrementExport)
            {
                metadatas = metadatas.Where(x => !cache!.Exists(x.Handle)).ToList();
            }

            var parameter = new ESqlParameter
            {
                TargetDirectory = targetDirectory,
                Namespace = options.Namespace,
                FileName = fileName,
                IsFastExport = options.IsFastExport && !options.Republish,
                IsIncrementExport = isIncrementExport,
                SqlMetadatas = metadatas,
            };

            if (!await exporter.ExportAsync(parameter, cancellationToken))
            {
                return false;
            }

            cache?.Save(metadatas.Select(x => x.Handle));
        }

        return true;
    }

    private static List<ESqlMetadata> ReadSqlMetadatas(string file)
    {
        var metadatas = new List<ESqlMetadata>();
        foreach (var line in File.ReadAllLines(file))
        {
            var items = line.Split('\t', 3);
            if (items.Length < 3 || string.IsNullOrWhiteSpace(items[0]))
            {
                continue;
            }

            metadatas.Add(new ESqlMetadata
            {
                Handle = items[0].Trim(),
                GroupName = items[1].Trim(),
                SqlText = ESqlExportExtensions.TrimEscapeCharacter(items[2]),
            });
        }

        return metadatas;
    }
}
