namespace PowerServer.Core;

public partial class RequestDataWindowReselectRowParameters
{
	/// <summary>
	/// Static, so it can be called without an instance; it only forwards to ProtocolText.
	/// </summary>
	private static string ProtocolDescrypt(string secureText, string protocolVersion) => ProtocolText.Descrypt(secureText, protocolVersion);
}
