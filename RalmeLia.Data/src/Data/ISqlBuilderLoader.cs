/*
 * Ends a query chain by running it and returning an ILoadable of models, either whole or one page
 * at a time, in blocking or task form. The async forms come both with a params array and with an
 * explicit array plus a CancellationToken, because a params array must be the last parameter.
 */
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    public interface ISqlBuilderLoader<TModel>
    {        
        ILoadable<TModel> Load(params object[] parameters);

        Task<ILoadable<TModel>> LoadAsync(params object[] parameters);

        Task<ILoadable<TModel>> LoadAsync(object[] parameters, CancellationToken cancellationToken);

        /// <summary>
        /// currentIndex and pageSize pick the page, and the remaining arguments are the query
        /// parameters.
        /// </summary>
        ILoadable<TModel> LoadByPage(int currentIndex, int pageSize, params object[] parameters);

        Task<ILoadable<TModel>> LoadByPageAsync(int currentIndex, int pageSize, params object[] parameters);

        Task<ILoadable<TModel>> LoadByPageAsync(int currentIndex, int pageSize, object[] parameters, CancellationToken cancellationToken);
    }
}
