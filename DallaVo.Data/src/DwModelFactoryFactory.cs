/*
 * Chooses the model factory: POCO types get a DwPocoModelFactory, types that ModelHelper reports
 * as dynamic are rejected, and column-info maps get a DwDynamicModelFactory.
 */
namespace DallaVo.Data;

internal class DwModelFactoryFactory
{
    public static IModelFactory<TModel> Create<TModel>()
    {
        if (ModelHelper.IsDynamicModel(typeof(TModel)))
        {
            throw new NotSupportedException("Unsupported model type.");
        }

        return new DwPocoModelFactory<TModel>(typeof(TModel));
    }

    public static IModelFactory<DynamicModel> Create(IDictionary<string, DbColumnInfo> properties)
    {
        return new DwDynamicModelFactory(properties);
    }
}
