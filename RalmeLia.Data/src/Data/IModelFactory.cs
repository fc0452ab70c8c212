/*
 * Creates models and hands out their accessor and validator. The non-generic IModelFactory is the
 * object-typed form, and its own GetAccessor returns the non-generic IModelAccessor.
 */
namespace RalmeLia.Data
{
    public interface IModelFactory : IModelFactory<object>
    {
        IModelAccessor GetAccessor();        
    }

    public interface IModelFactory<TModel>
    {
        TModel Create();
        
        IModelAccessor<TModel> GetAccessor();
        
        IModelValidator<TModel> GetValidator();
    }
}
