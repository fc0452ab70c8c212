/*
 * Carries the outcome of a session check. Validity, a reason string and the session state come in
 * through the constructor. Licence type, timeout, watermark, run settings and an ordered info list
 * are set afterwards and read back through getters.
 */
using System;
using System.Collections.Generic;
using PowerServer.Core;

internal sealed class SessionResult2 : ResultBase
{
	private readonly string _reason;
	private readonly SessionState _sessionState;
	private readonly List<string> _infos = new List<string>();
	private string _licenseType = string.Empty;
	private string _watermark = string.Empty;
	private string _runSettings = string.Empty;
	private int _requestTimeout;

	public SessionResult2(bool isValid, string reason, SessionState sessionState)
	{
		IsSuccess = isValid;
		_reason = reason;
		_sessionState = sessionState;
	}

	/// <summary>
	/// A session check is built with the session id in place of its reason.
	/// </summary>
	public string GetSessionId() => _reason;

	public void SetLicenseType(string licenseType) => _licenseType = licenseType;

	public string GetLicenseMode() => _licenseType;

	public void SetOption(int requestTimeout) => _requestTimeout = requestTimeout;

	public void SetOption(string watermark) => _watermark = watermark;

	public int GetRequestTimeout() => _requestTimeout;

	public string GetWatermark() => _watermark;

	/// <summary>
	/// The infos come in order: server version, licence edition, licence expiry.
	/// </summary>
	public void SetInfo(string info) => _infos.Add(info ?? string.Empty);

	/// <summary>
	/// Returns the first info, or an empty string when none has been added.
	/// </summary>
	public string GetPsVersion() => _infos.Count > 0 ? _infos[0] : string.Empty;

	/// <summary>
	/// Counts whole days from today's UTC date to the parsed expiry date, so an expiry ten days
	/// ahead gives 10 and a past one gives a negative count; fewer than three infos or an
	/// unparsable third one gives 0.
	/// </summary>
	public int GetRemainingDays() => _infos.Count > 2 && DateTime.TryParse(_infos[2], out var expiry) ? (int)(expiry.Date - DateTime.UtcNow.Date).TotalDays : 0;

	/// <summary>
	/// SetInfo stores null as empty, so a null expiry gives false.
	/// </summary>
	public bool GetRemind() => _infos.Count > 2 && !string.IsNullOrEmpty(_infos[2]);

	public void SetRunSettings(string runSettings) => _runSettings = runSettings;

	public string GetSecureString() => _runSettings;
}
