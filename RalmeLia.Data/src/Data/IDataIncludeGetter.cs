/*
 * Fluent reader: Include and IncludeAll return the getter for chaining, and FirstOrDefault or
 * ToList end the chain.
 */
using System.Linq.Expressions;

namespace RalmeLia.Data;

public interface IDataIncludeGetter<TModel>
{
    IDataIncludeGetter<TModel> IncludeAll();

    IDataIncludeGetter<TModel> Include<TKey>(string name, Expression<Func<TModel, TKey>> property);

    TModel FirstOrDefault();

    IList<TModel> ToList();
}
