using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

internal sealed partial class PowerServerHealthCheck
{
	/// <summary>
	/// With an SMTP server configured, a TCP connection to its address and port must open within
	/// five seconds; the error text is returned, or an empty string when the check passes or no
	/// server is set.
	/// </summary>
	private async Task<string> ValidateMailClientConfigurationAsync(CancellationToken cancellationToken)
	{
		var email = options.CurrentValue.EmailOptions;
		if (string.IsNullOrWhiteSpace(email.SmtpServerAddress))
			return string.Empty;

		using var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
		timeout.CancelAfter(TimeSpan.FromSeconds(5));
		try
		{
			using var client = new TcpClient();
			await client.ConnectAsync(email.SmtpServerAddress, email.SmtpServerPort, timeout.Token);
			return string.Empty;
		}
		catch (Exception ex) when (ex is SocketException or OperationCanceledException)
		{
			return $"{email.SmtpServerAddress}:{email.SmtpServerPort}: {ex.Message}";
		}
	}
}
