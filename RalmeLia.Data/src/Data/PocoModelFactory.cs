using System.Linq.Expressions;

namespace RalmeLia.Data
{
    /// <summary>
    /// Factory for plain model classes. Models are created through a compiled call to the
    /// parameterless constructor of modelType, which may be a subtype of TModel (TModel is object
    /// for the non-generic factory).
    /// </summary>
    internal class PocoModelFactory<TModel> : IModelFactory<TModel>
    {
        private readonly Func<TModel> _creator;
        private readonly IModelAccessor<TModel> _accessor;
        private readonly IModelValidator<TModel> _validator;

        public PocoModelFactory(Type modelType)
        {
            _creator = Expression.Lambda<Func<TModel>>(
                Expression.Convert(Expression.New(modelType), typeof(TModel))).Compile();

            // The virtual hooks run from this constructor, before any derived constructor body.
            _accessor = CreateModelAccessor(modelType);
            _validator = CreateModelValidator(modelType);
        }

        public TModel Create()
        {
            return _creator();
        }

        public IModelAccessor<TModel> GetAccessor()
        {
            return _accessor;
        }

        public IModelValidator<TModel> GetValidator()
        {
            return _validator;
        }

        protected virtual IModelAccessor<TModel> CreateModelAccessor(Type modelType)
        {
            return new PocoModelAccessor<TModel>(this, modelType);
        }

        protected virtual IModelValidator<TModel> CreateModelValidator(Type modelType)
        {
            return new PocoModelValidator<TModel>();
        }
    }
}
