using System.Data;
using System.Linq.Expressions;
using DallaVo.Data.Properties;
using RalmeLia.Commons;
using RalmeLia.Data;

namespace DallaVo.Data;

/// <summary>
///     Represents an ADO.NET-based data source for loading, managing, and updating collections of model objects.
///     Provides methods for data retrieval, change tracking, and persistence using ADO.NET providers.
/// </summary>
/// <typeparam name="TModel">The type of model object managed by the data source.</typeparam>
internal class AdoDataSource<TModel> : DataSource<TModel>
{
    #region For Constractor

    /// <summary>
    ///     Initializes a new <see cref="AdoDataSource{TModel}" /> with the specified dependencies.
    /// </summary>
    /// <param name="dataStore">The data store that owns this data source.</param>
    /// <param name="context">The data context used for retrieving and updating data.</param>
    public AdoDataSource(IDataStoreBase dataStore, DataContext context)
        : base(dataStore, context)
    {
    }

    /// <summary>
    ///     Initializes a new <see cref="AdoDataSource{TModel}" /> with the specified dependencies.
    /// </summary>
    /// <param name="dataStore">The data store that owns this data source.</param>
    /// <param name="context">The data context used for retrieving and updating data.</param>
    /// <param name="dwMeta">The meta model.</param>
    public AdoDataSource(IDataStoreBase dataStore, DataContext context, IDwMeta dwMeta)
        : base(dataStore, context, dwMeta)
    {
    }

    #endregion

    /// <summary>
    ///     Gets a value indicating whether the data source can be retrieved.
    /// </summary>
    public override bool CanRetrieve => Query is not null && DataContext is not null;

    /// <summary>
    ///     Gets the SQL builder object used to construct SQL queries for data retrieval.
    /// </summary>
    private ISqlBuilder? Query => (DwMeta?.DataWindow.Table as DwTableBase)?.GetQueryBuilder(DataContext!);

    /// <summary>
    ///     Gets the SQL query string used to retrieve data.
    /// </summary>
    public override string? SqlSelectText
    {
        get
        {
            // Text is produced only when both a query builder and a context exist. Otherwise the
            // result is null, not an empty string.
            if (Query is not null && DataContext is not null)
                return Query.ToSqlString(DataContext);

            return null;
        }
    }

    /// <summary>
    ///     Retrieves data from the data source using the specified query building callback.
    ///     This method executes a query to retrieve data and populate the collection in the data source.
    /// </summary>
    /// <param name="callback">
    ///     A function that takes a dictionary of SQL parameters and returns an array of objects representing the query
    ///     arguments.
    /// </param>
    /// <returns>
    ///     The number of rows retrieved from the data source.
    ///     Returns -1 if the data couldn't be retrieved (e.g., no data or an error occurred).
    /// </returns>
    public override int RetrieveNested(Func<IReadOnlyDictionary<string, ISqlParameter>, object?[]> callback)
    {
        return InternalRetrieveNested(callback);
    }

    /// <summary>
    ///     Retrieves data from the data source using the specified query building callback.
    ///     This method executes a query to retrieve data and populate the collection in the data source.
    /// </summary>
    /// <param name="callback">
    ///     A function that takes a dictionary of SQL parameters and returns an array of objects representing the query
    ///     arguments.
    /// </param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>
    ///     Returns a task that represents the asynchronous operation.
    ///     Retrieving data from the data source using the specified query building callback.
    /// </returns>
    public override Task<int> RetrieveNestedAsync(Func<IReadOnlyDictionary<string, ISqlParameter>, object?[]> callback,
        CancellationToken cancellationToken = default)
    {
        return InternalRetrieveNestedAsync(callback, null, cancellationToken);
    }

    /// <summary>
    ///     Retrieves data from the data store using the specified arguments.
    /// </summary>
    /// <param name="arguments">An array of objects representing the arguments for data retrieval.</param>
    /// <returns>
    ///     Returns the number of rows retrieved from the data store.
    ///     Returns -1 if the data couldn't be retrieved (e.g. no data).
    /// </returns>
    public override int Retrieve(object?[] arguments)
    {
        // A null argument array is replaced by one holding a single null. It must then pass
        // CheckArguments, which it does when zero or one non-cursor argument is expected.
        arguments ??= new object?[1];

        // for validate arguments
        CheckArguments(arguments);

        // for composite and data type is Procedure save argument
        SaveRetrieveArgument(arguments);

        return RetrieveNested(_ => arguments);
    }

