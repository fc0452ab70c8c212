using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.Cli;

[Command(CommandType.Compile)]
class CompileCommand : ICommand
{
    private readonly ICompileService _service;

    public CompileCommand(ICompileService service)
    {
        _service = service;
    }

    public Task<bool> ExcuteAsync(CommandOptions options, CancellationToken cancellationToken)
    {
        var compileOptions = options.GetOptions<CompileOptions>();
        // Arguments after a bare "--" pass straight through to dotnet build, so they are copied
        // here rather than read as named parameters.
        compileOptions.ExtraParameters = options.ExtraParameters;
        return _service.CompileAsync(compileOptions, cancellationToken);
    }
}
