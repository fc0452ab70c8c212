using RalmeLia.Data;
using System.Linq;

namespace DallaVo.Data
{
    /// <summary>
    /// Provides functionality to import data into a model store, supporting multiple data formats and buffer types.
    /// </summary>
    /// <remarks>The importer leverages format-specific readers to parse input data and imports records into the
    /// underlying model store. It supports importing from primary, filter, and delete buffers.</remarks>
    /// <typeparam name="TModel">The type of model to be imported into the store.</typeparam>
    class ModelStoreImporter<TModel> : IModelStoreImporter
    {
        private readonly IModelStore<TModel> _modelStore;

        private readonly IModelFactory<TModel> _modelFactory;

        /// <summary>
        /// The factory is set only for ModelStoreBase stores; for others it stays null when the
        /// read formatter is created.
        /// </summary>
        public ModelStoreImporter(IModelStore<TModel> modelStore)
        {
            _modelStore = modelStore;
            if (_modelStore is ModelStoreBase<TModel> realModelStore)
            {
                _modelFactory = realModelStore.GetModelFactory();
            }
        }

        public int Import(string raw, DataFormat format, DataFormatSetting? setting = null)
        {
            var reader = DwDataFormaterFactory.GetReadFormater(raw, _modelFactory, format, setting, false);
            // Metadata is read before any buffer, since entries are mapped through those columns.
            reader.GetMetaColumns();

            // Buffers are imported in the order primary, filter, delete; the return value is the
            // total of imported entries.
            return ImportBuffer(reader, DwBuffer.Primary) + ImportBuffer(reader, DwBuffer.Filter) +
                   ImportBuffer(reader, DwBuffer.Delete);
        }

        private int ImportBuffer(IDwDataReadFormater<TModel> formater, DwBuffer rowsType)
        {
            var list = formater.GetModelEntries(rowsType);
            // A buffer missing from the input adds 0 to the total.
            if (list != null)
            {
                return _modelStore.ImportEntry(list);
            }

            return 0;
        }
    }
}
