/*
 * Maps simple class names to registered data context types in one process-wide table and resolves
 * instances through the injected service provider; a name must be added through AddDataContextType
 * before Get, which otherwise throws KeyNotFoundException.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace RalmeLia.Data
{
    internal class DataContextFactory : IDataContextFactory
    {
        private static ConcurrentDictionary<string, Type> _dataContextTypes;
        private readonly IServiceProvider _serviceProvider;

        static DataContextFactory()
        {
            _dataContextTypes = new ConcurrentDictionary<string, Type>();
        }

        public DataContextFactory(IServiceProvider servieProvider)
        {
            _serviceProvider = servieProvider;
        }

        public DataContext Get(string name)
        {
            if (_dataContextTypes.TryGetValue(name, out Type contextType))
                return (DataContext)_serviceProvider.GetService(contextType);

            throw new KeyNotFoundException(name);
        }

        internal static void AddDataContextType(Type type)
        {
            // TryAdd keeps the first type for a name, so later types sharing that simple name are
            // silently ignored.
            _dataContextTypes.TryAdd(type.Name, type);
        }
    }
}
