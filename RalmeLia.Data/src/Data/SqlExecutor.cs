/*
 * Runs raw SQL text, query builders, stored procedures and database functions against the
 * DataContext and maps the results to model lists, single models, scalars or affected-row counts.
 * Raw SQL strings go through ParseSql, which turns the caller's values into provider parameters.
 * Builder-based selects instead bind values to the builder's used parameters through
 * ModelParameterHelper, and procedure and function calls build their parameters through
 * ParamValue. Row-returning calls open DataContext.CurrentConnection, read the whole result and
 * close it in a finally block, while the lazy variants keep it open as rows are read.
 * Multi-result-set work is handed to a MultResultSetExecutor built from the same context.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DallaVo.Data;


namespace RalmeLia.Data
{
    /// <summary>
    /// The async overloads that take no CancellationToken pass CancellationToken.None on to a
    /// token-taking method, so the behaviour of each operation sits in that token-taking overload
    /// or in the private helpers further down.
    /// </summary>
    public class SqlExecutor : ISqlExecutor
    {
        /// <summary>
        /// Obtained once from the context's factory in the constructor and reused for every call
        /// this class makes itself; multi-result-set calls go through _multResultSetExecutor
        /// instead.
        /// </summary>
        private readonly IAdoDbProvider _provider;
        private readonly ModelSelectBuilder _modelSelectBuilder;
        private readonly MultResultSetExecutor _multResultSetExecutor;

        /// <summary>
        /// The executor stores the context first and hands that same context to both helpers, so
        /// model query building and multi-result execution work against the same DataContext as the
        /// calls made here.
        /// </summary>
        public SqlExecutor(DataContext context)
        {
            this.DataContext = context;
            _provider = context.AdoDbProviderFactory.GetAdoDbProvider();
            _modelSelectBuilder = new ModelSelectBuilder(context);
            _multResultSetExecutor = new MultResultSetExecutor(context);
        }
        public DataContext DataContext { get; }

        /// <summary>
        /// Parses the text into a statement plus provider parameters and runs it as a non-query,
        /// returning the provider's count. Unlike the select paths, this method does not open or
        /// close CurrentConnection itself.
        /// </summary>
        public int Execute(string sqlText, params object[] parameters)
        {
            var (sql, parameter) = ParseSql(sqlText, parameters);
            return _provider.ExecuteSqlCommand(sql, parameter);
        }

        public Task<int> ExecuteAsync(string sqlText, params object[] parameters)
        {
            return ExecuteAsync(sqlText, parameters, CancellationToken.None);
        }

        public Task<int> ExecuteAsync(string sqlText, object[] parameters, CancellationToken cancellationToken)
        {
            var (sql, adoParameters) = ParseSql(sqlText, parameters);
            return _provider.ExecuteSqlCommandAsync(sql, adoParameters, cancellationToken);
        }
        
        /// <summary>
        /// Output handling depends on order: the provider call must finish before
        /// SetOutputParametersValue reads the parameter values back, and the same adoParameters
        /// list has to be passed to both. For example, an output ParamValue named "total" gets its
        /// Value from the executed parameter whose name equals GenerateParameterName("total").
        /// </summary>
        public int ExecuteProcedure(string procedureName, params object[] parameters)
        {
            var adoParameters = ParamValue.CreateProcedureParameters(procedureName, DataContext, parameters, true);
            var count =  _provider.ExecuteSqlProcedureCommand(procedureName, adoParameters);
            SetOutputParametersValue(adoParameters, parameters);
            return count;
        }
        public Task<int> ExecuteProcedureAsync(string procedureName, params object[] parameters)
        {
            return ExecuteProcedureAsync(procedureName, parameters, CancellationToken.None);
        }
        /// <summary>
        /// Same flow as ExecuteProcedure, with the output values copied back only after the awaited
        /// command completes, so a caller sees them once the returned task finishes.
        /// </summary>
        public async Task<int> ExecuteProcedureAsync(string procedureName, object[] parameters, CancellationToken cancellationToken)
        {
            var adoParameters = ParamValue.CreateProcedureParameters(procedureName, DataContext, parameters, true);
            var count = await _provider.ExecuteSqlProcedureCommandAsync(procedureName, adoParameters, cancellationToken);
            SetOutputParametersValue(adoParameters, parameters);
            return count;
        }
        /// <summary>
        /// Returns the procedure's rows as a list. This path does not call
        /// SetOutputParametersValue, so output ParamValue objects passed here keep the values they
        /// had before the call.
        /// </summary>
        public IList<TModel> SelectProcedure<TModel>(string procedureName, params object[] parameters)
        {
            var adoParameters = ParamValue.CreateProcedureParameters(procedureName, DataContext, parameters, true);
            return ExecuteSqlProcedure<TModel>(procedureName, adoParameters);
        }
        public Task<IList<TModel>> SelectProcedureAsync<TModel>(string procedureName, params object[] parameters)
        {
            return SelectProcedureAsync<TModel>(procedureName, parameters, CancellationToken.None);
        }
        public Task<IList<TModel>> SelectProcedureAsync<TModel>(string procedureName, object[] parameters, CancellationToken cancellationToken)
        {
            var adoParameters = ParamValue.CreateProcedureParameters(procedureName, DataContext, parameters, true);
            return ExecuteSqlProcedureAsync<TModel>(procedureName, adoParameters, cancellationToken);
        }
        public TValue Scalar<TValue>(string sqlText, params object[] parameters)
        {
            var (sql, adoParameters) = ParseSql(sqlText, parameters);
            return _provider.ExecuteSqlScalar<TValue>(sql, adoParameters);
        }
        public Task<TValue> ScalarAsync<TValue>(string sqlText, object[] parameters)
        {
            return ScalarAsync<TValue>(sqlText, parameters, CancellationToken.None);
        }
        public Task<TValue> ScalarAsync<TValue>(string sqlText, object[] parameters, CancellationToken cancellationToken)
        {
            var (sql, adoParameters) = ParseSql(sqlText, parameters);
            return _provider.ExecuteSqlScalarAsync<TValue>(sql, adoParameters, cancellationToken);
        }
        /// <summary>
        /// Renders the builder to SQL and then goes through the string overload, so the values are
        /// matched by ParseSql rather than bound to the builder's UsedParameters the way
        /// Select(ISqlQueryBuilder) does.
        /// </summary>
        public TValue Scalar<TValue>(ISqlQueryBuilder sqlQueryBuilder, params object[] parameters)
        {
            return this.Scalar<TValue>(sqlQueryBuilder.ToSqlString(this.DataContext), parameters);
        }

        public Task<TValue> ScalarAsync<TValue>(ISqlQueryBuilder sqlQueryBuilder, params object[] parameters)
        {
            return this.ScalarAsync<TValue>(sqlQueryBuilder.ToSqlString(this.DataContext), parameters, CancellationToken.None);
        }
        public Task<TValue> ScalarAsync<TValue>(ISqlQueryBuilder sqlQueryBuilder, object[] parameters, CancellationToken cancellationToken)
        {
            return this.ScalarAsync<TValue>(sqlQueryBuilder.ToSqlString(this.DataContext), parameters, cancellationToken);
        }
        /// <summary>
        /// Returns only the SqlQueryBuilder part of the ModelQueryBuilder that _modelSelectBuilder
        /// produces for TModel; a null selectName is passed through unchanged.
        /// </summary>
        public ISqlQueryBuilder GetQueryBuilder<TModel>(string selectName = null)
        {
            return GetModelQueryBuilder<TModel>(selectName).SqlQueryBuilder;
        }
        private ModelQueryBuilder GetModelQueryBuilder<TModel>(string selectName = null)
        {
            return _modelSelectBuilder.GetModelQueryBuilder(typeof(TModel), selectName);
        }

        /// <summary>
        /// Renders the same builder GetQueryBuilder returns into SQL text without executing it.
        /// </summary>
        public string BuildQuery<TModel>(string selectName = null)
        {
            var builder = this.GetQueryBuilder<TModel>(selectName);
            return builder.ToSqlString(this.DataContext);
        }

        /// <summary>
        /// Parses the SQL and runs it through ExecuteSqlQuery, which opens the connection, reads
        /// every row into a list and closes it.
        /// </summary>
        public IList<TModel> Select<TModel>(string sqlText, params object[] parameters)
        {
            var (sql, adoParameters) = ParseSql(sqlText, parameters);
            return this.ExecuteSqlQuery<TModel>(sql, adoParameters);
        }

        public Task<IList<TModel>> SelectAsync<TModel>(string sqlText, params object[] parameters)
        {
            return this.SelectAsync<TModel>(sqlText, parameters, CancellationToken.None);
        }

        public Task<IList<TModel>> SelectAsync<TModel>(string sqlText, object[] parameters, CancellationToken cancellationToken)
        {
            var (sql, adoParameters) = ParseSql(sqlText, parameters);
            return this.ExecuteSqlQueryAsync<TModel>(sql, adoParameters, CommandBehavior.Default, cancellationToken);
        }
        /// <summary>
        /// The caller's values are bound positionally or by name against the builder's
        /// UsedParameters by ModelParameterHelper.BindParameters, not re-parsed from the rendered
        /// text.
        /// </summary>
        public IList<TModel> Select<TModel>(ISqlQueryBuilder queryBuilder, params object[] parameters)
        {
            String sqlText = queryBuilder.ToSqlString(this.DataContext);
            return this.ExecuteSqlQuery<TModel>(sqlText, ModelParameterHelper.BindParameters(this.DataContext,queryBuilder.UsedParameters.Values.ToList(), parameters));
        }

        public Task<IList<TModel>> SelectAsync<TModel>(ISqlQueryBuilder queryBuilder, params object[] parameters)
        {
            return SelectAsync<TModel>(queryBuilder, parameters, CancellationToken.None);
        }

        public Task<IList<TModel>> SelectAsync<TModel>(ISqlQueryBuilder queryBuilder, object[] parameters, CancellationToken cancellationToken)
        {
            String sqlText = queryBuilder.ToSqlString(this.DataContext);
            return this.ExecuteSqlQueryAsync<TModel>(sqlText, ModelParameterHelper.BindParameters(this.DataContext,queryBuilder.UsedParameters.Values.ToList(), parameters),  CommandBehavior.Default,  cancellationToken);
        }
        /// <summary>
        /// Unlike Select(ISqlQueryBuilder), the rendered SQL is passed to the string overload, so
        /// the values go through ParseSql instead of being bound to UsedParameters.
        /// </summary>
        public ILazyQueryable<TModel> SelectLazy<TModel>(ISqlQueryBuilder queryBuilder, params object[] parameters)
        {
            String sqlText = queryBuilder.ToSqlString(this.DataContext);
            return SelectLazy<TModel>(sqlText, parameters);
        }
        public ILazyQueryable<TModel> SelectLazy<TModel>(string sqlText, params object[] parameters)
        {
            var (sql, adoParameters) = ParseSql(sqlText, parameters);
            return SelectLazy<TModel>(sql, adoParameters);
        }
        /// <summary>
        /// Opens the connection and does not close it here, since rows are read later through the
        /// returned object, which receives both the connection and the open result set.
        /// SequentialAccess means columns of each row are read in order.
        /// </summary>
        private ILazyQueryable<TModel> SelectLazy<TModel>(string sqlText, IEnumerable<IAdoDbParameter> parameters)
        {
            DataContext.CurrentConnection.Open();
            var resultSet = _provider.ExecuteSqlQuery<TModel>(sqlText, parameters,
                CommandBehavior.SequentialAccess);
            return new LazyQueryable<TModel>(this.DataContext.CurrentConnection, resultSet);
        }

        public IAsyncEnumerable<TModel> SelectLazyAsync<TModel>(ISqlQueryBuilder queryBuilder, params object[] parameters)
        {
            return SelectLazyAsync<TModel>(queryBuilder, parameters, CancellationToken.None);
        }

        public IAsyncEnumerable<TModel> SelectLazyAsync<TModel>(ISqlQueryBuilder queryBuilder, object[] parameters, CancellationToken cancellationToken)
        {
            String sqlText = queryBuilder.ToSqlString(this.DataContext);
            return this.SelectLazyAsync<TModel>(sqlText, parameters, cancellationToken);
        }

        public IAsyncEnumerable<TModel> SelectLazyAsync<TModel>(string sqlText, params object[] parameters)
        {
            return this.SelectLazyAsync<TModel>(sqlText, parameters, CancellationToken.None);
        }

        public IAsyncEnumerable<TModel> SelectLazyAsync<TModel>(string sqlText, object[] parameters, CancellationToken cancellationToken)
        {
            var (sql, adoParameters) = ParseSql(sqlText, parameters);
            return this.SelectLazyAsync<TModel>(sql, adoParameters, cancellationToken);
        }
        private async IAsyncEnumerable<TModel> SelectLazyAsync<TModel>(string sqlText, IEnumerable<IAdoDbParameter> parameters, [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            // The open connection has to outlive this method's first await because rows are pulled
            // only as the caller enumerates. It is closed when the enumeration ends or is disposed.
            await this.DataContext.CurrentConnection.OpenAsync(cancellationToken);
            try
            {
                var cursor = await _provider.ExecuteSqlQueryAsync<TModel>(sqlText, parameters,
                    CommandBehavior.SequentialAccess, cancellationToken);
                // The enumerator is disposed in the inner finally before the outer finally closes
                // the connection, so the reader is finished before its connection goes away,
                // including when the caller stops enumerating early.
                var enumerator = cursor.GetAsyncEnumerator(cancellationToken);
                try
                {
                    while (await enumerator.MoveNextAsync())
                    {
                        yield return enumerator.Current;
                    }
                }
                finally
                {
                    await enumerator.DisposeAsync();
                }
            }
            finally
            {
                // Closing with CancellationToken.None keeps a cancelled enumeration from skipping
                // the close of the connection opened above.
                await this.DataContext.CurrentConnection.CloseAsync(CancellationToken.None);
            }
        }
        /// <summary>
        /// Builds TModel's default model query, takes its SQL parameter list and binds the caller's
        /// values to it before running the single-row select.
        /// </summary>
        private TModel SelectOne<TModel>(params object[] parameters)
        {
            var builder =  this.GetModelQueryBuilder<TModel>();
            var parameterList  = builder.GetSqlParameters();
            var sqlText = builder.SqlQueryBuilder.ToSqlString(this.DataContext);
            var adoParameters =ModelParameterHelper.BindParameters(this.DataContext, parameterList, parameters);
            return SelectOne<TModel>(sqlText, adoParameters);
        }
        /// <summary>
        /// Routes raw SQL through ParseSql and then to the private single-row helper that reads at
        /// most one model.
        /// </summary>
        public TModel SelectOne<TModel>(string sqlText, params object[] parameters)
        {
            var (sql, adoParameters) = ParseSql(sqlText, parameters);
            return SelectOne<TModel>(sql, adoParameters);
        }

        public Task<TModel> SelectOneAsync<TModel>(string sqlText, params object[] parameters)
        {
            return SelectOneAsync<TModel>(sqlText, parameters, CancellationToken.None);
        }

        public Task<TModel> SelectOneAsync<TModel>(string sqlText, object[] parameters, CancellationToken cancellationToken)
        {
            var (sql, adoParameters) = ParseSql(sqlText, parameters);
            return this.SelectOneAsync<TModel>(sql, adoParameters, cancellationToken);
        }

        /// <summary>
        /// Binds values against the builder's UsedParameters, as Select(ISqlQueryBuilder) does, and
        /// then reads a single row.
        /// </summary>
        public TModel SelectOne<TModel>(ISqlQueryBuilder queryBuilder, params object[] parameters)
        {
            String sqlText = queryBuilder.ToSqlString(this.DataContext);
            var adoParameters = ModelParameterHelper.BindParameters(this.DataContext,queryBuilder.UsedParameters.Values.ToList(), parameters);
            return this.SelectOne<TModel>(sqlText, adoParameters);
        }

        public Task<TModel> SelectOneAsync<TModel>(ISqlQueryBuilder queryBuilder, params object[] parameters)
        {
            return this.SelectOneAsync<TModel>(queryBuilder, parameters, CancellationToken.None);
        }

        public Task<TModel> SelectOneAsync<TModel>(ISqlQueryBuilder queryBuilder, object[] parameters, CancellationToken cancellationToken)
        {
            String sqlText = queryBuilder.ToSqlString(this.DataContext);
            var adoParameters = ModelParameterHelper.BindParameters(this.DataContext,queryBuilder.UsedParameters.Values.ToList(), parameters);
            return this.SelectOneAsync<TModel>(sqlText, adoParameters, cancellationToken);
        }
        /// <summary>
        /// CommandBehavior.SingleRow asks for only the first row, and FirstOrDefault turns an empty
        /// result into default(TModel), which is null for reference-type models.
        /// </summary>
        private TModel SelectOne<TModel>(string sqlText, IEnumerable<IAdoDbParameter> parameters)
        { 
            return ExecuteSqlQuery<TModel>(sqlText, parameters, CommandBehavior.SingleRow).FirstOrDefault();
        }
        private async Task<TModel> SelectOneAsync<TModel>(string sqlText, IEnumerable<IAdoDbParameter> parameters, CancellationToken cancellationToken)
        {
            return (await ExecuteSqlQueryAsync<TModel>(sqlText, parameters, CommandBehavior.SingleRow, cancellationToken)).FirstOrDefault();
        }

        /// <summary>
        /// The key select text from _modelSelectBuilder goes through the same ParseSql path as
        /// hand-written SQL, so the caller's key values are matched by that parser; the
        /// parameterList output is not read here.
        /// </summary>
        public TModel SelectOneByKey<TModel>(params object[] parameters) 
        {
            var sqlText = _modelSelectBuilder.BuildSelectByKey(typeof(TModel), out var parameterList);
            return SelectOne<TModel>(sqlText, parameters);
        }
        /// <summary>
        /// ToList inside the try is required: the finally closes the connection as soon as the
        /// method returns, so an enumerable that was not yet read would be enumerated against a
        /// closed connection.
        /// </summary>
        private IList<TModel> ExecuteSqlQuery<TModel>(string sqlText, IEnumerable<IAdoDbParameter> parameters, CommandBehavior commandBehavior = CommandBehavior.Default)
        {
            DataContext.CurrentConnection.Open();
            try
            {
                return _provider.ExecuteSqlQuery<TModel>(sqlText, parameters,
                    commandBehavior).ToList();
            }
            finally
            {
                DataContext.CurrentConnection.Close();
            }

        }
        /// <summary>
        /// The cursor is fully read by ToListAsync before the finally closes the connection, for
        /// the same reason as in ExecuteSqlQuery.
        /// </summary>
        private async Task<IList<TModel>> ExecuteSqlQueryAsync<TModel>(string sqlText, IEnumerable<IAdoDbParameter> parameters, CommandBehavior commandBehavior, CancellationToken cancellationToken)
        {
            await this.DataContext.CurrentConnection.OpenAsync(cancellationToken);
            try
            { 
                var cursor = await _provider.ExecuteSqlQueryAsync<TModel>(sqlText, parameters,
                    commandBehavior, cancellationToken);
                return await cursor.ToListAsync(cancellationToken);
            }
            finally
            {
                await DataContext.CurrentConnection.CloseAsync(cancellationToken);
            }
           
        }
        /// <summary>
        /// Runs the procedure with CommandBehavior.Default and materializes the rows while the
        /// connection is still open.
        /// </summary>
        private IList<TModel> ExecuteSqlProcedure<TModel>(string procedureName,  IEnumerable<IAdoDbParameter> parameters)
        {
            DataContext.CurrentConnection.Open();
            try
            {
                return _provider.ExecuteSqlProcedure<TModel>(procedureName, parameters,
                    CommandBehavior.Default).ToList();
            }
            finally
            {
                DataContext.CurrentConnection.Close();
            }

        }
        /// <summary>
        /// The caller's token applies to opening the connection, reading the rows and closing; the
        /// provider's procedure call itself is given CancellationToken.None.
        /// </summary>
        private async Task<IList<TModel>> ExecuteSqlProcedureAsync<TModel>(string procedureName, IEnumerable<IAdoDbParameter> parameters, CancellationToken cancellationToken)
        {
            await this.DataContext.CurrentConnection.OpenAsync(cancellationToken);
            try
            {
                var cursor = await _provider.ExecuteSqlProcedureAsync<TModel>(procedureName, parameters,
                    CancellationToken.None);
                return await cursor.ToListAsync(cancellationToken);
            }
            finally
            {
                await DataContext.CurrentConnection.CloseAsync(cancellationToken);
            }

        }






        /// <summary>
        /// Multi-result-set selects are delegated to _multResultSetExecutor, which returns one
        /// inner list per result set.
        /// </summary>
        internal IList<IList<TModel>> SelectMultResult<TModel>(string sqlText, params object[] parameters)
        {
            return _multResultSetExecutor.Select<TModel>(sqlText, parameters);
        }
        /// <summary>
        /// The overloads with no parameter values pass Array.Empty&lt;object&gt;() rather than null
        /// to the executor.
        /// </summary>
        internal Task<IList<IList<TModel>>> SelectMultResultAsync<TModel>(string sqlText, CancellationToken cancellationToken)
        {
            return _multResultSetExecutor.SelectAsync<TModel>(sqlText, Array.Empty<object>(), cancellationToken);
        }

        internal Task<IList<IList<TModel>>> SelectMultResultAsync<TModel>(string sqlText, params object[] parameters)
        {
            return _multResultSetExecutor.SelectAsync<TModel>(sqlText, parameters, CancellationToken.None);
        }

        internal Task<IList<IList<TModel>>> SelectMultResultAsync<TModel>(string sqlText, object[] parameters, CancellationToken cancellationToken)
        {
            return _multResultSetExecutor.SelectAsync<TModel>(sqlText, parameters, cancellationToken);
        }


        internal IList<IList<TModel>> SelectProcedureMultResult<TModel>(string procedureName, params object[] parameters)
        {
            return _multResultSetExecutor.SelectProcedure<TModel>(procedureName, parameters);
        }

        /// <summary>
        /// Procedure multi-result calls return a ProcedureExecuteResult wrapping the result-set
        /// lists, unlike the synchronous SelectProcedureMultResult, which returns the lists
        /// directly.
        /// </summary>
        internal Task<ProcedureExecuteResult<IList<IList<TModel>>>> SelectProcedureMultResultAsync<TModel>(string procedureName, CancellationToken cancellationToken)
        {
            return _multResultSetExecutor.SelectProcedureAsync<TModel>(procedureName, Array.Empty<object>(), cancellationToken);
        }

        internal Task<ProcedureExecuteResult<IList<IList<TModel>>>> SelectProcedureMultResultAsync<TModel>(string procedureName, params object[] parameters)
        {
            return _multResultSetExecutor.SelectProcedureAsync<TModel>(procedureName, parameters, CancellationToken.None);
        }

        internal Task<ProcedureExecuteResult<IList<IList<TModel>>>> SelectProcedureMultResultAsync<TModel>(string procedureName, object[] parameters, CancellationToken cancellationToken)
        {
            return _multResultSetExecutor.SelectProcedureAsync<TModel>(procedureName, parameters, cancellationToken);
        }

        /// <summary>
        /// The SQL comes from a function-call builder with the Scalar return type, while the
        /// parameters to execute with are created separately by ParamValue.CreateFunctionParameters
        /// with false as its last argument.
        /// </summary>
        internal TValue ScalarFunction<TValue>(string functionName, params object[] parameters)
        {
            var adoBuilder = GetFunctionBuilder(functionName, FunctionReturnType.Scalar, parameters);
            var adoParameters = ParamValue.CreateFunctionParameters(functionName, DataContext, parameters, false);
            var sqlText = adoBuilder.ToSqlString(this.DataContext);
            return _provider.ExecuteSqlScalar<TValue>(sqlText, adoParameters);
        }
        internal Task<TValue> ScalarFunctionAsync<TValue>(string functionName, params object[] parameters)
        {
            return ScalarFunctionAsync<TValue>(functionName, parameters, CancellationToken.None);
        }
        internal Task<TValue> ScalarFunctionAsync<TValue>(string functionName, object[] parameters, CancellationToken cancellationToken)
        {
            var adoBuilder = GetFunctionBuilder(functionName, FunctionReturnType.Scalar, parameters);
            var adoParameters = ParamValue.CreateFunctionParameters(functionName, DataContext, parameters, false);
            var sqlText = adoBuilder.ToSqlString(this.DataContext);
            return _provider.ExecuteSqlScalarAsync<TValue>(sqlText, adoParameters, cancellationToken);
        }
        /// <summary>
        /// Builds a table-function call, renders it and reads the rows through ExecuteSqlQuery,
        /// which opens and closes the connection around the read.
        /// </summary>
        internal IList<TModel> SelectFunction<TModel>(string functionName, params object[] parameters)
        {
            var adoBuilder = GetFunctionBuilder(functionName,FunctionReturnType.Table,parameters); 
            var adoParameters = ParamValue.CreateFunctionParameters(functionName, DataContext, parameters, false);
                var sqlText = adoBuilder.ToSqlString(this.DataContext);
             return this.ExecuteSqlQuery<TModel>(sqlText, adoParameters);
        }

        internal IList<IList<TModel>> SelectFunctionMultResult<TModel>(string functionName, params object[] parameters)
        {
            return _multResultSetExecutor.SelectFunction<TModel>(functionName, parameters);
        }
        
        internal Task<IList<TModel>> SelectFunctionAsync<TModel>(string functionName, params object[] parameters)
        {
            return SelectFunctionAsync<TModel>(functionName, parameters,CancellationToken.None);
        }
        /// <summary>
        /// The last argument to CreateFunctionParameters is true here, while the synchronous
        /// SelectFunction and both scalar function methods pass false.
        /// </summary>
        internal Task<IList<TModel>> SelectFunctionAsync<TModel>(string functionName, object[] parameters, CancellationToken cancellationToken)
        {
            var adoBuilder = GetFunctionBuilder(functionName, FunctionReturnType.Table, parameters);
            var adoParameters = ParamValue.CreateFunctionParameters(functionName, DataContext, parameters,true);
            var sqlText = adoBuilder.ToSqlString(this.DataContext);
            return this.ExecuteSqlQueryAsync<TModel>(sqlText, adoParameters,CommandBehavior.Default,  cancellationToken);
        }

        internal Task<ProcedureExecuteResult<IList<IList<TModel>>>> SelectFunctionMultResultAsync<TModel>(string functionName, params object[] parameters)
        {
            return _multResultSetExecutor.SelectFunctionAsync<TModel>(functionName, parameters,CancellationToken.None);
        }

        internal Task<ProcedureExecuteResult<IList<IList<TModel>>>> SelectFunctionMultResultAsync<TModel>(string functionName, object[] parameters, CancellationToken cancellationToken)
        {
            return _multResultSetExecutor.SelectFunctionAsync<TModel>(functionName, parameters, cancellationToken);
        }

        /// <summary>
        /// The addExceptionToTransaction flag is only honoured when the provider is an
        /// AdoDbProvider, which has an overload taking it; with any other provider the call falls
        /// back to the plain Select and the flag is dropped.
        /// </summary>
        internal IList<TModel> Select<TModel>(string sqlText, bool addExceptionToTransaction, params object[] parameters)
        {
           var provider = _provider as AdoDbProvider;
            if (provider != null)
            {
                var (sql, dbParameters) = ParseSql(sqlText, parameters);
                this.DataContext.CurrentConnection.Open();
                try
                {
                    return provider.ExecuteSqlQuery<TModel>(sql, dbParameters, addExceptionToTransaction, CommandBehavior.Default).ToList();

                }
                finally
                {
                    this.DataContext.CurrentConnection.Close();
                }
            }
            else
            {
                return this.Select<TModel>(sqlText, parameters);
            }
        }
        
        /// <summary>
        /// Async counterpart of the flagged Select: same provider check and fallback, with rows
        /// read by ToListAsync before the connection is closed.
        /// </summary>
        internal async Task<IList<TModel>> SelectAsync<TModel>(string sqlText, bool addExceptionToTransaction, object[] parameters, CancellationToken cancellationToken)
        {
            var provider = _provider as AdoDbProvider;
            if (provider != null)
            {
                var (sql, dbParameters) = ParseSql(sqlText, parameters);
                await this.DataContext.CurrentConnection.OpenAsync(cancellationToken);
                try
                {
                    var cursor = await provider.ExecuteSqlQueryAsync<TModel>(sql, dbParameters, addExceptionToTransaction,
                        CommandBehavior.Default, cancellationToken);
                    return await cursor.ToListAsync(cancellationToken);

                }
                finally
                {
                    await this.DataContext.CurrentConnection.CloseAsync(cancellationToken);
                }
            }
            else
            {
                return await this.SelectAsync<TModel>(sqlText,parameters, cancellationToken);
            }
        }

        /// <summary>
        /// Converts the caller's values into SQL parameters and registers one function call with
        /// the given name and return type on a new SqlFunctionBuilder, which callers then render
        /// with ToSqlString.
        /// </summary>
        private ISqlFunctionBuilder GetFunctionBuilder(string functionName, FunctionReturnType returnType, params object[] parameters)
        {
            var sqlParameters = ParamValue.CreateSqlParameter(DataContext,parameters);
            var sqlBuilder = new SqlFunctionBuilder("");
            sqlBuilder.Function(functionName, returnType, sqlParameters.ToArray());
            return sqlBuilder;
        }

        /// <summary>
        /// Only ParamValue entries whose Direction is not Input are updated; other values in the
        /// array are skipped. If no executed parameter has the generated name, FirstOrDefault
        /// yields null and the ParamValue's Value becomes null.
        /// </summary>
        private void SetOutputParametersValue( IEnumerable<IAdoDbParameter> adoParameters, object[] parameters)
        {
            var helper = DataContext.AdoDbSqlProvider.SqlGenerationHelper;
            foreach (var parameter in parameters)
            {
                if (parameter is ParamValue param)
                {
                    if (param.Direction != ParameterDirection.Input)
                    {
                        var adoParameter = adoParameters.Where(a => a.ParameterName == helper.GenerateParameterName(param.Name))
                            .FirstOrDefault();
                        param.Value = adoParameter?.Value;
                    }
                }
            }
        }

        /// <summary>
        /// A new parser is created for every call, using the context's SQL generation helper and
        /// type mapper; the returned parameters are the values of the parser's SqlParameters
        /// dictionary after Parse has run.
        /// </summary>
        private (string sqlStatement, IEnumerable<IAdoDbParameter> parameters) ParseSql(string sqlText, object[] parameters)
        {
            var parser = new SqlSyntaxParser(this.DataContext.AdoDbSqlProvider.SqlGenerationHelper, this.DataContext.AdoDbSqlProvider.TypeMapper);
            parser.Parse(sqlText,null, parameters);
            return (parser.SqlStatement,parser.SqlParameters.Values);
        }
    }
}
