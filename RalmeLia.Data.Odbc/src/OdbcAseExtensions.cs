/*
 * Each UseAse overload ignores the options it is called on and returns new
 * OdbcAseDataContextOptions for the same context type, so callers must use the returned value. One
 * takes a connection string, one also runs a configuration callback, and one reads the connection
 * string and optional settings from configuration.
 */
using System;
using Microsoft.Extensions.Configuration;

namespace RalmeLia.Data.Odbc;

public static class OdbcAseExtensions
{
    public static IDataContextOptions<TAdoDbContext> UseAse<TAdoDbContext>(this IDataContextOptions<TAdoDbContext> contextOptions, string connectionString)
        where TAdoDbContext : OdbcAseDataContext
    {
        contextOptions = new OdbcAseDataContextOptions<TAdoDbContext>(connectionString);
        return contextOptions;
    }
    public static IDataContextOptions<TAdoDbContext> UseAse<TAdoDbContext>(this IDataContextOptions<TAdoDbContext> contextOptions, string connectionString, Action<OdbcAseDataContextOptions<TAdoDbContext>> options)
        where TAdoDbContext : OdbcAseDataContext
    {
        contextOptions = new OdbcAseDataContextOptions<TAdoDbContext>(connectionString);
        // The cast cannot fail because the options were just created as this type, and a null
        // callback is skipped.
        options?.Invoke((OdbcAseDataContextOptions<TAdoDbContext>)contextOptions);
        return contextOptions;
    }
    public static IDataContextOptions<TAdoDbContext> UseAse<TAdoDbContext>(this IDataContextOptions<TAdoDbContext> contextOptions, IConfiguration configuration, string connectionKey)
        where TAdoDbContext : OdbcAseDataContext
    {
        // Only settings present in configuration override the defaults, so DelimitIdentifier stays
        // false unless it is configured. The null-forgiving operator does not stop a missing key
        // from passing null here.
        contextOptions = new OdbcAseDataContextOptions<TAdoDbContext>(configuration.GetConnectionString(connectionKey)!);
        var trimSpaces = configuration.GetTrimSpaces(connectionKey);
        if (trimSpaces.HasValue)
        {
            contextOptions.TrimSpaces = trimSpaces.Value;
        }
        var delimitIdentifier = configuration.GetDelimitIdentifier(connectionKey);
        if (delimitIdentifier.HasValue)
        {
            contextOptions.DelimitIdentifier = delimitIdentifier.Value;
        }
        return contextOptions;
    }
}
