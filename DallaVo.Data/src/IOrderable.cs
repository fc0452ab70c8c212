/*
 * Declares a chainable multi-key ordering: Create sets the first key and direction, and ThenBy and
 * ThenByDescending add keys.
 */
using System;

namespace DallaVo.Data
{
    public interface IOrderable<TModel>
    {
        IOrderable<TModel> Create<TKey>(Func<TModel, TKey> keySelector, bool isAsc);
        IOrderable<TModel> ThenBy<TKey>(Func<TModel, TKey> keySelector);
        IOrderable<TModel> ThenByDescending<TKey>(Func<TModel, TKey> keySelector);
        /// <summary>
        /// Sort applies the collected keys and reports the outcome as a Boolean.
        /// </summary>
        Boolean Sort();
    }
}
