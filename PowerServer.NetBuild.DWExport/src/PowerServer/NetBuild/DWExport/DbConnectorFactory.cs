/*
 * Maps database type names to connector providers found in the service registry by their
 * DBConfigProviderAttribute. ToDictionary throws if two attributes share a DatabaseType, and
 * lookups are case-sensitive.
 */
using PowerServer.Tools.Sdk;
using System.Data.Common;
using System.Linq;

namespace PowerServer.NetBuild.DWExport
{
    [Injection(typeof(IDbConnectorFactory))]
    class DbConnectorFactory : IDbConnectorFactory
    {
        // 存储数据库特性名与服务函数的关系
        private readonly IDictionary<string, Func<IDbConnectorProvider>> _providers;

        public DbConnectorFactory(IServiceRegistry registry)
        {
            // 获取属性DBConfigProviderAttribute 并将其DatabaseType与对应的服务进行关联，并且，根据特性的优先级进行排序
            _providers = registry.Select<DBConfigProviderAttribute, IDbConnectorProvider>()
                .OrderBy(x => x.Attribute.Order)
                .ToDictionary(x => x.Attribute.DatabaseType, x => new Func<IDbConnectorProvider>(() => x.GetService()));
        }

        /// <summary>
        /// Calls the registry's GetService on each request, and returns null for an unregistered
        /// type name.
        /// </summary>
        public IDbConnectorProvider GetDatabaseProvider(string dbType)
        {
            if (_providers.TryGetValue(dbType, out var func))
            {
                return func();
            }
            return null;
        }
    }
}
