/*
 * Options for ASE over ODBC that take a connection string and turn identifier delimiting off by
 * default. The generic form ties the options to a context type for the UseAse extensions.
 */
using RalmeLia.Data;

namespace RalmeLia.Data.Odbc;

public class OdbcAseDataContextOptions : DataContextOptions
{
    public OdbcAseDataContextOptions(string connectionString)
        : base(DatabaseType.Ase)
    {
        // The base is built for Ase, and Ase stays the type.
        this.DatabaseType = DatabaseType.Ase;
        this.ConnectionString = connectionString;
        this.DelimitIdentifier = false;
    }
}

public class OdbcAseDataContextOptions<TAdoDbContext> : OdbcAseDataContextOptions, IDataContextOptions<TAdoDbContext>
    where TAdoDbContext : OdbcAseDataContext
{
    public OdbcAseDataContextOptions(string connectionString)
        : base(connectionString)
    {
    }
}
