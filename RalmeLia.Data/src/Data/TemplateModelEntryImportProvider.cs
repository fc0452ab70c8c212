/*
 * Import target that adds parsed entries, as they are, to a collection of model entries. The
 * column map lists each property name and type of the model, read once from its accessor, for the
 * schema parser.
 */
using System;
using System.Collections.Generic;

namespace RalmeLia.Data
{
    internal class TemplateModelEntryImportProvider<TModel> : ITemplateImportProvider
    {
        private readonly ICollection<IModelEntry<TModel>> _dataSource;
        private readonly IDictionary<string, Type> _columns;
        public TemplateModelEntryImportProvider(ICollection<IModelEntry<TModel>> dataSource)
        {
            _dataSource = dataSource;
            _columns = new Dictionary<string, Type>();

            var factory = ModelFactoryFactory.Create(typeof(TModel));
            var accessor = factory.GetAccessor();
            foreach (var prop in accessor.ModelMeta.Properties)
            {
                _columns.Add(prop.Name, prop.DataType);
            }
        }

        public IDictionary<string, Type> GetColumns()
        {
            return _columns;
        }

        public int Import(IEnumerable<IModelEntry> entries)
        {
            foreach (var entry in entries)
            {
                // The cast depends on entries built for TModel, which the data parser factory
                // provides by closing over the same model type.
                _dataSource.Add((IModelEntry<TModel>)entry);
            }

            // Returns the collection's total count, which includes items that were there before
            // the import.
            return _dataSource.Count;
        }
    }
}
