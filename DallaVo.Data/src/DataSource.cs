/*
 * Holds one model type's rows in primary, filter and delete buffers and does the buffer-side work
 * of a data source: loading initial rows from metadata, staging models for update or delete, and
 * filtering, sorting and finding rows. Derived classes supply retrieval, SQL and saving. The
 * constructor builds the buffer factory, plus an importer and an exporter that share it, and then
 * compiles the table's filter. A filter is stored either as a compiled row predicate or as a model
 * predicate, never both, so that Filter with no expression can reapply whichever one is current.
 * Sort reads its keys from the metadata's sort expression, which SetSort writes.
 */
using System.Linq.Expressions;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Threading;
using RalmeLia.Data;
using RalmeLia.Expressions;

namespace DallaVo.Data
{
    internal abstract class DataSource<TModel> : IDataSource
    {
        protected IDwMeta _dwMeta;
        /// <summary>
        /// Compiled filter over buffer rows, set from the table's filter or by SetFilter(string).
        /// It is cleared whenever a model predicate is stored, so at most one of it and
        /// _modelFilterFn is non-null.
        /// </summary>
        private Predicate<IDwRow> _dwRowfilterFn;

        /// <summary>
        /// Sort lambdas with their direction and case options, taken from the metadata's sort
        /// expression by CreateSorts. In Sort the first entry becomes the main key and later
        /// entries become tie-breakers.
        /// </summary>
        private IDictionary<LambdaDelegate, DwSortOptions> _sorts;
        protected IReadOnlyDictionary<string, ISqlParameter> _useParameters;

        /// <summary>
        /// Keys compare without regard to case, so argument names that differ only in case share
        /// one entry.
        /// </summary>
        protected readonly Dictionary<string, object> _arguments;
        protected readonly IDwDataBufferFactory _factory;
        /// <summary>
        /// Holds the Func&lt;T, bool&gt; or Predicate&lt;T&gt; given to SetFilter&lt;T&gt;;
        /// Filter(string) reapplies it only when T is TModel.
        /// </summary>
        private object _modelFilterFn;

        protected DataSource(IDataStoreBase dataStore) : this(dataStore, null)
        { }

        protected DataSource(IDataStoreBase dataStore, DataContext dataContext) : this(dataStore, dataContext, DwMetaFactory.GetDwMeta<TModel>())
        { }

        /// <summary>
        /// The store must be a DataStoreBase, because its child and compute accessors are read
        /// through a cast that throws for any other store.
        /// </summary>
        protected DataSource(IDataStoreBase dataStore, DataContext dataContext, IDwMeta dwMeta)
        {
            _dwMeta = dwMeta;
            _arguments = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

            var childAccessor = ((DataStoreBase)dataStore).ChildAccessor;
            var compute = ((DataStoreBase)dataStore).ComputeAccessor;
            DataStore = dataStore;
            DataContext = dataContext;
            // The importer and exporter are built over this same factory, so they read and write
            // the buffers that this class filters and sorts.
            _factory = new DwDataBufferFactory<TModel>(_dwMeta, compute, childAccessor);
            Importer = new DwBufferImporter<TModel>(childAccessor, _factory, _dwMeta);
            Exporter = new DwBufferExporter<TModel>(childAccessor, _factory, _dwMeta);

            CreateDwFilterFn();
        }

        /// <summary>
        /// Sets the row filter only when the table filter carries a compiled delegate; otherwise
        /// the current row filter is left unchanged. The delegate gets the store, the row and the
        /// store's retrieve arguments, and it must return a bool.
        /// </summary>
        private void CreateDwFilterFn()
        {
            var filter = _dwMeta.DataWindow.Table.Filter;
            if(filter != null && filter as IDwExpression is IDwExpression exp && exp.Delegate != null)
            {
                _dwRowfilterFn = row => (bool)exp.Delegate(this.DataStore, row, ((DataStoreBase)this.DataStore).RetrieveArguments);
            }
        }

        public DataContext DataContext { get; set; }
        public IDwMeta DwMeta { get => _dwMeta; set => _dwMeta = value; }
        public IReadOnlyDictionary<string, object> Arguments => _arguments;
        public IDwDataBufferFactory Buffer => _factory;
        public IDwBufferImporter Importer { get; }

