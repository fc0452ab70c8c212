/*
 * SQL Server data context for the FISCHE database, where the string constructor wraps a connection
 * string in typed options and chains to the options constructor.
 */
using RalmeLia.Data;
using RalmeLia.Data.SqlServer;

namespace WebAPIAmt24;

public class FISCHEDataContext : SqlServerDataContext
{
    public FISCHEDataContext(string connectionString)
        : this(new SqlServerDataContextOptions<FISCHEDataContext>(connectionString)) { }
    public FISCHEDataContext(IDataContextOptions<FISCHEDataContext> options)
        : base(options) { }
    public FISCHEDataContext(IDataContextOptions options)
        : base(options) { }
}
