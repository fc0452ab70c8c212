/*
 * Writes the contents of a model store as text in a chosen data format. The constructor copies the
 * tracker, factory and model list out of the store. Export then takes a write formatter and writes
 * the meta part, then the primary-buffer rows, then the end marker, and returns the formatter's
 * text.
 */
using RalmeLia.Data;
using System.Collections.Generic;

namespace DallaVo.Data
{
    class ModelStoreExporter<TModel> : IModelStoreExporter
    {
        private readonly IEnumerable<TModel> _modelList;

        private readonly IModelFactory<TModel> _factory;

        private readonly IModelChangeTracker<TModel> _tracker;

        public ModelStoreExporter(IModelStore<TModel> modelStore)
        {
            // The fields are filled only for a ModelStoreBase. For any other store, they stay
            // null.
            if (modelStore is ModelStoreBase<TModel> realModelStore)
            {
                _tracker = realModelStore.ChangeTracker;
                _factory = realModelStore.ModelFactory;
                _modelList = realModelStore.ModelList;
            }
        }

        public string Export(bool isStandardFormat, DataFormat format, DataFormatSetting? setting = null,
                bool changedOnly = false, bool? colheading = null)
        {
            // isStandardFormat chooses MSStandard over MSSimple, and the same flag later decides
            // whether the type name is written.
            var dataFormat = isStandardFormat ? DataTextFormat.MSStandard : DataTextFormat.MSSimple;
            var formater = DwDataFormaterFactory.GetWriteFormater(_factory, dataFormat, format, setting);

            ExportMetaColumns(isStandardFormat, formater, setting, colheading);
            ExportRows(formater, setting, changedOnly);

            formater.WriteEnd();

            return formater.ToString();
        }


        private void ExportMetaColumns(bool isStandardFormat, IDataWriteFormater<TModel> formater, DataFormatSetting? 
                            setting, bool? colheading = null)
        {
            if (isStandardFormat)
            {
                formater.WriteName(typeof(TModel).FullName);
            }

            // Column metadata is written for the standard format, or when colheading is explicitly
            // true. Without a setting, -1 is passed for both property bounds.
            if (isStandardFormat || colheading == true)
            {
                formater.WriteMetaColumns(setting?.StartProperty ?? -1, setting?.EndProperty ?? -1);
            }
        }

        private void ExportRows(IDwDataWriteFormater<TModel> formater, DataFormatSetting? setting, bool changedOnly)
        {
            // Each model's state is read from the change tracker, paired with a default second
            // value. With changedOnly set, this lets the reader pick out changed rows.
            var modelEntryListProvider =
                new ModelEntryLazyReader<TModel>(_modelList, _factory.GetAccessor(), _tracker,
                    model => (_tracker.GetModelState(model), default), changedOnly, setting);

            formater.WriteRows(DwBuffer.Primary, modelEntryListProvider);
        }
    }
}
