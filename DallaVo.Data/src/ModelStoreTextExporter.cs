/*
 * Exports a model store as text through a new ModelStoreExporter on each call. The colheading
 * overloads build a row and property range and call the exporter with DataFormat.Text, false as
 * the first argument and colheading as an extra fifth argument, so headings are passed straight
 * through instead of being chosen by mapping. The MappingMethod and ExportPlain overloads follow
 * the same chains as the JSON and XML exporters but pass the _dataFormat field as the format.
 * Omitted bounds become -1.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    public class ModelStoreTextExporter<TModel> : IModelStoreDataExporter
    {
        private readonly IModelStore<TModel> _modelStore;
        private readonly DataFormat _dataFormat;

        public ModelStoreTextExporter(IModelStore<TModel> modelStore)
        {
            _modelStore = modelStore;
        }

        public string Export(bool colheading = true)
        {
            // Example: Export(false) becomes Export(-1, -1, false), then Export(-1, -1, -1, -1,
            // false), so the exporter receives every bound as -1 and colheading false.
            return this.Export(-1, -1, colheading);
        }

        public string Export(int startRow, int endRow, bool colheading = true)
        {
            return this.Export(startRow, endRow, -1, -1, colheading);
        }

        public string Export(int startRow, int endRow, short startProperty, short endProperty, bool colheading = true)
        {
            var setting = new DataFormatSetting
                          {
                              StartRow = startRow,
                              EndRow = endRow,
                              StartProperty = startProperty,
                              EndProperty = endProperty
                          };
            var modelStoreExporter = new ModelStoreExporter<TModel>(_modelStore);
            // changedOnly is fixed at false, so colheading exports never restrict output to
            // changed rows.
            return modelStoreExporter.Export(false, DataFormat.Text, setting, false, colheading);
        }

        public string Export(MappingMethod importMapping)
        {
            return this.Export(false, importMapping);
        }

        public string Export(bool changedOnly, MappingMethod importMapping)
        {
            var modelStoreExporter = new ModelStoreExporter<TModel>(_modelStore);
            var setting = new DataFormatSetting { MappingMethod = importMapping };
            // Unlike the colheading overloads, this path passes true as the first argument,
            // together with the chosen mapping and the changedOnly flag.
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
        /// Row and column bounds from shorter overloads arrive here with -1 where omitted, and
        /// changedOnly is always false on this path.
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
            // Passes a null setting rather than one with -1 bounds, so only changedOnly is
            // supplied.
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

        /// <summary>
        /// Ranged plain exports use the three-argument exporter call, without a changedOnly value.
        /// </summary>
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
            return modelStoreExporter.Export(false, _dataFormat, setting);
        }
    }
}
