/*
 * SQL Server data context that is built either from a connection string, which is wrapped in typed
 * options, or from options passed in directly.
 */
using RalmeLia.Data;
using RalmeLia.Data.SqlServer;

namespace WebAPIAmt24.Models
{
    public class DefaultDataContext : SqlServerDataContext
    {
        public DefaultDataContext(string connectionString) 
            : this(new SqlServerDataContextOptions<DefaultDataContext>(connectionString)) { }
        public DefaultDataContext(IDataContextOptions<DefaultDataContext> options)
            : base(options) { }
        public DefaultDataContext(IDataContextOptions options) 
            : base(options) { }
    }
}
