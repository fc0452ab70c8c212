/*
 * Wraps model entries so they can be rendered on demand. Format writes, in MSStandard text, the
 * model type's full name, metadata for every column, all entries as rows and then the closing
 * part, while Value returns the entries as given.
 */
using RalmeLia.Data;
using System.Collections.Generic;

namespace DallaVo.Data
{
    internal class ModelEntryPackerFormater<TModel> : IDataPackerFormater
    {
        private readonly IEnumerable<IModelEntry<TModel>> _modelEntries;

        public ModelEntryPackerFormater(IEnumerable<IModelEntry<TModel>> modelEntries)
        {
            _modelEntries = modelEntries;
        }

        public object Value => _modelEntries;

        public string Format(DataFormat format)
        {
            var formater = DwDataFormaterFactory.GetWriteFormater<TModel>(DataTextFormat.MSStandard, format);

            formater.WriteName(typeof(TModel).FullName);
            formater.WriteMetaColumns(-1, -1);
            formater.WriteRows(_modelEntries);
            formater.WriteEnd();
            return formater.ToString();
        }
    }
}
