using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.Cli;

[Command(CommandType.ESqlExport)]
class ESqlExportCommand : ICommand
{
    private readonly IESqlExportService _service;

    public ESqlExportCommand(IESqlExportService service)
    {
        _service = service;
    }

    public Task<bool> ExcuteAsync(CommandOptions options, CancellationToken cancellationToken)
    {
        // Takes named parameters only; arguments after a bare "--" are not passed on.
        return _service.ExportAsync(options.GetOptions<ESqlExportOptions>(), cancellationToken);
    }
}
