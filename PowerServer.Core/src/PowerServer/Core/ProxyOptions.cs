/*
 * Proxy address and credentials, each defaulting to an empty string so unset values read as empty
 * rather than null.
 */
namespace PowerServer.Core;

public class ProxyOptions
{
	private string _server = string.Empty;
	public string Server { get => _server; set => _server = value; }

	private string _username = string.Empty;
	public string Username { get => _username; set => _username = value; }

	private string _password = string.Empty;
	public string Password { get => _password; set => _password = value; }
}
