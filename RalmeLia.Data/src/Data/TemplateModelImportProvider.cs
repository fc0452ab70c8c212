/*
 * Import target that builds a new model for each parsed entry, copies the entry's property values
 * onto it, and adds it to a plain collection. The model factory and accessor are created once from
 * TModel. They supply the column map used for schema parsing, and the create and set operations
 * used during import.
 */
using System;
using System.Collections.Generic;

namespace RalmeLia.Data
{
    internal class TemplateModelImportProvider<TModel> : ITemplateImportProvider
    {
        private readonly ICollection<TModel> _dataSource;
        private readonly IDictionary<string, Type> _columns;
        private readonly IModelFactory _factory;
        private readonly IModelAccessor _accessor;

        public TemplateModelImportProvider(ICollection<TModel> dataSource)
        {
            _dataSource = dataSource;
            _columns = new Dictionary<string, Type>();
            _factory = ModelFactoryFactory.Create(typeof(TModel));
            _accessor = _factory.GetAccessor();
            foreach (var prop in _accessor.ModelMeta.Properties)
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
                var model = _factory.Create();
                // Only properties present on the entry are set; the rest keep whatever value the
                // new model was created with.
                foreach (var name in entry.Properties)
                {
                    var value = entry.GetCurrentValue(name);
                    ((IModelAccessor<object>)_accessor).SetValue(model, name, value);
                }

                _dataSource.Add((TModel)model);
            }

            // Returns the collection's total count, which includes items that were there before
            // the import.
            return _dataSource.Count;
        }
    }
}
