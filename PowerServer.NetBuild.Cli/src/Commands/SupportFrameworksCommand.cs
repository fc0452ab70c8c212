using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.Cli;

[Command(CommandType.SupportFrameworks)]
class SupportFrameworksCommand : ICommand
{
    private readonly IProjectService _service;

    public SupportFrameworksCommand(IProjectService service)
    {
        _service = service;
    }

    public Task<bool> ExcuteAsync(CommandOptions options, CancellationToken cancellationToken)
    {
        // Shares ProjectOptions and the project service with ProjectPropertyCommand.
        return _service.GetSupportFrameworksAsync(options.GetOptions<ProjectOptions>(), cancellationToken);
    }
}
