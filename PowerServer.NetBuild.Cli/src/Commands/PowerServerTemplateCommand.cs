using PowerServer.Tools.Sdk;

namespace PowerServer.NetBuild.Cli;

/// <summary>
/// Runs the T4 template named by --TemplateFile with every parameter as a template parameter, and
/// writes the output to --OutputFile, or to standard output when that is not given.
/// </summary>
[Command(CommandType.PowerServerTemplate)]
class PowerServerTemplateCommand : ICommand
{
    private readonly IT4TemplateGenerator _generator;

    public PowerServerTemplateCommand(IT4TemplateGenerator generator)
    {
        _generator = generator;
    }

    public async Task<bool> ExcuteAsync(CommandOptions options, CancellationToken cancellationToken)
    {
        var template = await File.ReadAllTextAsync(options.Parameters["TemplateFile"], cancellationToken);
        var metadata = options.Parameters.ToDictionary(m => m.Key, m => (object)m.Value);

        var result = await _generator.CompileAsync(template, metadata, cancellationToken);
        if (options.Parameters.TryGetValue("OutputFile", out string? outputFile)) {
            await File.WriteAllTextAsync(outputFile, result, cancellationToken);
        } else {
            Console.WriteLine(result);
        }
        return true;
    }
}
