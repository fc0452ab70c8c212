/*
 * Builds a DataContext in one of two ways: asynchronously and cancellably from a
 * ConnectionRequest, or synchronously from a ConnectionConfiguration.
 */
using System.Threading;
using System.Threading.Tasks;

using PowerServer.Core;

using RalmeLia.Data;

internal interface IDataContextFactory
{
    Task<DataContext> CreateAsync(ConnectionRequest request, CancellationToken cancellationToken);

    DataContext Create(ConnectionConfiguration configuration);
}
