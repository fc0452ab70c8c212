/*
 * Builds a sort order over a fixed set of rows and applies it through a callback. Create starts
 * the order from the rows, and ThenBy/ThenByDescending extend the current order. Sort materializes
 * it and passes the sorted list to the callback. Key selectors can read either the row or its
 * model. Calls without isIgnoreCase behave as if it were true. Each call replaces the Ordered
 * state and returns the same instance, so calls chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DallaVo.Data
{
    internal class DwDataOrderable<TModel> : IOrderable<TModel>
    {
        private readonly IEnumerable<IDwDataRow>      _rows;
        private readonly Action<IEnumerable<IDwDataRow>> _callback;
        public DwDataOrderable(IEnumerable<IDwDataRow> rows, Action<IEnumerable<IDwDataRow>> callback, IOrderedEnumerable<IDwDataRow> ordered)
        {
            _rows        = rows;
            _callback    = callback;
            Ordered      = ordered;
        }

        /// <summary>
        /// Stays null until a Create call. ThenBy and ThenByDescending build on it, so calling them
        /// first passes a null source to LINQ, which throws.
        /// </summary>
        public IOrderedEnumerable<IDwDataRow> Ordered { get; private set; }

        public IOrderable<TModel> Create<TKey>(Func<IDwRow,TKey> keySelector, bool isAsc)
        {
            return Create<TKey>(keySelector, isAsc, true);
        }

        public IOrderable<TModel> ThenBy<TKey>(Func<IDwRow,TKey> keySelector)
        {
            return ThenBy<TKey>(keySelector, true);
        }

        public IOrderable<TModel> ThenByDescending<TKey>(Func<IDwRow,TKey> keySelector)
        {
            return ThenByDescending<TKey>(keySelector, true);
        }

        public IOrderable<TModel> Create<TKey>(Func<TModel,TKey> keySelector, bool isAsc)
        {
            return Create<TKey>(keySelector, isAsc, true);
        }

        public IOrderable<TModel> ThenBy<TKey>(Func<TModel,TKey> keySelector)
        {
            return ThenBy<TKey>(keySelector, true);
        }

        public IOrderable<TModel> ThenByDescending<TKey>(Func<TModel,TKey> keySelector)
        {
            return ThenByDescending<TKey>(keySelector, true);
        }

        public IOrderable<TModel> Create<TKey>(Func<IDwRow,TKey> keySelector, bool isAsc, bool isIgnoreCase = true)
        {
            return SharedCreate(keySelector, isAsc, isIgnoreCase);
        }

        public IOrderable<TModel> ThenBy<TKey>(Func<IDwRow,TKey> keySelector, bool isIgnoreCase = true)
        {
            return SharedThenBy(keySelector, isIgnoreCase);
        }

        public IOrderable<TModel> ThenByDescending<TKey>(Func<IDwRow,TKey> keySelector, bool isIgnoreCase = true)
        {
            return SharedThenByDescending(keySelector, isIgnoreCase);
        }

        /// <summary>
        /// Model-based selectors are wrapped to cast the row's Value to TModel, so every path ends
        /// in the same row-based helpers.
        /// </summary>
        public IOrderable<TModel> Create<TKey>(Func<TModel,TKey> keySelector, bool isAsc, bool isIgnoreCase = true)
        {
            return SharedCreate(
                m => keySelector((TModel)m.Value),
                isAsc,
                isIgnoreCase
            );
        }

        public IOrderable<TModel> ThenBy<TKey>(Func<TModel,TKey> keySelector, bool isIgnoreCase = true)
        {
            return SharedThenBy(
                m => keySelector((TModel)m.Value),
                isIgnoreCase
            );
        }

        public IOrderable<TModel> ThenByDescending<TKey>(Func<TModel,TKey> keySelector, bool isIgnoreCase = true)
        {
            return SharedThenByDescending(
                m => keySelector((TModel)m.Value),
                isIgnoreCase
            );
        }

        /// <summary>
        /// With no Create call yet, nothing happens. ToList runs before the callback, so the
        /// callback may clear the very source list the order reads from. Returns true either way.
        /// </summary>
        public bool Sort()
        {
            if (Ordered != null)
            {
                _callback(Ordered.ToList());
            }
            return true;
        }

        /// <summary>
        /// The new instance shares the rows, callback and current order, so it continues the same
        /// sort.
        /// </summary>
        public IOrderable<T> AsOrderable<T>() where T : TModel
        {
            return new DwDataOrderable<T>(_rows, _callback, Ordered);
        }

        /// <summary>
        /// When isIgnoreCase is true, the key type's default comparer is used. When false, each key
        /// becomes its ToString text (null stays null) and is compared ordinally, so numeric keys
        /// sort as text: 10 comes before 9.
        /// </summary>
        private IOrderable<TModel> SharedCreate<TKey>(Func<IDwDataRow, TKey> keySelector, bool isAsc, bool isIgnoreCase = true)
        {
            if (isIgnoreCase)
            {
                Ordered = isAsc ? _rows.OrderBy(keySelector) : _rows.OrderByDescending(keySelector);
            }
            else
            {
                Ordered = isAsc ? _rows.OrderBy(m =>
                {
                    var v = keySelector(m);
                    return v == null ? null : v.ToString();
                }, StringComparer.Ordinal) : _rows.OrderByDescending(
                    m =>
                    {
                        var v = keySelector(m);
                        return v == null ? null : v.ToString();
                    }, StringComparer.Ordinal);
            }
            return this;
        }

        /// <summary>
        /// Same key handling as SharedCreate. The new key only breaks ties left by earlier keys.
        /// </summary>
        private IOrderable<TModel> SharedThenBy<TKey>(Func<IDwDataRow,TKey> keySelector, bool isIgnoreCase = true)
        {
            if (isIgnoreCase)
            {
                Ordered = Ordered.ThenBy(keySelector);
            }
            else
            {
                Ordered = Ordered.ThenBy(m =>
                {
                    var v = keySelector(m);
                    return v == null ? null : v.ToString();
                }, StringComparer.Ordinal);
            }
            return this;
        }

        private IOrderable<TModel> SharedThenByDescending<TKey>(Func<IDwDataRow, TKey> keySelector, bool isIgnoreCase = true)
        {
            if (isIgnoreCase)
            {
                Ordered = Ordered.ThenByDescending(keySelector);
            }
            else
            {
                Ordered = Ordered.ThenByDescending(m =>
                {
                    var v = keySelector(m);
                    return v == null ? null : v.ToString();
                }, StringComparer.Ordinal);
            }
            return this;
        }
    }
}
