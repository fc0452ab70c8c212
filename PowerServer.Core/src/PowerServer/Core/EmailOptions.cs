namespace PowerServer.Core;

/// <summary>
/// Holds SMTP settings for sending e-mail. String members default to empty and Recipients to an
/// empty array, so an unset option is never null after construction. The port defaults to 25.
/// </summary>
public class EmailOptions
{
    /// <summary>
    /// Gets or sets the name of the SMTP server.
    /// </summary>
    public string SmtpServerAddress { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the port of the SMTP server.
    /// </summary>
    public ushort SmtpServerPort { get; set; } = 25;

    /// <summary>
    /// Gets or sets a value indicating whether to use SSL to communicate with the SMTP server.
    /// </summary>
    public bool SmtpServerSsl { get; set; }

    /// <summary>
    /// Gets or sets the account used to authenticate the sender on the SMTP server.
    /// </summary>
    public string SenderAccount { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the password used to authenticate the sender on the SMTP server.
    /// </summary>
    public string SenderPassword { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the email address of the sender.
    /// </summary>
    public string SenderAddress { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the display name of the sender.
    /// </summary>
    public string SenderDisplayName { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the email recipients.
    /// </summary>
    public string[] Recipients { get; set; } = Array.Empty<string>();
}
