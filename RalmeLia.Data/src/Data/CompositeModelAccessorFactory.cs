/*
 * Closes CompositeModelAccessor over a model type known only at run time and builds it through its
 * parameterless constructor, returning the untyped interface.
 */
namespace RalmeLia.Data
{
    internal class CompositeModelAccessorFactory
    {
        public static ICompositeModelAccessor Create(Type modelType)
        {
            var compositeModelAccessorType = typeof(CompositeModelAccessor<>).MakeGenericType(modelType);
            return (ICompositeModelAccessor)Activator.CreateInstance(compositeModelAccessorType)!;
        }
    }
}
