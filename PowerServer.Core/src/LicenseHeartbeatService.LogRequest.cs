/*
 * Builds and sends the two failure notices raised by the heartbeat loop. One is a health-degraded
 * notice for a check that succeeds without a Healthy value, and the other is an offline notice for
 * a failed check. Both copy the response's request id, message and property items when a response
 * object exists, add a grace-period entry, and send through _apiClient.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using PowerServer.Core;

sealed partial class LicenseHeartbeatService
{
    /// <summary>
    /// 健康检查结果不正常时，发送对应的通知。
    /// </summary>
    /// <param name="healthChecksResult">健康检查结果.</param>
    /// <param name="cancellationToken"></param>
    private async Task ToCallBackFromHealthChecks(
        ValueHolder<HealthStatus> healthChecksResult, CancellationToken cancellationToken)
    {
        var baseResponse = healthChecksResult.GetObject();
        var newRequest = new LicenseNotice(RequestKind.HealthDegraded);
        newRequest.Title = Messages.HealthDegradedTitle();
        newRequest.Message = Messages.HealthDegradedMessage();
        // RequestId stays null when the result carries no response object, and the notice is still
        // sent.
        newRequest.RequestId = baseResponse?.RequestId;
        // TimeSpan.Hours is only the hour component, so the default 3600-second interval gives 1
        // and a 1800-second interval gives 0.
        newRequest.PropertyItems[Messages.GracePeriodKey()] = string.Format(
            Messages.GracePeriodFormat(), GetHeartbeatInterval().Hours);
        if (baseResponse != null)
        {
            newRequest.PropertyItems[Messages.DetailKey()] = baseResponse.Message;
            JsonDeserializer.AddRange<KeyValuePair<string, string>>(
                newRequest.PropertyItems, baseResponse.PropertyItems);
        }

        await _apiClient.SendNoticeAsync(
            newRequest, cancellationToken, true);
    }

    /// <summary>
    /// 健康检查失败时，根据离线宽限期是否已过，发送不同的离线通知。
    /// </summary>
    /// <param name="lastOnline">最后一次在线的时间.</param>
    /// <param name="healthChecksResult">健康检查结果.</param>
    /// <param name="cancellationToken"></param>
    private async Task ToCallBackFromHeartbeat(DateTime lastOnline,
        SessionHolder healthChecksResult, CancellationToken cancellationToken)
    {
        var newRequest = new LicenseNotice(RequestKind.Offline);
        // The deadline is the last-online time plus the license's grace hours. With lastOnline at
        // 10:00 and a grace of 2, the deadline is 12:00: a tick at 13:00 takes the expired branch,
        // and one at 11:00 reports 12:00.
        var reslutGrace = lastOnline.AddHours(
            _applicationState.GetLicense().ClientOfflineGracePeriodHour);
        if (reslutGrace < DateTime.Now)
        {
            newRequest.Title = Messages.OfflineGraceExpiredTitle();
            newRequest.Message = Messages.OfflineGraceExpiredMessage();
            // Only a Normal status is switched to Offlined, so later ticks past the deadline
            // resend the notice without repeating Prefix or the status change.
            if (_applicationState.GetLicenseStatus() == LicenseStatus.Normal)
            {
                _applicationState.Prefix(newRequest.Message);
                _applicationState.Set(LicenseStatus.Offlined);
            }
        }
        else
        {
            newRequest.Title = Messages.OfflineGraceTitle();
            newRequest.Message = string.Format(
                Messages.OfflineGraceMessageFormat(), reslutGrace);
        }
        if (healthChecksResult.GetObject() != null)
        {
            newRequest.PropertyItems[Messages.DetailKey()] =
                healthChecksResult.GetObject().Message;
            JsonDeserializer.AddRange<KeyValuePair<string, string>>(
                newRequest.PropertyItems, healthChecksResult.GetObject().PropertyItems);
            newRequest.RequestId = healthChecksResult.GetObject().RequestId;
        }
        // This entry is assigned after the response's items have been added, so it is the last
        // write for its key.
        newRequest.PropertyItems[Messages.GracePeriodKey()] = string.Format(
            Messages.GracePeriodFormat(), GetHeartbeatInterval().Hours);

        await _apiClient.SendNoticeAsync(
            newRequest, cancellationToken, true);
    }
}
