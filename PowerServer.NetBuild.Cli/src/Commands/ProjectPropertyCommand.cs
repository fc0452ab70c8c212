using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.Cli;

[Command(CommandType.ProjectProperty)]
class ProjectPropertyCommand : ICommand
{
    private readonly IProjectService _service;

    public ProjectPropertyCommand(IProjectService service)
    {
        _service = service;
    }

    public Task<bool> ExcuteAsync(CommandOptions options, CancellationToken cancellationToken)
    {
        // Shares ProjectOptions and the project service with SupportFrameworksCommand.
        return _service.GetProjectPropertyAsync(options.GetOptions<ProjectOptions>(), cancellationToken);
    }
}
