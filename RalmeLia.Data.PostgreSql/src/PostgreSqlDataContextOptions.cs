namespace RalmeLia.Data.PostgreSql
{
    /// <summary>
    /// Options of a PostgreSQL data context.
    /// </summary>
    public class PostgreSqlDataContextOptions : DataContextOptions
    {
        public PostgreSqlDataContextOptions(string connectionString)
            : base(DatabaseType.PostgreSql)
        {
            ConnectionString = connectionString;
        }
    }
}
