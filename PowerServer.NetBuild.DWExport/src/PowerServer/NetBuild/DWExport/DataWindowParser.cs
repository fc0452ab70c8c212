/*
 * Finds DataWindow source and hands it to an AnalyzeDataWindow instance, either for every
 * DataWindow in one PBL or for a single SRD. ParsePblAsync resolves the library from a workspace,
 * a target or the PBL file itself. It then stores that library as the analyzer's current library
 * and calls ParseSrdAsync for each DataWindow. ParseSrdAsync searches that current library first,
 * then the workspace or target, then the disk. It may switch the current library to wherever it
 * found the object.
 */
using PowerBuilder.CodeAnalysis;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using Microsoft.Extensions.Logging;
using DallaVo.Data;

namespace PowerServer.NetBuild.DWExport;

/// <summary>
/// DataWindow parser
/// </summary>
public class DataWindowParser : IDataWindowParser
{
    private readonly PbWorkspace? _workspace;
    private readonly string? _pbtPath;
    private readonly AnalyzeDataWindow _analyzeDataWindow;

    /// <summary>
    /// Initializes a new instance of the <see cref="DataWindowParser"/> class.
    /// </summary>
    /// <param name="options"></param>
    /// <param name="logger"></param>
    public DataWindowParser(DWParserOptions options, ILogger logger)
    {
        _pbtPath = options.PbtPath;
        _workspace = options.Workspace;
        _analyzeDataWindow = new AnalyzeDataWindow(options, logger);
    }

    /// <summary>
    /// 解析PBL文件中的 DataWindow.
    /// </summary>
    /// <param name="pblPath">Pbl路径</param>
    /// <param name="progress"></param>
    /// <param name="cancellationToken"></param>
    public async Task<IEnumerable<IDWMetadata>> ParsePblAsync(string pblPath, IProgress<IDWMetadata>? progress, CancellationToken cancellationToken)
    {
        if (string.IsNullOrWhiteSpace(pblPath))
        {
            throw new ArgumentException(Lang.DATAWINDOW_PARSER_PBL_ERROR);
        }

        Dictionary<string, IDWMetadata> dwMetadataDic = new();
        PbLibrary? library;
        // With a target path the library comes from the workspace when one is given, else from
        // loading the target and matching the PBL path case-insensitively; without a target the
        // PBL file is loaded on its own.
        if (!string.IsNullOrWhiteSpace(_pbtPath))
        {
            if (_workspace != null)
            {
                library = _workspace.GetLibrary(_pbtPath, pblPath);
            }
            else
            {
                var pbTarget = PbTarget.Load(_pbtPath);
                library = pbTarget.Libraries.FirstOrDefault(x => x.FilePath.Equals(pblPath, StringComparison.OrdinalIgnoreCase));
            }
        }
        else
        {
            library = PbLibrary.Load(pblPath);
        }

        if (library == null)
        {
            throw new ArgumentException(Lang.DATAWINDOW_PARSER_PBL_ERROR);
        }

        _analyzeDataWindow.CurrentLibrary = library;
        // An unresolved library is rejected above with a clear error before it is used here.
        var pblDataWindows = library.GetDataWindows();

        foreach (var pblDataWindowObject in pblDataWindows)
        {
            // Cancellation stops the loop without throwing, and the DataWindows parsed so far are
            // still returned, sorted by DwName.
            if (cancellationToken.IsCancellationRequested)
            {
                break;
            }
            var srdMetas = await ParseSrdAsync(pblDataWindowObject.Name, progress, cancellationToken);
            if (srdMetas != null)
            {
                foreach (var dw in srdMetas)
                {
                    // Results are keyed by their string form, so a later DataWindow with the same
                    // key replaces an earlier one.
                    dwMetadataDic[dw.ToString()] = dw;
                }
            }
            // ParseSrdAsync can switch the current library during its fallback search, so it is
            // restored before the next DataWindow.
            _analyzeDataWindow.CurrentLibrary = library;
        }

        // Cleared so a later direct ParseSrdAsync call does not search this library first.
        _analyzeDataWindow.CurrentLibrary = null;
        return dwMetadataDic.Values.OrderBy(x => x.DwName);
    }

    /// <summary>
    /// Parse DataWindow-related code in SRD code.
    /// </summary>
    /// <param name="srdPath">SRD file Path</param>
    /// <param name="progress"></param>
    /// <param name="cancellationToken"></param>
    public async Task<IEnumerable<IDWMetadata>?> ParseSrdAsync(string srdPath, IProgress<IDWMetadata>? progress, CancellationToken cancellationToken)
    {
        string? syntaxCode = null;
        // Only the file name is used for library lookups, so src/d_emp.srd is looked up as
        // d_emp.srd.
        var srdFileName = System.IO.Path.GetFileName(srdPath);
        if (_analyzeDataWindow.CurrentLibrary != null)
        {
            syntaxCode = _analyzeDataWindow.CurrentLibrary.GetDataWindow(srdFileName)?.GetContent();
        }
        if (string.IsNullOrWhiteSpace(syntaxCode))
        {
            PblObject? pblObject = null;
            // With a target path the search is limited to that target, otherwise it spans the
            // whole workspace; the current library becomes the found object's library, or null
            // when nothing is found.
            if (_workspace != null)
            {
                if (!string.IsNullOrWhiteSpace(_pbtPath))
                {
                    var target = _workspace.Targets.FirstOrDefault(x => x.FilePath.Equals(_pbtPath, StringComparison.OrdinalIgnoreCase));
                    pblObject = target?.GetDataWindow(srdFileName);
                    _analyzeDataWindow.CurrentLibrary = pblObject?.Library;
                }
                else
                {
                    pblObject = _workspace.GetDataWindow(srdFileName);
                    _analyzeDataWindow.CurrentLibrary = pblObject?.Library;
                }
            }
            else if (!string.IsNullOrWhiteSpace(_pbtPath))
            {
                // Without a workspace the target is loaded again on every fallback lookup.
                pblObject = PbTarget.Load(_pbtPath).GetDataWindow(srdFileName);
                _analyzeDataWindow.CurrentLibrary = pblObject?.Library;
            }
            syntaxCode = pblObject?.GetContent();
        }

        if (string.IsNullOrWhiteSpace(syntaxCode) && File.Exists(srdPath))
        {
            // Read with Encoding.Unicode (UTF-16 little-endian) unless the file's byte order mark
            // says otherwise.
            syntaxCode = File.ReadAllText(srdPath, System.Text.Encoding.Unicode);
        }

        if (!string.IsNullOrWhiteSpace(syntaxCode))
        {
            return await _analyzeDataWindow.AnalyzeAsync(srdPath, syntaxCode, progress, cancellationToken);
        }
        // Null, not an empty list, means no source was found anywhere.
        return null;
    }
}
