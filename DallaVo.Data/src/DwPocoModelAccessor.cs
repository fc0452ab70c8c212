/*
 * Makes the POCO model accessor take the metadata for its model type from
 * DwMetaFactory.GetModelMeta when the base class asks for it.
 */
using RalmeLia.Data;

namespace DallaVo.Data;

internal class DwPocoModelAccessor<TModel> : PocoModelAccessor<TModel>
{
    public DwPocoModelAccessor(IModelFactory<TModel> factory, Type modelType)
        : base(factory, modelType)
    {
    }
    protected override PocoModelMeta CreateModelMeta(Type modelType)
    {
        return DwMetaFactory.GetModelMeta(modelType);
    }
}