    /// <summary>
    ///     Retrieving data from the data store using asynchronous.
    /// </summary>
    /// <param name="arguments">An array of objects representing the arguments for data retrieval.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>
    ///     Returns a task that represents the asynchronous operation.
    ///     The task result contains the number of rows retrieved from the data source, 0 if no data,
    ///     -1 if the data couldn't retrieve.
    /// </returns>
    public override Task<int> RetrieveAsync(object?[] arguments, CancellationToken cancellationToken = default)
    {
        arguments ??= new object?[1];

        // for validate arguments
        CheckArguments(arguments);

        // for composite and data type is Procedure save argument
        SaveRetrieveArgument(arguments);

        return RetrieveNestedAsync(_ => arguments, cancellationToken);
    }

    /// <summary>
    ///     Retrieves data by page from the data store based on the specified index, page size, and arguments.
    ///     Retrieves data from the data store in a paginated manner.
    /// </summary>
    /// <param name="currentIndex">The current page index.</param>
    /// <param name="pageSize">The number of rows per page.</param>
    /// <param name="arguments">An array of objects representing the arguments for data retrieval.</param>
    /// <returns>
    ///     Returns the number of rows retrieved from the data source.
    ///     Returns -1 if the data couldn't be retrieved (e.g., no data or an error occurred).
    /// </returns>
    public override int RetrieveByPage(int currentIndex, int pageSize, object?[] arguments)
    {
        // for validate arguments
        CheckArguments(arguments);

        // for composite and data type is Procedure save argument
        SaveRetrieveArgument(arguments);

        // The page transform is applied to the result set before it reaches the buffer, so only
        // the selected page is added. The returned count is still the size of the whole primary
        // buffer.
        return InternalRetrieveNested(_ => arguments,
            m => (IEnumerable<object>)m.GetList(currentIndex, pageSize));
    }

    /// <summary>
    ///     Retrieves data by page from the data store based on the specified index, page size, and arguments.
    /// </summary>
    /// <param name="currentIndex">The current page index.</param>
    /// <param name="pageSize">The number of rows per page.</param>
    /// <param name="arguments">An array of objects representing the arguments for data retrieval.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>
    ///     Returns a task that represents the asynchronous operation.
    ///     The task result contains the number of rows retrieved from the data source, 0 if no data,
    ///     -1 if the data couldn't retrieve.
    /// </returns>
    public override Task<int> RetrieveByPageAsync(int currentIndex, int pageSize, object?[] arguments,
        CancellationToken cancellationToken = default)
    {
        // for validate arguments
        CheckArguments(arguments);

        // for composite and data type is Procedure save argument
        SaveRetrieveArgument(arguments);

        return InternalRetrieveNestedAsync(_ => arguments,
            m => (IEnumerable<object>)m.GetList(currentIndex, pageSize), cancellationToken);
    }

    /// <summary>
    ///     Reselects a row in the data source based on the specified row index.
    /// </summary>
    /// <param name="rowIndex">The index of the row to reselect.</param>
    /// <returns>
    ///     Returns 1 if the row was successfully reselected; otherwise, returns -1.
    /// </returns>
    public override int ReselectRow(int rowIndex)
    {
        // Check if the data window meta data supports updates
        if (string.IsNullOrWhiteSpace(DwMeta.DataWindow.Table.UpdateTable))
            return -1;
        var reselect = new ReselectRowGenerator<TModel>(this, _factory.GetModelFactory<TModel>());
        return reselect.ReselectRow(rowIndex) ? 1 : -1;
    }

    /// <summary>
    ///     Asynchronously reselects a row in the data source based on the specified row index using the current SQL query and
    ///     parameters.
    /// </summary>
    /// <param name="rowIndex">The index of the row to reselect.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>
    ///     A task representing the asynchronous operation, containing an integer value where 1 indicates successful
    ///     reselection of the row and -1 indicates failure.
    /// </returns>
    public override async Task<int> ReselectRowAsync(int rowIndex, CancellationToken cancellationToken = default)
    {
        // Check if the data window meta data supports updates
        if (string.IsNullOrWhiteSpace(DwMeta.DataWindow.Table.UpdateTable))
            return -1;
        var reselect = new ReselectRowGenerator<TModel>(this, _factory.GetModelFactory<TModel>());
        return await reselect.ReselectRowAsync(rowIndex, cancellationToken) ? 1 : -1;
    }

