/*
 * A typed view over a row store whose rows are kept as plain objects in buffers of a data source
 * owned by the base class. Nearly every member casts buffer entries to TModel and delegates to the
 * primary buffer, or to a buffer chosen by DwBuffer, giving list-like access, lookups, sorting,
 * filtering and LINQ aggregates. Filter moves rows between the primary and filter buffers, so
 * Count, indexing and most searches see only rows that passed the last filter. The explicit cast
 * operators hand the same data source object to a new wrapper, letting generic and non-generic
 * views work over shared buffers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using RalmeLia.Commons;
using RalmeLia.Data;

namespace DallaVo.Data
{
    /// <summary>
    /// Rows are stored as objects, so each typed accessor casts on read and throws
    /// InvalidCastException when an entry is not a TModel; IsGeneric reports true so the base can
    /// tell this typed wrapper apart.
    /// </summary>
    public class DataStore<TModel> : DataStoreBase, IDataStore<TModel>
    {
        public DataStore()
        {
        }

        /// <summary>
        /// Hands the context to the base constructor; the typed data source itself comes from the
        /// CreateDataSource override, which ignores everything but the context.
        /// </summary>
        public DataStore(DataContext dataContext)
            : base("", dataContext)
        {
        }

        /// <summary>
        /// Items are appended to the primary buffer as objects via Cast; a null sequence makes Cast
        /// throw ArgumentNullException before anything is added.
        /// </summary>
        public DataStore(System.Collections.Generic.IEnumerable<TModel> items)
        {
            _source.Buffer.Primary.AddRange(items.Cast<System.Object>(), false);
        }

        /// <summary>
        /// Runs the context constructor first and then appends the items exactly as the
        /// context-free overload does.
        /// </summary>
        public DataStore(DataContext dataContext, System.Collections.Generic.IEnumerable<TModel> items) : this(dataContext)
        {
            _source.Buffer.Primary.AddRange(items.Cast<System.Object>(), false);
        }

        /// <summary>
        /// Wraps an already built data source instead of creating one; the explicit cast operators
        /// below use it so that both wrappers work over the same buffers.
        /// </summary>
        internal DataStore(IDataSource dataSource) : base(dataSource)
        {
        }

        /// <summary>
        /// Indexes the primary buffer only, so rows moved to the filter buffer are not reachable
        /// here.
        /// </summary>
        public new TModel this[System.Int32 index]
        {
            get { return (TModel)DataSource.Buffer.Primary[index]; }
            // Assignment goes through the non-generic IList indexer of the primary buffer, the
            // same path SetModel uses.
            set { ((System.Collections.IList)DataSource.Buffer.Primary)[index] = value; }
        }

        /// <summary>
        /// If TModel is a value type and Current is null, the unboxing cast throws
        /// NullReferenceException.
        /// </summary>
        public new TModel Current => (TModel)DataSource.Buffer.Primary.Current;

        /// <summary>
        /// Counts primary rows only; after Filter moves 2 of 5 rows into the filter buffer this
        /// returns 3.
        /// </summary>
        public new System.Int32 Count => DataSource.Buffer.Primary.Count;

        System.Boolean System.Collections.Generic.ICollection<TModel>.IsReadOnly => false;

        protected override System.Boolean IsGeneric => true;

        /// <summary>
        /// The name, model type and metadata arguments are not used; the source is built from
        /// TModel and the context alone.
        /// </summary>
        internal override IDataSource CreateDataSource(System.String name, System.Type modelType, IDwMeta dwMeta, DataContext context)
        {
            return DataSourceFactory.Create<TModel>(this, context);
        }

        #region Add/Insert/Remove/Update/Delete

        /// <summary>
        /// Appends to the end of the primary buffer, the same buffer the indexer, Count and IndexOf
        /// read.
        /// </summary>
        public void Add(TModel item)
        {
            DataSource.Buffer.Primary.Add(item);
        }

        /// <summary>
        /// Queues the model with the data source for an update and returns the integer result of
        /// AddForUpdate unchanged.
        /// </summary>
        internal System.Int32 UpdateByKey(TModel model)
        {
            return _source.AddForUpdate(model);
        }

        /// <summary>
        /// Queues the model with the data source for a delete and returns the integer result of
        /// AddForDelete.
        /// </summary>
        internal System.Int32 DeleteByKey(TModel model)
        {
            return _source.AddForDelete(model);
        }

        #endregion

        #region Retrieve

        /// <summary>
        /// Delegates to the base key-based retrieve, passing the model whose key values select the
        /// rows.
        /// </summary>
        public System.Int32 RetrieveByKey(TModel model)
        {
            return InternalRetrieveByKey(model);
        }

        public System.Threading.Tasks.Task<System.Int32> RetrieveByKeyAsync(TModel model)
        {
            // Calls the cancellable overload with CancellationToken.None, so this call cannot be
            // cancelled.
            return RetrieveByKeyAsync(model, CancellationToken.None);
        }

        public System.Threading.Tasks.Task<System.Int32> RetrieveByKeyAsync(TModel model, CancellationToken cancellationToken)
        {
            return InternalRetrieveByKeyAsync(model, cancellationToken: cancellationToken);
        }

        #endregion Retrieve

        #region List equivalent (IList / ICollection / IEnumerable)

        /// <summary>
        /// Clears the whole buffer set through ClearBuffers, not just Primary, whereas Contains,
        /// IndexOf and Count look at Primary alone.
        /// </summary>
        public void Clear()
        {
            DataSource.Buffer.ClearBuffers();
        }

        /// <summary>
        /// Searches only the primary buffer, so a row currently in the filter buffer is reported as
        /// absent.
        /// </summary>
        public new System.Boolean Contains(TModel item)
        {
            return DataSource.Buffer.Primary.Contains(item);
        }

        public System.Int32 IndexOf(TModel item)
        {
            return DataSource.Buffer.Primary.IndexOf(item);
        }

        public void CopyTo(TModel[] array, int arrayIndex)
        {
            // Copies only primary rows, so the array needs room for Count elements from arrayIndex
            // on.
            DataSource.Buffer.Primary.CopyTo(array, arrayIndex);
        }

        public void Insert(System.Int32 index, TModel item)
        {
            DataSource.Buffer.Primary.Insert(index, item);
        }

        public System.Boolean Remove(TModel item)
        {
            // Forwards to the base generic Remove, which decides how the removed row is tracked.
            return Remove<TModel>(item);
        }

        public System.Int32 RemoveAll(System.Predicate<TModel> predicate)
        {
            // Forwards to the base generic RemoveAll and returns the number of rows it removed.
            return RemoveAll<TModel>(predicate);
        }

        #endregion List equivalent (IList / ICollection / IEnumerable)

        #region Child

        public IDataStore<TChildModel> GetChild<TChildModel>(System.String name)
        {
            // A hard cast: a child store not typed as IDataStore<TChildModel> throws
            // InvalidCastException, and an unknown name is handled by ChildAccessor.GetChild.
            return (IDataStore<TChildModel>)ChildAccessor.GetChild(name);
        }

        public IDataStore<TChildModel> GetChild<TChildModel>(Expression<Func<TModel, System.Object>> columnSelector)
        {
            // ExtractProperty reduces the selector to its property, so m => m.Orders looks up the
            // child named "Orders".
            var columnName = columnSelector.ExtractProperty().Name;

            return GetChild<TChildModel>(columnName);
        }

        public System.Boolean GetChild<TChildModel>(System.String name, out IDataStore<TChildModel> child)
        {
            // Reset first so the out value is null whenever false is returned.
            child = null;

            if (ChildAccessor.TryGetChild(name, out IDataStoreBase childBase))
            {
                // The name lookup is tolerant but this cast is not; a child of another model type
                // throws even though the name matched.
                child = (IDataStore<TChildModel>)childBase;
                return true;
            }

            return false;

        }

        public System.Boolean GetChild<TChildModel>(Expression<Func<TModel, System.Object>> columnSelector, out IDataStore<TChildModel> child)
        {
            var columnName = columnSelector.ExtractProperty().Name;

            return GetChild<TChildModel>(columnName, out child);
        }

        #endregion

        System.Collections.Generic.IEnumerator<TModel> System.Collections.Generic.IEnumerable<TModel>.GetEnumerator()
        {
            // Relies on the base enumerator also implementing IEnumerator<TModel>; the as
            // conversion gives null otherwise.
            return GetEnumerator() as IEnumerator<TModel>;
        }

        #region ByIndex

        public TValue GetItem<TValue>(System.Int32 row, Func<TModel, TValue> selector, DwBuffer bufferType = DwBuffer.Primary, System.Boolean isOriginalValue = false)
        {
            // Resolves the buffer named by bufferType (primary, filter or another), so rows
            // outside the primary set can be read too.
            var buffer = DataSource.Buffer.GetDataBuffer(bufferType);

            // The row index is reassigned from CheckRowIndex, so the value actually read is the
            // one that check returns, not the caller's raw index.
            row = CheckRowIndex(buffer, row);

            // The selector runs on the cast model; isOriginalValue is passed through so the buffer
            // can return the value as first loaded rather than as edited.
            return buffer.GetValue(row, m => selector((TModel)m), isOriginalValue);
        }

        #endregion ByIndex

        public IEnumerable<TValue> GetValues<TValue>(Func<TModel, TValue> selector, DwBuffer bufferType = DwBuffer.Primary)
        {
            // FindRows is given a null filter and every result's Value is projected; ToArray
            // builds the array now, so later buffer changes do not alter the returned values.
            return DataSource.Buffer.GetDataBuffer(bufferType).FindRows(null).Select(m => selector((TModel)m.Value)).ToArray();
        }

        public TModel GetModel(System.Int32 row, System.Boolean calcCompute = false)
        {
            // calcCompute is passed to the buffer, which decides whether computed values are
            // filled in on the returned model.
            return DataSource.Buffer.Primary.GetModel<TModel>(row, calcCompute);
        }

        public void SetModel(System.Int32 row, TModel model)
        {
            ((System.Collections.IList)DataSource.Buffer.Primary)[row] = model;
        }

        /// <summary>
        /// The typed predicate is wrapped so it can run against the buffer's object entries after a
        /// cast.
        /// </summary>
        public System.Boolean Exists(System.Predicate<TModel> predicate, DwBuffer bufferType = DwBuffer.Primary)
        {
            return DataSource.Buffer.GetDataBuffer(bufferType).Exists(m => predicate((TModel)m));
        }

        public TModel Find(System.Predicate<TModel> predicate, DwBuffer bufferType = DwBuffer.Primary)
        {
            // Searches the chosen buffer from the front; FindLast below searches from the back of
            // the same buffer.
            return DataSource.Buffer.GetDataBuffer(bufferType).Find<TModel>(predicate);
        }

        public TModel FindLast(System.Predicate<TModel> predicate, DwBuffer bufferType = DwBuffer.Primary)
        {
            return DataSource.Buffer.GetDataBuffer(bufferType).FindLast<TModel>(predicate);
        }

        public TModel Find(System.Predicate<TModel> predicate, System.Boolean calcCompute, DwBuffer bufferType = DwBuffer.Primary)
        {
            // Same search as the two-argument Find, with calcCompute passed through to the buffer
            // for the returned model.
            return DataSource.Buffer.GetDataBuffer(bufferType).Find<TModel>(predicate, calcCompute);
        }

        public TModel FindLast(System.Predicate<TModel> predicate, System.Boolean calcCompute, DwBuffer bufferType = DwBuffer.Primary)
        {
            return DataSource.Buffer.GetDataBuffer(bufferType).FindLast<TModel>(predicate, calcCompute);
        }

        /// <summary>
        /// Searches the primary buffer only, unlike Find, which accepts a buffer choice; the result
        /// is a primary row index.
        /// </summary>
        public System.Int32 FindIndex(System.Predicate<TModel> predicate)
        {
            return DataSource.Buffer.Primary.FindIndex(m => predicate((TModel)m));
        }

        /// <summary>
        /// Like FindIndex but scans from the end, so with duplicates it returns the highest
        /// matching primary index.
        /// </summary>
        public System.Int32 FindLastIndex(System.Predicate<TModel> predicate)
        {
            return DataSource.Buffer.Primary.FindLastIndex(m => predicate((TModel)m));
        }

        public IList<TModel> FindAll(System.Predicate<TModel> predicate)
        {
            return FindAll(predicate, false);
        }

        public IList<TModel> FindAll(System.Predicate<TModel> predicate, System.Boolean calcCompute)
        {
            // Matches are gathered by GetModels, cast and copied into a new List, so the list is
            // detached from the buffer.
            return DataSource.Buffer.Primary.GetModels(m => predicate((TModel)m), calcCompute).Cast<TModel>().ToList();
        }

        public System.Int32 BinarySearch<TValue>(Func<TModel, TValue> searchProperty, TValue propertyValue)
        {
            // A binary search is only meaningful when the primary rows are already ordered by the
            // same property, for example after Sort with the same key selector; the leading
            // integer arguments are passed unchanged to the buffer.
            return DataSource.Buffer.Primary.BinarySearch(-1, 0, m => searchProperty((TModel)m), propertyValue);
        }

        public void Reverse()
        {
            // Reverses the whole primary buffer, using Count as the length from index 0.
            Reverse(0, Count);
        }

        public void Reverse(System.Int32 index, System.Int32 count)
        {
            DataSource.Buffer.Primary.Reverse(index, count);
        }

        #region Sorting

        public void Sort<TKey>(Func<TModel, TKey> keySelector, System.Boolean descending = false)
        {
            // Throws InvalidCastException if the primary buffer is not a
            // DwDataPrimaryBuffer<TModel>.
            var orderBuffer = (DwDataPrimaryBuffer<TModel>)DataSource.Buffer.Primary;

            IOrderable<TModel> sortingDataBuffer;

            if (descending)
            {
                sortingDataBuffer = orderBuffer.OrderByDescending(keySelector);
            }
            else
            {
                sortingDataBuffer = orderBuffer.OrderBy(keySelector);
            }

            // OrderBy and OrderByDescending only describe the order; the rows in the buffer are
            // rearranged by this Sort call.
            sortingDataBuffer.Sort();
        }

        #endregion Sorting

        #region Filter

        public System.Boolean Filter(System.Predicate<TModel> predicate, System.Boolean removeFiltered = false)
        {
            // Holds the number of rows excluded; the return value is true only when at least one
            // row was removed or moved.
            Int32 rows = 0;

            // The predicate is recorded on the data source before any rows are moved.
            DataSource.SetFilter<TModel>(predicate);

            var primaryBuffer = DataSource.Buffer.Primary;
            var filterBuffer = DataSource.Buffer.Filter;

            // Rows hidden by an earlier filter are moved back to primary first (MoveTo with a null
            // condition), so each call filters the full set instead of narrowing the previous
            // result.
            if (filterBuffer.Count > 0)
            {
                filterBuffer.MoveTo(primaryBuffer, null);
            }

            // With removeFiltered, failing rows are deleted from primary rather than parked, so
            // they can no longer be restored by a later Filter call; otherwise they move to the
            // filter buffer. Example: 5 rows of which 2 fail gives rows = 2 and true, and when all
            // pass rows = 0 and false.
            if (removeFiltered)
                rows = primaryBuffer.RemoveAll(m => !predicate((TModel)m));
            else
                rows = primaryBuffer.MoveTo(filterBuffer, m => !predicate((TModel)m));

            return rows > 0;
        }

        #endregion Filter

        #region Grouping

        /// <summary>
        /// Returns the ordering without applying it; the caller must call Sort on the result, as
        /// the Sort method above does. Throws InvalidCastException if the primary buffer is not the
        /// typed primary buffer.
        /// </summary>
        public IOrderable<TModel> SortBy<TKey>(Func<TModel, TKey> keySelector)
        {
            return ((DwDataPrimaryBuffer<TModel>)DataSource.Buffer.Primary).OrderBy(keySelector);
        }

        public IOrderable<TModel> SortByDescending<TKey>(Func<TModel, TKey> keySelector)
        {
            // Descending counterpart of SortBy, with the same cast requirement and the same need
            // to call Sort on the result.
            return ((DwDataPrimaryBuffer<TModel>)DataSource.Buffer.Primary).OrderByDescending(keySelector);
        }

        #endregion

        #region Get & GetListForUpdate

        public TModel GetForUpdate(System.Int32 index)
        {
            // Delegates to the base, which fetches the row at this index for update.
            return InternalGetForUpdate<TModel>(index);
        }

        public TModel GetForUpdate(System.Predicate<TModel> predicate)
        {
            // Delegates to the base, which picks the row matching the predicate for update.
            return InternalGetForUpdate<TModel>(predicate);
        }

        public IEnumerable<TModel> GetListForUpdate(System.Predicate<TModel> predicate)
        {
            // Delegates to the base, which returns every row matching the predicate for update.
            return InternalGetListForUpdate<TModel>(predicate);
        }

        #endregion Get & GetListForUpdate

        #region Aggregation

        public System.Double Average(Func<TModel, System.Int64> selector)
        {
            // Each parameterless aggregate passes a null predicate, which GetRowModels takes as no
            // restriction on the rows.
            return Average(selector, null);
        }

        public System.Double Average(Func<TModel, System.Int64> selector, System.Predicate<TModel> predicate)
        {
            // Plain LINQ Average over the selected rows: ints or longs 1 and 2 give 1.5, and an
            // empty row set throws InvalidOperationException for non-nullable results.
            return GetRowModels(predicate).Average(selector);
        }

        public System.Nullable<System.Decimal> Average(Func<TModel, System.Nullable<System.Decimal>> selector)
        {
            return Average(selector, null);
        }

        public System.Nullable<System.Decimal> Average(
            Func<TModel, System.Nullable<System.Decimal>> selector, System.Predicate<TModel> predicate)
        {
            // Nullable overloads follow LINQ rules: null values are skipped, and an empty or
            // all-null set returns null instead of throwing.
            return GetRowModels(predicate).Average(selector);
        }

        public System.Nullable<System.Double> Average(Func<TModel, System.Nullable<System.Double>> selector)
        {
            return Average(selector, null);
        }

        public System.Nullable<System.Double> Average(Func<TModel, System.Nullable<System.Double>> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Average(selector);
        }

        public System.Single Average(Func<TModel, System.Single> selector)
        {
            return Average(selector, null);
        }

        public System.Single Average(Func<TModel, System.Single> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Average(selector);
        }

        public System.Nullable<System.Double> Average(Func<TModel, System.Nullable<System.Int64>> selector)
        {
            return Average(selector, null);
        }

        public System.Nullable<System.Double> Average(Func<TModel, System.Nullable<System.Int64>> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Average(selector);
        }

        public System.Nullable<System.Single> Average(Func<TModel, System.Nullable<System.Single>> selector)
        {
            return Average(selector, null);
        }

        public System.Nullable<System.Single> Average(Func<TModel, System.Nullable<System.Single>> selector,
            System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Average(selector);
        }

        public System.Double Average(Func<TModel, System.Int32> selector)
        {
            return Average(selector, null);
        }

        public System.Double Average(Func<TModel, System.Int32> selector, System.Predicate<TModel> predicate)
        {
            // Int32 values are averaged as double, so rows holding 1, 2 and 4 give 2.3333.
            return GetRowModels(predicate).Average(selector);
        }

        public System.Nullable<System.Double> Average(Func<TModel, System.Nullable<System.Int32>> selector)
        {
            return Average(selector, null);
        }

        public System.Nullable<System.Double> Average(Func<TModel, System.Nullable<System.Int32>> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Average(selector);
        }

        public System.Double Average(Func<TModel, System.Double> selector)
        {
            return Average(selector, null);
        }

        public System.Double Average(Func<TModel, System.Double> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Average(selector);
        }

        public System.Decimal Average(Func<TModel, System.Decimal> selector)
        {
            return Average(selector, null);
        }

        public System.Decimal Average(Func<TModel, System.Decimal> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Average(selector);
        }

        /// <summary>
        /// Min and Max over non-nullable selectors throw InvalidOperationException when
        /// GetRowModels yields no rows.
        /// </summary>
        public System.Int64 Min(Func<TModel, System.Int64> selector)
        {
            return Min(selector, null);
        }

        public System.Int64 Min(Func<TModel, System.Int64> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Min(selector);
        }

        public System.Nullable<System.Decimal> Min(Func<TModel, System.Nullable<System.Decimal>> selector)
        {
            return Min(selector, null);
        }

        public System.Nullable<System.Decimal> Min(Func<TModel, System.Nullable<System.Decimal>> selector, System.Predicate<TModel> predicate)
        {
            // Nullable Min ignores null values and returns null when no non-null value is found.
            return GetRowModels(predicate).Min(selector);
        }

        public System.Nullable<System.Double> Min(Func<TModel, System.Nullable<System.Double>> selector)
        {
            return Min(selector, null);
        }

        public System.Nullable<System.Double> Min(Func<TModel, System.Nullable<System.Double>> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Min(selector);
        }

        public System.Single Min(Func<TModel, System.Single> selector)
        {
            return Min(selector, null);
        }

        public System.Single Min(Func<TModel, System.Single> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Min(selector);
        }

        public System.Nullable<System.Int64> Min(Func<TModel, System.Nullable<System.Int64>> selector)
        {
            return Min(selector, null);
        }

        public System.Nullable<System.Int64> Min(Func<TModel, System.Nullable<System.Int64>> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Min(selector);
        }

        public System.Nullable<System.Single> Min(Func<TModel, System.Nullable<System.Single>> selector)
        {
            return Min(selector, null);
        }

        public System.Nullable<System.Single> Min(Func<TModel, System.Nullable<System.Single>> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Min(selector);
        }

        public System.Int32 Min(Func<TModel, System.Int32> selector)
        {
            return Min(selector, null);
        }

        public System.Int32 Min(Func<TModel, System.Int32> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Min(selector);
        }

        public System.Nullable<System.Int32> Min(Func<TModel, System.Nullable<System.Int32>> selector)
        {
            return Min(selector, null);
        }

        public System.Nullable<System.Int32> Min(Func<TModel, System.Nullable<System.Int32>> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Min(selector);
        }

        public System.Double Min(Func<TModel, System.Double> selector)
        {
            return Min(selector, null);
        }

        public System.Double Min(Func<TModel, System.Double> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Min(selector);
        }

        public System.Decimal Min(Func<TModel, System.Decimal> selector)
        {
            return Min(selector, null);
        }

        public System.Decimal Min(Func<TModel, System.Decimal> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Min(selector);
        }

        public System.Int64 Max(Func<TModel, System.Int64> selector)
        {
            return Max(selector, null);
        }

        /// <summary>
        /// Like Min, this runs LINQ Max over the rows from GetRowModels, filtered by the predicate
        /// when one is given.
        /// </summary>
        public System.Int64 Max(Func<TModel, System.Int64> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Max(selector);
        }

        public System.Nullable<System.Decimal> Max(Func<TModel, System.Nullable<System.Decimal>> selector)
        {
            return Max(selector, null);
        }

        public System.Nullable<System.Decimal> Max(Func<TModel, System.Nullable<System.Decimal>> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Max(selector);
        }

        public System.Nullable<System.Double> Max(Func<TModel, System.Nullable<System.Double>> selector)
        {
            return Max(selector, null);
        }

        public System.Nullable<System.Double> Max(Func<TModel, System.Nullable<System.Double>> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Max(selector);
        }

        public System.Single Max(Func<TModel, System.Single> selector)
        {
            return Max(selector, null);
        }

        public System.Single Max(Func<TModel, System.Single> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Max(selector);
        }

        public System.Nullable<System.Int64> Max(Func<TModel, System.Nullable<System.Int64>> selector)
        {
            return Max(selector, null);
        }

        public System.Nullable<System.Int64> Max(Func<TModel, System.Nullable<System.Int64>> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Max(selector);
        }

        public System.Nullable<System.Single> Max(Func<TModel, System.Nullable<System.Single>> selector)
        {
            return Max(selector, null);
        }

        public System.Nullable<System.Single> Max(Func<TModel, System.Nullable<System.Single>> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Max(selector);
        }

        public System.Int32 Max(Func<TModel, System.Int32> selector)
        {
            return Max(selector, null);
        }

        public System.Int32 Max(Func<TModel, System.Int32> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Max(selector);
        }

        public System.Nullable<System.Int32> Max(Func<TModel, System.Nullable<System.Int32>> selector)
        {
            return Max(selector, null);
        }

        public System.Nullable<System.Int32> Max(Func<TModel, System.Nullable<System.Int32>> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Max(selector);
        }

        public System.Double Max(Func<TModel, System.Double> selector)
        {
            return Max(selector, null);
        }

        public System.Double Max(Func<TModel, System.Double> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Max(selector);
        }

        public System.Decimal Max(Func<TModel, System.Decimal> selector)
        {
            return Max(selector, null);
        }

        public System.Decimal Max(Func<TModel, System.Decimal> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Max(selector);
        }

        /// <summary>
        /// Sum of an empty row set is 0, and nullable overloads treat null values as 0 rather than
        /// returning null.
        /// </summary>
        public System.Int64 Sum(Func<TModel, System.Int64> selector)
        {
            return Sum(selector, null);
        }

        public System.Int64 Sum(Func<TModel, System.Int64> selector, System.Predicate<TModel> predicate)
        {
            // Enumerable.Sum on Int64 is checked, so a total past Int64.MaxValue throws
            // OverflowException.
            return GetRowModels(predicate).Sum(selector);
        }

        public System.Nullable<System.Decimal> Sum(Func<TModel, System.Nullable<System.Decimal>> selector)
        {
            return Sum(selector, null);
        }

        public System.Nullable<System.Decimal> Sum(Func<TModel, System.Nullable<System.Decimal>> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Sum(selector);
        }

        public System.Nullable<System.Double> Sum(Func<TModel, System.Nullable<System.Double>> selector)
        {
            return Sum(selector, null);
        }

        public System.Nullable<System.Double> Sum(Func<TModel, System.Nullable<System.Double>> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Sum(selector);
        }

        public System.Single Sum(Func<TModel, System.Single> selector)
        {
            return Sum(selector, null);
        }

        public System.Single Sum(Func<TModel, System.Single> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Sum(selector);
        }

        public System.Nullable<System.Int64> Sum(Func<TModel, System.Nullable<System.Int64>> selector)
        {
            return Sum(selector, null);
        }

        public System.Nullable<System.Int64> Sum(Func<TModel, System.Nullable<System.Int64>> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Sum(selector);
        }

        public System.Nullable<System.Single> Sum(Func<TModel, System.Nullable<System.Single>> selector)
        {
            return Sum(selector, null);
        }

        public System.Nullable<System.Single> Sum(Func<TModel, System.Nullable<System.Single>> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Sum(selector);
        }

        public System.Int32 Sum(Func<TModel, System.Int32> selector)
        {
            return Sum(selector, null);
        }

        public System.Int32 Sum(Func<TModel, System.Int32> selector, System.Predicate<TModel> predicate)
        {
            // Int32 sums are also checked: two rows of Int32.MaxValue throw OverflowException
            // instead of wrapping around.
            return GetRowModels(predicate).Sum(selector);
        }

        public System.Nullable<System.Int32> Sum(Func<TModel, System.Nullable<System.Int32>> selector)
        {
            return Sum(selector, null);
        }

        public System.Nullable<System.Int32> Sum(Func<TModel, System.Nullable<System.Int32>> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Sum(selector);
        }

        public System.Double Sum(Func<TModel, System.Double> selector)
        {
            return Sum(selector, null);
        }

        public System.Double Sum(Func<TModel, System.Double> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Sum(selector);
        }

        public System.Decimal Sum(Func<TModel, System.Decimal> selector)
        {
            return Sum(selector, null);
        }

        public System.Decimal Sum(Func<TModel, System.Decimal> selector, System.Predicate<TModel> predicate)
        {
            return GetRowModels(predicate).Sum(selector);
        }

        public System.Boolean All(Func<TModel, System.Boolean> predicate)
        {
            // LINQ All returns true when there are no rows at all.
            return GetRowModels<TModel>(null).All(predicate);
        }

        public System.Boolean Any(Func<TModel, System.Boolean> predicate)
        {
            // LINQ Any returns false when there are no rows.
            return GetRowModels<TModel>(null).Any(predicate);
        }

        public System.Collections.Generic.IEnumerable<IGrouping<TKey, TModel>> GroupBy<TKey>(Func<TModel, TKey> keySelector)
        {
            // The key selector is a compiled Func, not an expression, so this GroupBy binds to the
            // in-memory Enumerable overload.
            return DataSource.Buffer.Primary.AsQueryable<TModel>().GroupBy(keySelector);
        }

        public System.Collections.Generic.IEnumerable<IGrouping<TKey, TModel>> GroupBy<TKey>(Func<TModel, TKey> keySelector, IEqualityComparer<TKey> comparer)
        {
            // The comparer decides key equality; for instance a case-insensitive string comparer
            // puts keys "a" and "A" in one group.
            return DataSource.Buffer.Primary.AsQueryable<TModel>().GroupBy(keySelector, comparer);
        }

        public IEnumerable<IGrouping<TKey, TElement>> GroupBy<TKey, TElement>(Func<TModel, TKey> keySelector, Func<TModel, TElement> elementSelector)
        {
            // Reads rows through FindRows with a null filter instead of AsQueryable, then groups
            // the element values projected by elementSelector.
            return DataSource.Buffer.Primary.FindRows(null).Select(m => (TModel)m.Value).GroupBy(keySelector, elementSelector);
        }

        #endregion Aggregation

        #region ITrackable

        public PropertyState GetItemStatus(System.Int32 row, Expression<Func<TModel, System.Object>> selector,
            DwBuffer dwbuffer = DwBuffer.Primary)
        {
            // Only the property name is taken from the selector; the row index goes to the buffer
            // without the CheckRowIndex step that GetItem uses.
            var propertyName = selector.ExtractProperty().Name;

            var buffer = DataSource.Buffer.GetDataBuffer(dwbuffer);

            return buffer.GetPropertyState(row, propertyName);
        }

        public System.Boolean SetItem(System.Int32 row, Expression<Func<TModel, System.Object>> columnSelector, System.Object value)
        {
            var propertyName = columnSelector.ExtractProperty().Name;

            // Reduces the selector to a property name and defers to the string-based SetItem of
            // the base.
            return SetItem(row, propertyName, value);
        }

        public System.Boolean SetItemStatus(System.Int32 row, Expression<Func<TModel, System.Object>> columnSelector,
            DwBuffer bufferType, PropertyState status)
        {
            var propertyName = columnSelector.ExtractProperty().Name;

            // Same reduction, then the base string-based SetItemStatus applies the status in the
            // given buffer.
            return SetItemStatus(row, propertyName, bufferType, status);
        }

        #endregion

        #region Explicit cast operator

        public static explicit operator DataStore<TModel>(DataStore dataStore)
        {
            var dataSource = dataStore.DataSource;

            // The model types must match exactly; a base or derived type of the stored model is
            // rejected.
            if (typeof(TModel) != dataStore.DwMeta.ModelType)
            {
                throw new InvalidCastException(string.Format(Properties.Resource.DS_CONVERT_EXCEPTION, nameof(DataStore), "DataStore<" + typeof(TModel).FullName + ">"));
            }

            // The new typed wrapper receives the source's own data source object rather than a
            // copy of its rows.
            return new DataStore<TModel>(dataSource);
        }

        public static explicit operator DataStore(DataStore<TModel> dataStore)
        {
            // No type check is needed in this direction; the untyped wrapper is built over the
            // same data source.
            return new DataStore(dataStore.DataSource);
        }

        #endregion

        #region Report

        public IDataStore<TReportModel> GetReport<TReportModel>(System.Int32 row, System.String name)
        {
            // Returns null when no report exists for this row and name; otherwise the hard cast
            // throws InvalidCastException if the report's model type differs.
            var report = InternalGetReport(row, name);

            if (report != null)
                return (IDataStore<TReportModel>)report;

            return null;
        }

        #endregion Report
    }
}
