/*
 * Extension methods that set up a DB2DataContext for Informix by building
 * InformixDataContextOptions from a connection string, given either directly or through
 * configuration. Each overload replaces the options it is called on with a new object and returns
 * that object, so the caller must keep the returned value rather than the original. The
 * configuration overload also copies the optional TrimSpaces and DelimitIdentifier settings.
 */
using Microsoft.Extensions.Configuration;
using System;
using System.Data.Common;

namespace RalmeLia.Data.DB2
{
    public static class DB2Extensions
    {
        public static IDataContextOptions<TAdoDbContext> UseInformix<TAdoDbContext>(this IDataContextOptions<TAdoDbContext> contextOptions, string connectionString)
            where TAdoDbContext : DB2DataContext
        {
            contextOptions = new InformixDataContextOptions<TAdoDbContext>(connectionString);

            return contextOptions;
        }

        public static IDataContextOptions<TAdoDbContext> UseInformix<TAdoDbContext>(this IDataContextOptions<TAdoDbContext> contextOptions, string connectionString, Action<InformixDataContextOptions<TAdoDbContext>>? options)
            where TAdoDbContext : DB2DataContext
        {
            contextOptions = new InformixDataContextOptions<TAdoDbContext>(connectionString);

            // The cast holds because contextOptions was just assigned an
            // InformixDataContextOptions. A null callback leaves the options as the constructor
            // built them.
            options?.Invoke((InformixDataContextOptions<TAdoDbContext>)contextOptions);

            return contextOptions;
        }

        public static IDataContextOptions<TAdoDbContext> UseInformix<TAdoDbContext>(this IDataContextOptions<TAdoDbContext> contextOptions, IConfiguration configuration, string connectionKey)
            where TAdoDbContext : DB2DataContext
        {
            // The connection string is looked up by connectionKey among the configuration's
            // connection strings.
            contextOptions = new InformixDataContextOptions<TAdoDbContext>(configuration.GetConnectionString(connectionKey));

#pragma warning disable CS8629
            var trimSpaces = configuration.GetTrimSpaces(connectionKey);
#pragma warning restore CS8629 
            // Settings that the configuration does not supply keep the value that the constructor
            // set.
            if (trimSpaces.HasValue)
                contextOptions.TrimSpaces = (bool)trimSpaces;

#pragma warning disable CS8629
            var delimetIdentifier = configuration.GetDelimitIdentifier(connectionKey);
#pragma warning restore CS8629 
            if (delimetIdentifier.HasValue)
                contextOptions.DelimitIdentifier = delimetIdentifier.Value;

            return contextOptions;
        }
    }
}
