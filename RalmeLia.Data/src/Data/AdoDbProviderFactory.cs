/*
 * Stores the DataContext and answers GetAdoDbProvider by delegating to that context's own
 * AdoDbProviderFactory.
 */
namespace RalmeLia.Data;

public abstract class AdoDbProviderFactory : IAdoDbProviderFactory
{
    protected DataContext _context;

    public AdoDbProviderFactory(DataContext context)
    {
        _context = context;
    }

    public IAdoDbProvider GetAdoDbProvider()
    {
        return _context.AdoDbProviderFactory.GetAdoDbProvider();
    }
}
