/// <summary>
/// Reads the server configuration; ConfigurationBinding implements it.
/// </summary>
internal interface IConfigurationSource
{
}
