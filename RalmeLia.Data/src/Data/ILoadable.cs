/*
 * Result of a model load. Callers first pull in related properties, then turn the loaded models
 * into a single model, a list, an array or a dictionary. Include and IncludeAll return the
 * loadable itself, so calls chain until one of the converting calls ends the chain. Each Include
 * form also has an overload that takes an extra int index before its other arguments, and each has
 * a task-returning twin that accepts a CancellationToken.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    public interface ILoadable<TModel>
    {
        ILoadable<TModel> Include(Expression<Func<TModel, object>> property, bool cascade = false);
        
        Task<ILoadable<TModel>> IncludeAsync(Expression<Func<TModel, object>> property, bool cascade = false, CancellationToken cancellationToken = default);
        
        ILoadable<TModel> Include(int index, Expression<Func<TModel, object>> property, bool cascade = false);
        
        Task<ILoadable<TModel>> IncludeAsync(int index, Expression<Func<TModel, object>> property, bool cascade = false, CancellationToken cancellationToken = default);
        
        ILoadable<TModel> IncludeAll(bool cascade = false);

        Task<ILoadable<TModel>> IncludeAllAsync(bool cascade = false, CancellationToken cancellationToken = default);

        ILoadable<TModel> IncludeAll(int index, bool cascade = false);

        Task<ILoadable<TModel>> IncludeAllAsync(int index, bool cascade = false, CancellationToken cancellationToken = default);

        TModel FirstOrDefault();

        List<TModel> ToList();

        TModel[] ToArray();

        /// <summary>
        /// A Dictionary cannot hold two entries with the same key, so keySelector needs to give
        /// each loaded model a distinct key.
        /// </summary>
        Dictionary<TKey, TModel> ToDictionary<TKey>(Func<TModel, TKey> keySelector);
    }
}
