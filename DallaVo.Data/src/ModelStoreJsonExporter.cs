/*
 * Serializes a model store to JSON text by building a DataFormatSetting and handing it to a new
 * ModelStoreExporter on each call. Overloads taking a MappingMethod pass true as the exporter's
 * first argument and record the mapping, while ExportPlain overloads pass false and no mapping.
 * The colheading overloads choose between those two paths. Shorter overloads fill missing row and
 * property bounds with -1 before reaching the fullest overload.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class ModelStoreJsonExporter<TModel> : IModelStoreDataExporter
    {
        private readonly IModelStore<TModel> _modelStore;
        private readonly DataFormat _dataFormat = DataFormat.Json;

        public ModelStoreJsonExporter(IModelStore<TModel> modelStore)
        {
            _modelStore = modelStore;
        }

        public string Export(MappingMethod importMapping)
        {
            return this.Export(false, importMapping);
        }

        public string Export(bool changedOnly, MappingMethod importMapping)
        {
            var modelStoreExporter = new ModelStoreExporter<TModel>(_modelStore);
            var setting = new DataFormatSetting { MappingMethod = importMapping };
            // Only this method and ExportPlain(bool) forward changedOnly; the ranged overloads
            // always pass false or omit it.
            return modelStoreExporter.Export(true, _dataFormat, setting, changedOnly);
        }

        public string Export(int startRow, MappingMethod importMapping)
        {
            return Export(startRow, -1, importMapping);
        }

        public string Export(int startRow, int endRow, MappingMethod importMapping)
        {
            return Export(startRow, endRow, -1, importMapping);
        }

        public string Export(int startRow, int endRow, short startColumn, MappingMethod importMapping)
        {
            return Export(startRow, endRow, startColumn, -1, importMapping);
        }

        /// <summary>
        /// All bounds, including -1 fillers from shorter overloads, go into the setting unchanged.
        /// </summary>
        public string Export(int startRow, int endRow, short startColumn, short endColumn, MappingMethod importMapping)
        {
            var setting = new DataFormatSetting
                          {
                              StartRow = startRow,
                              EndRow = endRow,
                              StartProperty = startColumn,
                              EndProperty = endColumn,
                              MappingMethod = importMapping
                          };
            var modelStoreExporter = new ModelStoreExporter<TModel>(_modelStore);
            return modelStoreExporter.Export(true, _dataFormat, setting, false);
        }

        public string ExportPlain()
        {
            return this.ExportPlain(false);
        }

        public string ExportPlain(bool changedOnly)
        {
            var modelStoreExporter = new ModelStoreExporter<TModel>(_modelStore);
            // A null setting is passed here, where every other path supplies one.
            return modelStoreExporter.Export(false, _dataFormat, null, changedOnly);
        }

        public string ExportPlain(int startRow)
        {
            return this.ExportPlain(startRow, -1);
        }

        public string ExportPlain(int startRow, int endRow)
        {
            return this.ExportPlain(startRow, endRow, -1);
        }

        public string ExportPlain(int startRow, int endRow, short startColumn)
        {
            return this.ExportPlain(startRow, endRow, startColumn, -1);
        }

        public string ExportPlain(int startRow, int endRow, short startColumn, short endColumn)
        {
            var setting = new DataFormatSetting
                          {
                              StartRow = startRow,
                              EndRow = endRow,
                              StartProperty = startColumn,
                              EndProperty = endColumn
                          };
            var modelStoreExporter = new ModelStoreExporter<TModel>(_modelStore);
            // Uses the three-argument form of the exporter call, without a changedOnly value.
            return modelStoreExporter.Export(false, DataFormat.Json, setting);
        }

        public string Export(bool colheading = true)
        {
            // With colheading true the export uses key mapping, so Export() reaches Export(false,
            // MappingMethod.Key) and covers all rows, not only changed ones.
            if (colheading)
                return Export(MappingMethod.Key);
            else
                return ExportPlain();
        }

        public string Export(int startRow, int endRow, bool colheading = true)
        {
            // Example: Export(2, 5) becomes Export(2, 5, -1, -1, true), then Export(2, 5, -1, -1,
            // MappingMethod.Key), giving StartRow 2, EndRow 5 and both property bounds -1.
            return Export(startRow, endRow, -1, -1, colheading);
        }

        public string Export(int startRow, int endRow, short startProperty, short endProperty, bool colheading = true)
        {
            if (colheading)
                return Export(startRow, endRow, startProperty, endProperty, MappingMethod.Key);
            else
                return ExportPlain(startRow, endRow, startProperty, endProperty);
        }
    }
}
