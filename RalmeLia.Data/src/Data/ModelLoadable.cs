/*
 * Loads models of one type, keeps the result, and fills embedded properties on it afterwards. Each
 * load method asks the shared ModelSelectBuilder for SQL, binds the caller's values with
 * ModelParameterHelper, and runs the SQL through a new ModelSqlExecutor. The result is stored in
 * one of two ways: list loads fill _models and set _isListResult to true, while key loads fill
 * MasterModel and set it to false. Every load returns this instance, so calls can chain. The
 * Include methods work only on that stored result, so a load or a seeding constructor must supply
 * models first. The parameters bound by the load are kept in BoundParameters and passed down to
 * embedded loads.
 */
using RalmeLia.Commons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    /// <summary>
    /// Holds one result set for TModel. It is created by ModelLoader, or seeded with models that
    /// were already loaded.
    /// </summary>
    internal class ModelLoadable<TModel> : ILoadable<TModel>
    {
        /// <summary>
        /// Passed to every builder, binder and executor created here.
        /// </summary>
        private DataContext _context;
        /// <summary>
        /// Shared with the EmbeddedLoader instances created by Include, so nested loads use the
        /// same SQL building.
        /// </summary>
        private ModelSelectBuilder _modelSelectBuilder;
        /// <summary>
        /// Decides whether the readers and Include use _models (true) or MasterModel (false). It
        /// starts as false, so a new instance that has not been loaded reports MasterModel, which
        /// is default.
        /// </summary>
        private bool _isListResult;
        /// <summary>
        /// The list result. It is replaced by each list load and left unchanged by key loads.
        /// </summary>
        private IList<TModel> _models;

        /// <summary>
        /// Starts with no result. One of the load methods is expected to run next.
        /// </summary>
        public ModelLoadable(DataContext context, ModelSelectBuilder modelSelectBuilder)
        {
            this._context = context;
            this._modelSelectBuilder = modelSelectBuilder;
        }

        /// <summary>
        /// Seeds a single-model result together with the parameters it was loaded under.
        /// _isListResult stays false, so the readers and Include use this model.
        /// </summary>
        public ModelLoadable(DataContext context, ModelSelectBuilder modelSelectBuilder, TModel model, IReadOnlyList<IAdoDbParameter> parameters)
        {
            this._context = context;
            this._modelSelectBuilder = modelSelectBuilder;
            this.MasterModel = model;
            this.BoundParameters = parameters;
        }

        /// <summary>
        /// Seeds a list result. Include then passes these parameters to the embedded load of every
        /// item.
        /// </summary>
        public ModelLoadable(DataContext context, ModelSelectBuilder modelSelectBuilder, IList<TModel> models, IReadOnlyList<IAdoDbParameter> parameters)
        {
            this._context = context;
            this._isListResult = true;
            this._models = models;
            this._modelSelectBuilder = modelSelectBuilder;
            this.BoundParameters = parameters;
        }

        /// <summary>
        /// The parameters that produced the stored result, given to EmbeddedLoader as the parent
        /// parameters. Key loads set it to an empty list.
        /// </summary>
        public IReadOnlyList<IAdoDbParameter> BoundParameters { get; private set; }

        /// <summary>
        /// The single-model result. It is null or default when a key load found nothing.
        /// </summary>
        public TModel MasterModel { get; private set; }

        /// <summary>
        /// In list mode, returns the first item, or default when the list is null or empty. In
        /// single mode, returns MasterModel as it is.
        /// </summary>
        public TModel FirstOrDefault()
        {
            if (_isListResult)
                return (_models != null && _models.Count > 0) ? _models[0] : default(TModel);

            return MasterModel;
        }

        public List<TModel> ToList()
        {
            if (_isListResult)
            {
                // The stored IList is cast, not copied, so the caller gets the same list instance.
                // The cast requires that a List<TModel> was stored.
                return _models != null ? (List<TModel>)_models : new List<TModel>();
            }

            var list = new List<TModel>();
            // In single mode a null MasterModel gives an empty list; otherwise the list has
            // exactly one item.
            if (MasterModel != null)
                list.Add(MasterModel);

            return list;
        }

        public TModel[] ToArray()
        {
            // A new array is built from ToList each time it is called.
            return ToList().ToArray();
        }

        public Dictionary<TKey, TModel> ToDictionary<TKey>(Func<TModel, TKey> keySelector)
        {
            // Enumerable.ToDictionary throws if two models produce the same key. For example, keys
            // 1, 2, 2 make the call fail.
            return ToList().ToDictionary(keySelector);
        }

        #region Fetch models

        /// <summary>
        /// Uses the select with no name (null) and hands it to LoadInternal.
        /// </summary>
        public ILoadable<TModel> Load(params object[] parameters)
        {
            var queryBuilder = _modelSelectBuilder.GetModelQueryBuilder(typeof(TModel), null);
            return LoadInternal(queryBuilder, parameters);
        }

        /// <summary>
        /// The async form of Load, with the same steps in LoadInternalAsync.
        /// </summary>
        public Task<ILoadable<TModel>> LoadAsync(object[] parameters, CancellationToken cancellationToken)
        {
            var queryBuilder = _modelSelectBuilder.GetModelQueryBuilder(typeof(TModel), null);
            return LoadInternalAsync(queryBuilder, parameters, cancellationToken);
        }

        /// <summary>
        /// Follows the same bind-then-render order as LoadInternal, but runs SelectPage. How
        /// currentIndex and pageSize turn into a row range is left to the executor.
        /// </summary>
        public ILoadable<TModel> LoadByPage(int currentIndex, int pageSize, params object[] parameters)
        {
            var queryBuilder = _modelSelectBuilder.GetModelQueryBuilder(typeof(TModel), null);
            var definedParameters = queryBuilder.GetSqlParameters();
            var adoDbParameters = ModelParameterHelper.BindParameters(_context, definedParameters, parameters);

            var loadSql = queryBuilder.SqlQueryBuilder.ToSqlString(_context);
            var executor = new ModelSqlExecutor(_context);
            _models = executor.SelectPage<TModel>(loadSql, currentIndex, pageSize, adoDbParameters);
            // The bound parameter list is cast to IReadOnlyList, so whatever BindParameters
            // returns must implement it.
            this.BoundParameters = (IReadOnlyList<IAdoDbParameter>)adoDbParameters;
            _isListResult = true;

            return this;
        }

        /// <summary>
        /// The async form of LoadByPage. State is updated only after the awaited page query
        /// completes.
        /// </summary>
        public async Task<ILoadable<TModel>> LoadByPageAsync(int currentIndex, int pageSize, object[] parameters, CancellationToken cancellationToken)
        {
            var queryBuilder = _modelSelectBuilder.GetModelQueryBuilder(typeof(TModel), null);
            var definedParameters = queryBuilder.GetSqlParameters();
            var adoDbParameters = ModelParameterHelper.BindParameters(_context, definedParameters, parameters);

            var loadSql = queryBuilder.SqlQueryBuilder.ToSqlString(_context);
            var executor = new ModelSqlExecutor(_context);
            _models = await executor.SelectPageAsync<TModel>(loadSql, currentIndex, pageSize, adoDbParameters, cancellationToken);
            this.BoundParameters = (IReadOnlyList<IAdoDbParameter>)adoDbParameters;
            _isListResult = true;

            return this;
        }

        /// <summary>
        /// The select built here has no WHERE part, so no caller values are bound. An empty list is
        /// passed to the executor and stored as BoundParameters.
        /// </summary>
        public ILoadable<TModel> LoadAll()
        {
            string loadSql = _modelSelectBuilder.BuildSelectIgnoreWhere(typeof(TModel));

            _isListResult = true;
            var executor = new ModelSqlExecutor(_context);
            _models = executor.Select<TModel>(loadSql, new List<IAdoDbParameter>());
            this.BoundParameters = new List<IAdoDbParameter>();

            return this;
        }

        /// <summary>
        /// The async form of LoadAll.
        /// </summary>
        public async Task<ILoadable<TModel>> LoadAllAsync(CancellationToken cancellationToken)
        {
            string loadSql = _modelSelectBuilder.BuildSelectIgnoreWhere(typeof(TModel));

            _isListResult = true;
            var executor = new ModelSqlExecutor(_context);
            _models = await executor.SelectAsync<TModel>(loadSql, new List<IAdoDbParameter>(), cancellationToken);
            this.BoundParameters = new List<IAdoDbParameter>();

            return this;
        }

        /// <summary>
        /// A paged version of LoadAll, also with no parameters.
        /// </summary>
        public ILoadable<TModel> LoadAllByPage(int currentIndex, int pageSize)
        {
            string loadSql = _modelSelectBuilder.BuildSelectIgnoreWhere(typeof(TModel));

            _isListResult = true;
            var executor = new ModelSqlExecutor(_context);
            _models = executor.SelectPage<TModel>(loadSql, currentIndex, pageSize, new List<IAdoDbParameter>());
            this.BoundParameters = new List<IAdoDbParameter>();

            return this;
        }

        /// <summary>
        /// The async form of LoadAllByPage.
        /// </summary>
        public async Task<ILoadable<TModel>> LoadAllByPageAsync(int currentIndex, int pageSize, CancellationToken cancellationToken)
        {
            string loadSql = _modelSelectBuilder.BuildSelectIgnoreWhere(typeof(TModel));

            _isListResult = true;
            var executor = new ModelSqlExecutor(_context);
            _models = await executor.SelectPageAsync<TModel>(loadSql, currentIndex, pageSize, new List<IAdoDbParameter>(), cancellationToken);
            this.BoundParameters = new List<IAdoDbParameter>();

            return this;
        }

        /// <summary>
        /// Order matters: the query builder first gives its defined parameters, the caller's values
        /// are bound to them, and then the SQL is rendered for the context and run. The result
        /// replaces any earlier list and switches to list mode.
        /// </summary>
        private ILoadable<TModel> LoadInternal(ModelQueryBuilder queryBuilder, params object[] parameters)
        {
            var definedParameters = queryBuilder.GetSqlParameters();
            var adoDbParameters = ModelParameterHelper.BindParameters(_context, definedParameters, parameters);

            var loadSql = queryBuilder.SqlQueryBuilder.ToSqlString(_context);
            var executor = new ModelSqlExecutor(_context);
            _models = executor.Select<TModel>(loadSql, adoDbParameters);
            this.BoundParameters = (IReadOnlyList<IAdoDbParameter>)adoDbParameters;
            _isListResult = true;

            return this;
        }

        /// <summary>
        /// The async form of LoadInternal. Cancellation only reaches the select call.
        /// </summary>
        private async Task<ILoadable<TModel>> LoadInternalAsync(ModelQueryBuilder queryBuilder, object[] parameters, CancellationToken cancellationToken)
        {
            var definedParameters = queryBuilder.GetSqlParameters();
            var adoDbParameters = ModelParameterHelper.BindParameters(_context, definedParameters, parameters);

            var loadSql = queryBuilder.SqlQueryBuilder.ToSqlString(_context);
            var executor = new ModelSqlExecutor(_context);
            _models = await executor.SelectAsync<TModel>(loadSql, adoDbParameters, cancellationToken);
            this.BoundParameters = (IReadOnlyList<IAdoDbParameter>)adoDbParameters;
            _isListResult = true;

            return this;
        }

        #endregion Fetch models

        #region Fetch by primary key

        /// <summary>
        /// BuildSelectByKey returns the key SQL and, through out, the key parameters that the
        /// caller's values are bound to. BoundParameters is then set to an empty list, not to these
        /// key parameters, so later Include calls pass no parent parameters.
        /// </summary>
        public ILoadable<TModel> LoadByKey(params object[] parameters)
        {
            var loadSql = _modelSelectBuilder.BuildSelectByKey(typeof(TModel), out var definedParameters);
            var adoDbParameters = ModelParameterHelper.BindParameters(_context, definedParameters, parameters);

            var executor = new ModelSqlExecutor(_context);
            this.MasterModel = executor.SelectOneByKey<TModel>(loadSql, adoDbParameters);
            this.BoundParameters = new List<IAdoDbParameter>();
            // Switches to single mode even if an earlier list load ran on this instance. From then
            // on, readers and Include ignore _models.
            this._isListResult = false;

            return this;
        }

        /// <summary>
        /// The async form of LoadByKey, with the same reset of BoundParameters.
        /// </summary>
        public async Task<ILoadable<TModel>> LoadByKeyAsync(object[] parameters, CancellationToken cancellationToken)
        {
            var loadSql = _modelSelectBuilder.BuildSelectByKey(typeof(TModel), out var definedParameters);
            var adoDbParameters = ModelParameterHelper.BindParameters(_context, definedParameters, parameters);

            var executor = new ModelSqlExecutor(_context);
            this.MasterModel = await executor.SelectOneByKeyAsync<TModel>(loadSql, adoDbParameters, cancellationToken);
            this.BoundParameters = new List<IAdoDbParameter>();
            this._isListResult = false;

            return this;
        }

        #endregion Fetch by primary key

        #region Include

        /// <summary>
        /// Runs Include(name, cascade) once for each embedded property in the model metadata. Each
        /// run covers every loaded model.
        /// </summary>
        public ILoadable<TModel> IncludeAll(bool cascade = false)
        {
            var modelMeta = ModelMetaManager.GetModelMeta(typeof(TModel));
            foreach (var memberInfo in modelMeta.EmbeddedProperties)
            {
                Include(memberInfo.Name, cascade);
            }

            return this;
        }

        /// <summary>
        /// Each property is awaited before the next one starts, so the loads run one after another.
        /// </summary>
        public async Task<ILoadable<TModel>> IncludeAllAsync(bool cascade = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            var modelMeta = ModelMetaManager.GetModelMeta(typeof(TModel));
            foreach (var memberInfo in modelMeta.EmbeddedProperties)
            {
                await IncludeAsync(memberInfo.Name, cascade, cancellationToken);
            }

            return this;
        }

        /// <summary>
        /// Works like IncludeAll but only on the item at index. In single mode it throws
        /// InvalidOperationException on the first property.
        /// </summary>
        public ILoadable<TModel> IncludeAll(int index, bool cascade = false)
        {
            var modelMeta = ModelMetaManager.GetModelMeta(typeof(TModel));
            foreach (var memberInfo in modelMeta.EmbeddedProperties)
            {
                Include(index, memberInfo.Name, cascade);
            }

            return this;
        }

        /// <summary>
        /// The async form of the indexed IncludeAll. It is also sequential.
        /// </summary>
        public async Task<ILoadable<TModel>> IncludeAllAsync(int index, bool cascade = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            var modelMeta = ModelMetaManager.GetModelMeta(typeof(TModel));
            foreach (var memberInfo in modelMeta.EmbeddedProperties)
            {
                await IncludeAsync(index, memberInfo.Name, cascade, cancellationToken);
            }

            return this;
        }

        public ILoadable<TModel> Include(Expression<Func<TModel, object>> propertyExpr, bool cascade = false)
        {
            Check.NotNull<Expression<Func<TModel, object>>>(propertyExpr, "propertyExpr");
            // Only the name of the property taken from the lambda is used after this point.
            PropertyInfo propertyInfo = ModelHelper.ExtractProperty<TModel>(propertyExpr);
            return Include(propertyInfo.Name, cascade);
        }

        /// <summary>
        /// Turns the lambda into a property name and continues with the name-based IncludeAsync.
        /// </summary>
        public Task<ILoadable<TModel>> IncludeAsync(Expression<Func<TModel, object>> propertyExpr, bool cascade = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            Check.NotNull<Expression<Func<TModel, object>>>(propertyExpr, "propertyExpr");
            PropertyInfo propertyInfo = ModelHelper.ExtractProperty<TModel>(propertyExpr);
            return IncludeAsync(propertyInfo.Name, cascade, cancellationToken);
        }

        /// <summary>
        /// Turns the lambda into a property name for the indexed Include.
        /// </summary>
        public ILoadable<TModel> Include(int index, Expression<Func<TModel, object>> propertyExpr, bool cascade = false)
        {
            Check.NotNull<Expression<Func<TModel, object>>>(propertyExpr, "propertyExpr");
            PropertyInfo propertyInfo = ModelHelper.ExtractProperty<TModel>(propertyExpr);
            return Include(index, propertyInfo.Name, cascade);
        }

        /// <summary>
        /// Turns the lambda into a property name for the indexed IncludeAsync.
        /// </summary>
        public Task<ILoadable<TModel>> IncludeAsync(int index, Expression<Func<TModel, object>> propertyExpr, bool cascade = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            Check.NotNull<Expression<Func<TModel, object>>>(propertyExpr, "propertyExpr");
            PropertyInfo propertyInfo = ModelHelper.ExtractProperty<TModel>(propertyExpr);
            return IncludeAsync(index, propertyInfo.Name, cascade, cancellationToken);
        }

        /// <summary>
        /// Names that the metadata does not report as embedded are ignored without error. So are a
        /// null list or a null MasterModel. Each item is loaded with the same BoundParameters.
        /// </summary>
        private ILoadable<TModel> Include(string propertyName, bool cascade)
        {
            var modelMeta = ModelMetaManager.GetModelMeta(typeof(TModel));
            if (this._isListResult)
            {
                if (_models != null && modelMeta.IsEmbedded(propertyName))
                {
                    for (var i = 0; i < _models.Count; i++)
                    {
                        Include(_models[i], propertyName, cascade, BoundParameters);
                    }
                }
            }
            else
            {
                if (MasterModel != null && modelMeta.IsEmbedded(propertyName))
                {
                    Include(MasterModel, propertyName, cascade, BoundParameters);
                }
            }

            return this;
        }

        /// <summary>
        /// Items are awaited in list order, one at a time.
        /// </summary>
        private async Task<ILoadable<TModel>> IncludeAsync(string propertyName, bool cascade, CancellationToken cancellationToken)
        {
            var modelMeta = ModelMetaManager.GetModelMeta(typeof(TModel));
            if (this._isListResult)
            {
                if (_models != null && modelMeta.IsEmbedded(propertyName))
                {
                    for (var i = 0; i < _models.Count; i++)
                    {
                        await IncludeAsync(_models[i], propertyName, cascade, BoundParameters, cancellationToken);
                    }
                }
            }
            else
            {
                if (MasterModel != null && modelMeta.IsEmbedded(propertyName))
                {
                    await IncludeAsync(MasterModel, propertyName, cascade, BoundParameters, cancellationToken);
                }
            }

            return this;
        }

        /// <summary>
        /// The index is checked only when _models is not null and the property is embedded;
        /// otherwise the call returns unchanged. For example, with 3 models, index 3 or -1 throws
        /// IndexOutOfRangeException. Single mode always throws InvalidOperationException.
        /// </summary>
        private ILoadable<TModel> Include(int index, string propertyName, bool cascade)
        {
            var modelMeta = ModelMetaManager.GetModelMeta(typeof(TModel));
            if (this._isListResult)
            {
                if (_models != null && modelMeta.IsEmbedded(propertyName))
                {
                    if (index >= 0 && index < _models.Count)
                    {
                        Include(_models[index], propertyName, cascade, BoundParameters);
                    }
                    else
                    {
                        throw new IndexOutOfRangeException();
                    }
                }
            }
            else
            {
                throw new InvalidOperationException("The resultset is not a collection, using Include(propertyExpr, cascade) instead.");
            }

            return this;
        }

        /// <summary>
        /// The async form of the indexed Include, with the same checks and exceptions.
        /// </summary>
        private async Task<ILoadable<TModel>> IncludeAsync(int index, string propertyName, bool cascade, CancellationToken cancellationToken)
        {
            var modelMeta = ModelMetaManager.GetModelMeta(typeof(TModel));
            if (this._isListResult)
            {
                if (_models != null && modelMeta.IsEmbedded(propertyName))
                {
                    if (index >= 0 && index < _models.Count)
                    {
                        await IncludeAsync(_models[index], propertyName, cascade, BoundParameters, cancellationToken);
                    }
                    else
                    {
                        throw new IndexOutOfRangeException();
                    }
                }
            }
            else
            {
                throw new InvalidOperationException("The resultset is not a collection, using Include(propertyExpr, cascade) instead.");
            }

            return this;
        }

        /// <summary>
        /// Loads one property onto one parent with a new EmbeddedLoader. It stops if the parent is
        /// null, nothing was loaded, the result is not a model, or cascade is false. Otherwise it
        /// recurses into each model-typed embedded property of the loaded item or items. The
        /// recursion passes the loader's BoundParameters, so each level uses the parameters bound
        /// one level above. Recursion ends only through those stop conditions or when an item has
        /// no model-typed embedded properties.
        /// </summary>
        private void Include(object parentModel, string property, bool cascade, IReadOnlyList<IAdoDbParameter> parentParameters)
        {
            if (parentModel == null)
                return;

            var loader = new EmbeddedLoader(_context, _modelSelectBuilder);
            var result = loader.LoadEmbedded(parentModel, property, parentParameters);
            if (result == null || !loader.IsResultModel || !cascade)
                return;

            PocoModelMeta itemMeta = null;
            if (loader.IsResultCollection)
            {
                foreach (var item in (System.Collections.IEnumerable)result)
                {
                    // The metadata is taken from the first item and reused for all items in the
                    // collection, so every item is treated as having the first item's runtime
                    // type.
                    itemMeta = itemMeta ?? ModelMetaManager.GetModelMeta(item.GetType());
                    foreach (var prop in itemMeta.EmbeddedProperties)
                    {
                        if (prop.EmbeddedType.IsModel())
                            this.Include(item, prop.Name, cascade, loader.BoundParameters);
                    }
                }
            }
            else
            {
                // A single loaded model gets the same walk as one item of a collection.
                var item = result;
                itemMeta = ModelMetaManager.GetModelMeta(item.GetType());
                foreach (var prop in itemMeta.EmbeddedProperties)
                {
                    if (prop.EmbeddedType.IsModel())
                        this.Include(item, prop.Name, cascade, loader.BoundParameters);
                }
            }
        }

        /// <summary>
        /// The async form of the recursive Include. Each nested load is awaited in turn, and the
        /// token is passed to every level.
        /// </summary>
        private async Task IncludeAsync(object parentModel, string property, bool cascade, IReadOnlyList<IAdoDbParameter> parentParameters, CancellationToken cancellationToken)
        {
            if (parentModel == null)
                return;

            var embeddedLoader = new EmbeddedLoader(_context, _modelSelectBuilder);
            var result = await embeddedLoader.LoadEmbeddedAsync(parentModel, property, parentParameters, cancellationToken);
            if (result == null || !embeddedLoader.IsResultModel || !cascade)
                return;

            PocoModelMeta itemMeta = null;
            if (embeddedLoader.IsResultCollection)
            {
                foreach (var item in (System.Collections.IEnumerable)result)
                {
                    itemMeta = itemMeta ?? ModelMetaManager.GetModelMeta(item.GetType());
                    foreach (var prop in itemMeta.EmbeddedProperties)
                    {
                        if (prop.EmbeddedType.IsModel())
                            await this.IncludeAsync(item, prop.Name, cascade, embeddedLoader.BoundParameters, cancellationToken);
                    }
                }
            }
            else
            {
                var item = result;
                itemMeta = ModelMetaManager.GetModelMeta(item.GetType());
                foreach (var prop in itemMeta.EmbeddedProperties)
                {
                    if (prop.EmbeddedType.IsModel())
                        await this.IncludeAsync(item, prop.Name, cascade, embeddedLoader.BoundParameters, cancellationToken);
                }
            }
        }

        #endregion Include
    }
}
