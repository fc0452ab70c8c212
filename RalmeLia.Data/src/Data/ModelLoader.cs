/*
 * Entry point for reading models of any type through one DataContext. Each model load creates a
 * new ModelLoadable that shares this loader's context and ModelSelectBuilder, runs one load on it,
 * and returns it so the caller can chain Include. The scalar queries do not use ModelLoadable.
 * They ask the select builder for SQL plus its defined parameters, bind the caller's values to
 * those parameters, and run the SQL through the single ModelSqlExecutor created in the
 * constructor. The builder and the executor are created once per loader and shared by all calls on
 * it.
 */
using RalmeLia.Commons;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    /// <summary>
    /// Implements IModelLoader by handing list and key loads to ModelLoadable and running scalar
    /// selects directly.
    /// </summary>
    internal class ModelLoader : IModelLoader
    {
        /// <summary>
        /// Passed to every ModelLoadable and to parameter binding.
        /// </summary>
        private DataContext _context;
        /// <summary>
        /// Shared by every call and every ModelLoadable this loader creates.
        /// </summary>
        private readonly ModelSelectBuilder _modelSelectBuilder;
        /// <summary>
        /// Used only by the scalar methods here. ModelLoadable creates its own executors.
        /// </summary>
        private readonly ModelSqlExecutor _modelSqlExecutor;

        public ModelLoader(DataContext context)
        {
            this._context = context;
            this._modelSelectBuilder = new ModelSelectBuilder(context);
            this._modelSqlExecutor = new ModelSqlExecutor(context);
        }

        /// <summary>
        /// Returns the SqlQueryBuilder behind the named select, or behind the unnamed one when
        /// selectName is null, without running any query.
        /// </summary>
        public ISqlQueryBuilder GetQueryBuilder<TModel>(string selectName = null)
        {
            return _modelSelectBuilder.GetModelQueryBuilder(typeof(TModel), selectName).SqlQueryBuilder;
        }

        #region Fetch models

        /// <summary>
        /// A new ModelLoadable per call keeps the results of separate calls apart.
        /// </summary>
        public ILoadable<TModel> Load<TModel>(params object[] parameters)
        {
            return (new ModelLoadable<TModel>(_context, _modelSelectBuilder)).Load(parameters);
        }

        /// <summary>
        /// Creates the loadable and returns its task without awaiting it.
        /// </summary>
        public Task<ILoadable<TModel>> LoadAsync<TModel>(object[] parameters, CancellationToken cancellationToken)
        {
            ModelLoadable<TModel> modelLoadable = new ModelLoadable<TModel>(_context, _modelSelectBuilder);
            return modelLoadable.LoadAsync(parameters, cancellationToken);
        }

        /// <summary>
        /// Paging is done in ModelLoadable.LoadByPage.
        /// </summary>
        public ILoadable<TModel> LoadByPage<TModel>(int currentIndex, int pageSize, params object[] parameters)
        {
            return new ModelLoadable<TModel>(_context, _modelSelectBuilder).LoadByPage(currentIndex, pageSize, parameters);
        }

        public Task<ILoadable<TModel>> LoadByPageAsync<TModel>(int currentIndex, int pageSize, object[] parameters, CancellationToken cancellationToken)
        {
            ModelLoadable<TModel> modelLoadable = new ModelLoadable<TModel>(_context, _modelSelectBuilder);
            return modelLoadable.LoadByPageAsync(currentIndex, pageSize, parameters, cancellationToken);
        }

        /// <summary>
        /// Loads every row with no parameters.
        /// </summary>
        public ILoadable<TModel> LoadAll<TModel>()
        {
            return new ModelLoadable<TModel>(_context, _modelSelectBuilder).LoadAll();
        }

        public Task<ILoadable<TModel>> LoadAllAsync<TModel>(CancellationToken cancellationToken)
        {
            ModelLoadable<TModel> modelLoadable = new ModelLoadable<TModel>(_context, _modelSelectBuilder);
            return modelLoadable.LoadAllAsync(cancellationToken);
        }

        /// <summary>
        /// A paged load of every row, with no parameters.
        /// </summary>
        public ILoadable<TModel> LoadAllByPage<TModel>(int currentIndex, int pageSize)
        {
            return new ModelLoadable<TModel>(_context, _modelSelectBuilder).LoadAllByPage(currentIndex, pageSize);
        }

        public Task<ILoadable<TModel>> LoadAllByPageAsync<TModel>(int currentIndex, int pageSize, CancellationToken cancellationToken)
        {
            ModelLoadable<TModel> modelLoadable = new ModelLoadable<TModel>(_context, _modelSelectBuilder);
            return modelLoadable.LoadAllByPageAsync(currentIndex, pageSize, cancellationToken);
        }

        #endregion Fetch models

        #region Fetch by primary key

        /// <summary>
        /// The returned loadable is in single mode, with MasterModel holding the match or default.
        /// </summary>
        public ILoadable<TModel> LoadByKey<TModel>(params object[] parameters)
        {
            return new ModelLoadable<TModel>(_context, _modelSelectBuilder).LoadByKey(parameters);
        }

        public Task<ILoadable<TModel>> LoadByKeyAsync<TModel>(object[] parameters, CancellationToken cancellationToken)
        {
            ModelLoadable<TModel> modelLoadable = new ModelLoadable<TModel>(_context, _modelSelectBuilder);
            return modelLoadable.LoadByKeyAsync(parameters, cancellationToken);
        }

        #endregion Fetch by primary key

        #region Embedded fetch

        /// <summary>
        /// No query runs here. The caller's values are bound against the SqlParameters from the
        /// model metadata, not from a query builder, and are wrapped together with the model in an
        /// EmbeddedLoadable.
        /// </summary>
        public IEmbeddedLoadable<TModel> LoadEmbedded<TModel>(TModel model, params object[] parameters)
        {
            Check.NotNull<TModel>(model, "model");
            PocoModelMeta modelMeta = ModelMetaManager.GetModelMeta(typeof(TModel));
            var adoDbParameters = ModelParameterHelper.BindParameters(_context, modelMeta.SqlParameters, parameters);
            return new EmbeddedLoadable<TModel>(_context, this._modelSelectBuilder, model, (IReadOnlyList<IAdoDbParameter>)adoDbParameters);
        }

        #endregion Embedded fetch

        #region Exists, Fetch Structured

        /// <summary>
        /// Runs the same count query as Count, so it is true only when that count is at least 1.
        /// </summary>
        public bool Exists<TModel>(params object[] parameters)
        {
            return this.Count<TModel>(parameters) > 0;
        }

        public bool KeyExists<TModel>(params object[] parameters)
        {
            // Builds a count query filtered by key. The scalar comes back as object and is
            // converted to int, so, for example, a result of 1 gives true and 0 gives false.
            string keyExpression = this._modelSelectBuilder.BuildSelectCountByKey(typeof(TModel), out IReadOnlyList<ISqlParameter> definedParameters);
            var adoDbParameters = ModelParameterHelper.BindParameters(_context, definedParameters, parameters);
            return ValueConvert.Convert<int>(this._modelSqlExecutor.Scalar<object>(keyExpression, adoDbParameters)) > 0;
        }

        public int Count<TModel>(params object[] parameters)
        {
            // Count needs no column expression, so null is passed. The object scalar is then
            // converted to int.
            string selectExpr = this.BuildFetchOne(typeof(TModel), QuerySelector.SelectCount, null, out IReadOnlyList<ISqlParameter> definedParameters);
            var adoDbParameters = ModelParameterHelper.BindParameters(_context, definedParameters, parameters);
            return ValueConvert.Convert<int>(_modelSqlExecutor.Scalar<object>(selectExpr, adoDbParameters));
        }

        /// <summary>
        /// The expression names what is counted distinctly. The result is converted to int just
        /// like Count.
        /// </summary>
        public int DistinctCount<TModel>(string expression, params object[] parameters)
        {
            string selectExpr = this.BuildFetchOne(typeof(TModel), QuerySelector.SelectDistinctCount, expression, out IReadOnlyList<ISqlParameter> definedParameters);
            var adoDbParameters = ModelParameterHelper.BindParameters(_context, definedParameters, parameters);
            return ValueConvert.Convert<int>(_modelSqlExecutor.Scalar<object>(selectExpr, adoDbParameters));
        }

        /// <summary>
        /// The scalar is returned as object with no conversion, so the caller converts it.
        /// </summary>
        public object Max<TModel>(string expression, params object[] parameters)
        {
            string selectExpr = this.BuildFetchOne(typeof(TModel), QuerySelector.SelectMax, expression, out IReadOnlyList<ISqlParameter> definedParameters);
            var adoDbParameters = ModelParameterHelper.BindParameters(_context, definedParameters, parameters);
            return _modelSqlExecutor.Scalar<object>(selectExpr, adoDbParameters);
        }

        /// <summary>
        /// Same flow as Max, using the SelectMin selector.
        /// </summary>
        public object Min<TModel>(string expression, params object[] parameters)
        {
            string selectExpr = this.BuildFetchOne(typeof(TModel), QuerySelector.SelectMin, expression, out IReadOnlyList<ISqlParameter> definedParameters);
            var adoDbParameters = ModelParameterHelper.BindParameters(_context, definedParameters, parameters);
            return _modelSqlExecutor.Scalar<object>(selectExpr, adoDbParameters);
        }

        /// <summary>
        /// Same flow as Max, using the SelectAvg selector. The result type depends on what the
        /// executor returns.
        /// </summary>
        public object Avg<TModel>(string expression, params object[] parameters)
        {
            string selectExpr = this.BuildFetchOne(typeof(TModel), QuerySelector.SelectAvg, expression, out IReadOnlyList<ISqlParameter> definedParameters);
            var adoDbParameters = ModelParameterHelper.BindParameters(_context, definedParameters, parameters);
            return _modelSqlExecutor.Scalar<object>(selectExpr, adoDbParameters);
        }

        /// <summary>
        /// Same flow as Max, using the SelectSum selector.
        /// </summary>
        public object Sum<TModel>(string expression, params object[] parameters)
        {
            string selectExpr = this.BuildFetchOne(typeof(TModel), QuerySelector.SelectSum, expression, out IReadOnlyList<ISqlParameter> definedParameters);
            var adoDbParameters = ModelParameterHelper.BindParameters(_context, definedParameters, parameters);
            return _modelSqlExecutor.Scalar<object>(selectExpr, adoDbParameters);
        }

        /// <summary>
        /// Selects one value of the expression using the Scalar selector and returns it as object.
        /// </summary>
        public object FetchOne<TModel>(string expression, params object[] parameters)
        {
            string selectExpr = this.BuildFetchOne(typeof(TModel), QuerySelector.Scalar, expression, out IReadOnlyList<ISqlParameter> definedParameters);
            var adoDbParameters = ModelParameterHelper.BindParameters(_context, definedParameters, parameters);
            return _modelSqlExecutor.Scalar<object>(selectExpr, adoDbParameters);
        }

        /// <summary>
        /// Unlike FetchOne, the result is typed as TValue by ScalarAsync, and the task is returned
        /// without awaiting it.
        /// </summary>
        public Task<TValue> FetchOneAsync<TModel, TValue>(string expression, object[] parameters, CancellationToken cancellationToken)
        {
            string selectExpr = this.BuildFetchOne(typeof(TModel), QuerySelector.Scalar, expression, out IReadOnlyList<ISqlParameter> definedParameters);
            var adoDbParameters = ModelParameterHelper.BindParameters(_context, definedParameters, parameters);
            return _modelSqlExecutor.ScalarAsync<TValue>(selectExpr, adoDbParameters, cancellationToken);
        }

        /// <summary>
        /// The ScalarByKey selector makes the defined parameters the key parameters, so the
        /// caller's values are bound as the key.
        /// </summary>
        public object FetchOneByKey<TModel>(string expression, params object[] parameters)
        {
            string selectExpr = this.BuildFetchOne(typeof(TModel), QuerySelector.ScalarByKey, expression, out IReadOnlyList<ISqlParameter> definedParameters);
            var adoDbParameters = ModelParameterHelper.BindParameters(_context, definedParameters, parameters);
            return _modelSqlExecutor.Scalar<object>(selectExpr, adoDbParameters);
        }

        /// <summary>
        /// The typed async form of FetchOneByKey.
        /// </summary>
        public Task<TValue> FetchOneByKeyAsync<TModel, TValue>(string expression, object[] parameters, CancellationToken cancellationToken)
        {
            string selectExpr = this.BuildFetchOne(typeof(TModel), QuerySelector.ScalarByKey, expression, out IReadOnlyList<ISqlParameter> definedParameters);
            var adoDbParameters = ModelParameterHelper.BindParameters(_context, definedParameters, parameters);
            return _modelSqlExecutor.ScalarAsync<TValue>(selectExpr, adoDbParameters, cancellationToken);
        }

        /// <summary>
        /// Forwards to the select builder and passes its parameter list on through the out argument
        /// unchanged.
        /// </summary>
        private string BuildFetchOne(Type modelType, QuerySelector modelSql, string expression, out IReadOnlyList<ISqlParameter> definedParameters)
        {
            string selectExpr = this._modelSelectBuilder.BuildFetchOne(modelType, modelSql, expression, out IReadOnlyList<ISqlParameter> paramList);
            definedParameters = paramList;
            return selectExpr;
        }

        #endregion Exists, Fetch Structured
    }
}
