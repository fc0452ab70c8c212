/*
 * Loads JSON text into a model store by building a DataFormatSetting and passing it to a new
 * ModelStoreImporter, returning that importer's result unchanged. Import overloads narrow by row
 * and property bounds, with -1 filling each omitted bound. ImportByKey overloads take only row
 * bounds and explicitly request key mapping.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class ModelStoreJsonImporter<TModel> : IModelStoreDataImporter
    {
        private readonly IModelStore<TModel> _modelStore;
        private readonly DataFormat _dataFormat = DataFormat.Json;

        public ModelStoreJsonImporter(IModelStore<TModel> modelStore)
        {
            _modelStore = modelStore;
        }

        public int Import(string value)
        {
            // Import(value) reaches the fullest overload as Import(value, -1, -1, -1, -1).
            return this.Import(value, -1);
        }

        public int Import(string value, int startRow)
        {
            return this.Import(value, startRow, -1);
        }

        public int Import(string value, int startRow, int endRow)
        {
            return this.Import(value, startRow, endRow, -1);
        }

        public int Import(string value, int startRow, int endRow, short startProperty)
        {
            return this.Import(value, startRow, endRow, startProperty, -1);
        }

        public int Import(string value, int startRow, int endRow, short startProperty, short endProperty)
        {
            // No mapping method is set on this path.
            var setting = new DataFormatSetting
                          {
                              StartRow = startRow,
                              EndRow = endRow,
                              StartProperty = startProperty,
                              EndProperty = endProperty
                          };
            var modelStoreImporter = new ModelStoreImporter<TModel>(_modelStore);
            return modelStoreImporter.Import(value, _dataFormat, setting);
        }

        public int ImportByKey(string value)
        {
            return ImportByKey(value, -1);
        }

        public int ImportByKey(string value, int startRow)
        {
            return ImportByKey(value, startRow, -1);
        }

        public int ImportByKey(string value, int startRow, int endRow)
        {
            // Both the flag and the key mapping are set, so this is the only import path here that
            // names a mapping.
            var setting = new DataFormatSetting
                          {
                              StartRow = startRow,
                              EndRow = endRow,
                              IsSpecifyMappingMethod = true,
                              MappingMethod = MappingMethod.Key
                          };
            var modelStoreImporter = new ModelStoreImporter<TModel>(_modelStore);
            return modelStoreImporter.Import(value, _dataFormat, setting);
        }
    }
}