    /// <summary>
    ///     Retrieves data from the data source based on the RetrieveByKey logic.
    /// </summary>
    /// <param name="arguments">An array of objects representing the arguments for data retrieval.</param>
    /// <returns>
    ///     The number of rows retrieved from the data source.
    ///     Returns -1 if the data couldn't be retrieved (e.g., no data or an error occurred).
    /// </returns>
    public override int RetrieveByKey(object?[] arguments)
    {
        if (!CanUseRetrieveByKey()) return -1;
        RetrieveByKeyGenerator<TModel> retrieveBy = new(this, _factory.GetModelFactory<TModel>());
        return retrieveBy.RetrieveByKey(arguments);
    }

    /// <summary>
    ///     Retrieves data from the data source based on the RetrieveByKey logic.
    /// </summary>
    /// <param name="arguments">An array of objects representing the arguments for data retrieval.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>
    ///     Returns a task that represents the asynchronous operation.
    ///     The task result contains the number of rows retrieved from the data source, 0 if no data,
    ///     -1 if the data couldn't retrieve.
    /// </returns>
    public override async Task<int> RetrieveByKeyAsync(object?[] arguments, CancellationToken cancellationToken = default)
    {
        if (!CanUseRetrieveByKey()) return -1;
        RetrieveByKeyGenerator<TModel> retrieveBy = new(this, _factory.GetModelFactory<TModel>());
        return await retrieveBy.RetrieveByKeyAsync(arguments, cancellationToken);
    }

    /// <summary>
    ///     Retrieves data from the data source based on the RetrieveByKey logic using the data from the provided model.
    /// </summary>
    /// <param name="model">The model object containing the data for building the retrieval query.</param>
    /// <returns>
    ///     The number of rows retrieved from the data source.
    ///     Returns -1 if the data couldn't be retrieved (e.g., no data or an error occurred).
    /// </returns>
    public override int RetrieveByKeyFromModel(object model)
    {
        if (!CanUseRetrieveByKey()) return -1;
        // A model of another type is rejected with -1 rather than an exception.
        if (model is not TModel specificModel) return -1;
        RetrieveByKeyGenerator<TModel> retrieveBy = new(this, _factory.GetModelFactory<TModel>());
        return retrieveBy.RetrieveByKey(specificModel);
    }

    /// <summary>
    ///     Retrieves data from the data source based on the RetrieveByKey logic using the data from the provided model.
    /// </summary>
    /// <param name="model">The model object containing the data for building the retrieval query.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>
    ///     Returns a task that represents the asynchronous operation.
    ///     The task result contains the number of rows retrieved from the data source, 0 if no data,
    ///     -1 if the data couldn't retrieve.
    /// </returns>
    public override async Task<int> RetrieveByKeyFromModelAsync(object model,
        CancellationToken cancellationToken = default)
    {
        if (!CanUseRetrieveByKey()) return -1;
        if (model is not TModel specificModel) return -1;
        RetrieveByKeyGenerator<TModel> retrieveBy = new(this, _factory.GetModelFactory<TModel>());
        return await retrieveBy.RetrieveByKeyAsync(specificModel);
    }

    /// <summary>
    ///     Commits changes (insert, update, delete) in the current buffer to the data context using ADO.NET.
    /// </summary>
    /// <param name="resetSate">Resets the state of the buffer before committing changes.</param>
    /// <returns>An <see cref="UpdateResult" /> indicating success, failure, or row-level mismatch.</returns>
    public override UpdateResult SaveChanges(bool resetSate = true)
    {
        IDwBufferChangeTracker<TModel> tracker = _factory.GetChangeTracker<TModel>();
        // Create ProcedureUpdateOptions from DwMeta
        ProcedureUpdateOptions options = new(DwMeta!);

        UpdateWhereStrategy strategy = GetUpdateWhereStrategy();
        UpdateSqlStrategy sqlStrategy = GetUpdateSqlStrategy();

        // The connection is opened here for the whole change-tracker update and always closed in
        // finally, even if the update throws.
        DataContext.CurrentConnection.Open();
        try
        {
            return tracker.Update(DataContext, sqlStrategy, strategy, options, DataStore, resetSate);
        }
        finally
        {
            DataContext.CurrentConnection.Close();
        }
    }

    /// <summary>
    ///     Commits changes (insert, update, delete) in the current buffer to the data context using ADO.NET.
    /// </summary>
    /// <param name="resetSate">Resets the state of the buffer before committing changes.</param>
    /// <returns>
    ///     Returns a task that represents the asynchronous operation.
    ///     The task result <see cref="UpdateResult" /> indicating success, failure, or row-level mismatch.
    /// </returns>
    public override Task<UpdateResult> SaveChangesAsync(bool resetSate = true)
    {
        return SaveChangesAsync(resetSate, default);
    }

