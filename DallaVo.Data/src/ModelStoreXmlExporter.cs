/*
 * Serializes a model store to XML text, with each call building a DataFormatSetting and running a
 * new ModelStoreExporter with DataFormat.Xml. MappingMethod overloads pass true first and record
 * the mapping, while ExportPlain overloads pass false without one. The ModelStoreCommon region
 * picks between them from colheading, using key mapping when headings are wanted. Omitted row and
 * property bounds become -1 before the fullest overload runs.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class ModelStoreXmlExporter<TModel> : IModelStoreDataExporter
    {
        private readonly IModelStore<TModel> _modelStore;
        private readonly DataFormat _dataFormat = DataFormat.Xml;

        public ModelStoreXmlExporter(IModelStore<TModel> modelStore)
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
            // changedOnly is forwarded only here and in ExportPlain(bool); every ranged export
            // passes false or omits it.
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
        /// Bounds are copied into the setting as given, so -1 fillers from shorter overloads reach
        /// the exporter untouched.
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
            // Passes a null setting instead of one filled with -1 bounds.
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
            // The three-argument exporter call supplies no changedOnly value.
            return modelStoreExporter.Export(false, _dataFormat, setting);
        }


        #region ModelStoreCommon


        public string Export(bool colheading = true)
        {
            // Example: Export(false) goes to ExportPlain(), then ExportPlain(false), and ends in
            // an exporter call with false, DataFormat.Xml, a null setting and changedOnly false.
            if (colheading)
                return Export(MappingMethod.Key);
            else
                return ExportPlain();
        }


        public string Export(int startRow, int endRow, bool colheading = true)
        {
            // Example: Export(1, 10) becomes Export(1, 10, -1, -1, true), which picks
            // MappingMethod.Key with StartRow 1, EndRow 10 and both property bounds -1.
            return Export(startRow, endRow, -1, -1, colheading);
        }

        public string Export(int startRow, int endRow, short startProperty, short endProperty, bool colheading = true)
        {
            if (colheading)
                return Export(startRow, endRow, startProperty, endProperty, MappingMethod.Key);
            else
                return ExportPlain(startRow, endRow, startProperty, endProperty);
        }

        #endregion

    }
}
