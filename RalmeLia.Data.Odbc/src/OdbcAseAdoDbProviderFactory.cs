/*
 * Creates one OdbcAseAdoDbProvider for the data context at construction and returns that same
 * instance on every GetAdoDbProvider call.
 */
using System.Data.Odbc;

namespace RalmeLia.Data.Odbc
{
    internal class OdbcAseAdoDbProviderFactory : IAdoDbProviderFactory
    {
        private readonly OdbcAseAdoDbProvider _adoDbProvider;

        public OdbcAseAdoDbProviderFactory(DataContext dataContext)
        {
            _adoDbProvider = new OdbcAseAdoDbProvider(dataContext);
        }

        public IAdoDbProvider GetAdoDbProvider()
        {
            return _adoDbProvider;
        }
    }
}
