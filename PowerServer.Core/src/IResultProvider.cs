/*
 * Yields a SessionHolder asynchronously and takes a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

internal interface IResultProvider
{
    Task<SessionHolder> GetResultsAsync(CancellationToken cancellationToken);
}
