/*
 * Creates one Oracle provider per data context when the factory is built, so every
 * GetAdoDbProvider call on the same factory returns that same instance.
 */
namespace RalmeLia.Data.Oracle;

internal class OracleAdoDbProviderFactory : IAdoDbProviderFactory
{
    private readonly OracleAdoDbProvider _adoDbProvider;
    public OracleAdoDbProviderFactory(DataContext dataContext)
    {
        _adoDbProvider = new OracleAdoDbProvider(dataContext);
    }

    public IAdoDbProvider GetAdoDbProvider()
    {
        return _adoDbProvider;
    }
}
