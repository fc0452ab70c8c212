/*
 * Contract with two asynchronous project queries, each taking ProjectOptions and a cancellation
 * token and returning a bool.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PowerServer.Tools.Sdk;

public interface IProjectService
{
    Task<bool> GetProjectPropertyAsync(ProjectOptions options, CancellationToken cancellationToken);

    Task<bool> GetSupportFrameworksAsync(ProjectOptions options, CancellationToken cancellationToken);
}
