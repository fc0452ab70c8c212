using Microsoft.Extensions.Configuration;
using System;

namespace RalmeLia.Data.PostgreSql
{
    public static class PostgreSqlExtensions
    {
        /// <summary>
        /// The incoming options are replaced with fresh PostgreSQL options.
        /// </summary>
        public static IDataContextOptions<TAdoDbContext> UsePostgreSql<TAdoDbContext>(this IDataContextOptions<TAdoDbContext> contextOptions, string connectionString)
           where TAdoDbContext : PostgreSqlDataContext
        {
            contextOptions = new PostgreSqlDataContextOptions<TAdoDbContext>(connectionString);
            return contextOptions;
        }

        public static IDataContextOptions<TAdoDbContext> UsePostgreSql<TAdoDbContext>(this IDataContextOptions<TAdoDbContext> contextOptions, string connectionString,
            Action<PostgreSqlDataContextOptions<TAdoDbContext>> options)
           where TAdoDbContext : PostgreSqlDataContext
        {
            contextOptions = new PostgreSqlDataContextOptions<TAdoDbContext>(connectionString);
            options?.Invoke((PostgreSqlDataContextOptions<TAdoDbContext>)contextOptions);
            return contextOptions;
        }

        public static IDataContextOptions<TAdoDbContext> UsePostgreSql<TAdoDbContext>(this IDataContextOptions<TAdoDbContext> contextOptions, IConfiguration configuration, string connectionKey)
            where TAdoDbContext : PostgreSqlDataContext
        {
            contextOptions = new PostgreSqlDataContextOptions<TAdoDbContext>(configuration.GetConnectionString(connectionKey));
            bool? trimSpaces = configuration.GetTrimSpaces(connectionKey);
            if (trimSpaces.HasValue)
                contextOptions.TrimSpaces = trimSpaces.Value;
            bool? isDelimit = configuration.GetDelimitIdentifier(connectionKey);
            if (isDelimit.HasValue)
                contextOptions.DelimitIdentifier = isDelimit.Value;
            return contextOptions;
        }
    }
}
