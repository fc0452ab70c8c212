/*
 * Builds one HANA provider for the given data context when the factory is constructed and returns
 * that same instance on every call.
 */
namespace RalmeLia.Data.Odbc
{
    internal class OdbcHanaAdoDbProviderFactory : IAdoDbProviderFactory
    {
        readonly OdbcHanaAdoDbProvider _adoDbProvider;

        public OdbcHanaAdoDbProviderFactory(DataContext dataContext)
        {
            this._adoDbProvider = new OdbcHanaAdoDbProvider(dataContext);
        }

        public IAdoDbProvider GetAdoDbProvider()
        {
            return _adoDbProvider;
        }
    }
}