    /// <summary>
    ///     Commits changes (insert, update, delete) in the current buffer to the data context using ADO.NET.
    /// </summary>
    /// <param name="resetSate">Resets the state of the buffer before committing changes.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>
    ///     Returns a task that represents the asynchronous operation.
    ///     The task result <see cref="UpdateResult" /> indicating success, failure, or row-level mismatch.
    /// </returns>
    public override async Task<UpdateResult> SaveChangesAsync(bool resetSate, CancellationToken cancellationToken = default)
    {
        IDwBufferChangeTracker<TModel> tracker = _factory.GetChangeTracker<TModel>();
        // Create ProcedureUpdateOptions from DwMeta
        ProcedureUpdateOptions options = new(DwMeta!);

        UpdateWhereStrategy strategy = GetUpdateWhereStrategy();
        UpdateSqlStrategy sqlStrategy = GetUpdateSqlStrategy();

        await DataContext.CurrentConnection.OpenAsync(cancellationToken);
        try
        {
            return await tracker.UpdateAsync(DataContext, sqlStrategy, strategy, options, DataStore, resetSate,
                cancellationToken);
        }
        finally
        {
            await DataContext.CurrentConnection.CloseAsync();
        }
    }

    /// <summary>
    ///     Sets the SQL SELECT statement for retrieving data from the data source and optionally validates the provided data
    ///     window definition.
    /// </summary>
    /// <param name="statement">The SQL SELECT statement to be set.</param>
    /// <param name="isValidation">
    ///     A boolean indicating whether to validate the DW(Data Window) definition based on the new SQL SELECT statement.
    /// </param>
    /// <returns>
    ///     <c>true</c> if setting the SQL SELECT statement is successful and validation passes (if validation is enabled);
    ///     otherwise, <c>false</c>.
    /// </returns>
    /// <exception cref="ArgumentException">Thrown if the provided SQL SELECT statement is empty or null.</exception>
    public override bool SetSqlSelect(string statement, bool isValidation)
    {
        if (string.IsNullOrWhiteSpace(statement))
            throw new ArgumentException(Resource.DS_SETSQLSELECT_EMPTY_EXCEPTION);

        // set sql select
        ((TableMeta)DwMeta.DataWindow.Table).SelectAttribute = statement;

        // validate
        if (isValidation)
        {
            ISqlBuilder? query = ((DwTableBase)DwMeta.DataWindow.Table).GetQueryBuilder(DataContext!);
            // A missing query builder counts as passing validation.
            if (query is not null && !query.Validate(DataContext!, false))
                return false;
        }

        return true;
    }

    /// <summary>
    ///     Adds data to the collection in the data source.
    ///     This method adds the specified model entry to the <see cref="IDataSourceModelFactory{T}.Primary" /> collection in
    ///     the data source.
    /// </summary>
    /// <param name="modelEntry">The model entry to be added.</param>
    /// <returns>The number of models added to the collection (0 or 1).</returns>
    public override int Track(IModelEntry modelEntry)
    {
        var tBuffer = _factory.Track<TModel>(modelEntry);
        // Track reports 1 only when the factory returns a buffer entry for the model.
        return (tBuffer is null) ? 0 : 1;
    }

    /// <summary>
    ///     Adds data to the collection in the data source.
    ///     This method adds data to the <see cref="IDataSourceModelFactory{T}.Primary" /> collection in the data
    ///     source.
    /// </summary>
    /// <param name="modelEntries">An enumerable collection of model entries to be added to the data source.</param>
    /// <returns>The number of data successfully added to the collection.</returns>
    public override int Track(IEnumerable<IModelEntry> modelEntries)
    {
        return _factory.Track<TModel>(modelEntries).Count();
    }

