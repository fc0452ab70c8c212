using RalmeLia.Commons;
using RalmeLia.Data;
using RalmeLia.Expressions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static RalmeLia.Data.DataContext;

namespace DallaVo.Data
{
    /// <summary>
    /// Provides a base implementation for data storage and manipulation in the DallaVo framework.
    /// </summary>
    public abstract class DataStoreBase : IDataStoreBase, IMapperTrackable
    {
        internal IDataSource _source;

        protected abstract bool IsGeneric { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataStoreBase"/> class.
        /// </summary>
        protected DataStoreBase()
        {
            OnInitializeSource(string.Empty);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataStoreBase"/> class with the specified model type.
        /// </summary>
        /// <param name="modelType">The type of the model to use.</param>
        protected DataStoreBase(Type modelType)
        {
            Check.NotNull(modelType, nameof(modelType));
            OnInitializeSource(string.Empty, modelType);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataStoreBase"/> class with the specified model type and data context.
        /// </summary>
        /// <param name="modelType">The type of the model to use.</param>
        /// <param name="context">The data context to use.</param>
        protected DataStoreBase(Type modelType, DataContext context)
        {
            Check.NotNull(modelType, nameof(modelType));
            Check.NotNull(context, nameof(context));
            OnInitializeSource(string.Empty, modelType, null, context);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataStoreBase"/> class with the specified name.
        /// </summary>
        /// <param name="name">The name of the data source.</param>
        protected DataStoreBase(string name)
        {
            Check.NotNull(name, nameof(name));
            OnInitializeSource(name);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataStoreBase"/> class with the specified name and data context.
        /// </summary>
        /// <param name="name">The name of the data source.</param>
        /// <param name="context">The data context to use.</param>
        protected DataStoreBase(string name, DataContext context)
        {
            Check.NotNull(name, nameof(name));
            Check.NotNull(context, nameof(context));
            OnInitializeSource(name, null, null, context);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataStoreBase"/> class with the specified data window meta.
        /// </summary>
        /// <param name="dwMeta">The data window meta to use.</param>
        protected DataStoreBase(IDwMeta dwMeta)
        {
            Check.NotNull(dwMeta, nameof(dwMeta));
            OnInitializeSource(string.Empty, null, dwMeta);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataStoreBase"/> class with the specified data window meta and data context.
        /// </summary>
        /// <param name="dwMeta">The data window meta to use.</param>
        /// <param name="context">The data context to use.</param>
        protected DataStoreBase(IDwMeta dwMeta, DataContext context)
        {
            Check.NotNull(dwMeta, nameof(dwMeta));
            Check.NotNull(context, nameof(context));
            OnInitializeSource(string.Empty, null, dwMeta, context);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataStoreBase"/> class with the specified data source.
        /// </summary>
        /// <param name="dataSource">The data source to use.</param>
        internal DataStoreBase(IDataSource dataSource)
        {
            // This constructor only attaches an existing source. It does not create the compute or
            // child accessors or the retrieve arguments, so members that use them must not be
            // called on an instance built this way.
            _source = dataSource;
        }

        /// <summary>
        /// Initializes the data source with the specified parameters.
        /// </summary>
        /// <param name="name">The name of the data source.</param>
        /// <param name="modelType">The type of the model to use.</param>
        /// <param name="dwMeta">The data window meta to use.</param>
        /// <param name="context">The data context to use.</param>
        protected void OnInitializeSource(string name, Type modelType = null, IDwMeta dwMeta = null, DataContext context = null)
        {
            // The accessors are created before the data source so they exist even when no source
            // can be built. That happens with the parameterless constructor, which passes an empty
            // name.
            ComputeAccessor = new DwComputeAccessor(this, IsGeneric);
            ChildAccessor = new DwChildWindowAccessor(this, IsGeneric);
            _source = CreateDataSource(name, modelType, dwMeta, context);
            if (_source != null)
            {
                (GetExpressionManager() as DwExpressionManager).ExpressionDelegate = (fn, exprSource) => fn(this, CurrentRow, exprSource);
                // Argument names match case-insensitively. A definition that lists the same name
                // twice, in any case, keeps only the first. Values start as null until a retrieve
                // or sort supplies them.
                RetrieveArguments = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                if (_source.DataStore.DwMeta.DataWindow.Table.Arguments != null)
                {
                    foreach (var arg in _source.DataStore.DwMeta.DataWindow.Table.Arguments)
                    {
                        if (!RetrieveArguments.ContainsKey(arg.Key))
                        {
                            RetrieveArguments.Add(arg.Key, null);
                        }
                    }
                }
            }
        }

        internal virtual IDataSource CreateDataSource(string name, Type modelType, IDwMeta dwMeta, DataContext context)
        {
            if (dwMeta != null)
            {
                return DataSourceFactory.Create(this, dwMeta, context);
            }
            else if (modelType != null)
            {
                return DataSourceFactory.Create(this, modelType, context);
            }
            else if (!string.IsNullOrEmpty(name))
            {
                return DataSourceFactory.Create(this, name, context);
            }
            // With no meta, model type or name there is no source. Any later use of DataSource
            // then throws InvalidOperationException.
            return null;
        }

        /// <summary>
        /// Occurs when a row is about to be deleted.
        /// </summary>
        public event DwEventHandler<object, DwRowChangeEventArgs> RowDeleting;

        /// <summary>
        /// Occurs after a row has been deleted.
        /// </summary>
        public event DwEventHandler<object, DwRowChangeEventArgs> RowDeleted;

        /// <summary>
        /// Occurs when data retrieval is about to start.
        /// </summary>
        public event DwEventHandler<object, DwRetrieveEventArgs> RetrieveStart;

        /// <summary>
        /// Occurs when data retrieval has ended.
        /// </summary>
        public event DwEventHandler<object, DwRetrieveEventArgs> RetrieveEnd;

        /// <summary>
        /// Occurs when an update operation is about to start.
        /// </summary>
        public event DwEventHandler<object, DwUpdateEventArgs> UpdateStart;

        /// <summary>
        /// Occurs when an update operation has ended.
        /// </summary>
        public event DwEventHandler<object, DwUpdateEventArgs> UpdateEnd;

        /// <summary>
        /// Invokes the <see cref="RowDeleting"/> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        public void OnRowDeleting(object sender, DwRowChangeEventArgs e)
        {
            RowDeleting?.Invoke(sender, e);
        }

        /// <summary>
        /// Invokes the <see cref="RowDeleted"/> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        public void OnRowDeleted(object sender, DwRowChangeEventArgs e)
        {
            RowDeleted?.Invoke(sender, e);
        }

        /// <summary>
        /// Invokes the <see cref="RetrieveStart"/> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        public void OnRetrieveStart(object sender, DwRetrieveEventArgs e)
        {
            RetrieveStart?.Invoke(sender, e);
        }

        /// <summary>
        /// Invokes the <see cref="RetrieveEnd"/> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        public void OnRetrieveEnd(object sender, DwRetrieveEventArgs e)
        {
            RetrieveEnd?.Invoke(sender, e);
        }

        /// <summary>
        /// Invokes the <see cref="UpdateStart"/> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        public void OnUpdateStart(object sender, DwUpdateEventArgs e)
        {
            UpdateStart?.Invoke(sender, e);
        }

        /// <summary>
        /// Invokes the <see cref="UpdateEnd"/> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        public void OnUpdateEnd(object sender, DwUpdateEventArgs e)
        {
            UpdateEnd?.Invoke(sender, e);
        }

        /// <summary>
        /// Gets the total number of rows in the primary, filter, and delete buffers.
        /// </summary>
        public int TotalCount => DataSource.Buffer.Primary.Count + DataSource.Buffer.Filter.Count + DataSource.Buffer.Delete.Count;

        /// <summary>
        /// Gets the number of rows in the filter buffer.
        /// </summary>
        public int FilteredCount => DataSource.Buffer.Filter.Count;

        /// <summary>
        /// Gets the number of rows in the delete buffer.
        /// </summary>
        public int DeletedCount => DataSource.Buffer.Delete.Count;

        /// <summary>
        /// Gets the number of modified rows in the buffers.
        /// </summary>
        public int ModifiedCount => DataSource.Buffer.ModifiedCount();

        /// <summary>
        /// Gets the index of the current row in the primary buffer.
        /// </summary>
        public int Index => DataSource.Buffer.Primary.Index;

        /// <summary>
        /// Gets the number of rows in the primary buffer.
        /// </summary>
        public int RowCount => DataSource.Buffer.Primary.Count;

        /// <summary>
        /// Gets the data importer for the current data source.
        /// </summary>
        internal IDwBufferImporter DataImporter => DataSource.Importer;

        /// <summary>
        /// Gets the data exporter for the current data source.
        /// </summary>
        internal IDwBufferExporter DataExporter => DataSource.Exporter;

        /// <summary>
        /// Gets or sets the compute accessor for the current data source.
        /// </summary>
        internal IDwComputeAccessor ComputeAccessor { get; set; }

        /// <summary>
        /// Gets or sets the child window accessor for the current data source.
        /// </summary>
        internal IDwChildWindowAccessor ChildAccessor { get; set; }

        /// <summary>
        /// Gets the current row in the primary buffer.
        /// </summary>
        internal IDwRow CurrentRow => GetRow(Index);

        /// <summary>
        /// Gets the retrieve arguments for the current data source.
        /// </summary>
        internal IDictionary<string, object> RetrieveArguments { get; private set; }

        /// <summary>
        /// Gets the row at the specified index in the primary buffer.
        /// </summary>
        /// <param name="index">The index of the row.</param>
        /// <returns>The row at the specified index.</returns>
        internal IDwRow GetRow(int index)
        {
            // Negative indexes, including -1 for no current row, give null. Indexes past the end
            // are clamped to the last row.
            if (index >= 0)
            {
                var dw = DataSource.Buffer.Primary;
                index = CheckRowIndex(dw, index);
                return dw.GetRow(index);
            }
            return null;
        }

        /// <summary>
        /// Gets the rows in the primary buffer as a queryable collection.
        /// </summary>
        /// <returns>A queryable collection of rows.</returns>
        internal IQueryable<IDwRow> GetRowsQueryable()
        {
            // FindRows(null) is treated as no filter, so every primary row is returned.
            return DataSource.Buffer.Primary.FindRows(null).AsQueryable();
        }

        /// <summary>
        /// Gets the index of the specified row in the primary buffer.
        /// </summary>
        /// <param name="row">The row to find.</param>
        /// <returns>The index of the row.</returns>
        internal int IndexOfRow(IDwRow row)
        {
            return DataSource.Buffer.Primary.IndexOf(row);
        }

        /// <summary>
        /// Gets or sets the data source for the current instance.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown when the data source is not set.</exception>
        internal IDataSource DataSource
        {
            get
            {
                if (_source == null)
                    throw new InvalidOperationException(Properties.Resource.NOSOURCE_EXCEPTION);
                return _source;
            }
            set
            {
                _source = value;
            }
        }

        /// <summary>
        /// Retrieves nested data from the specified source.
        /// </summary>
        /// <param name="source">The source data source.</param>
        /// <param name="index">The index of the row.</param>
        /// <param name="nestedArguments">The nested arguments for the data source.</param>
        /// <returns>The number of rows retrieved.</returns>
        internal int RetrieveNested(IDataSource source, int index, IReadOnlyList<string> nestedArguments)
        {
            DataSource.Buffer.ClearBuffers();
            // Composite handling applies when either the parent or this child is composite. Only
            // the non-composite pair goes through the report path, which binds arguments from the
            // parent row.
            if (source.DwMeta.DataWindow.Processing == DwStyle.Composite || DwMeta.DataWindow.Processing == DwStyle.Composite)
            {
                return RetrieveNestedComposiste(source, index, nestedArguments);
            }
            else
            {
                return RetrieveNestedReport(source, index, nestedArguments);
            }
        }

        /// <summary>
        /// Asynchronously retrieves nested data from the specified source.
        /// </summary>
        /// <param name="source">The source data source.</param>
        /// <param name="index">The index of the row.</param>
        /// <param name="nestedArguments">The nested arguments for the data source.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task that represents the asynchronous retrieve operation. The task result contains the number of rows retrieved.</returns>
        internal Task<int> RetrieveNestedAsync(IDataSource source, int index, IReadOnlyList<string> nestedArguments, CancellationToken cancellationToken = default)
        {
            DataSource.Buffer.ClearBuffers();
            if (source.DwMeta.DataWindow.Processing == DwStyle.Composite || DwMeta.DataWindow.Processing == DwStyle.Composite)
            {
                return RetrieveNestedComposisteAsync(source, index, nestedArguments, cancellationToken);
            }
            else
            {
                return RetrieveNestedReportAsync(source, index, nestedArguments, cancellationToken);
            }
        }

        private int RetrieveNestedComposiste(IDataSource source, int index, IReadOnlyList<string> nestedArguments)
        {
            // A child with no declared arguments is retrieved without parameters. The nested
            // argument list is ignored in that case.
            if (DwMeta.DataWindow.Table.Arguments.Count == 0)
            {
                return Retrieve();
            }
            else
            {
                var parms = BuildParameter(source, nestedArguments.ToList(), index);
                return Retrieve(parms);
            }
        }

        private Task<int> RetrieveNestedComposisteAsync(IDataSource source, int index, IReadOnlyList<string> nestedArguments, CancellationToken cancellationToken = default)
        {
            if (DwMeta.DataWindow.Table.Arguments.Count == 0)
            {
                return RetrieveAsync(new object[0], cancellationToken);
            }
            else
            {
                var parms = BuildParameter(source, nestedArguments.ToList(), index);
                return RetrieveAsync(parms, cancellationToken);
            }
        }

        private int RetrieveNestedReport(IDataSource source, int index, IReadOnlyList<string> nestedArguments)
        {
            var rowsRetrieved = DataSource.RetrieveNested(useParameters =>
            {
                // When the nested report names no arguments, the names the data source says it
                // uses are taken in order and looked up in the parent.
                IList<string> Arguments = nestedArguments.Any() ? nestedArguments.ToList() : useParameters.Keys.ToList();
                return BuildParameter(source, Arguments, index);
            });

            RetrieveDddwChild();
            RetrieveReportChild();
            return rowsRetrieved;
        }

        private async Task<int> RetrieveNestedReportAsync(IDataSource source, int index, IReadOnlyList<string> nestedArguments, CancellationToken cancellationToken = default)
        {
            var rowsRetrieved = await DataSource.RetrieveNestedAsync(useParameters =>
            {
                // Same argument selection as the synchronous report path.
                IList<string> Arguments = nestedArguments.Any() ? nestedArguments.ToList() : useParameters.Keys.ToList();
                return BuildParameter(source, Arguments, index);
            }, cancellationToken);

            // The drop-down and nested-report retrieves run after the rows are loaded and are
            // part of the returned task.
            await RetrieveDddwChildAsync(cancellationToken);
            await RetrieveReportChildAsync(cancellationToken);
            return rowsRetrieved;
        }

        private object[] BuildParameter(IDataSource source, IList<string> arguments, int index)
        {
            var parameters = new List<object>();

            // Snapshot of the source's argument names in their stored order. It is used for the
            // positional fallback below when the name requested by the nested report is not among
            // them.
            var retrieveDefaultArgumentKeys = source.Arguments.Keys.ToList();

            for (int i = 0; i < arguments.Count; i++)
            {
                var isContain = source.Arguments.TryGetValue(arguments[i], out var sparam);

                // Handle case where mainstay parameter does not exist , use the default argument keys instead to retrive value
                if (!isContain && index < 0 && i < retrieveDefaultArgumentKeys.Count)
                {
                    // Positional fallback, taken only for composite-level calls (index < 0).
                    // Argument i takes the source's i-th argument value. Example: nested arguments
                    // ["a","b"] against source arguments ["x","y"] give the values of x and y.
                    sparam = source.Arguments[retrieveDefaultArgumentKeys[i]];
                    isContain = true;
                }

                if (isContain)
                {
                    // A source argument can hold a dictionary of values keyed by argument name. In
                    // that case the value is looked up by the requested name. When the name is
                    // missing from the dictionary, nothing is added and the parameter list gets
                    // shorter.
                    if (sparam is IDictionary<string, object> mparam)
                    {
                        if (mparam.TryGetValue(arguments[i], out var svalue))
                        {
                            parameters.Add(svalue);
                        }
                    }
                    else
                    {
                        parameters.Add(sparam);
                    }
                }
                else if (index >= 0 && source.Buffer.GetModelMeta().Contains(arguments[i]))
                {
                    var svalue = source.Buffer.Primary.GetValue(index, arguments[i]);
                    parameters.Add(svalue);
                }
            }

            return parameters.ToArray();
        }

        internal IDwExpressionManager GetExpressionManager()
        {
            return (DataSource.DwMeta as DwMeta)?.ExprManager;
        }
        internal int CheckRowIndex(IDwDataBuffer buffer, int index, bool insert = false)
        {
            // Clamps an index into the buffer's range. Below -1 it becomes -1. Past the end it
            // becomes the last row, or Count when inserting, so the row appends. Example: Count 5,
            // index 9 gives 4, or 5 with insert. An empty buffer gives 0 without insert, which is
            // still not a valid row.
            if (index < -1)
            {
                index = -1;
            }
            else if (index >= buffer.Count)
            {
                if (insert)
                    index = buffer.Count;
                else
                    index = (buffer.Count) > 0 ? buffer.Count - 1 : 0;
            }
            return index;
        }
        internal bool CheckRowIndex(IDwDataBuffer buffer, ref int startRow, ref int endRow)
        {
            // A start past the end is rejected outright instead of clamped. Otherwise a range
            // starting after the last row would collapse onto the last row. Example: Count 3,
            // start 7, end 9 gives false. Count 3, start 1, end 9 gives start 1, end 2.
            if (startRow >= buffer.Count)
            {
                return false;
            }
            else
            {
                startRow = CheckRowIndex(buffer, startRow);
                endRow = CheckRowIndex(buffer, endRow);
                // After clamping, the range must be non-empty and ordered. A negative start or
                // end, or end before start, fails. An empty buffer always fails here.
                return buffer.Count > 0 && startRow >= 0 && endRow >= 0 && endRow >= startRow && startRow < buffer.Count;
            }
        }

        protected IEnumerable<TModel> GetRowModels<TModel>(Predicate<TModel> predicate)
        {
            var primaryBuffer = DataSource.Buffer.Primary;
            var q = primaryBuffer.FindRows(null, false);
            if (predicate != null)
            {
                // The predicate and the cast run lazily, when the result is enumerated, not when
                // this method returns.
                q = q.Where(m => predicate((TModel)m.Value));
            }
            return q.Select(m => (TModel)m.Value);
        }

        /// <summary>
        /// Returns value from specific cell in the buffer.
        /// </summary>
        /// <param name="row">The row index.</param>
        /// <param name="column">The column name.</param>
        /// <param name="bufferType">The buffer to read from.</param>
        /// <param name="isOriginalValue">Whether to return the original value.</param>
        /// <returns>The value of the cell.</returns>
        protected object GetValue(int row, string column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
        {
            var buffer = DataSource.Buffer.GetDataBuffer(bufferType);
            return buffer.GetValue(row, column, isOriginalValue);
        }

        protected object GetValue(int row, short column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
        {
            var buffer = DataSource.Buffer.GetDataBuffer(bufferType);
            return buffer.GetValue(row, column, isOriginalValue);
        }

        protected string CheckColumnName(string columnName)
        {
            var column = DwMeta.Columns.Find(columnName);
            if (column != null)
            {
                // column is found in table sql, this could be an alias, find the acutal column name which is the source column name.
                // Get the actual column by ID to get its source column name
                var dwColumn = DwMeta.DataWindow.Table.FindColumnById(column.ID);
                if (dwColumn != null) return dwColumn.Name;

                // The column exists in the select but has no table column with its ID, so the
                // lookup fails loudly instead of using the alias.
                throw new KeyNotFoundException($"Column '{columnName}' not found.");
            }
            // Names not found among the columns are passed through unchanged for the buffer to
            // resolve or reject.
            return columnName;
        }

        protected TValue GetValue<TValue>(int row, string column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
        {

            // Removing aliases that are not visible
            column = CheckColumnName(column);
            // The raw cell value is converted to TValue through Utils.ChangeType rather than a
            // plain cast, so numeric and string values can be read as another type.
            return (TValue)Utils.ChangeType(GetValue(row, column, bufferType, isOriginalValue), typeof(TValue));
        }

        protected TValue GetValue<TValue>(int row, short column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
        {
            return (TValue)Utils.ChangeType(GetValue(row, column, bufferType, isOriginalValue), typeof(TValue));
        }

        /// <summary>
        /// Removes the specified model from the primary buffer and moves it to the delete buffer.
        /// </summary>
        /// <typeparam name="TModel">The type of the model.</typeparam>
        /// <param name="item">The model to remove.</param>
        /// <returns>True if the removal was successful; otherwise, false.</returns>
        protected bool Remove<TModel>(TModel item)
        {
            var primaryBuffer = DataSource.Buffer.Primary;
            var deleteBuffer = DataSource.Buffer.Delete;
            // The event carries the primary row count before the delete, not the index of the row
            // being removed.
            var args = new DwRowChangeEventArgs(primaryBuffer.Count, DwRowAction.Delete);
            OnRowDeleting(this, args);
            if (args.IsCancel == false)
            {
                // The model is located by list identity in the primary buffer. A model that is not
                // there returns false without raising RowDeleted.
                int itemIndex = primaryBuffer.IndexOf(item);
                // The last argument of MoveTo is passed as true on every delete path here.
                if (itemIndex > -1 && primaryBuffer.MoveTo(deleteBuffer, itemIndex, true))
                {
                    args.IsSuccess = true;
                    OnRowDeleted(this, args);
                }
            }
            return args.IsSuccess;
        }

        /// <summary>
        /// Removes all models that match the specified predicate from the primary buffer and moves them to the delete buffer.
        /// </summary>
        /// <typeparam name="TModel">The type of the models.</typeparam>
        /// <param name="predicate">The predicate to match models.</param>
        /// <returns>The number of models removed.</returns>
        protected int RemoveAll<TModel>(Predicate<TModel> predicate)
        {
            var primaryBuffer = DataSource.Buffer.Primary;
            var deleteBuffer = DataSource.Buffer.Delete;
            var args = new DwRowChangeEventArgs(primaryBuffer.Count, DwRowAction.Delete);
            OnRowDeleting(this, args);
            if (args.IsCancel == false)
            {
                // RowDeleting and RowDeleted fire once for the whole batch, not once per row.
                // RowDeleted fires only if at least one row moved.
                var rows = primaryBuffer.MoveTo(deleteBuffer, m => predicate((TModel)m), true);
                if (rows > 0)
                {
                    args.IsSuccess = true;
                    OnRowDeleted(this, args);
                }
                return rows;
            }
            return 0;
        }

        /// <summary>
        /// Removes the model at the specified index from the primary buffer and moves it to the delete buffer.
        /// </summary>
        /// <param name="index">The index of the model to remove.</param>
        public void RemoveAt(int index)
        {
            var primaryBuffer = DataSource.Buffer.Primary;
            var deleteBuffer = DataSource.Buffer.Delete;
            var args = new DwRowChangeEventArgs(primaryBuffer.Count, DwRowAction.Delete);
            OnRowDeleting(this, args);
            if (args.IsCancel == false)
            {
                // RowDeleted fires here even when the move failed. Handlers must check IsSuccess.
                args.IsSuccess = primaryBuffer.MoveTo(deleteBuffer, index, true);
                OnRowDeleted(this, args);
            }
        }

        /// <summary>
        /// Saves changes to the data source and returns the number of affected rows.
        /// </summary>
        /// <param name="resetFlag">Indicates whether to reset the update flags after saving.</param>
        /// <returns>The number of rows affected by the save operation.</returns>
        public int Update(bool resetFlag = true)
        {
            var dbResult = InternalUpdate(resetFlag);
            if (dbResult.Cancelled)
                return -1;
            // Returns -1 when an UpdateStart handler cancels. Otherwise it returns deletes plus
            // inserts plus modifies. Example: 2 deleted, 1 inserted, 4 modified gives 7.
            return dbResult.DeletedCount + dbResult.InsertedCount + dbResult.ModifiedCount;
        }

        /// <summary>
        /// Asynchronously saves changes to the data source and returns a task that represents the asynchronous operation. 
        /// The task result contains the number of affected rows.
        /// </summary>
        /// <param name="resetFlag">Indicates whether to reset the update flag after saving changes.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the number of affected rows.</returns>
        public Task<int> UpdateAsync(bool resetFlag = true)
        {
            return UpdateAsync(resetFlag, default);
        }

        /// <summary>
        /// Asynchronously saves changes to the data source and returns a task that represents the asynchronous operation. 
        /// The task result contains the number of affected rows.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the number of affected rows.</returns>
        public Task<int> UpdateAsync(CancellationToken cancellationToken)
        {
            return UpdateAsync(true, cancellationToken);
        }

        /// <summary>
        /// Asynchronously saves changes to the data source and returns a task that represents the asynchronous operation. 
        /// The task result contains the number of affected rows.
        /// </summary>
        /// <param name="resetFlag">Indicates whether to reset the update flag after saving changes.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the number of affected rows.</returns>
        public async Task<int> UpdateAsync(bool resetFlag, CancellationToken cancellationToken)
        {
            var dbResult = await InternalUpdateAsync(resetFlag, cancellationToken);
            if (dbResult.Cancelled)
                return -1;
            return dbResult.DeletedCount + dbResult.InsertedCount + dbResult.ModifiedCount;
        }

        /// <summary>
        /// Saves changes to the data source using the specified <see cref="UpdateSqlStrategy"/> and returns the number of affected rows.
        /// </summary>
        /// <param name="updateSqlStrategy">The update SQL strategy to use.</param>
        /// <param name="resetFlag">Indicates whether to reset the update flags after saving.</param>
        /// <returns>The number of rows affected by the save operation.</returns>
        public int Update(UpdateSqlStrategy updateSqlStrategy, bool resetFlag = true)
        {
            // The strategy is written into the table definition and stays in effect for later
            // Update calls that pass no strategy.
            if (updateSqlStrategy == UpdateSqlStrategy.Update)
                DwMeta.DataWindow.Table.UpdateKeyInPlace = true;
            else
                DwMeta.DataWindow.Table.UpdateKeyInPlace = false;
            return Update(resetFlag);
        }


        /// <summary>
        /// Asynchronously saves changes to the data source using the specified <see cref="UpdateSqlStrategy"/> and returns a task that represents the asynchronous operation. 
        /// The task result contains the number of affected rows.
        /// </summary>
        /// <param name="updateSqlStrategy">The update SQL strategy to use.</param>
        /// <param name="resetFlag">Indicates whether to reset the update flag after saving changes.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the number of affected rows.</returns>
        public Task<int> UpdateAsync(UpdateSqlStrategy updateSqlStrategy, bool resetFlag = true)
        {
            return UpdateAsync(updateSqlStrategy, resetFlag, default);
        }

        /// <summary>
        /// Asynchronously saves changes to the data source using the specified <see cref="UpdateSqlStrategy"/> and returns a task that represents the asynchronous operation. 
        /// The task result contains the number of affected rows.
        /// </summary>
        /// <param name="updateSqlStrategy">The update SQL strategy to use.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the number of affected rows.</returns>
        public Task<int> UpdateAsync(UpdateSqlStrategy updateSqlStrategy, CancellationToken cancellationToken)
        {
            return UpdateAsync(updateSqlStrategy, true, cancellationToken);
        }

        /// <summary>
        /// Asynchronously saves changes to the data source using the specified <see cref="UpdateSqlStrategy"/> and returns a task that represents the asynchronous operation. 
        /// The task result contains the number of affected rows.
        /// </summary>
        /// <param name="updateSqlStrategy">The update SQL strategy to use.</param>
        /// <param name="resetFlag">Indicates whether to reset the update flag after saving changes.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the number of affected rows.</returns>
        public Task<int> UpdateAsync(UpdateSqlStrategy updateSqlStrategy, bool resetFlag, CancellationToken cancellationToken)
        {
            // Like the synchronous overload, this changes the table setting persistently before
            // saving.
            if (updateSqlStrategy == UpdateSqlStrategy.Update)
                DwMeta.DataWindow.Table.UpdateKeyInPlace = true;
            else
                DwMeta.DataWindow.Table.UpdateKeyInPlace = false;
            return UpdateAsync(resetFlag, cancellationToken);
        }

        public int ReselectRow(int row)
        {
            return DataSource.ReselectRow(row);
        }
        public Task<int> ReselectRowAsync(int row)
        {
            return DataSource.ReselectRowAsync(row, default);
        }

        public Task<int> ReselectRowAsync(int row, CancellationToken cancellationToken)
        {
            return DataSource.ReselectRowAsync(row, cancellationToken);
        }

        /// <summary>
        /// Retrieves data from the data source.
        /// <para>Note : Removes all rows from the DataWindow object and inserts new rows that are retrieved from the database.</para>
        /// </summary>
        /// <param name="arguments">The arguments to use for the retrieval.</param>
        /// <returns>The number of rows retrieved, or -1 if the operation was cancelled.</returns>
        public int Retrieve(params object[] arguments)
        {
            return InternalRetrive(() =>
            {
                return DataSource.Retrieve(arguments);
            });
        }

        public Task<int> RetrieveAsync(params object[] arguments)
        {
            return RetrieveAsync(arguments, default);
        }

        public Task<int> RetrieveAsync(object[] arguments, CancellationToken cancellationToken)
        {
            return InternalRetriveAsync(async () =>
            {
                return await DataSource.RetrieveAsync(arguments, cancellationToken);
            }, cancellationToken);
        }

        public int RetrieveByPage(int currentIndex, int pageSize, params object[] arguments)
        {
            return InternalRetrive(() =>
            {
                return DataSource.RetrieveByPage(currentIndex, pageSize, arguments);
            });
        }

        public Task<int> RetrieveByPageAsync(int currentIndex, int pageSize, params object[] arguments)
        {
            return RetrieveByPageAsync(currentIndex, pageSize, arguments, default);
        }

        public Task<int> RetrieveByPageAsync(int currentIndex, int pageSize, object[] arguments, CancellationToken cancellationToken)
        {
            return InternalRetriveAsync(async () =>
            {
                return await DataSource.RetrieveByPageAsync(currentIndex, pageSize, arguments, cancellationToken);
            }, cancellationToken);
        }

        private int InternalRetrive(Func<int> retrieveFunc)
        {
            int result = -1;
            // IsResetBuffer defaults to true. A RetrieveStart handler can turn it off so the new
            // rows are added to the rows already held instead of replacing them.
            var args = new DwRetrieveEventArgs(0) { IsResetBuffer = true };
            OnRetrieveStart(this, args);
            if (args.IsCancel)
            {
                return result;
            }

            if (args.IsResetBuffer)
            {
                if (DataSource.CanRetrieve)
                    DataSource.Buffer.ClearBuffers();
            }

            // The raw count from the database is kept in args.RowCount. The value returned is
            // replaced below by the primary count after filtering.
            result = retrieveFunc();


            if (DataSource.CanRetrieve)
            {
                args.RowCount = result;
                Filter();
                // Read after Filter and before Sort, so rows moved to the filter buffer are not
                // counted. Example: 10 rows retrieved, 3 filtered out, returns 7 while RetrieveEnd
                // still reports 10.
                result = DataSource.Buffer.Primary.Count;
                Sort();
            }

            RetrieveDddwChild();
            // A composite store ends with one empty placeholder row after its nested reports are
            // retrieved. The result then becomes that primary count instead of the database count.
            if (RetrieveReportChild())
            {
                result = DataSource.Buffer.Primary.Count;
            }
            OnRetrieveEnd(this, args);

            return result;
        }
        private async Task<int> InternalRetriveAsync(Func<Task<int>> retrieveFunc, CancellationToken cancellationToken = default)
        {
            int result = -1;
            var args = new DwRetrieveEventArgs(0) { IsResetBuffer = true };
            OnRetrieveStart(this, args);
            if (args.IsCancel)
            {
                return result;
            }

            if (args.IsResetBuffer)
            {
                if (DataSource.CanRetrieve)
                    DataSource.Buffer.ClearBuffers();
            }

            result = await retrieveFunc();


            if (DataSource.CanRetrieve)
            {
                args.RowCount = result;
                Filter();
                result = DataSource.Buffer.Primary.Count;
                Sort();
            }

            await RetrieveDddwChildAsync(cancellationToken);
            if (await RetrieveReportChildAsync(cancellationToken))
            {
                result = DataSource.Buffer.Primary.Count;
            }
            OnRetrieveEnd(this, args);

            return result;
        }
        #region IDwDataStoreBase Implementation

        /// <summary>
        /// Gets the meta data for the data window.
        /// </summary>
        public IDwMeta DwMeta => DataSource.DwMeta;

        /// <summary>
        /// Gets or sets the data context associated with the data source.
        /// </summary>
        public DataContext DataContext
        {
            get => DataSource.DataContext;
            set => DataSource.DataContext = value;
        }

        /// <summary>
        /// Sorts the data source based on the specified sort criteria.
        /// </summary>
        /// <returns>True if the sorting operation succeeds; otherwise, false.</returns>
        public bool Sort()
        {
            // Sort expressions are evaluated with this store, the row and the current retrieve
            // arguments.
            return DataSource.Sort(null, (lambdaDelegate, row) => lambdaDelegate(this, row, RetrieveArguments));
        }

        /// <summary>
        /// Filters the data source using the specified filter expression.
        /// </summary>
        public bool Filter()
        {
            // Passing null applies the filter stored in the definition.
            return DataSource.Filter(null);
        }

        /// <summary>
        /// Gets the SQL SELECT statement used to retrieve data from the data source.
        /// </summary>
        public string GetSqlSelect()
        {
            return DataSource.SqlSelectText;
        }

        /// <summary>
        /// Sets the SQL SELECT statement used to retrieve data from the data source.
        /// </summary>
        /// <param name="statement">The SQL SELECT statement.</param>
        /// <param name="isValidation">Indicates whether to validate the SQL statement before applying it.</param>
        /// <returns>True if the SQL SELECT statement is successfully set; otherwise, false.</returns>
        public bool SetSqlSelect(string statement, bool isValidation = true)
        {
            return DataSource.SetSqlSelect(statement, isValidation);
        }

        /// <summary>
        /// Moves to the next row in the primary buffer.
        /// <para>If there are no more rows to move to, returns false.</para>
        /// <para>It is recommended that you call this method within a </para>
        /// <c> while ( DataAccess.MoveNext() ) {} </c>
        /// <para>block.</para>
        /// </summary>
        /// <returns>True if the move succeeded; otherwise, false.</returns>
        public bool MoveNext()
        {
            return DataSource.Buffer.Primary.MoveNext();
        }

        /// <summary>
        /// Clear buffer and Reset Index = -1, move pointer to start of file.
        /// </summary>
        /// <returns>True if the buffers are empty and the index is -1; otherwise, false.</returns>
        public bool Reset()
        {
            // Reset empties the buffers. It reports true only when the primary buffer is empty and
            // the index has returned to -1.
            DataSource.Buffer.ResetBuffers();
            DataSource.Buffer.ClearBuffers();
            if (DataSource.Buffer.Primary.Count != 0 ||
                Index != -1)
                return false;
            return true;
        }

        public bool Validate()
        {
            // True when the primary buffer yields no validation results. The filter and delete
            // buffers are not validated.
            return this.DataSource.Buffer.Primary.Validate(this).Count == 0;
        }

        public bool Validate(out List<ValidationResult> validationResults)
        {
            // The cast assumes Validate returns a List. Any other collection type throws
            // InvalidCastException.
            validationResults = (List<ValidationResult>)this.DataSource.Buffer.Primary.Validate(this);
            return validationResults.Count == 0;
        }

        /// <summary>
        /// Reset update flag in the buffer.
        /// </summary>
        /// <returns>Always true.</returns>
        public bool ResetUpdate()
        {
            // Accepts the current values as the new baseline for change tracking, so rows look
            // unchanged to the next save.
            DataSource.Buffer.ResetChangeTracker();
            return true;
        }

        /// <summary>
        /// Track changes
        /// </summary>
        /// <param name="entry">The entry to track.</param>
        /// <returns></returns>
        public int ImportEntry(IModelEntry entry)
        {
            return DataSource.Track(entry);
        }
        /// <summary>
        /// Track multiple changes
        /// </summary>
        /// <param name="entries">The entries to track.</param>
        /// <returns></returns>
        public int ImportEntry(IEnumerable<IModelEntry> entries)
        {
            return DataSource.Track(entries);
        }


        /// <summary>
        /// Saves changes to the data source using the specified <see cref="DataContext"/> and returns the result.
        /// </summary>
        /// <param name="dataContext">The <see cref="DataContext"/> to use for the save operation.</param>
        /// <param name="saveParms">Optional parameters; the first one, if given, is the reset flag.</param>
        /// <returns>The result of the save operation.</returns>
        IDbResult IMapperTrackable.SaveChanges(DataContext dataContext, params object[] saveParms)
        {
            bool resetflag = true;
            var obj = saveParms.FirstOrDefault();
            // The first save parameter, when present, must be a bool. Any other non-null value
            // throws InvalidCastException.
            if (obj != null)
                resetflag = (bool)obj;

            var context = DataSource.DataContext;
            // The caller's context is used only for this save. The store's own context is put back
            // afterwards.
            DataSource.DataContext = dataContext;
            try
            {
                return InternalUpdate(resetflag);
            }
            finally
            {
                DataSource.DataContext = context;
            }
        }

        /// <summary>
        /// Asynchronously saves changes to the data source using the specified <see cref="DataContext"/> and returns a task that represents the asynchronous operation. 
        /// </summary>
        /// <param name="dataContext">The <see cref="DataContext"/> to use for the save operation.</param>
        /// <param name="saveParms">Optional parameters; the first one, if given, is the reset flag.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the result of the save operation.</returns>
        Task<IDbResult> IMapperTrackable.SaveChangesAsync(DataContext dataContext, params object[] saveParms)
        {
            return ((IMapperTrackable)this).SaveChangesAsync(dataContext, saveParms, default);
        }

        /// <summary>
        /// Asynchronously saves changes to the data source using the specified <see cref="DataContext"/> and returns a task that represents the asynchronous operation. 
        /// </summary>
        /// <param name="dataContext">The <see cref="DataContext"/> to use for the save operation.</param>
        /// <param name="saveParms">Optional parameters; the first one, if given, is the reset flag.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the result of the save operation.</returns>
        async Task<IDbResult> IMapperTrackable.SaveChangesAsync(DataContext dataContext, object[] saveParms, CancellationToken cancellationToken)
        {
            bool resetflag = true;
            // Same reset-flag rule as the synchronous SaveChanges.
            var obj = saveParms.FirstOrDefault();
            if (obj != null)
                resetflag = (bool)obj;

            var context = DataSource.DataContext;
            // The context is swapped for the awaited save and put back when it completes.
            DataSource.DataContext = dataContext;
            try
            {
                return await InternalUpdateAsync(resetflag, cancellationToken);
            }
            finally
            {
                DataSource.DataContext = context;
            }
        }



        private IDbResult InternalUpdate(bool resetflag = true)
        {
            // Saving requires an update table and a non-composite store. The check runs before
            // UpdateStart, so no event fires when it throws.
            if (string.IsNullOrWhiteSpace(DwMeta.DataWindow.Table.UpdateTable) ||
                DataSource.DwMeta.DataWindow.Processing == DwStyle.Composite)
                throw new Exception(Properties.Resource.DW_NOT_SUPPORT_UPDATE);

            var args = new DwUpdateEventArgs();
            OnUpdateStart(this, args);
            if (args.IsCancel)
            {
                // A cancelled update returns an empty result with Cancelled set. No SQL runs and
                // UpdateEnd is not raised.
                return new UpdateResult() { Cancelled = args.IsCancel };
            }
            var result = DataSource.SaveChanges(resetflag);
            args.RowsInserted = result.InsertedCount;
            args.RowsDeleted = result.DeletedCount;
            args.RowsUpdated = result.ModifiedCount;
            OnUpdateEnd(this, args);
            // Reads DeletedCount after SaveChanges has run. The delete buffer is emptied only when
            // resetflag is true. With resetflag false, the deleted rows stay in the buffer so a
            // later update can send them again.
            if (DeletedCount > 0 & resetflag)
            {
                DataSource.Buffer.Delete.Clear();
            }
            return result;
        }

        private async Task<IDbResult> InternalUpdateAsync(bool resetflag, CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrWhiteSpace(DwMeta.DataWindow.Table.UpdateTable) ||
                DataSource.DwMeta.DataWindow.Processing == DwStyle.Composite)
                throw new Exception(Properties.Resource.DW_NOT_SUPPORT_UPDATE);

            var args = new DwUpdateEventArgs();
            OnUpdateStart(this, args);
            if (args.IsCancel)
            {
                return new UpdateResult() { Cancelled = args.IsCancel };
            }
            var result = await DataSource.SaveChangesAsync(resetflag, cancellationToken);
            args.RowsInserted = result.InsertedCount;
            args.RowsDeleted = result.DeletedCount;
            args.RowsUpdated = result.ModifiedCount;
            OnUpdateEnd(this, args);
            // Same rule as the synchronous path: deleted rows are dropped from the buffer only
            // after a successful save with resetflag true.
            if (DeletedCount > 0 & resetflag)
            {
                DataSource.Buffer.Delete.Clear();
            }
            return result;
        }
        #endregion
        /// <summary>
        /// Frees all resources used by this object
        /// </summary>
        public void Dispose()
        {
            // After Dispose, every member that reads DataSource throws InvalidOperationException.
            DataSource = null;
        }


        #region IMultipleDataStore
        /// <summary>
        /// Gets a child data window instance from a data window instance by name.
        /// <para>Notes: Call when a data window has child data window defined.</para>
        /// </summary>
        /// <param name="name">The appropriate dataobject name.</param>
        /// <returns>The child data store.</returns>
        IDataStoreBase IDataStoreBase.GetChild(string name)
        {
            return ChildAccessor.GetChild(name);
        }

        /// <summary>
        /// Get an instance of <see cref="IDwDataStoreBase.DataImporter"/> import row item(s) from specific data source type and data format.
        /// </summary>
        /// <param name="dataFormat">The data format to import.</param>
        /// <returns>The data importer.</returns>
        public IDwDataImporter GetDataImporter(DataFormat dataFormat)
        {
            // Passes _source directly. After Dispose the importer receives null instead of an
            // exception being thrown here.
            return new DwDataImporter(_source, dataFormat);
        }

        /// <summary>
        /// Get an instance of <see cref="IDwDataStoreBase.DataExporter"/> that export row item(s) to specific data destination type and format.
        /// </summary>
        /// <param name="dataFormat">The data format to export.</param>
        /// <returns>The data exporter.</returns>
        public IDwDataExporter GetDataExporter(DataFormat dataFormat)
        {
            return new DwDataExporter(_source, dataFormat);
        }

        /// <summary>
        /// Retrieves the default data template.
        /// </summary>
        /// <returns>The default data template.</returns>
        /// <exception cref="InvalidOperationException">Thrown when the default template is not defined.</exception>
        public IDataTemplate GetTemplate()
        {
            var dataFormat = DataFormat.Xml;
            var templateName = DwMeta.DataWindow.Export.Xml.UseTemplate;
            // The XML template takes priority. The JSON template is tried only when no XML
            // template is named, and only when the export meta is an ExportMeta.
            if (string.IsNullOrWhiteSpace(templateName))
            {
                if (DwMeta.DataWindow.Export is ExportMeta jexport)
                {
                    templateName = jexport.Json.UseTemplate;
                    dataFormat = DataFormat.Json;
                }
            }
            if (!string.IsNullOrEmpty(templateName))
            {
                return GetTemplate(templateName, dataFormat);
            }
            // Thrown when neither an XML nor a JSON template is named.
            throw new InvalidOperationException(Properties.Resource.USETEMPLATE_NOT_DEFINED);
        }

        /// <summary>
        /// Creates an import template by name and data format.
        /// </summary>
        /// <param name="templateName">The name of the template you want to create.</param>
        /// <param name="dataFormat">The data format for use with the template.</param>
        /// <returns>The data template.</returns>
        public IDataTemplate GetTemplate(string templateName, DataFormat dataFormat = DataFormat.Xml)
        {
            IDictionary<string, string> templates = null;
            if (dataFormat == DataFormat.Xml)
            {
                templates = DwMeta.DataWindow.Export.Xml.Templates;
            }
            else if (dataFormat == DataFormat.Json)
            {
                if (DwMeta.DataWindow.Export is ExportMeta jexport)
                {
                    templates = jexport.Json.Templates;
                }
            }

            // A template that is missing or blank counts as undefined and throws. An unsupported
            // format also throws, because it leaves the template set null.
            if (templates != null // importer has templates
                && templates.TryGetValue(templateName, out var sTemplate)
                && !string.IsNullOrWhiteSpace(sTemplate))
            {
                return new DataTemplate(sTemplate);
            }

            throw new InvalidOperationException(string.Format(Properties.Resource.TEMPLATEFILE_NOT_DEFINED, templateName));
        }

        /// <summary>
        /// Retrieve data from dddw
        /// </summary>
        protected void RetrieveDddwChild()
        {
            // prepare to retrieve dddw child
            for (int c = 0; c < this.DataSource.DwMeta.Columns.Count; c++)
            {
                var column = this.DataSource.DwMeta.Columns[c];
                if (column.Edit.Style == DwEditStyle.Dddw)
                {
                    if (ChildAccessor.TryGetChild(column.Name, out var dddw))
                    {
                        // Only auto-retrieve drop-downs are loaded here.
                        if (column.Dddw.AutoRetrieve)
                        {
                            //Dddw has arguments which will be retrieve later from cascade dw
                            if (dddw.DwMeta.DataWindow.Table.Arguments.Count == 0)
                            {
                                dddw.Retrieve();
                            }
                        }
                    }
                }
            }
        }

        protected async Task RetrieveDddwChildAsync(CancellationToken cancellationToken = default)
        {
            // prepare to retrieve dddw child
            for (int c = 0; c < this.DataSource.DwMeta.Columns.Count; c++)
            {
                var column = this.DataSource.DwMeta.Columns[c];
                if (column.Edit.Style == DwEditStyle.Dddw)
                {
                    if (ChildAccessor.TryGetChild(column.Name, out var dddw))
                    {
                        if (column.Dddw.AutoRetrieve)
                        {
                            //Dddw has arguments which will be retrieve later from cascade dw
                            if (dddw.DwMeta.DataWindow.Table.Arguments.Count == 0)
                            {
                                // Same rule as the synchronous method: only drop-downs without
                                // arguments are retrieved.
                                await dddw.RetrieveAsync(cancellationToken);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves data from nested reports.
        /// </summary>
        /// <returns>True if there are nested reports to retrieve; otherwise, false.</returns>
        private bool RetrieveReportChild()
        {
            // prepare to retrieve child
            if (DataSource.DwMeta.Reports.Count > 0 && DataSource.DwMeta.DataWindow.Processing == DwStyle.Composite)
            {
                // A composite has no rows of its own. One empty row is inserted at index 0 so the
                // report has a row to hang its nested reports on. Each nested report gets index
                // -1, which sends BuildParameter down its positional argument path.
                DataSource.Buffer.Primary.InsertEmpty(0);
                for (int i = 0; i < DataSource.DwMeta.Reports.Count; i++)
                {
                    var nestedReport = DataSource.DwMeta.Reports[i];
                    // Reports with no registered child are skipped silently.
                    if (ChildAccessor.TryGetChild(nestedReport.Name, out var nested))
                        ((DataStoreBase)nested).RetrieveNested(DataSource, -1, nestedReport.Nest_Arguments);
                }
                return true;
            }
            return false;
        }

        private async Task<bool> RetrieveReportChildAsync(CancellationToken cancellationToken = default)
        {
            // prepare to retrieve child
            if (DataSource.DwMeta.Reports.Count > 0 && DataSource.DwMeta.DataWindow.Processing == DwStyle.Composite)
            {
                DataSource.Buffer.Primary.InsertEmpty(0);
                for (int i = 0; i < DataSource.DwMeta.Reports.Count; i++)
                {
                    var nestedReport = DataSource.DwMeta.Reports[i];
                    if (ChildAccessor.TryGetChild(nestedReport.Name, out var nested))
                        await ((DataStoreBase)nested).RetrieveNestedAsync(DataSource, -1, nestedReport.Nest_Arguments, cancellationToken);
                }
                return true;
            }
            return false;
        }
        #endregion IMultipleDataStore
        /// <summary>
        /// Enumerates the primary buffer only. Filtered and deleted rows are not included.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return DataSource.Buffer.Primary.GetEnumerator();
        }

        public bool RowsCopy(int startrow, int endrow, DwBuffer copybuffer, IDataStoreBase targetdw, int beforerow, DwBuffer targetbuffer)
        {
            var dataBuffer = DataSource.Buffer.GetDataBuffer(copybuffer);
            // A negative insert position is rejected. Positions past the end of the target are
            // clamped so the rows append.
            if (!CheckRowIndex(dataBuffer, ref startrow, ref endrow) || beforerow < 0)
            {
                return false;
            }
            var targetBuffer = ((DataStoreBase)targetdw).DataSource.Buffer.GetDataBuffer(targetbuffer);
            beforerow = CheckRowIndex(targetBuffer, beforerow, true);
            // Succeeds only when at least one row was copied.
            return dataBuffer.CopyTo(startrow, endrow, targetBuffer, beforerow) > 0;
        }

        public bool RowsDiscard(int startrow, int endrow, DwBuffer bufferType)
        {
            var dataBuffer = DataSource.Buffer.GetDataBuffer(bufferType);
            if (!CheckRowIndex(dataBuffer, ref startrow, ref endrow))
            {
                return false;
            }
            var rows = dataBuffer.FindRowRange(startrow, endrow);
            // Returns true when at least one row in the range was removed.
            return dataBuffer.RemoveRow(rows, true) > 0;
        }

        public bool RowsMove(int startrow, int endrow, DwBuffer movebuffer, IDataStoreBase targetdw, int beforerow, DwBuffer targetbuffer)
        {
            bool rowReturn = false;
            var sourceDataBuffer = DataSource.Buffer.GetDataBuffer(movebuffer);
            if (!CheckRowIndex(sourceDataBuffer, ref startrow, ref endrow) || beforerow < 0)
            {
                return false;
            }
            var targetDataStore = (DataStoreBase)targetdw;
            var targetDataBuffer = targetDataStore.DataSource.Buffer.GetDataBuffer(targetbuffer);
            beforerow = CheckRowIndex(targetDataBuffer, beforerow, true);

            var rows = sourceDataBuffer.FindRowRange(startrow, endrow);
            // Within one store the buffer moves the rows itself. Across stores the rows are
            // inserted into the target first and removed from the source only if the insert
            // succeeded, so a failed insert loses nothing.
            if (targetDataStore == this)
            {
                rowReturn = sourceDataBuffer.MoveTo(startrow, endrow, targetDataBuffer, beforerow) > 0;
            }
            else
            {
                if (rows.Any() == false)
                {
                    return false;
                }

                // Only the row values cross to the other store. The target gets new row entries
                // for them.
                rowReturn = targetDataBuffer.InsertRange(beforerow, rows.Select(m => m.Value), true) > 0;
                if (rowReturn)
                {
                    sourceDataBuffer.RemoveRow(rows, true);
                }
            }
            return rowReturn;
        }

        public TValue GetItem<TValue>(int row, short column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
        {
            // Plain cast with no conversion or alias resolution. TValue must match the stored type
            // exactly, unlike GetValue<TValue>.
            return (TValue)GetValue(row, column, bufferType, isOriginalValue);
        }

        public TValue GetItem<TValue>(int row, string column, DwBuffer bufferType = DwBuffer.Primary, bool isOriginalValue = false)
        {
            // The name goes to the buffer unchanged, without the alias lookup that SetItem and
            // GetItems apply.
            return (TValue)GetValue(row, column, bufferType, isOriginalValue);
        }

        public int GetRowFromRowId(int rowid, DwBuffer bufferType = DwBuffer.Primary)
        {
            var dataBuffer = DataSource.Buffer.GetDataBuffer(bufferType);
            return dataBuffer.IndexOfRowId(rowid);
        }

        public int GetRowIdFromRow(int rownumber, DwBuffer bufferType = DwBuffer.Primary)
        {
            var dataBuffer = DataSource.Buffer.GetDataBuffer(bufferType);
            return dataBuffer.GetRowIdFromIndex(rownumber);
        }

        public IEnumerable<TValue> GetItems<TValue>(short column, DwBuffer bufferType = DwBuffer.Primary)
        {
            // Reads _source directly, so a disposed store fails with NullReferenceException
            // instead of the InvalidOperationException raised by DataSource.
            var dataBuffer = _source.Buffer.GetDataBuffer(bufferType);
            return dataBuffer.FindRows(null).Select(m => (TValue)m.GetValue(column));
        }

        public IEnumerable<TValue> GetItems<TValue>(string column, DwBuffer bufferType = DwBuffer.Primary)
        {
            var dataBuffer = _source.Buffer.GetDataBuffer(bufferType);

            // Removing aliases that are not visible
            column = CheckColumnName(column);
            // The alias is resolved once before enumerating. The values are cast, not converted,
            // and the enumeration runs lazily each time it is iterated.
            return dataBuffer.FindRows(null).Select(m => (TValue)m.GetValue(column));
        }


        /// <summary>
        /// Assigns a value to a column of a row in the primary buffer.
        /// </summary>
        /// <param name="row">The row index.</param>
        /// <param name="column">The column number.</param>
        /// <param name="value">The value to assign.</param>
        /// <returns>True if the value was set; otherwise, false.</returns>
        public bool SetItem(int row, short column, object value)
        {
            return DataSource.Buffer.Primary.SetValue(row, column, value);
        }

        /// <summary>
        /// Assigns a value to a column of a row in the primary buffer.
        /// </summary>
        /// <param name="row">The row index.</param>
        /// <param name="column">The column name.</param>
        /// <param name="value">The value to assign.</param>
        /// <returns>True if the value was set; otherwise, false.</returns>
        public bool SetItem(int row, string column, object value)
        {
            // Removing aliases that are not visible
            column = CheckColumnName(column);
            return DataSource.Buffer.Primary.SetValue(row, column, value);
        }

        public bool SetItemStatus(int row, short column, DwBuffer bufferType, PropertyState status)
        {
            var buffer = DataSource.Buffer.GetDataBuffer(bufferType);
            return buffer.SetPropertyState(row, column, status);
        }

        public bool SetItemStatus(int row, string column, DwBuffer bufferType, PropertyState status)
        {
            // Removing aliases that are not visible
            column = CheckColumnName(column);
            var buffer = DataSource.Buffer.GetDataBuffer(bufferType);
            return buffer.SetPropertyState(row, column, status);
        }

        public int RetrieveByKey(params object[] parameters)
        {
            return InternalRetrieveByKey(null, parameters);
        }

        public Task<int> RetrieveByKeyAsync(params object[] parameters)
        {
            return RetrieveByKeyAsync(parameters, default);
        }

        public Task<int> RetrieveByKeyAsync(object[] parameters, CancellationToken cancellationToken)
        {
            return InternalRetrieveByKeyAsync(null, parameters, cancellationToken);
        }

        protected int InternalRetrieveByKey(object model, object[] parameters = null)
        {
            int result = -1;
            var args = new DwRetrieveEventArgs(0) { IsResetBuffer = true };
            OnRetrieveStart(this, args);
            if (args.IsCancel)
            {
                return result;
            }
            if (args.IsResetBuffer)
            {
                if (DataSource.CanRetrieve)
                    DataSource.Buffer.ClearBuffers();
            }

            // A model, when given, supplies the key values. The parameters are then ignored.
            if (model != null)
                result = _source.RetrieveByKeyFromModel(model);
            else
                result = _source.RetrieveByKey(parameters);

            if (DataSource.CanRetrieve)
            {
                args.RowCount = result;
                // Here the count is read after Sort, unlike InternalRetrive. Sorting does not
                // change the primary count, so the result is the same.
                Filter();
                Sort();
                result = DataSource.Buffer.Primary.Count;
            }

            RetrieveDddwChild();
            if (RetrieveReportChild())
            {
                result = DataSource.Buffer.Primary.Count;
            }
            OnRetrieveEnd(this, args);
            return result;
        }

        protected async Task<int> InternalRetrieveByKeyAsync(object model, object[] parameters = null, CancellationToken cancellationToken = default)
        {
            int result = -1;
            var args = new DwRetrieveEventArgs(0) { IsResetBuffer = true };
            OnRetrieveStart(this, args);
            if (args.IsCancel)
            {
                return result;
            }
            if (args.IsResetBuffer)
            {
                if (DataSource.CanRetrieve)
                    DataSource.Buffer.ClearBuffers();
            }

            if (model != null)
                result = await _source.RetrieveByKeyFromModelAsync(model, cancellationToken);
            else
                result = await _source.RetrieveByKeyAsync(parameters, cancellationToken);

            if (DataSource.CanRetrieve)
            {
                args.RowCount = result;
                Filter();
                Sort();
                result = DataSource.Buffer.Primary.Count;
            }
            await RetrieveDddwChildAsync(cancellationToken);
            if (await RetrieveReportChildAsync(cancellationToken))
            {
                result = DataSource.Buffer.Primary.Count;
            }
            OnRetrieveEnd(this, args);
            return result;
        }


        public PropertyState GetItemStatus(int row, string column, DwBuffer dwbuffer = DwBuffer.Primary)
        {
            return DataSource.Buffer.GetDataBuffer(dwbuffer).GetPropertyState(row, column);
        }

        public PropertyState GetItemStatus(int row, short column, DwBuffer dwbuffer = DwBuffer.Primary)
        {
            return DataSource.Buffer.GetDataBuffer(dwbuffer).GetPropertyState(row, column);
        }

        public ModelState GetRowStatus(int row, DwBuffer bufferType = DwBuffer.Primary)
        {
            return DataSource.Buffer.GetDataBuffer(bufferType).GetRowState(row);
        }

        /// <summary>
        /// Sets the status of a specific row in the given buffer.
        /// </summary>
        /// <param name="row">The row index.</param>
        /// <param name="bufferType">The buffer that holds the row.</param>
        /// <param name="modelState">The state to set.</param>
        /// <returns>The result of setting the row state.</returns>
        public bool SetRowStatus(int row, DwBuffer bufferType, ModelState modelState)
        {
            var dataBuffer = DataSource.Buffer.GetDataBuffer(bufferType);
            return dataBuffer.SetRowState(row, modelState);
        }

        /// <summary>
        /// Get a model from primary buffer at specific place to perform updaton directly.
        /// <para>make sure to SaveChange will corrected property states.</para>
        /// </summary>
        /// <typeparam name="TModel">The type of the model.</typeparam>
        /// <param name="index">The row index.</param>
        /// <returns>The model for update.</returns>
        protected TModel InternalGetForUpdate<TModel>(int index)
        {
            // The cast throws if the row at index is not a DwDataRow of TModel.
            var row = (DwDataRow<TModel>)DataSource.Buffer.Primary.GetRow(index);
            return row.GetForUpdate();
        }


        protected TModel InternalGetForUpdate<TModel>(Predicate<TModel> predicate)
        {
            // Returns default when no row matches or when the matching row is not a DwDataRow of
            // TModel.
            var row = DataSource.Buffer.Primary.FindRows(m => predicate((TModel)m)).FirstOrDefault();
            if (row != null)
            {
                if (row is DwDataRow<TModel> dwRow)
                {
                    return dwRow.GetForUpdate();
                }
            }
            return default;
        }

        /// <summary>
        /// Get the models from primary buffer that match a predicate to perform updaton directly.
        /// <para>make sure to SaveChange will corrected property states.</para>
        /// </summary>
        /// <typeparam name="TModel">The type of the model.</typeparam>
        /// <param name="predicate">The predicate to match models.</param>
        /// <returns>The models for update.</returns>
        protected IEnumerable<TModel> InternalGetListForUpdate<TModel>(Predicate<TModel> predicate)
        {
            var enums = DataSource.Buffer.Primary.FindRows(m => predicate((TModel)m));
            // Lazy: each enumeration runs the predicate again, and every row must be a DwDataRow
            // of TModel or the cast throws.
            return enums.Select(m => ((DwDataRow<TModel>)m).GetForUpdate());
        }

        protected IDataStoreBase InternalGetReport(int row, string name)
        {
            var child = ChildAccessor.GetReport(name);
            if (child != null)
            {
                // In a non-composite parent, fetching a report re-retrieves it for the given row
                // on every call. A composite parent returns the child with whatever it already
                // holds.
                if (DwMeta.DataWindow.Processing != DwStyle.Composite)
                {
                    ((DataStoreBase)child).RetrieveNested(DataSource, row, DwMeta.Reports[name].Nest_Arguments);
                }
                return child;
            }
            return null;
        }
    }
}
