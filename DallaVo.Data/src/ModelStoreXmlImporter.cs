/*
 * Loads XML text into a model store by building a DataFormatSetting and running a new
 * ModelStoreImporter with DataFormat.Xml, returning its result as is. Import overloads take row
 * and property bounds, and ImportByKey overloads take only row bounds and request key mapping.
 * Each shorter overload adds a -1 for the next omitted bound.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class ModelStoreXmlImporter<TModel> : IModelStoreDataImporter
    {
        private readonly IModelStore<TModel> _modelStore;
        private readonly DataFormat _dataFormat = DataFormat.Xml;

        public ModelStoreXmlImporter(IModelStore<TModel> modelStore)
        {
            _modelStore = modelStore;
        }

        public int Import(string value)
        {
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

        /// <summary>
        /// Example: Import(xml, 0, 4) becomes Import(xml, 0, 4, -1) and then this call, with
        /// StartProperty and EndProperty both -1.
        /// </summary>
        public int Import(string value, int startRow, int endRow, short startProperty, short endProperty)
        {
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
            // Key mapping is both set and flagged as specified, while plain Import leaves the
            // mapping unset.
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
