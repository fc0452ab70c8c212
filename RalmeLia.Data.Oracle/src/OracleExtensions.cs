/*
 * Extension methods that give a context a new Oracle options object, built from a connection
 * string, from a connection string plus a configuration callback, or from a configuration section.
 * Each overload discards the incoming options and returns the new object. Assigning to the
 * parameter does not change the caller's variable, so callers must use the return value.
 */
using System;
using Microsoft.Extensions.Configuration;

namespace RalmeLia.Data.Oracle;

public static class OracleExtensions
{
	public static IDataContextOptions<TAdoDbContext> UseOracle<TAdoDbContext>(this IDataContextOptions<TAdoDbContext> contextOptions,
		string connectionString) where TAdoDbContext: OracleDataContext
	{
		contextOptions = new OracleDataContextOptions<TAdoDbContext>(connectionString);
		return contextOptions;
	}

	public static IDataContextOptions<TAdoDbContext> UseOracle<TAdoDbContext>(this IDataContextOptions<TAdoDbContext> contextOptions,
		string connectionString, Action<OracleDataContextOptions<TAdoDbContext>> options) where TAdoDbContext: OracleDataContext
	{
		contextOptions = new OracleDataContextOptions<TAdoDbContext>(connectionString);
		// The cast always succeeds because the object was just created with this type, and a null
		// callback is skipped.
		options?.Invoke((OracleDataContextOptions<TAdoDbContext>)contextOptions);
		return contextOptions;
	}

	public static IDataContextOptions<TAdoDbContext> UseOracle<TAdoDbContext>(
	this IDataContextOptions<TAdoDbContext> contextOptions,
		IConfiguration configuration, string connectionKey)  where TAdoDbContext: OracleDataContext
    {
		// Only TrimSpaces and DelimitIdentifier are read from configuration, each copied only when
		// the key supplies a value; otherwise the Oracle defaults stay.
		contextOptions = new OracleDataContextOptions<TAdoDbContext>(configuration.GetConnectionString(connectionKey));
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