        public IDwBufferExporter Exporter { get; }

        public IDataStoreBase DataStore { get; set; }

        /// <summary>
        /// Merges a model into the primary buffer by key and returns how many buffered rows it
        /// updated. It returns 0 when the model metadata is not a DwModelMeta, or when no row with
        /// that key exists even after retrieval.
        /// </summary>
        public int AddForUpdate(object model)
        {
            int count = 0;
            var accessor = _factory.GetModelFactory<TModel>().GetAccessor();
            var rows = _factory.Primary.FindRows(m => m.EqualsByKey(model));
            if (accessor.ModelMeta is DwModelMeta meta)
            {
                var toModel = (TModel)model;

                if (rows.Count == 0)
                {
                    // With key-only update criteria, the model is added as a new row marked NewModified,
                    // with each savable non-key column marked Modified, and no lookup is needed.
                    if (meta.UpdateWhereStrategy == UpdateWhereStrategy.KeyColumns)
                    {
                        _factory.Primary.Add(toModel, false, true);
                        var changeTracker = _factory.GetChangeTracker<TModel>();
                        changeTracker.SetModelState(toModel, ModelState.NewModified);

                        foreach (var property in meta.Properties.OfType<IUpdatableProperty>())
                        {
                            if (!property.IsKey && !property.IsIdentity && property.SaveStrategy != SaveStrategy.Ignore)
                            {
                                changeTracker.SetPropertyState(toModel, property.Index, PropertyState.Modified);
                            }
                        }

                        return 1;
                    }
                    else
                    {
                        // Other update-where strategies need the stored row, so it is retrieved by
                        // key into the primary buffer and searched again. If nothing comes back,
                        // rows stays empty and 0 is returned.
                        var retriveAdapter = new RetrieveByKeyGenerator<TModel>(this, _factory.GetModelFactory<TModel>());
                        retriveAdapter.RetrieveByKey(toModel);

                        rows = _factory.Primary.FindRows(m => m.EqualsByKey(model));
                    }
                }

                // Only savable non-key, non-identity values that differ are written, so unchanged
                // columns keep their state. With two rows matching the key, both are updated and 2
                // is returned.
                foreach (var row in rows)
                {
                    foreach (var property in meta.Properties.OfType<IUpdatableProperty>())
                    {
                        if (!property.IsKey && !property.IsIdentity && property.SaveStrategy != SaveStrategy.Ignore)
                        {
                            var oldValue = row.GetValue(property.Index);
                            var newValue = accessor.GetValue(toModel, property.Index);

                            if (!Equals(oldValue, newValue))
                            {
                                row.SetValue(property.Index, newValue, DwBuffer.Primary, true);
                            }
                        }
                    }

                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Works like AddForUpdate for deletion, but takes the update-where rule from the table
        /// metadata. With key-only criteria, a model that is not buffered goes straight into the
        /// delete buffer; otherwise its full row is retrieved by key first so that it can be moved.
        /// </summary>
        public int AddForDelete(object model)
        {
            var rows = _factory.Primary.FindRows(m => m.EqualsByKey(model));
            if (rows.Count == 0)
            {
                if (_dwMeta.DataWindow.Table.UpdateWhere == DwUpdateWhere.KeyColumns)
                {
                    _factory.Delete.Add(model, true, false);

                    return 1;
                }
                else
                {
                    var retriveAdapter = new RetrieveByKeyGenerator<TModel>(this, _factory.GetModelFactory<TModel>());
                    retriveAdapter.RetrieveByKey((TModel)model);

                    rows = _factory.Primary.FindRows(m => m.EqualsByKey(model));
                }
            }

            // Moves every matching primary row into the delete buffer and returns the result of
            // that call.
            return _factory.Primary.MoveToByRow(_factory.Delete, m => rows.Contains(m));
        }

        /// <summary>
        /// Only prepares a filter; no rows move until Filter runs. Null keeps the current row
        /// filter, empty or whitespace text clears both filters, and any other text is compiled
        /// with the metadata's expression evaluator. An exception while compiling returns false and
        /// leaves no row filter set.
        /// </summary>
        public bool SetFilter(string expression)
        {
            _modelFilterFn = null;

            if (expression != null)
            {
                _dwRowfilterFn = null;

                if (!string.IsNullOrWhiteSpace(expression))
                {
                    try
                    {
                        var compilable = ((DwMeta)_dwMeta).ExprManager.Eval as ICompilable;
                        var fn = compilable.Compile(expression);
                        if (fn != null)
                        {
                            _dwRowfilterFn = row => (bool)fn(this.DataStore, row, ((DataStoreBase)this.DataStore).RetrieveArguments);
                        }
                    }
                    catch
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Applies a new expression, or reapplies the current filter when given null. The order of
        /// preference is the row filter, then a stored model predicate, then the table's own filter
        /// expression; with none of these, every filtered row goes back to the primary buffer. An
        /// empty expression clears the stored filters, yet the table filter is still applied when
        /// the metadata has one.
        /// </summary>
        public bool Filter(string expression)
        {
            if (expression != null && !SetFilter(expression))
            {
                return false;
            }

            if (_dwRowfilterFn != null)
            {
                return Filter(_dwRowfilterFn);
            }

            if (_modelFilterFn != null)
            {
                // A stored predicate of another delegate shape or model type is skipped here, and
                // true is returned without moving any rows.
                if (_modelFilterFn is Func<TModel, bool> func)
                {
                    return Filter<TModel>(func);
                }
                else if (_modelFilterFn is Predicate<TModel> predicate)
                {
                    return Filter<TModel>(predicate);
                }
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(_dwMeta.DataWindow.Table.Filter?.Expression))
                {
                    CreateDwFilterFn();
                    if (_dwRowfilterFn != null)
                    {
                        return Filter(_dwRowfilterFn);
                    }
                }

                if (_factory.Filter.Count > 0)
                {
                    _factory.Filter.MoveTo(_factory.Primary);
                }
            }

            return true;
        }

        /// <summary>
        /// The argument is stored untyped, and the row filter is cleared so that this predicate is
        /// the one Filter(string) reapplies.
        /// </summary>
        public bool SetFilter<T>(object predicate)
        {
            _modelFilterFn = predicate;
            _dwRowfilterFn = null;
            return true;
        }

        public bool Filter<T>(Func<T, bool> predicate)
        {
            SetFilter<T>(predicate);

            // Hidden rows that now pass go back to the primary buffer first, and then every
            // primary row that fails moves out. The result therefore matches the new predicate
            // whatever the earlier filter was.
            _factory.Filter.MoveTo(_factory.Primary, m => predicate((T)m));
            _factory.Primary.MoveTo(_factory.Filter, m => !predicate((T)m));

            return true;
        }

        private bool Filter<T>(Predicate<T> predicate)
        {
            SetFilter<T>(predicate);

            _factory.Filter.MoveTo(_factory.Primary, m => predicate((T)m));
            _factory.Primary.MoveTo(_factory.Filter, m => !predicate((T)m));

            return true;
        }

        public bool FilterEx<T>(Expression<Func<T, bool>> expression)
        {
            // The expression tree is compiled again on every call.
            Func<T, bool> predicate = expression.Compile();
            return Filter(predicate);
        }

        /// <summary>
        /// Row-level form of the same two passes. It stores nothing, because callers keep the
        /// predicate in _dwRowfilterFn.
        /// </summary>
        private bool Filter(Predicate<IDwRow> predicate)
        {
            _factory.Filter.MoveToByRow(_factory.Primary, m => predicate(m));
            ((DwDataBuffer<TModel>)_factory.Primary).MoveToByRow(_factory.Filter, row => !predicate(row));

            return true;
        }

        /// <summary>
        /// Writes the expression into the metadata's sort and flags the primary buffer to rebuild
        /// its ordering. Blank input changes nothing and returns false.
        /// </summary>
        public bool SetSort(string expression)
        {
            if (!string.IsNullOrWhiteSpace(expression))
            {
                _dwMeta.DataWindow.Table.Sort.Expression = expression;
                ((DwDataPrimaryBuffer<TModel>)_factory.Primary).IsRebuildOrderable = true;

                return true;
            }

            return false;
        }

        /// <summary>
        /// func evaluates one sort lambda against a row to produce that row's key. Without parsed
        /// sorts or a pending rebuild, the primary buffer is sorted by its existing ordering.
        /// Otherwise the first entry becomes OrderBy or OrderByDescending and each later entry is
        /// chained as ThenBy or ThenByDescending. For example, an ascending entry followed by a
        /// descending one gives OrderBy then ThenByDescending, which Sort then applies.
        /// </summary>
        public bool Sort(string expression, Func<LambdaDelegate, IDwRow, object> func)
        {
            IOrderable<TModel> orderable = null;
            var primary = (DwDataPrimaryBuffer<TModel>)_factory.Primary;
            if (!string.IsNullOrWhiteSpace(expression))
            {
                SetSort(expression);
            }

            CreateSorts();
            if (_sorts == null || (primary.IsRebuildOrderable) == false)
            {
                return primary.Sort();
            }

            foreach (var item in _sorts)
            {
                if (orderable == null)
                {
                    orderable = item.Value.IsAscending
                            ? primary.OrderBy<object>(row => func(item.Key, row), item.Value.IsIgnoreCase)
                            : primary.OrderByDescending<object>(row => func(item.Key, row), item.Value.IsIgnoreCase);
                }
                else
                {
                    var ordered = (DwDataOrderable<TModel>)orderable;
                    orderable = item.Value.IsAscending
                            ? ordered.ThenBy<object>(row => func(item.Key, row), item.Value.IsIgnoreCase)
                            : ordered.ThenByDescending<object>(row => func(item.Key, row), item.Value.IsIgnoreCase);
                }
            }

            return primary.Sort();
        }

        /// <summary>
        /// A blank sort expression leaves in place any _sorts kept from an earlier call.
        /// </summary>
        private void CreateSorts()
        {
            if (_dwMeta.DataWindow.Table.Sort is IExpressionable<string> sort && !string.IsNullOrWhiteSpace(sort.Expression))
            {
                _sorts = ((DwSortExpression)sort).Lambdas;
            }
        }

        /// <summary>
        /// Data whose elements are of the model type is added as model instances; any other array
        /// is read as a flat list of column values.
        /// </summary>
        public void InitData()
        {
            if (_dwMeta.Data != null && _dwMeta.Data.Length != 0)
            {
                if (_dwMeta.Data.GetType().GetElementType() == _dwMeta.ModelType)
                {
                    InitPocoModelData();
                }
                else
                {
                    InitDynamicModelData();
                }
            }
        }

        private void InitPocoModelData()
        {
            if (_dwMeta.Data != null && _dwMeta.Data.Length != 0)
            {
                foreach (var item in _dwMeta.Data)
                {
                    _factory.Primary.Add(item, false, false);
                }
            }
        }

        /// <summary>
        /// Data is read row by row, one value per column. With 3 columns and 7 values, 7 / 3 gives
        /// 2 rows built from values 0 to 5, and the seventh value is ignored. Columns are matched
        /// to properties by name, ignoring case, and a column with no matching property or a null
        /// value leaves the property at its default.
        /// </summary>
        private void InitDynamicModelData()
        {
            var columns = _dwMeta.DataWindow.Table.Columns;
            if (columns.Count < 1 || _dwMeta.Data?.Length < 1)
            {
                return;
            }

            var modelFactory = _factory.GetModelFactory<TModel>();
            var accessor = modelFactory.GetAccessor();
            for (int i = 0, j = 0; i < _dwMeta.Data.Length / columns.Count; i++)
            {
                var model = modelFactory.Create();
                for (int k = 0; k < columns.Count && j < _dwMeta.Data.Length; k++, j++)
                {
                    var propertyMeta = accessor.ModelMeta.Properties.FirstOrDefault(m => m.Name.Equals(columns[k].Name, StringComparison.OrdinalIgnoreCase));
                    var value = _dwMeta.Data[j];
                    if (propertyMeta != null && value != null)
                    {
                        // Strings are converted with ChangeType; other values use TryConvert and
                        // are skipped when the conversion fails.
                        if (value is string str)
                        {
                            // The text "null", in any case, means no value, so the property stays
                            // unset.
                            if (!"null".Equals(str, StringComparison.OrdinalIgnoreCase))
                            {
                                var result = DwExtensions.ChangeType(str, propertyMeta.DataType);
                                accessor.SetValue(model, propertyMeta.Name, result);
                            }
                        }
                        else if (ValueConvert.TryConvert(value, propertyMeta.DataType, out var converted))
                        {
                            accessor.SetValue(model, propertyMeta.Name, converted);
                        }
                    }
                }

                _factory.Primary.Add(model, false, false);
            }
        }

        /// <summary>
        /// Looks for the model in the primary, filter and delete buffers, in that order, using each
        /// list's IndexOf. On success, index is the position within the buffer named by bufferType.
        /// When the model is not found, null is returned with a negative index and bufferType
        /// Primary.
        /// </summary>
        public IDwRow GetDwRow(object model, out int index, out DwBuffer bufferType)
        {
            IList list = Buffer.Primary;
            index = list.IndexOf(model);
            if (index < 0)
            {
                list = Buffer.Filter;
                index = list.IndexOf(model);
                if (index < 0)
                {
                    list = Buffer.Delete;
                    index = list.IndexOf(model);
                    if (index > -1)
                    {
                        bufferType = DwBuffer.Delete;
                        return Buffer.Delete.GetRow(index);
                    }
                }
                else
                {
                    bufferType = DwBuffer.Filter;
                    return Buffer.Filter.GetRow(index);
                }
            }
            else
            {
                bufferType = DwBuffer.Primary;
                return Buffer.Primary.GetRow(index);
            }

            bufferType = DwBuffer.Primary;

            return null;
        }

        /// <summary>
        /// When this instance is not in any buffer, the change tracker maps it to its current model
        /// and the search runs again with that model. If the tracker is not a
        /// DwBufferChangeTracker, null is returned.
        /// </summary>
        public IDwRow GetDwRow(object model, out DwBuffer bufferType)
        {
            var row = GetDwRow(model, out var index, out bufferType);
            if (index < 0 && Buffer.GetChangeTracker<TModel>() is DwBufferChangeTracker<TModel> tracker)
            {
                var current = tracker.GetCurrentModel((TModel)model);
                row = GetDwRow(current, out index, out bufferType);
            }

            return row;
        }

        public abstract int ReselectRow(int rowIndex);
        public abstract Task<int> ReselectRowAsync(int rowIndex, CancellationToken cancellationToken = default);

        public abstract int Retrieve(object[] arguments);
        public abstract Task<int> RetrieveAsync(object[] arguments, CancellationToken cancellationToken = default);

        public abstract int RetrieveByKey(object[] arguments);
        public abstract Task<int> RetrieveByKeyAsync(object[] arguments, CancellationToken cancellationToken = default);

        public abstract int RetrieveByKeyFromModel(object model);
        public abstract Task<int> RetrieveByKeyFromModelAsync(object model, CancellationToken cancellationToken = default);

        public abstract int RetrieveByPage(int currentIndex, int pageSize, object[] arguments);
        public abstract Task<int> RetrieveByPageAsync(int currentIndex, int pageSize, object[] arguments, CancellationToken cancellationToken = default);

        public abstract int RetrieveNested(Func<IReadOnlyDictionary<string, ISqlParameter>, object[]> callback);
        public abstract Task<int> RetrieveNestedAsync(Func<IReadOnlyDictionary<string, ISqlParameter>, object[]> callback, CancellationToken cancellationToken = default);

        public abstract bool SetSqlSelect(string statement, bool isValidation);
        public abstract UpdateResult SaveChanges(bool resetState = true);
        public abstract Task<UpdateResult> SaveChangesAsync(bool resetState = true);
        public abstract Task<UpdateResult> SaveChangesAsync(bool resetState, CancellationToken cancellationToken = default);

        public abstract int Track(IModelEntry modelEntry);
        public abstract int Track(IEnumerable<IModelEntry> modelEntries);

        public abstract string SqlSelectText { get; }

        public abstract bool CanRetrieve { get; }

        /// <summary>
        /// Clears the arguments and the sort lambdas, then disposes the buffer factory.
        /// </summary>
        public virtual void Dispose()
        {
            _arguments.Clear();
            _sorts?.Clear();
            _factory.Dispose();
        }
    }
}
