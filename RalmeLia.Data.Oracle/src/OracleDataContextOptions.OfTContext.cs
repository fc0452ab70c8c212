/*
 * Ties Oracle options to a specific context type so the UseOracle extensions can return the typed
 * options interface; it is constructed the same way as the untyped options.
 */
namespace RalmeLia.Data.Oracle;

public class OracleDataContextOptions<TAdoDbContext> : OracleDataContextOptions, IDataContextOptions<TAdoDbContext>
	where TAdoDbContext : OracleDataContext
{
	public OracleDataContextOptions(string connectionString) : base(connectionString) {}
}
