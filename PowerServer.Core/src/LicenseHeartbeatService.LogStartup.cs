/*
 * Sends the recovery notice that matches the failure phase the monitoring loop was in before a
 * healthy check. For the Unavailable and Offline phases it also moves an Offlined license status
 * back to Normal, and any other phase sends nothing.
 */
using System.Threading;
using System.Threading.Tasks;
using PowerServer.Core;

partial class LicenseHeartbeatService
{
    /// <summary>
    /// 服务恢复正常后，根据之前所处的阶段发送恢复通知。
    /// </summary>
    /// <param name="phase">恢复前所处的阶段.</param>
    /// <param name="cancellationToken"></param>
    private async Task ToLog_Licensed(LicenseCheckPhase phase, CancellationToken cancellationToken)
    {
        // Degraded is set when an earlier check succeeded with a non-Healthy value, so no license
        // status needs restoring here.
        if (phase == LicenseCheckPhase.Degraded)
        {
            var newRequest = new LicenseNotice(RequestKind.HealthRecovered);
            newRequest.Title = Messages.HealthRecoveredTitle();
            newRequest.Message = Messages.HealthRecoveredMessage();
            await _apiClient.SendNoticeAsync(
                newRequest, cancellationToken, true);
        }
        else if (phase == LicenseCheckPhase.Unavailable)
        {
            var newRequest = new LicenseNotice(RequestKind.ServiceResumed);
            // Offlined is set by ToCallBackFromHeartbeat once the grace period has passed.
            // Resetting it here pairs the restored wording with the status change, and any other
            // status keeps its value.
            if (_applicationState.GetLicenseStatus() == LicenseStatus.Offlined)
            {
                _applicationState.Set(LicenseStatus.Normal);
                newRequest.Title = Messages.LicenseRestoredTitle();
                newRequest.Message = Messages.LicenseRestoredMessage();
            }
            else
            {
                newRequest.Title = Messages.ServiceResumedTitle();
                newRequest.Message = Messages.ServiceResumedMessage();
            }
            await _apiClient.SendNoticeAsync(
                newRequest, cancellationToken, true);
        }
        else if (phase == LicenseCheckPhase.Offline)
        {
            var newRequest = new LicenseNotice(RequestKind.Reconnected);
            // This makes the same check as the Unavailable branch, using connection wording in
            // place of service wording.
            if (_applicationState.GetLicenseStatus() == LicenseStatus.Offlined)
            {
                _applicationState.Set(LicenseStatus.Normal);
                newRequest.Title = Messages.ConnectionRestoredTitle();
                newRequest.Message = Messages.ConnectionRestoredMessage();
            }
            else
            {
                newRequest.Title = Messages.ConnectionResumedTitle();
                newRequest.Message = Messages.ConnectionResumedMessage();
            }
            await _apiClient.SendNoticeAsync(
                newRequest, cancellationToken, true);
        }
    }
}
