/*
 * Runs one export in two phases: parsing collects DataWindow metadata from pbl files, targets or a
 * folder of srd files, and export writes a model file for each fully parsed entry. ParseAsync must
 * run first because it creates the cache manager that the parser options carry and that
 * ExecuteAsync saves at the end. Duplicate names are held in _repeatDwList until they are logged
 * and cleared. Any exception, cancellation included, is logged and returned as false.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Transactions;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using PowerBuilder.CodeAnalysis;
using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.DWExport;

[Injection]
internal class DWExportExecutor
{
    /// <summary>
    /// Replaced on each ExecuteAsync call, so the helper methods log to the current run's logger.
    /// </summary>
    private ILogger _logger;
    private readonly IDbConnectorFactory _factory;
    /// <summary>
    /// Holds one message per duplicate DataWindow name and is cleared after the parse summary. Like
    /// _logger, it belongs to the instance, so calls to ExecuteAsync on one executor must not
    /// overlap.
    /// </summary>
    private readonly List<string> _repeatDwList;

    /// <summary>
    /// Stays null when no cache directory is given, which is why the Save call below uses the
    /// null-conditional operator.
    /// </summary>
    private IDWParserCacheManager _cacheManager;

    public DWExportExecutor(IDbConnectorFactory factory)
    {
        _factory = factory;
        _repeatDwList = new List<string>();
    }

    public async Task<bool> ExecuteAsync(ILogger logger, DWConverterParameter parameter,
        CancellationToken cancellationToken)
    {
        _logger = logger;
        var timer = new Stopwatch();
        timer.Start();

        _logger.LogInformation(Lang.DATAWINDOW_PARSER_START);
        try
        {
            // Entries with Error status are counted but not exported. Every entry, whatever its
            // status, still goes to the cache save below.
            var dwList = await ParseAsync(parameter, cancellationToken);

            foreach (var str in _repeatDwList)
            {
                DWConverterLogger.LogUnsupport(_logger, str);
            }

            timer.Stop();
            // For example, 10 parsed entries (8 DBCompleted, 2 Error) plus 3 skipped duplicates
            // are logged as 8, 3 and 2.
            var dwCount = dwList.Count(x => x.Status == DWStatus.DBCompleted);
            var errorCount = dwList.Count(x => x.Status == DWStatus.Error);
            var msg = string.Format(Lang.DATAWINDOW_PARSER_COUNT, dwCount, _repeatDwList.Count, errorCount);
            _logger.LogInformation(msg);
            _repeatDwList.Clear();

            timer.Restart();

            // This is a lazy query: ExportAsync enumerates it twice (Count and foreach), and the
            // filter is re-evaluated each time.
            var exportList = dwList.Where(x => x.Status == DWStatus.DBCompleted);
            _logger.LogInformation(Lang.DATAWINDOW_EXPORT_START);
            var result = await ExportAsync(parameter, exportList, cancellationToken);
            // 把解析转换失败的数据也纳入缓存管理，如果下次还失败则不必每次重试
            _cacheManager?.Save(dwList.Select(x => x.ToString()));
            // Only completed results are counted, grouped by the SaveModel each result reports, so
            // a failed export adds to none of the three counts.
            var createCount = result.Count(x => x.Complete && x.SaveModel == SaveModel.Create);
            var ignoreCount = result.Count(x => x.Complete && x.SaveModel == SaveModel.Ignore);
            var overwriteCount = result.Count(x => x.Complete && x.SaveModel == SaveModel.Overwrite);
            timer.Stop();
            msg = string.Format(Lang.DATAWINDOW_EXPORT_COUNT, createCount, overwriteCount, ignoreCount);
            _logger.LogInformation(msg);
            return true;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex.Message);
        }


        return false;
    }

    private async Task<IReadOnlyList<IDWMetadata>> ParseAsync(DWConverterParameter parameter,
        CancellationToken cancellationToken)
    {
        // No workspace is loaded when PbwPath is blank, as happens for a pbl folder source from
        // DWExportService.
        var workspace = string.IsNullOrWhiteSpace(parameter.PbwPath) ? null : PbWorkspace.Load(parameter.PbwPath);
        // The cache manager must exist before the loop, because every parser options object below
        // carries it.
        _cacheManager = GetCacheManager(parameter);
        var dwList = new List<IDWMetadata>();
        var connectionBuilder = new DWConnectionBuilder(_factory, _logger);
        // Schema providers are built once from the connection settings and shared by every parse
        // item.
        var providers = await connectionBuilder.GetDbSchemaProvidersAsync(parameter, cancellationToken)
            .ConfigureAwait(false);

        var parseItems = parameter.GetParsePbItems(workspace);

        cancellationToken.ThrowIfCancellationRequested();
        // Names are compared case-insensitively, so "d_emp" and "D_EMP" from two pbls count as the
        // same DataWindow.
        var dwDic = new Dictionary<string, IDWMetadata>(StringComparer.OrdinalIgnoreCase);
        var progress = new DwParserProgress(_logger);

        foreach (var pbItem in parseItems)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // A fresh options object per item is needed because GetDwMetasAsync writes PbtPath or
            // IsPblFolder into it.
            var parseOptions = new DWParserOptions
            {
                Workspace = workspace,
                ExpressionAnalysis = false,
                CacheManager = _cacheManager,
                SchemaProviders = providers
            };
            // On the cloud service path the three ParseDw switches keep their DWParserOptions
            // defaults. Otherwise each switch is turned off when its attribute name appears in
            // IgnoreAttributes.
            if (!parameter.IsPowerCloudService)
            {
                parseOptions.ParseDwChild = !parameter.IgnoreAttributes.Contains("DwChild");
                parseOptions.ParseDwComputeColumn = !parameter.IgnoreAttributes.Contains("DwCompute");
                parseOptions.ParseDwReportColumn = !parameter.IgnoreAttributes.Contains("DwReport");
            }

            IList<IDWMetadata> dwItems;
            // The type test routes srd folders to the folder overload; every other item goes to
            // the overload that parses pbl files.
            if (pbItem is PbFolder pbFolder)
            {
                dwItems = await GetDwMetasAsync(pbFolder, parseOptions, progress, cancellationToken);
            }
            else
            {
                dwItems = await GetDwMetasAsync(pbItem, parseOptions, progress, cancellationToken);
            }

            foreach (var metadata in dwItems)
            {
                // The first entry parsed with a given name wins. Later ones are not exported;
                // instead a message naming both pbls and both DwName values is recorded.
                if (!dwDic.TryGetValue(metadata.Name, out var existingMetadata))
                {
                    dwDic.Add(metadata.Name, metadata);
                    dwList.Add(metadata);
                }
                else
                {
                    var existingPbl = Path.GetFileName(existingMetadata.Package);
                    var repeatPbl = Path.GetFileName(metadata.Package);
                    var repeatDw = string.Format(Lang.DATAWINDOW_PARSER_DW_REPEAT, repeatPbl, metadata.DwName,
                        existingMetadata.DwName, existingPbl);
                    _repeatDwList.Add(repeatDw);
                }
            }
        }

        return dwList;
    }

    /// <summary>
    /// Returns null, which turns caching off, when CacheDirectory is blank. Otherwise the key is
    /// the MD5 of every non-blank source path followed by the model target directory, so changing
    /// either one selects a separate pair of cache files.
    /// </summary>
    private IDWParserCacheManager GetCacheManager(DWConverterParameter parameter)
    {
        if (!string.IsNullOrWhiteSpace(parameter.CacheDirectory))
        {
            var sb = new StringBuilder();
            foreach (var parseSource in parameter.ParseSources)
            {
                if (!string.IsNullOrWhiteSpace(parseSource.SourcePath))
                {
                    sb.Append(parseSource.SourcePath);
                }
            }

            // The interpolation turns a null target directory into an empty string.
            sb.Append($"{parameter.ModelTargetDirectory}");
            var keyHash = "";
            using (var md5 = MD5.Create())
            {
                // BitConverter gives text like "A1-0F-…"; removing the dashes leaves a
                // 32-character uppercase hex key.
                keyHash = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()))).Replace("-", "");
            }

            var cacheFile = parameter.CacheDirectory.GetCacheFilePath("DwExport_" + keyHash, "dwContent");
            var dwListCacheFile = parameter.CacheDirectory.GetCacheFilePath("DwExport_" + keyHash, "dwList");
            // With neither cache file present, Republish is forced on. This also changes the
            // caller's parameter object.
            if (!File.Exists(cacheFile) && !File.Exists(dwListCacheFile))
            {
                parameter.Republish = true;
            }

            var config = new CacheConfig(cacheFile, dwListCacheFile, parameter.Republish,
                parameter.ModelTargetDirectory, parameter.CreatePbtDirectory, parameter.CreatePblDirectory,
                parameter.SaveModel);

            // Both files are deleted before the manager's constructor loads them, so a republish
            // starts with empty caches.
            if (parameter.Republish)
            {
                DWParserCacheManager.Clear(config);
            }

            return new DWParserCacheManager(config);
        }

        return null;
    }

    private async Task<IReadOnlyList<ExportResult>> ExportAsync(DWConverterParameter parameter,
        IEnumerable<IDWMetadata> dwList, CancellationToken cancellationToken)
    {
        var resultList = new List<ExportResult>();

        // For an empty list nothing is set up and no transaction is opened; the result is an empty
        // list.
        if (dwList.Count() > 0)
        {
            var options = parameter.ToConvertOptions();
            var codeGenerator = new DWCodeGenerator(new T4TemplateGenerator());
            var export = new DataWindowExporter(options, codeGenerator);
            // TimeSpan.MaxValue keeps a long export from being cut off by the transaction timeout.
            // A requested timeout is lowered to TransactionManager.MaximumTimeout (ten minutes by
            // default), so that process-wide maximum is raised to match first.
            TransactionManager.MaximumTimeout = TimeSpan.MaxValue;
            var txOption = new TransactionOptions {Timeout = TimeSpan.MaxValue};
            var dwParam = parameter.ToDWParameter();
            // Sub-folder names are added to the namespace only when AppendSubFolder is chosen and
            // a pbl or pbt directory is being created.
            if (parameter.NamespaceModel == NamespaceModel.AppendSubFolder)
            {
                if (parameter.CreatePblDirectory || parameter.CreatePbtDirectory)
                {
                    dwParam.NamesapceAppendSubFolder = true;
                }
            }

            cancellationToken.ThrowIfCancellationRequested();
            // All exports share one ambient transaction that flows across awaits. If any export
            // throws, Complete is skipped and disposing the scope aborts the transaction.
            using (var scope = new TransactionScope(TransactionScopeOption.Required, txOption,
                       TransactionScopeAsyncFlowOption.Enabled))
            {
                foreach (var metadata in dwList)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    // The same dwParam object is reused for every entry; only Metadata changes.
                    dwParam.Metadata = metadata;
                    var result = await export.ExportAsync(dwParam, cancellationToken);
                    if (result.Complete)
                    {
                        _logger.LogInformation(string.Format(Lang.DATAWINDOW_EXPORT_PROGRESS, result.SaveModel,
                            result.ModelFilePath));
                    }

                    // Incomplete results are kept too, but only complete ones are logged here and
                    // counted by the caller.
                    resultList.Add(result);
                }

                scope.Complete();
            }
        }

        return resultList;
    }

    /// <summary>
    /// A pbl contributes its own file and its target's path, if it has one. A target contributes
    /// all of its libraries. Any other item leaves the list empty and yields no entries.
    /// </summary>
    private async Task<IList<IDWMetadata>> GetDwMetasAsync(PbObject pbItem, DWParserOptions parseOptions,
        DwParserProgress progress, CancellationToken cancellationToken)
    {
        var list = new List<string>();
        if (pbItem is PbLibrary pbl)
        {
            list.Add(pbl.FilePath);
            // PbtPath is set on the options before the parser is built from them, so every entry
            // parsed here is tied to that target.
            parseOptions.PbtPath = pbl.Target?.FilePath;
        }
        else if (pbItem is PbTarget pbTarget)
        {
            list.AddRange(pbTarget.Libraries.Select(x => x.FilePath));
            parseOptions.PbtPath = pbTarget.FilePath;
        }

        var dwParser = new DataWindowParser(parseOptions, _logger);
        var dwList = new List<IDWMetadata>();
        foreach (var pblPath in list)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // 过滤掉列为0的DW
            var metas = (await dwParser.ParsePblAsync(pblPath, progress: progress, cancellationToken: cancellationToken))
                .Where(w => w.Columns.Count != 0 || w.ComputeColumns.Count != 0 || w.ReportColumns.Count != 0);
            dwList.AddRange(metas);
        }

        return dwList;
    }

    /// <summary>
    /// Parses each srd file on its own and keeps only the first entry that has at least one
    /// regular, compute or report column. A null parse result is skipped through the
    /// null-conditional operator.
    /// </summary>
    private async Task<IList<IDWMetadata>> GetDwMetasAsync(PbFolder pbFolder, DWParserOptions parseOptions,
        DwParserProgress progress, CancellationToken cancellationToken)
    {
        parseOptions.IsPblFolder = true;
        var dwParser = new DataWindowParser(parseOptions, _logger);
        var dwList = new List<IDWMetadata>();
        foreach (var srdFile in pbFolder.Files)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var meta = (await dwParser.ParseSrdAsync(srdFile, progress: progress, cancellationToken: cancellationToken))
                ?.FirstOrDefault(w => w.Columns.Count != 0 || w.ComputeColumns.Count != 0 || w.ReportColumns.Count != 0);
            if (meta != null)
            {
                dwList.Add(meta);
            }
        }

        return dwList;
    }
}
