/// <summary>
/// Base of the connection-string providers that DatabaseFactoryRegistry finds by database type;
/// the builders are on ConnectionStringProviderBase.
/// </summary>
internal class DatabaseProvider
{
}
