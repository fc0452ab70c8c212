using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.Cli;

[Command(CommandType.DWExport)]
class DWExportCommand : ICommand
{
    private readonly IDWExportService _service;

    public DWExportCommand(IDWExportService service)
    {
        _service = service;
    }

    public Task<bool> ExcuteAsync(CommandOptions options, CancellationToken cancellationToken)
    {
        // Takes named parameters only; arguments after a bare "--" are not passed on.
        return _service.ExportAsync(options.GetOptions<DWExportOptions>(), cancellationToken);
    }
}
