/*
 * Implements the typed accessor contract for raw dynamic storage, resolving names to positions
 * through the metadata's IndexOf and working on values by index. Clone and ToModel get blank
 * storage from the factory passed in and then fill it. Equality and copying walk every property
 * the metadata lists.
 */
namespace RalmeLia.Data
{
    internal class DynamicModelBaseAccessor : IModelAccessor<IDynamicModelBase>
    {
        private readonly  IModelFactory<IDynamicModelBase> _factory;

        public DynamicModelBaseAccessor(IModelFactory<IDynamicModelBase> factory,IDynamicModelMeta modelMeta)
        {
            _factory = factory;
            ModelMeta = modelMeta;
        }

        public IModelMeta ModelMeta { get; }

        public int IndexOf(string name)
        {
            return ModelMeta.IndexOf(name);
        }

        public object? GetValue(IDynamicModelBase model, int index)
        {
            return model.GetValue(index);
        }

        public object? GetValue(IDynamicModelBase model, string name)
        {
            // An unknown name gives a negative index and reads as null instead of throwing, so a
            // missing property and a stored null look the same to callers.
            if (IndexOf(name) < 0)
            {
                return null;
            }

            return model.GetValue(IndexOf(name));
        }

        public void SetValue(IDynamicModelBase model, int index, object? value)
        {
            model.SetValue(index, value);
        }

        public void SetValue(IDynamicModelBase model, string name, object? value)
        {
            // Writes to an unknown name are dropped silently.
            if (IndexOf(name) >= 0)
            {
                model.SetValue(IndexOf(name), value);
            }
        }

        public IDynamicModelBase Clone(IDynamicModelBase model)
        {
            var newModel = _factory.Create();
            foreach (var p in ModelMeta.Properties)
            {
                var newValue = model.GetValue(p.Index);
                newModel.SetValue(p.Index, newValue);
            }

            return newModel;
        }

        /// <summary>
        /// There is no same-factory check here: two storages with equal values at every metadata
        /// position compare equal, and the first unequal pair ends the loop with false.
        /// </summary>
        public bool ValueEquals(IDynamicModelBase model1, IDynamicModelBase model2)
        {
            if (ReferenceEquals(model1, model2))
            {
                return true;
            }

            foreach (var p in ModelMeta.Properties)
            {
                if (!ModelHelper.IsValueEquals(model1.GetValue(p.Index), model2.GetValue(p.Index)))
                {
                    return false;
                }
            }

            return true;
        }

        public void CopyModel(IDynamicModelBase toModel, IDynamicModelBase fromModel)
        {
            foreach (var p in ModelMeta.Properties)
            {
                toModel.SetValue(p.Index, fromModel.GetValue(p.Index));
            }
        }

        /// <summary>
        /// Properties are copied by name, so an entry name the metadata does not know is skipped by
        /// SetValue.
        /// </summary>
        public IDynamicModelBase ToModel(IModelEntry<IDynamicModelBase> modelEntry, bool current = true)
        {
            var newModel = _factory.Create();

            foreach (var name in modelEntry.Properties)
            {
                object? newValue;
                if (current)
                {
                    newValue = modelEntry.GetCurrentValue(name);
                }
                else
                {
                    newValue = modelEntry.GetOriginalValue(name);
                }

                SetValue(newModel,name,newValue);
            }

            return newModel;
        }
    }
}
