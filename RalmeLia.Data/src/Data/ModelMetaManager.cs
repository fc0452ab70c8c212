/*
 * Caches one PocoModelMeta per model type in a process-wide concurrent dictionary and builds it on
 * the first request. If UseDefaultValueConverter is on at that moment, each property without a
 * conversion gets a DefaultValueConverter for its DataType.
 */
using System.Collections.Concurrent;

namespace RalmeLia.Data
{
    internal class ModelMetaManager
    {
        public static bool UseDefaultValueConverter
        {
            get;
            set;
        }

        protected static readonly ConcurrentDictionary<Type, PocoModelMeta> _metadatas = new ConcurrentDictionary<Type, PocoModelMeta>();
        
        public static PocoModelMeta GetModelMeta(Type modelType)
        {
            if (!_metadatas.TryGetValue(modelType, out var metaData))
            {
                metaData = new PocoModelMeta(modelType);
                // The converter step runs only when the metadata is first built, so changing
                // UseDefaultValueConverter later leaves already cached types as they were.
                _metadatas.TryAdd(modelType, metaData);
                CreateValueConverter(metaData);
            }
            return metaData;
        }

        private static void CreateValueConverter(IPocoModelMeta modelMeta)
        {
            if(UseDefaultValueConverter)
            {
                foreach (var prop in modelMeta.PropertyMap)
                {
                    if (prop.Value.HasConversion == false)
                    {
                        prop.Value.HasConversion = true;
                        prop.Value.ValueConverter = new DefaultValueConverter(prop.Value.DataType);
                    }
                }
            }
        }
    }
}
