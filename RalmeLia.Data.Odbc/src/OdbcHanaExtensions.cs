/*
 * Extension methods that set up the options of a HANA context. Every overload ignores the incoming
 * options and returns a new OdbcHanaDataContextOptions built from a connection string, so no
 * settings are carried over from the passed object and callers must use the returned value. The
 * callback overload lets the caller adjust the new options and skips a null callback. The
 * configuration overload reads the connection string stored under the given key.
 */
using Microsoft.Extensions.Configuration;
using System;

namespace RalmeLia.Data.Odbc
{
    public static class OdbcHanaExtensions
    {
        public static IDataContextOptions<TAdoDbContext> UseHana<TAdoDbContext>(
            this IDataContextOptions<TAdoDbContext> contextOptions, string connectionString)
            where TAdoDbContext : OdbcHanaDataContext
        {
            contextOptions = new OdbcHanaDataContextOptions<TAdoDbContext>(connectionString);

            return contextOptions;
        }

        public static IDataContextOptions<TAdoDbContext> UseHana<TAdoDbContext>(
            this IDataContextOptions<TAdoDbContext> contextOptions, string connectionString,
            Action<OdbcHanaDataContextOptions<TAdoDbContext>> options)
            where TAdoDbContext : OdbcHanaDataContext
        {
            contextOptions = new OdbcHanaDataContextOptions<TAdoDbContext>(connectionString);

            // This cast always succeeds, because contextOptions was just created as this type.
            options?.Invoke((OdbcHanaDataContextOptions<TAdoDbContext>)contextOptions);

            return contextOptions;
        }

        public static IDataContextOptions<TAdoDbContext> UseHana<TAdoDbContext>(
            this IDataContextOptions<TAdoDbContext> contextOptions, IConfiguration configuration, string connectionKey)
            where TAdoDbContext : OdbcHanaDataContext
        {
            contextOptions =
                new OdbcHanaDataContextOptions<TAdoDbContext>(configuration.GetConnectionString(connectionKey));

            bool? trimSpaces = configuration.GetTrimSpaces(connectionKey);
            // TrimSpaces and DelimitIdentifier are changed only when the configuration supplies a
            // value; otherwise the constructor defaults stay, with DelimitIdentifier left true.
            if (trimSpaces.HasValue)
            {
                contextOptions.TrimSpaces = trimSpaces.Value;
            }

            bool? delimitIdentifier = configuration.GetDelimitIdentifier(connectionKey);
            if (delimitIdentifier.HasValue)
            {
                contextOptions.DelimitIdentifier = delimitIdentifier.Value;
            }

            return contextOptions;
        }
    }
}
