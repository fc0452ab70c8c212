/*
 * Logs one information message per reported DataWindow, formatted with its package and DwName.
 * ParseAsync shares a single instance across all parse items.
 */
using Microsoft.Extensions.Logging;

namespace PowerServer.NetBuild.DWExport;

internal class DwParserProgress : IProgress<IDWMetadata>
{
    private readonly ILogger _logger;

    public DwParserProgress(ILogger logger)
    {
        _logger = logger;
    }

    public void Report(IDWMetadata value)
    {
        var msg = string.Format(Lang.DATAWINDOW_PARSER_PROGRESS, value.Package, value.DwName);
        _logger.LogInformation(msg);
    }
}
