/*
 * Include chains by returning the setter, taking delegates rather than expression trees;
 * IncludeAll returns nothing.
 */
namespace RalmeLia.Data;

public interface IDataIncludeSetter<TModel>
{
    IDataIncludeSetter<TModel> Include<TKey>(string name, Func<TModel, TKey> property);

    void IncludeAll();
}
