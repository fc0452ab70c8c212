/// <summary>
/// The server configuration a ServerConfigHolder carries; no member of it is read.
/// </summary>
internal class DatabaseSyntaxInfo
{
}
