using System;
using Microsoft.Extensions.Configuration;

namespace RalmeLia.Data.Odbc
{

	/// <summary>
	/// Provides extensions for setting odbc data context options.
	/// </summary>
	public static class OdbcExtensions
	{

		/// <summary>
		/// Sets ODBC data context options.
		/// </summary>
		/// <typeparam name="TAdoDbContext"></typeparam>
		/// <param name="contextOptions"></param>
		/// <param name="connectionString"></param>
		/// <returns></returns>
		[Obsolete("UseOdbc method is deprecated, please use UseSqlAnyWhere method instead.")]
		public static IDataContextOptions<TAdoDbContext> UseOdbc<TAdoDbContext>(this IDataContextOptions<TAdoDbContext> contextOptions, string connectionString) where TAdoDbContext : OdbcDataContext
		{
			// The incoming options object is discarded; the caller gets a fresh options instance
			// built only from the connection string.
			contextOptions = new OdbcDataContextOptions<TAdoDbContext>(connectionString);
			return contextOptions;
		}

		/// <summary>
		/// Sets ODBC data context options.
		/// </summary>
		/// <typeparam name="TAdoDbContext"></typeparam>
		/// <param name="contextOptions"></param>
		/// <param name="connectionString"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		[Obsolete("UseOdbc method is deprecated, please use UseSqlAnyWhere method instead.")]
		public static IDataContextOptions<TAdoDbContext> UseOdbc<TAdoDbContext>(this IDataContextOptions<TAdoDbContext> contextOptions, string connectionString, Action<OdbcDataContextOptions<TAdoDbContext>>? options) where TAdoDbContext : OdbcDataContext
		{
			contextOptions = new OdbcDataContextOptions<TAdoDbContext>(connectionString);
			// The cast holds because the instance was just created as that type; a null callback
			// leaves the defaults untouched.
			if (options != null) options((OdbcDataContextOptions<TAdoDbContext>)contextOptions);
			return contextOptions;
		}

		/// <summary>
		/// Sets ODBC data context options.
		/// </summary>
		/// <typeparam name="TAdoDbContext"></typeparam>
		/// <param name="contextOptions"></param>
		/// <param name="configuration"></param>
		/// <param name="connectionKey"></param>
		/// <returns></returns>
		[Obsolete("UseOdbc method is deprecated, please use UseSqlAnyWhere method instead.")]
		public static IDataContextOptions<TAdoDbContext> UseOdbc<TAdoDbContext>(this IDataContextOptions<TAdoDbContext> contextOptions, IConfiguration configuration, string connectionKey) where TAdoDbContext : OdbcDataContext
		{

			// The options are replaced, not merged, so any settings on the incoming object are
			// lost before the configuration values apply.
			contextOptions = new OdbcDataContextOptions<TAdoDbContext>(configuration.GetConnectionString(connectionKey));

			var trim = configuration.GetTrimSpaces(connectionKey);
			var delimit = configuration.GetDelimitIdentifier(connectionKey);

			// Only keys present in configuration override the defaults; a null result keeps
			// whatever the options constructor set.
			if (trim != null) contextOptions.TrimSpaces = trim.Value;
			if (delimit != null) contextOptions.DelimitIdentifier = delimit.Value;

			return contextOptions;

		}

	}

}
