using Microsoft.Extensions.Configuration;
using System;

namespace RalmeLia.Data.MySql
{
    public static class MySqlExtensions
    {
        /// <summary>
        /// The incoming options are replaced with fresh PostgreSQL options.
        /// </summary>
        public static IDataContextOptions<TAdoDbContext> UseMySql<TAdoDbContext>(this IDataContextOptions<TAdoDbContext> contextOptions, string connectionString)
           where TAdoDbContext : MySqlDataContext
        {
            contextOptions = new MySqlDataContextOptions<TAdoDbContext>(connectionString);
            return contextOptions;
        }

        public static IDataContextOptions<TAdoDbContext> UseMySql<TAdoDbContext>(this IDataContextOptions<TAdoDbContext> contextOptions, string connectionString,
            Action<MySqlDataContextOptions<TAdoDbContext>> options)
           where TAdoDbContext : MySqlDataContext
        {
            contextOptions = new MySqlDataContextOptions<TAdoDbContext>(connectionString);
            options?.Invoke((MySqlDataContextOptions<TAdoDbContext>)contextOptions);
            return contextOptions;
        }

        public static IDataContextOptions<TAdoDbContext> UseMySql<TAdoDbContext>(this IDataContextOptions<TAdoDbContext> contextOptions, IConfiguration configuration, string connectionKey)
            where TAdoDbContext : MySqlDataContext
        {
            contextOptions = new MySqlDataContextOptions<TAdoDbContext>(configuration.GetConnectionString(connectionKey));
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
