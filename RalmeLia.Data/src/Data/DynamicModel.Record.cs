namespace RalmeLia.Data
{
    /// <summary>
    /// A row whose columns are known only at run time. Values live in a generated typed record
    /// (DynamicModel&lt;...&gt;); names resolve through the factory's metadata.
    /// </summary>
    public class DynamicModel
    {
        private readonly IDynamicModelBase _model;
        private readonly IModelAccessor<IDynamicModelBase> _accessor;
        private readonly DynamicModelFactory _factory;

        internal DynamicModel(IDynamicModelBase model, IModelAccessor<IDynamicModelBase> accessor, DynamicModelFactory factory)
        {
            _model = model;
            _accessor = accessor;
            _factory = factory;
        }

        public int PropertyCount => _factory.ModelMeta.PropertyCount;

        public IReadOnlyList<IPropertyMeta> Properties => _factory.ModelMeta.Properties;

        public object? GetValue(int index)
        {
            return _model.GetValue(index);
        }

        public object? GetValue(string name)
        {
            return _accessor.GetValue(_model, name);
        }

        public T GetValue<T>(int index)
        {
            return _model.GetValue<T>(index);
        }

        public T GetValue<T>(string name)
        {
            return ValueConvert.Convert<T>(GetValue(name));
        }

        public void SetValue(int index, object? value)
        {
            _model.SetValue(index, value);
        }

        public void SetValue(string name, object? value)
        {
            _accessor.SetValue(_model, name, value);
        }

        /// <summary>
        /// The copy shares this record's factory, so it stays compatible with it.
        /// </summary>
        public DynamicModel Clone()
        {
            return new DynamicModel(_accessor.Clone(_model), _accessor, _factory);
        }

        internal void CopyFrom(DynamicModel fromModel)
        {
            _accessor.CopyModel(_model, fromModel._model);
        }

        internal bool IsCreatedFromSameFactory(DynamicModel model)
        {
            return ReferenceEquals(_factory, model._factory);
        }

        internal bool IsCreatedFrom(DynamicModelFactory factory)
        {
            return ReferenceEquals(_factory, factory);
        }
    }
}