    /// <summary>
    ///     Retrieves data from the data store using the specified nested callback and returns the number of rows retrieved.
    /// </summary>
    /// <param name="callback">
    ///     A function that takes an <see cref="IReadOnlyDictionary{TKey, TValue}" /> of SQL parameters and
    ///     returns an array of objects representing the query arguments.
    /// </param>
    /// <param name="resultSetFunc">
    ///     A optional function that transforms an <see cref="AdoDbResultSet{TModel}" /> into an enumerable
    ///     object.
    /// </param>
    /// <remarks>
    ///     This method executes the specified callback to build a query, opens connections if necessary, performs the query
    ///     execution, processes the result set, and returns the count of rows retrieved.
    /// </remarks>
    /// <returns>The number of rows retrieved from the data store. Returns -1 if no data could be retrieved.</returns>
    private int InternalRetrieveNested(Func<IReadOnlyDictionary<string, ISqlParameter>, object?[]> callback,
        Func<AdoDbResultSet<TModel>, IEnumerable<object>>? resultSetFunc = null)
    {
        // initialize.
        int ret = -1;

        // The SQL text and parameters are built before CanRetrieve is checked. BuildParam
        // therefore still clears _arguments and invokes the callback even when the method goes on
        // to return -1.
        string? sqlString = Query?.ToSqlString(DataContext);

        // Get Parameter from DW(Data Window)
        IReadOnlyList<IAdoDbParameter> parameters = BuildParam(callback);

        if (CanRetrieve)
        {
            // retrieve!
            IAdoDbProvider provider = DataContext!.AdoDbProviderFactory.GetAdoDbProvider();

            // Open the connection
            DataContext!.CurrentConnection.Open();
            try
            {
                // for validate
                if (!string.IsNullOrWhiteSpace(DwMeta.DataWindow.Table.Procedure))
                    sqlString = BuildProcedureSql(sqlString!);
                else
                {
                    // Update SQL for PB parameter names
                    PbCrudSqlInfo p = DataContext!.PbCrudSqlSyntaxParser.Parse(sqlString!, parameters, true);
                    sqlString = p.SqlStatement;
                    parameters = p.BoundParameters;
                }

                // The statement type, not the presence of a procedure definition, decides whether
                // the provider runs the text as a procedure or as a query.
                AdoDbResultSet<TModel> data = new(
                    Query!.SqlType == SqlStatementType.Procedure
                        ? provider.ExecuteSqlProcedure(sqlString!, parameters)
                        : provider.ExecuteSqlQuery(sqlString!, parameters), DataContext.AdoDbSqlProvider.TypeMapper,
                    DataContext.ContextOptions.TrimSpaces);

                // Without a transform, the result set is enumerated lazily while the connection is
                // still open. The buffer must be filled inside this try block, before the finally
                // closes the connection.
                IEnumerable<object> resultSet = resultSetFunc is null
                    ? (IEnumerable<object>)(object)data
                    : resultSetFunc(data);

                AddResultSetToBuffer(resultSet);
                // The count is the whole primary buffer after appending, not only the rows added
                // by this call. Rows already present are included.
                ret = _factory.Primary.Count;
            }
            finally
            {
                // Close the connection
                DataContext.CurrentConnection.Close();
            }
        }

        return ret;
    }

    /// <summary>
    ///     Asynchronously retrieves data from the data store using the specified nested callback and returns the number of rows
    ///     retrieved.
    /// </summary>
    /// <param name="callback">
    ///     A function that takes an <see cref="IReadOnlyDictionary{TKey, TValue}" /> of SQL parameters and
    ///     returns an array of objects representing the query arguments.
    /// </param>
    /// <param name="resultSetFunc">
    ///     A optional function that transforms an <see cref="AdoDbResultSet{TModel}" /> into an enumerable
    ///     object.
    /// </param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <remarks>
    ///     This method executes the specified callback to build a query, opens connections if necessary, performs the query
    ///     execution, processes the result set, and returns the count of rows retrieved.
    /// </remarks>
    /// <returns>The number of rows retrieved from the data store. Returns -1 if no data could be retrieved.</returns>
    private async Task<int> InternalRetrieveNestedAsync(
        Func<IReadOnlyDictionary<string, ISqlParameter>, object?[]> callback,
        Func<AdoDbResultSet<TModel>, IEnumerable<object>>? resultSetFunc = null, CancellationToken cancellationToken = default)
    {
        // initialize.
        int ret = -1;

        string? sqlString = Query?.ToSqlString(DataContext);

        // Get Parameter from DW(Data Window)
        IReadOnlyList<IAdoDbParameter> parameters = BuildParam(callback);

        if (CanRetrieve)
        {
            // retrieve!
            IAdoDbProvider provider = DataContext!.AdoDbProviderFactory.GetAdoDbProvider();

            // Open the connection
            await DataContext!.CurrentConnection.OpenAsync(cancellationToken);
            try
            {
                // for validate
                if (!string.IsNullOrWhiteSpace(DwMeta.DataWindow.Table.Procedure))
                    sqlString = BuildProcedureSql(sqlString!);
                else
                {
                    // Update SQL for PB parameter names
                    PbCrudSqlInfo p = DataContext!.PbCrudSqlSyntaxParser.Parse(sqlString!, parameters, true);
                    sqlString = p.SqlStatement;
                    parameters = p.BoundParameters;
                }

                IAdoDbDataVisitor dataVisit = Query!.SqlType == SqlStatementType.Procedure
                    ? await provider.ExecuteSqlProcedureAsync(sqlString!, parameters, cancellationToken)
                    : await provider.ExecuteSqlQueryAsync(sqlString!, parameters, cancellationToken);

                AdoDbResultSet<TModel> data = new(
                    dataVisit, DataContext.AdoDbSqlProvider.TypeMapper,
                    DataContext.ContextOptions.TrimSpaces);

                // In the async path the result set is fully materialized while the connection is
                // open. A supplied transform receives the unmaterialized set instead.
                IEnumerable<object> resultSet = resultSetFunc is null
                    ? (IEnumerable<object>)await data.ToListAsync(cancellationToken)
                    : resultSetFunc(data);

                await AddResultSetToBufferAsync(resultSet, cancellationToken);
                ret = _factory.Primary.Count;
            }
            finally
            {
                // Close the connection
                await DataContext.CurrentConnection.CloseAsync();
            }
        }

        return ret;
    }

