/*
 * Exposes a typed model factory through the untyped IModelFactory and IModelFactory<object>
 * interfaces, returning created models as object and wrapping the typed accessor in a
 * NoGenericModelAccessor. The non-generic class fixes TModel to object; its Type constructor
 * builds a PocoModelFactory for that runtime type.
 */
namespace RalmeLia.Data
{
    internal class NoGenericModelFactory : NoGenericModelFactory<object>
    {
        public NoGenericModelFactory(IModelFactory<object> modelFactory) : base(modelFactory)
        {

        }

        public NoGenericModelFactory(Type modelType) : base(modelType)
        {
        }
    }
    internal class NoGenericModelFactory<TModel> : IModelFactory, IModelFactory<object>
    {
        private readonly IModelAccessor _accessor;
        private readonly IModelFactory<TModel> _factory;



        public NoGenericModelFactory(Type modelType) : this(new PocoModelFactory<TModel>(modelType))
        {
            _accessor = new NoGenericModelAccessor(this, modelType);
        }

        public NoGenericModelFactory(IModelFactory<TModel> modelFactory)
        {
            _factory = modelFactory;
        }


        public object Create()
        {
            return _factory.Create()!;
        }

        public IModelValidator<object>? GetValidator()
        {
            return new NoGenericModelValidator();
        }

        public IModelAccessor GetAccessor()
        {
            // Each call wraps the typed factory's accessor in a new adapter; the explicit
            // IModelFactory<object> version returns the same kind of object.
            return new NoGenericModelAccessor<TModel>(_factory.GetAccessor());
        }

        IModelAccessor<object> IModelFactory<object>.GetAccessor()
        {
            return GetAccessor();
        }
    }
}
