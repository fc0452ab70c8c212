/*
 * POCO model factory that supplies a DwPocoModelAccessor for the model type and keeps the base
 * validator as it is.
 */
namespace DallaVo.Data;

internal class DwPocoModelFactory<TModel> : PocoModelFactory<TModel>
{
    public DwPocoModelFactory(Type modelType)
        : base(modelType)
    {
    }

    protected override IModelAccessor<TModel> CreateModelAccessor(Type modelType)
    {
        return new DwPocoModelAccessor<TModel>(this, modelType);
    }

    protected override IModelValidator<TModel> CreateModelValidator(Type modelType)
    {
        return base.CreateModelValidator(modelType);
    }
}
