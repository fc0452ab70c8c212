using PowerServer.Core;

internal sealed class SessionResult2 : ResultBase
{
	private readonly string _reason;
	private readonly SessionState _sessionState;

	/// <summary>
	/// IsSuccess records whether the session is valid; the reason and state are kept but not
	/// exposed by any member.
	/// </summary>
	public SessionResult2(bool isValid, string reason, SessionState sessionState)
	{
		IsSuccess = isValid;
		_reason = reason;
		_sessionState = sessionState;
	}
}
