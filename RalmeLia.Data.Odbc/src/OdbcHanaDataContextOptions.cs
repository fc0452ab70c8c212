/*
 * Options for HANA over ODBC: the base first gets DatabaseType.Odbc, then DatabaseType is
 * overwritten with Hana, and identifiers are delimited by default. The generic subclass only tags
 * the options with a context type.
 */
namespace RalmeLia.Data.Odbc
{
    public class OdbcHanaDataContextOptions : DataContextOptions
    {
        public OdbcHanaDataContextOptions(string connectionString) : base(DatabaseType.Odbc)
        {
            this.DatabaseType = DatabaseType.Hana;
            this.ConnectionString = connectionString;
            this.DelimitIdentifier = true;
        }
    }

    public class OdbcHanaDataContextOptions<TAdoDbContext> : OdbcHanaDataContextOptions,
        IDataContextOptions<TAdoDbContext>
    {
        public OdbcHanaDataContextOptions(string connectionString) : base(connectionString)
        {
        }
    }
}