    /// <summary>
    ///     Adds the data retrieved from the result set to the buffer.
    /// </summary>
    /// <param name="resultSet">The retrieved result set to be added.</param>
    private void AddResultSetToBuffer(IEnumerable<object> resultSet)
    {
        // Execute blobRetrieve only when there is at least one BLOB table or binary picture. Otherwise, append directly to the buffer.
        if (_dwMeta.TableBlobs.Where(m => m is TableBlobMeta { IsMargeToMainSql: false }).ToList().Count < 1 &&
            _dwMeta.InkPictures.Count < 1)
        {
            _factory.Primary.AddRange(resultSet);
            return;
        }

        List<object> data = resultSet.ToList();

        RetrieveBlobGenerator<TModel> blobGenerator = new(this, _factory.GetModelFactory<TModel>());

        // The BLOB and picture loads run before AddRange, so the buffer only ever receives rows
        // that are already complete.
        blobGenerator.RetrieveTableBlob(data);
        blobGenerator.RetrieveInkPicture(data);

        _factory.Primary.AddRange(data);
    }

    /// <summary>
    ///     Asynchronously Adds the data retrieved from the result set to the buffer.
    /// </summary>
    /// <param name="resultSet">The retrieved result set to be added.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    private async Task AddResultSetToBufferAsync(IEnumerable<object> resultSet, CancellationToken cancellationToken)
    {
        // Execute blobRetrieve only when there is at least one BLOB table or binary picture. Otherwise, append directly to the buffer.
        if (_dwMeta.TableBlobs.Where(m => m is TableBlobMeta { IsMargeToMainSql: false }).ToList().Count < 1 &&
            _dwMeta.InkPictures.Count < 1)
        {
            _factory.Primary.AddRange(resultSet);
        }
        else
        {
            List<object> data = resultSet.ToList();

            RetrieveBlobGenerator<TModel> blobGenerator = new(this, _factory.GetModelFactory<TModel>());

            await blobGenerator.RetrieveTableBlobAsync(data, cancellationToken);
            await blobGenerator.RetrieveInkPictureAsync(data, cancellationToken);

            _factory.Primary.AddRange(data);
        }
    }

