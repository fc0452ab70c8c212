/*
 * Feeds text into a model store through a new ModelStoreImporter on each call, using the
 * _dataFormat field as the format. Plain imports carry row and property bounds, and ImportByKey
 * carries row bounds and a key mapping. Each overload forwards to the fullest form with -1 for
 * every omitted bound.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class ModelStoreTextImporter<TModel> : IModelStoreDataImporter
    {
        private readonly IModelStore<TModel> _modelStore;
        private readonly DataFormat _dataFormat;

        public ModelStoreTextImporter(IModelStore<TModel> modelStore)
        {
            _modelStore = modelStore;
        }

        public int Import(string text)
        {
            return Import(text, -1);
        }

        /// <summary>
        /// A call with exactly two arguments binds to Import(string, int) below instead of this
        /// overload, since C# prefers the overload that needs no default; both reach the same
        /// setting.
        /// </summary>
        public int Import(string text, int startRow, int endRow = -1)
        {
            return Import(text, startRow, endRow, -1, -1);
        }

        public int Import(string text, int startRow, int endRow, short startProperty, short endProperty)
        {
            var setting = new DataFormatSetting
                          {
                              StartRow = startRow,
                              EndRow = endRow,
                              StartProperty = startProperty,
                              EndProperty = endProperty
                          };
            var modelStoreImporter = new ModelStoreImporter<TModel>(_modelStore);
            return modelStoreImporter.Import(text, _dataFormat, setting);
        }

        public int Import(string text, int startRow)
        {
            // Example: Import(text, 3) becomes Import(text, 3, -1) here, which then calls
            // Import(text, 3, -1, -1, -1).
            return Import(text, startRow, -1);
        }

        public int Import(string text, int startRow, int endRow, short startProperty)
        {
            return Import(text, startRow, endRow, startProperty, -1);
        }

        public int ImportByKey(string text)
        {
            return ImportByKey(text, -1);
        }

        public int ImportByKey(string text, int startRow)
        {
            return ImportByKey(text, startRow, -1);
        }

        public int ImportByKey(string text, int startRow, int endRow)
        {
            // Setting IsSpecifyMappingMethod together with MappingMethod.Key sets these calls
            // apart from plain Import, which sets no mapping.
            var setting = new DataFormatSetting
            {
                StartRow = startRow,
                EndRow = endRow,
                IsSpecifyMappingMethod = true,
                MappingMethod = MappingMethod.Key
            };
            var modelStoreImporter = new ModelStoreImporter<TModel>(_modelStore);
            return modelStoreImporter.Import(text, _dataFormat, setting);
        }
    }
}
