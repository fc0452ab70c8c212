/*
 * Queries licence and instance information asynchronously, and each call takes a CancellationToken
 * and returns its own query result type.
 */
using System.Collections.Concurrent;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Primitives;

namespace PowerServer.Core
{
    public interface IPowerServerLicenseClient
    {
        Task<LicenseQueryResult> GetLicenseAsync(CancellationToken cancellationToken);
        Task<InstanceQueryResult> GetInstanceAsync(CancellationToken cancellationToken);
    }
}