    /// <summary>
    ///     Constructs the parameters to be used in the SQL statement based on the SQL string generated from the SqlSelect
    ///     string.
    /// </summary>
    /// <param name="callback">
    ///     A function that takes an <see cref="IReadOnlyDictionary{TKey, TValue}" /> of SQL parameters and
    ///     returns an array of objects representing the query arguments.
    /// </param>
    /// <returns>A read-only list of parameters to be used in the SQL statement.</returns>
    private IReadOnlyList<IAdoDbParameter> BuildParam(
        Func<IReadOnlyDictionary<string, ISqlParameter>, object?[]> callback)
    {
        // The arguments from the previous retrieve are discarded, so _arguments only ever reflects
        // the most recent BuildParam call.
        _arguments.Clear();

        // Receive parameters from the query
        // However, because there is no way to retrieve parameters if there is no Query object, initialize an empty one first.
        List<IAdoDbParameter> parameters = new();
        IReadOnlyDictionary<string, ISqlParameter> usedParameterInfo = new Dictionary<string, ISqlParameter>();

        // build parameters that be used in sql statement
        if (Query is not null) usedParameterInfo = Query.UsedParameters;

        // With no declared arguments the callback is never invoked, and the query runs with no
        // parameters.
        if (_dwMeta.DataWindow.Table.Arguments is null)
            return parameters;

        // Gets the function object to use as the SQL argument and retrieves the SQL argument.
        var args = callback.Invoke(usedParameterInfo);

        List<KeyValuePair<string, Type>> arguments =
            _dwMeta.DataWindow.Table.Arguments.ToList();

        ISqlGenerationHelper sqlHelper = DataContext.AdoDbSqlProvider.SqlGenerationHelper;

        // In a composite data window, every declared argument is bound by position, whether or not
        // the query uses it. args must therefore hold at least as many items as there are declared
        // arguments, or indexing throws.
        if (_dwMeta.DataWindow.Processing == DwStyle.Composite)
        {
            // Composite don't register the actual parameter, but put it in the argument order.
            for (int i = 0; i < arguments.Count; i++)
            {
                AdoDbParameter parameter = new(sqlHelper.GenerateParameterName(arguments[i].Key), args[i],
                    arguments[i].Value);

                parameters.Add(parameter);

                _arguments[arguments[i].Key] = args[i];
            }
        }
        else
        {
            // There may be more SqlParameter expressions in SQL WHERE clauses, which are used as parameters in use.
            int cursorIndex = arguments.FindIndex(m => m.Value == typeof(ICursor));

            foreach (KeyValuePair<string, ISqlParameter> parameter in usedParameterInfo)
            {
                // Determine if parameters are valid
                int index = arguments.FindIndex(x => x.Key.IgnoreStartPunctuationEquals(parameter.Key));
                if (index < 0)
                    throw new ArgumentNullException(string.Format(Resource.PARAMETER_NOTFOUND_EXCEPTION,
                        parameter.Key));

                // A cursor argument becomes an output parameter with no value. It is filled by the
                // procedure, not by the caller's arguments.
                if (arguments[index].Value == typeof(ICursor))
                {
                    AdoDbParameter procParameter = new(
                        sqlHelper.GenerateParameterName(parameter.Value.Name), null,
                        parameter.Value.DataType,
                        direction: ParameterDirection.Output);

                    parameters.Add(procParameter);
                }
                else
                {
                    // Type correction
                    if (cursorIndex >= 0 && index > cursorIndex) --index;
                    Type underlyingType = Nullable.GetUnderlyingType(parameter.Value.DataType) ?? parameter.Value.DataType;
                    object? value = args[index];
                    // Only primitives, decimal and string are converted to the declared parameter
                    // type. Any other value, such as an array or a date, is passed through
                    // unchanged.
                    if (underlyingType.IsPrimitive || underlyingType == typeof(decimal) || underlyingType == typeof(string))
                        value = ValueConvert.Convert(args[index], parameter.Value.DataType);
                    AdoDbParameter param = new(
                        sqlHelper.GenerateParameterName(parameter.Value.Name), value,
                        parameter.Value.DataType);

                    parameters.Add(param);
                    _arguments[parameter.Key] = args[index];
                }
            }
        }

        return parameters;
    }

    /// <summary>
    ///     Checks if the provided arguments match the expected arguments defined in the DW(Data Window) meta data.
    /// </summary>
    /// <param name="arguments">An array of objects representing the arguments for data retrieval.</param>
    /// <exception cref="ArgumentOutOfRangeException">Thrown if the number of arguments doesn't match the expected arguments.</exception>
    private void CheckArguments(object?[] arguments)
    {
        var expectArguments = _dwMeta.DataWindow.Table
            .Arguments.Where(m => m.Value != typeof(ICursor)).ToDictionary(m => m.Key, m => m.Value);

        // Dont Check Cursor
        bool isValid = false;

        // A count mismatch is accepted in two cases: when there is a single array-typed argument,
        // which may take a whole list, and when the caller passes more values than expected.
        // Passing fewer values is rejected, except in the single-array case.
        if (expectArguments.Count != arguments.Length)
        {
            // special handling
            if (expectArguments.Count == 1 && expectArguments.FirstOrDefault().Value.IsArray) isValid = true;
            else if (expectArguments.Count < arguments.Length)
                isValid = true;
        }
        else
        {
            isValid = true;
        }

        if (!isValid)
            throw new ArgumentOutOfRangeException(nameof(arguments));
    }

    /// <summary>
    ///     Saves the retrieve arguments for the data source.
    /// </summary>
    /// <param name="arguments">An array of objects representing the retrieve arguments.</param>
    private void SaveRetrieveArgument(object?[] arguments)
    {
        // Stored arguments are updated only when the caller supplied at least as many values as
        // the data store keeps non-cursor arguments. Cursor keys are skipped without advancing j,
        // so the values map in order onto the non-cursor keys.
        if (DataStore as DataStoreBase is DataStoreBase dataStore &&
            dataStore.RetrieveArguments.Keys.Count(k =>
                dataStore.DwMeta!.DataWindow.Table.Arguments.TryGetValue(k, out Type? t) &&
                t != typeof(ICursor)) <= arguments.Length)
        {
            var keys = dataStore.RetrieveArguments.Keys.ToList();
            for (int i = 0, j = 0; i < keys.Count; i++)
            {
                if (dataStore.DwMeta!.DataWindow.Table.Arguments.TryGetValue(keys[i], out Type? type))
                {
                    // exclude cursor
                    if (type == typeof(ICursor)) continue;

                    dataStore.RetrieveArguments[keys[i]] = arguments[j++];
                }
            }
        }
    }

