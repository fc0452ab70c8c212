/*
 * Lists the command kinds and the async contract each command implements, which reports success as
 * a bool.
 */
namespace PowerServer.NetBuild.Cli;

enum CommandType
{
    GenerateSolution,
    UpdateProjectConfig,
    DWExport,
    ESqlExport,
    Compile,
    PowerServerTemplate,
    ProjectProperty,
    SupportFrameworks
}

interface ICommand
{
    Task<bool> ExcuteAsync(CommandOptions options, CancellationToken cancellationToken);
}
