/*
 * Implements the typed accessor contract for DynamicModel by forwarding index- and name-based
 * reads, writes, cloning and copying to the model itself. Metadata comes from the owning
 * DynamicModelFactory and is read on each access rather than stored here. It also compares two
 * models value by value and rebuilds a model from a change-tracking entry through that factory.
 */
namespace RalmeLia.Data
{
    internal class DynamicModelAccessor : IModelAccessor<DynamicModel>
    {
        private readonly DynamicModelFactory _dynamicModelFactory;

        internal DynamicModelAccessor(DynamicModelFactory factory)
        {
            _dynamicModelFactory = factory;
        }

        public IModelMeta ModelMeta
        {
            get => _dynamicModelFactory.ModelMeta;
        }

        public object? GetValue(DynamicModel model, int index)
        {
            return model.GetValue(index);
        }

        public object? GetValue(DynamicModel model, string name)
        {
            return model.GetValue(name);
        }

        public void SetValue(DynamicModel model, int index, object? value)
        {
            model.SetValue(index,value);
        }

        public void SetValue(DynamicModel model, string name, object? value)
        {
            model.SetValue(name, value);
        }

        public DynamicModel Clone(DynamicModel model)
        {
            return model.Clone();
        }

        public void CopyModel(DynamicModel toModel, DynamicModel fromModel)
        {
            toModel.CopyFrom(fromModel);
        }

        public int IndexOf(string name)
        {
            return ModelMeta.IndexOf(name);
        }

        public bool ValueEquals(DynamicModel model1, DynamicModel model2)
        {
            if (ReferenceEquals(model1, model2))
            {
                return true;
            }

            // Models from different factories are never equal, even with identical values;
            // same-factory models are compared position by position with
            // ModelHelper.IsValueEquals, stopping at the first mismatch.
            if (model1.IsCreatedFromSameFactory(model2))
            {
                for (var i = 0; i < model1.PropertyCount; i++)
                {
                    if (!ModelHelper.IsValueEquals(model1.GetValue(i), model2.GetValue(i)))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Starts from a fresh factory model and copies, by name, each property the entry lists;
        /// current selects the entry's current values and false its original ones, while properties
        /// the entry does not list keep whatever the fresh model was created with.
        /// </summary>
        public DynamicModel ToModel(IModelEntry<DynamicModel> modelEntry, bool current = true)
        {
            var newModel = _dynamicModelFactory.Create();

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

                SetValue(newModel, name, newValue);
            }

            return newModel;
        }
    }
}
