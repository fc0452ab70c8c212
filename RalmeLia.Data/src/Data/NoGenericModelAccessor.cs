/*
 * Adapts a typed model accessor to untyped callers: each member casts the incoming object to
 * TModel, or the entry to IModelEntry<TModel>, and forwards to the wrapped accessor. A model of
 * the wrong type fails at that cast with InvalidCastException. The non-generic class fixes TModel
 * to object, so objects pass through without narrowing.
 */
namespace RalmeLia.Data
{
    internal class NoGenericModelAccessor : NoGenericModelAccessor<object>
    {
        public NoGenericModelAccessor(IModelAccessor<object> modelAccessor) : base(modelAccessor)
        {

        }
        public NoGenericModelAccessor(IModelFactory<object> factory,Type modelType) : base(factory, modelType)
        {
        }
    }

    internal class NoGenericModelAccessor<TModel> : IModelAccessor, IModelAccessor<object>
    {
        private readonly IModelAccessor<TModel> _accessor;

        /// <summary>
        /// Builds a PocoModelAccessor for the given factory and runtime type, then wraps it.
        /// </summary>
        public NoGenericModelAccessor(IModelFactory<TModel> factory, Type modelType) : this(new PocoModelAccessor<TModel>(factory, modelType))
        {
        }
        public NoGenericModelAccessor(IModelAccessor<TModel> modelAccessor)
        {
            _accessor = modelAccessor;
        }

        public IModelMeta ModelMeta
        {
            get => _accessor.ModelMeta;
        }

        public int IndexOf(string name)
        {
            return _accessor.IndexOf(name);
        }

        public object? GetValue(object model, int index)
        {
            return _accessor.GetValue((TModel)model, index);
        }

        public void SetValue(object model, int index, object? value)
        {
            _accessor.SetValue((TModel)model,index, value);
        }

        public object? GetValue(object model, string name)
        {
            return _accessor.GetValue((TModel)model, name);
        }

        public void SetValue(object model, string name, object? value)
        {
            _accessor.SetValue((TModel)model, name, value);
        }

        /// <summary>
        /// The entry object must also implement IModelEntry&lt;TModel&gt;, or the cast throws.
        /// </summary>
        public object ToModel(IModelEntry<object> modelEntry, bool current = true)
        {
            return _accessor.ToModel((IModelEntry<TModel>)modelEntry, current);
        }

        public object Clone(object model)
        {
            return _accessor.Clone((TModel)model);
        }

        public void CopyModel(object toModel, object fromModel)
        {
            _accessor.CopyModel((TModel)toModel, (TModel)fromModel);
        }

        public bool ValueEquals(object model1, object model2)
        {
            return _accessor.ValueEquals((TModel)model1, (TModel)model2);
        }
    }
}
