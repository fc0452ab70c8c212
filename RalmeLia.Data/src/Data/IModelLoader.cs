/*
 * Internal entry point for reading models by type. It builds query builders, loads models (with
 * parameters, by page, by key or all of them), and loads embedded data for one model. It also
 * checks existence, counts, computes aggregates and fetches single values. Load methods return an
 * ILoadable for later includes and materializing, while the other methods return plain values.
 * Sync members take params arrays and async members take an explicit object[] followed by a
 * CancellationToken, because a params array must come last.
 */
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    internal interface IModelLoader
    {
        ISqlQueryBuilder GetQueryBuilder<TModel>(string selectName = null);

        ILoadable<TModel> Load<TModel>(params object[] parameters);

        Task<ILoadable<TModel>> LoadAsync<TModel>(object[] parameters, CancellationToken cancellationToken);

        /// <summary>
        /// currentIndex and pageSize pick the page, and the remaining arguments are the query
        /// parameters.
        /// </summary>
        ILoadable<TModel> LoadByPage<TModel>(int currentIndex, int pageSize, params object[] parameters);

        Task<ILoadable<TModel>> LoadByPageAsync<TModel>(int currentIndex, int pageSize, object[] parameters, CancellationToken cancellationToken);

        ILoadable<TModel> LoadAll<TModel>();

        Task<ILoadable<TModel>> LoadAllAsync<TModel>(CancellationToken cancellationToken);

        ILoadable<TModel> LoadAllByPage<TModel>(int currentIndex, int pageSize);

        Task<ILoadable<TModel>> LoadAllByPageAsync<TModel>(int currentIndex, int pageSize, CancellationToken cancellationToken);

        ILoadable<TModel> LoadByKey<TModel>(params object[] parameters);

        Task<ILoadable<TModel>> LoadByKeyAsync<TModel>(object[] parameters, CancellationToken cancellationToken);

        IEmbeddedLoadable<TModel> LoadEmbedded<TModel>(TModel model, params object[] parameters);

        bool Exists<TModel>(params object[] parameters);

        bool KeyExists<TModel>(params object[] parameters);

        int Count<TModel>(params object[] parameters);

        int DistinctCount<TModel>(string expression, params object[] parameters);

        /// <summary>
        /// Aggregates take an SQL expression as a string and return object, leaving the result type
        /// to the caller.
        /// </summary>
        object Max<TModel>(string expression, params object[] parameters);

        object Min<TModel>(string expression, params object[] parameters);

        object Avg<TModel>(string expression, params object[] parameters);

        object Sum<TModel>(string expression, params object[] parameters);

        object FetchOne<TModel>(string expression, params object[] parameters);

        /// <summary>
        /// The async fetches are generic in TValue, so callers get a typed value instead of object.
        /// </summary>
        Task<TValue> FetchOneAsync<TModel, TValue>(string expression, object[] parameters, CancellationToken cancellationToken);

        object FetchOneByKey<TModel>(string expression, params object[] parameters);

        Task<TValue> FetchOneByKeyAsync<TModel, TValue>(string expression, object[] parameters, CancellationToken cancellationToken);
    }
}
