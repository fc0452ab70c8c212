/*
 * Keeps a process-wide registry that maps DataWindow object names, compared without regard to
 * case, to the concrete classes marked with DataWindowAttribute. LoadDwModels applies the caller's
 * options, sets up logging and the SQL schema cache, and then scans each chosen assembly by
 * reflection. Several classes can share a name; they are kept in discovery order, duplicates are
 * ignored, and GetDwModelType returns the first one. Scanning the same assemblies again adds
 * nothing new.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Logging;

namespace DallaVo.Data
{
    /// <summary>
    /// Manager odpowiedzialny za załądowanie i odszukanie modeli DataWindow.
    /// </summary>
    public static class DwModelManager
    {
        private static readonly ConcurrentDictionary<string, IList<Type>> _dataWindows = new(StringComparer.OrdinalIgnoreCase);

        private static ILogger _logger;

        public static IReadOnlyDictionary<string, IList<Type>> DataWindows => _dataWindows;

        public static void LoadDwModels(Action<IDataWindowOptions> options = null)
        {
            var dataWindowOptions = new DataWindowOptions();
            options?.Invoke(dataWindowOptions);

            // When no assemblies are configured, every assembly loaded in the current AppDomain at
            // that moment is scanned.
            if (dataWindowOptions.Assemblies.Count == 0)
                dataWindowOptions.Assemblies = AppDomain.CurrentDomain.GetAssemblies();

            // The factories are set up before scanning, from the same options object.
            DwMetaFactory.SetLoggerFactory(dataWindowOptions.LoggerFactory);
            DwDynamicMetaFactory.SetSqlSchemaCache(dataWindowOptions.SqlSchemaCache);
            // With no LoggerFactory the logger is null, and load warnings are dropped.
            _logger = dataWindowOptions.LoggerFactory?.CreateLogger("DataWindows");

            foreach (var asm in dataWindowOptions.Assemblies)
                LoadDwModels(asm);
        }

        private static void LoadDwModels(Assembly assembly)
        {
            var dws = new List<Type>();
            try
            {
                var modelTypes = assembly.GetTypes();
                // Only concrete classes count, and the attribute is also found when inherited.
                dws = modelTypes.Where(m => m.IsClass && !m.IsAbstract && m.IsDefined(typeof(DataWindowAttribute), true)).ToList();

            }
            catch (ReflectionTypeLoadException ex)
            {
                // When some types fail to load, the types that did load are still scanned; null
                // slots in the array are skipped.
                dws = ex.Types?
                    .Where(m => m != null && m.IsClass && !m.IsAbstract && m.IsDefined(typeof(DataWindowAttribute), true))
                    .ToList();

                _logger?.LogWarning(ex.Message);
            }

            foreach (var modelType in dws)
            {
                var dwAttribute = modelType.GetCustomAttribute<DataWindowAttribute>(true);

                // A class already listed under its name is not added twice.
                if (_dataWindows.TryGetValue(dwAttribute.DataObjectName, out var mappings))
                {
                    if (!mappings.Contains(modelType))
                        mappings.Add(modelType);
                }
                else
                {
                    var newList = new List<Type> { modelType };
                    _dataWindows.TryAdd(dwAttribute.DataObjectName, newList);
                }
            }
        }
        /// <summary>
        /// Metoda zwraca pierwszy typ modelu DataWindow na podstawie nazwy
        /// </summary>
        /// <exception cref="KeyNotFoundException"></exception>
        public static Type GetDwModelType(string name)
        {
            // An unknown name throws KeyNotFoundException and never returns null.
            if (!_dataWindows.TryGetValue(name, out var types))
                throw new KeyNotFoundException(string.Format(Properties.Resource.DATAWINDOW_NOTFOUND_EXCEPTION, name));

            return types.FirstOrDefault();
        }
    }
}
