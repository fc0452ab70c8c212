using System.Threading;
using System.Threading.Tasks;

namespace PowerServer.Core;

/// <summary>
/// The tamper-proof checks of the client files, behind the TamperProof API.
/// </summary>
public interface IPowerServerValidationClient
{
    Task<string> VerifyAsync(RequestSecurityVerification code, CancellationToken token);

    Task<string> VerificationFilesAsync(CancellationToken token);

    Task<string> VerificationResultAsync(CancellationToken token);

    Task VerificationFailedAsync(RequestSecurityReport data, CancellationToken token);

    Task<string> ValidationDataAsync(RequestValidationData code, CancellationToken token);
}
