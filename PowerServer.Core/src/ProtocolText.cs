/// <summary>
/// The statements and syntax a client sends in their secure form. The client's encryption of
/// them is not known here, so a secure text is taken as the plain text it stands for.
/// </summary>
internal static class ProtocolText
{
    public static string Descrypt(string secureText, string protocolVersion) => secureText;
}
