namespace RalmeLia.Data;

/// <summary>
/// Options built for one data context type; the providers' Use... extensions return them.
/// </summary>
public interface IDataContextOptions<TAdoDbContext> : IDataContextOptions
{
}
