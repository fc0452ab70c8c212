/*
 * The primary row buffer, with sorting added. Its orderable reads the base row list. When Sort
 * runs, the callback replaces the list's contents with the sorted rows and then calls Reset. Sort
 * does nothing until one of the OrderBy methods has started an order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DwDataPrimaryBuffer<TModel> : DwDataBuffer<TModel>
    {
        private readonly IOrderable<TModel> _orderable;

        public DwDataPrimaryBuffer(
            IModelFactory<TModel> factory,
            IDwBufferChangeTracker<TModel> tracker,
            IDwDataRowIdGenerator idGenerator,
            IDwComputeAccessor compute,
            IDwChildWindowAccessor childAccessor
        ) : base(factory, tracker, compute, idGenerator, childAccessor)
        {
            // The orderable keeps a reference to the same list, not a copy, so it sees rows added
            // after construction.
            _orderable = new DwDataOrderable<TModel>(_rows, rows =>
            {
                _rows.Clear();
                var newRows = rows.Select(m => (DwDataRow<TModel>)m);
                _rows.AddRange(newRows);

                // 재구성
                Reset();
            }, null);
        }

        public override DwBuffer BufferType => DwBuffer.Primary;

        public bool IsRebuildOrderable { get; set; } = true;

        public IOrderable<TModel> OrderBy<TKey>(Func<TModel, TKey> keySelector, bool ignoreCase = true)
        {
            // Each OrderBy variant sets this flag to false before starting a new order.
            IsRebuildOrderable = false;
            // Every variant goes through Create, which replaces any previous order rather than
            // extending it.
            return ((DwDataOrderable<TModel>)_orderable).Create<TKey>(keySelector, true, ignoreCase);
        }

        public IOrderable<TModel> OrderByDescending<TKey>(Func<TModel,TKey> keySelector, bool ignoreCase = true)
        {
            IsRebuildOrderable = false;
            return ((DwDataOrderable<TModel>)_orderable).Create<TKey>(keySelector, false, ignoreCase);
        }

        public IOrderable<TModel> OrderBy<TKey>(Func<IDwRow,TKey> keySelector, bool ignoreCase = true)
        {
            IsRebuildOrderable = false;
            return ((DwDataOrderable<TModel>)_orderable).Create<TKey>(keySelector, true, ignoreCase);
        }

        public IOrderable<TModel> OrderByDescending<TKey>(Func<IDwRow,TKey> keySelector, bool ignoreCase = true)
        {
            IsRebuildOrderable = false;
            return ((DwDataOrderable<TModel>)_orderable).Create<TKey>(keySelector, false, ignoreCase);
        }

        public bool Sort()
        {
            return _orderable.Sort();
        }
    }
}
