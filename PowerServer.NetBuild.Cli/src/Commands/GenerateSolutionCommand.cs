using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.Cli;

[Command(CommandType.GenerateSolution)]
class GenerateSolutionCommand : ICommand
{
    private readonly IGenerateSolutionService _service;

    public GenerateSolutionCommand(IGenerateSolutionService service)
    {
        _service = service;
    }

    public Task<bool> ExcuteAsync(CommandOptions options, CancellationToken cancellationToken)
    {
        // Takes named parameters only; arguments after a bare "--" are not passed on.
        return _service.GenerateAsync(options.GetOptions<GenerateSolutionOptions>(), cancellationToken);
    }
}
