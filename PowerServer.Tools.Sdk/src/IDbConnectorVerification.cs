/*
 * Contract with a synchronous Check and an asynchronous InstallDBDrive that takes a file path.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PowerServer.Tools.Sdk;

public interface IDbConnectorVerification
{
    CheckResult Check();

    Task<bool> InstallDBDrive(string filePath, CancellationToken cancellationToken);
}
