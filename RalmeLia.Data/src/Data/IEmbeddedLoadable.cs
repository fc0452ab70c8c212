/*
 * Loads related properties for one master model that has already been loaded. The work can run in
 * blocking or task-returning form. Each Include returns the loader itself, so calls can be
 * chained. The async forms return the loader wrapped in a task, so each step is awaited before the
 * next call.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    public interface IEmbeddedLoadable<TModel>
    {
        TModel MasterModel { get; }

        /// <summary>
        /// The expression picks one property of TModel, and cascade is an extra flag that is false
        /// unless given.
        /// </summary>
        IEmbeddedLoadable<TModel> Include(Expression<Func<TModel, object>> property, bool cascade = false);

        Task<IEmbeddedLoadable<TModel>> IncludeAsync(Expression<Func<TModel, object>> property, bool cascade = false, CancellationToken cancellationToken = default);

        IEmbeddedLoadable<TModel> IncludeAll(bool cascade = false);

        Task<IEmbeddedLoadable<TModel>> IncludeAllAsync(bool cascade = false, CancellationToken cancellationToken = default);
    }
}
