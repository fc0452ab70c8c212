/*
 * Chooses a factory for a model type: POCO types get a typed PocoModelFactory or an untyped
 * NoGenericModelFactory wrapper. Dynamic model types are rejected with NotSupportedException and
 * are instead built from a name-to-type dictionary.
 */
using RalmeLia.Commons;
using RalmeLia.Data;

namespace RalmeLia.Data
{
    internal class ModelFactoryFactory
    {
        public static IModelFactory Create(Type modelType)
        {
            if (ModelHelper.IsDynamicModel(modelType))
            {
                throw new NotSupportedException("Unsupported model type.");
            }

            var factory = new NoGenericModelFactory(modelType);

            return factory; 
        }

        public static IModelFactory<TModel> Create<TModel>()
        {
            if (ModelHelper.IsDynamicModel(typeof(TModel)))
            {
                throw new NotSupportedException("Unsupported model type.");
            }

            var factory = new PocoModelFactory<TModel>(typeof(TModel));

            return factory;
        }

        public static IModelFactory<DynamicModel> Create(IDictionary<string, Type> properties)
        {
            return new DynamicModelFactory(properties);
        }
    }
}
