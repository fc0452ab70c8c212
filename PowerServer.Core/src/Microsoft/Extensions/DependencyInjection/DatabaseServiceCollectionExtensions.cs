/*
 * Registers an IPowerServerConfigurationProvider that is backed by a database. Each public method
 * fixes the database type and the ODBC flag, then forwards to AddAppConfigFromDb. That method runs
 * the caller's callback on a fresh context and requires a connection string. It then registers a
 * singleton factory that builds a DataProvider when the provider is first resolved. A second
 * helper with the same name builds an application config file path from a directory and the
 * environment name.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

using PowerServer.Core;
using RalmeLia.Data;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class DatabaseServiceCollectionExtensions
    {
        public static IServiceCollection AddAppConfigFromSqlServer(this IServiceCollection services, Action<DatabaseConfigurationContext> contextAction)
        {
            services = AddAppConfigFromDb(services, contextAction, DatabaseType.SqlServer);
            return services;
        }

        public static IServiceCollection AddAppConfigFromOracle(this IServiceCollection services, Action<DatabaseConfigurationContext> contextAction)
        {
            services = AddAppConfigFromDb(services, contextAction, DatabaseType.Oracle);
            return services;
        }

        public static IServiceCollection AddAppConfigFromMySql(this IServiceCollection services, Action<DatabaseConfigurationContext> contextAction)
        {
            services = AddAppConfigFromDb(services, contextAction, DatabaseType.MySql);
            return services;
        }

        public static IServiceCollection AddAppConfigFromInformix(this IServiceCollection services, Action<DatabaseConfigurationContext> contextAction)
        {
            services = AddAppConfigFromDb(services, contextAction, DatabaseType.Informix);
            return services;
        }

        public static IServiceCollection AddAppConfigFromSqlite(this IServiceCollection services, Action<DatabaseConfigurationContext> contextAction)
        {
            services = AddAppConfigFromDb(services, contextAction, DatabaseType.Sqlite);
            return services;
        }

        public static IServiceCollection AddAppConfigFromPostgreSql(this IServiceCollection services, Action<DatabaseConfigurationContext> contextAction)
        {
            services = AddAppConfigFromDb(services, contextAction, DatabaseType.PostgreSql);
            return services;
        }

        public static IServiceCollection AddAppConfigFromAse(this IServiceCollection services, Action<DatabaseConfigurationContext> contextAction)
        {
            // This overload, SqlAnywhere and Hana pass isOdbc as true. All other types use false,
            // except when the caller chooses the value through the two-argument Ase overload.
            services = AddAppConfigFromDb(services, contextAction, DatabaseType.Ase, true);
            return services;
        }

        public static IServiceCollection AddAppConfigFromAse(this IServiceCollection services, Action<DatabaseConfigurationContext> contextAction, bool isOdbc)
        {
            services = AddAppConfigFromDb(services, contextAction, DatabaseType.Ase, isOdbc);
            return services;
        }

        public static IServiceCollection AddAppConfigFromSqlAnywhere(this IServiceCollection services, Action<DatabaseConfigurationContext> contextAction)
        {
            services = AddAppConfigFromDb(services, contextAction, DatabaseType.SqlAnywhere, true);
            return services;
        }

        public static IServiceCollection AddAppConfigFromHana(this IServiceCollection services, Action<DatabaseConfigurationContext> contextAction)
        {
            services = AddAppConfigFromDb(services, contextAction, DatabaseType.Hana, true);
            return services;
        }

        public static IServiceCollection AddAppConfigFromDB2(this IServiceCollection services, Action<DatabaseConfigurationContext> contextAction)
        {
            services = AddAppConfigFromDb(services, contextAction, DatabaseType.DB2, false);
            return services;
        }

        private static IServiceCollection AddAppConfigFromDb(this IServiceCollection services, Action<DatabaseConfigurationContext> contextAction, DatabaseType databaseType, bool isOdbc = false)
        {
            var databaseConfigurationContext = new DatabaseConfigurationContext();
            // The callback runs at once, during registration, so the context values are read now
            // and not when the provider is resolved. A null callback throws NullReferenceException
            // here.
            contextAction.Invoke(databaseConfigurationContext);
            // Only the connection string is required. A null value stops registration with
            // ArgumentNullException, while an empty string passes through.
            var connectionString = databaseConfigurationContext.ConnectionString ?? throw new ArgumentNullException($"Connection String cannot be null");
            var argumentsProvider = new ArgumentsConfigurationProvider(databaseConfigurationContext.Configuration);
            // Registered as a factory, so the DataProvider is built only on first resolution and
            // then reused as a singleton.
            services.AddSingleton<IPowerServerConfigurationProvider>(_ =>
            {
                // Setting the RalmeLia connection type is a global side effect that happens
                // when the singleton is first resolved. If several of these methods are called,
                // the last registration resolved decides the value.
                RalmeLia.Data.Configuration.ConnectionType = databaseType;
                var dataProvider = new DataProvider(connectionString, databaseType, isOdbc);
                return dataProvider;
            });
            return services;
        }

        private static string AddAppConfigFromDb(DatabaseConfigurationContext context)
        {
            // A relative directory is resolved against AppContext.BaseDirectory, not the current
            // working directory; for example, "config" becomes "<base>/config".
            var appConfigDirectory = context.AppConfigDirectory ?? throw new ArgumentNullException($"AppConfigDirectory cannot be null");
            if (!Path.IsPathRooted(appConfigDirectory))
            {
                appConfigDirectory = Path.Combine(AppContext.BaseDirectory, appConfigDirectory);
            }

            var appConfigFileName = StringResolver.Get(-1034292823);
            // The environment name is read from the context's Configuration. A blank or missing
            // value keeps the default file name.
            var environmentName = context.Configuration[StringResolver.Get(-1034292863)];
            // The comparison with the resolved name is ordinal and case-sensitive, so only an
            // exact match also keeps the default file name. Any other value builds a file name
            // from a resolved prefix, the environment name and a resolved suffix.
            if (!string.IsNullOrWhiteSpace(environmentName) && environmentName != StringResolver.Get(-1034292765))
            {
                appConfigFileName = string.Concat(StringResolver.Get(-1034292783), environmentName, StringResolver.Get(-1034292795));
            }

            return Path.Combine(appConfigDirectory, appConfigFileName);
        }
    }
}