    /// <summary>
    ///     Determines whether the SQL select command can be used for retrieval of data by key.
    /// </summary>
    /// <returns>
    ///     If the SQL select command can be used for retrieval of data by key, returns 'true',
    ///     otherwise returns 'false'.
    /// </returns>
    private bool CanUseRetrieveByKey()
    {
        string sqlSelect = _dwMeta.DataWindow.Table.SelectAttribute ?? string.Empty;
        // Only SELECT or PBSELECT syntax supports key retrieval, and an update table is required.
        // Either failure throws instead of returning false, so the callers' -1 branch is never
        // reached from here.
        bool isGeneralSelect = sqlSelect.Trim().StartsWith("SELECT", StringComparison.OrdinalIgnoreCase);
        bool isPbOuterJoinSelect = sqlSelect.Trim().StartsWith("PBSELECT", StringComparison.OrdinalIgnoreCase);
        if (!(isGeneralSelect || isPbOuterJoinSelect))
            throw new NotSupportedException(Resource.RETRIEVEBYKEY_NOTSUPPORTSQL_EXCEPTION);

        if (string.IsNullOrEmpty(_dwMeta.DataWindow.Table.UpdateTable))
            throw new NotSupportedException(Resource.RETRIEVEBYKEY_NOUPDATETABLE_EXCEPTION);

        return true;
    }

    /// <summary>
    ///     Gets the update where strategy for database update operations.
    /// </summary>
    /// <returns>The update where strategy.</returns>
    private UpdateWhereStrategy GetUpdateWhereStrategy()
    {
        // If there is an IUpdatableProperty (Model!.UpdatableProperties) with IsTimestamp = true in the Model Entry of the MDS, then use UpdateWhereStrategy.KeyColumns.
        if (_factory.GetModelMeta().UpdatableProperties.Any(m => m.IsTimestamp))
        {
            return UpdateWhereStrategy.KeyColumns;
        }

        return _dwMeta.DataWindow.Table.UpdateWhere switch
        {
            DwUpdateWhere.KeyColumns => UpdateWhereStrategy.KeyColumns,
            DwUpdateWhere.KeyAndUpdatableColumns => UpdateWhereStrategy.KeyAndConcurrencyCheckColumns,
            DwUpdateWhere.KeyAndModifiedColumns => UpdateWhereStrategy.KeyAndModifiedColumns,
            _ => throw new NotSupportedException(_dwMeta.DataWindow.Table.UpdateWhere.ToString())
        };
    }

    /// <summary>
    /// Gets the update SQL strategy for the table, determining whether to update in place or delete/insert.
    /// </summary>
    /// <returns>The update SQL strategy.</returns>
    private UpdateSqlStrategy GetUpdateSqlStrategy()
    {
        return _dwMeta.DataWindow.Table.UpdateKeyInPlace
            ? UpdateSqlStrategy.Update
            : UpdateSqlStrategy.DeleteThenInsert;
    }

    /// <summary>
    ///     Generates the SQL query for executing a stored procedure.
    /// </summary>
    /// <param name="procedure">The string that represents stored procedure.</param>
    /// <returns>The SQL query to execute a stored procedure.</returns>
    private string BuildProcedureSql(string procedure)
    {
        string statement = procedure;
        string args = string.Empty;
        if (_dwMeta.DataWindow.Table is DwTableBase tableBase)
        {
            // Only a terminator found after position 0 splits the text. The part after it becomes
            // the argument list, and the part before it becomes the procedure name. A terminator
            // at the very start, or no terminator at all, leaves the whole text as the name with
            // empty arguments.
            int terminatorIndex = statement.IndexOf(tableBase.ProcedureTerminator);
            if (terminatorIndex > 0)
            {
                args = statement.Substring(terminatorIndex + tableBase.ProcedureTerminator.Length);
                statement = statement.Substring(0, terminatorIndex);
            }
        }

        statement = DataContext.AdoDbSqlProvider.SqlGenerationHelper.GenerateProcedureQuery(statement, args);
        return statement;
    }
}
