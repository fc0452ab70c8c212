using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.Cli;

[Command(CommandType.UpdateProjectConfig)]
class UpdateProjectConfigCommand : ICommand
{
    private readonly IUpdateConfigurationService _service;

    public UpdateProjectConfigCommand(IUpdateConfigurationService service)
    {
        _service = service;
    }

    public Task<bool> ExcuteAsync(CommandOptions options, CancellationToken cancellationToken)
    {
        // Takes named parameters only; arguments after a bare "--" are not passed on.
        return _service.UpdateConfigAsync(options.GetOptions<UpdateConfigurationOptions>(), cancellationToken);
    }
}
