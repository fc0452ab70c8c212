/*
 * Processes a DynamicRequestHandler asynchronously and takes a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

internal interface IRequestProcessor
{
    Task ProcessAsync(DynamicRequestHandler handler, CancellationToken cancellationToken);
}
