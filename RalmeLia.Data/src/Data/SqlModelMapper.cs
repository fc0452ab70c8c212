using RalmeLia.Commons;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data
{
    /// <summary>
    /// Facade over a loader and a change tracker that share one DataContext. Loads run at once,
    /// while tracked work waits until SaveChanges is called.
    /// </summary>
    public class SqlModelMapper : ISqlModelMapper
    {
        private readonly DataContext _context;
        private readonly IModelLoader _modelLoader;
        private readonly IMapperContext _mapperContext;
        private readonly IMapperChangeTracker _changeTracker;

        /// <summary>
        /// The mapper context is built from this instance before the change tracker gets it, so the
        /// tracker can reach the mapper back through it.
        /// </summary>
        public SqlModelMapper(DataContext context)
        {
            _context = context;
            _mapperContext = new MapperContext(this);
            _modelLoader = new ModelLoader(context);
            // Tracked state lives only in this tracker, so each mapper instance keeps its own
            // pending work list.
            _changeTracker = new MapperChangeTracker(_mapperContext);
        }

        #region "I M A P P E R F E T C H  M E T H O D S"

        /// <summary>
        /// Loads specific model/models based from the parameters
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public ILoadable<TModel> Load<TModel>(params object[] parameters)
        {
            return _modelLoader.Load<TModel>(parameters);
        }

        /// <summary>
        /// Loads specific model/models based from the parameters
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public Task<ILoadable<TModel>> LoadAsync<TModel>(params object[] parameters)
        {
            // Passes an empty CancellationToken, so this call can never be cancelled.
            return _modelLoader.LoadAsync<TModel>(parameters, default
                (CancellationToken));
        }

        /// <summary>
        /// Loads specific model/models based from the parameters
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="parameters"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public Task<ILoadable<TModel>> LoadAsync<TModel>(object[] parameters,
            CancellationToken cancellationToken)
        {
            return _modelLoader.LoadAsync<TModel>(parameters, cancellationToken);
        }

        /// <summary>
        /// Loads specific model/models based from the parameters per page
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="currentIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public ILoadable<TModel> LoadByPage<TModel>(int currentIndex, int pageSize, params object[]
            parameters)
        {
            return _modelLoader.LoadByPage<TModel>(currentIndex, pageSize, parameters);
        }

        /// <summary>
        /// Loads specific model/models based from the parameters per page
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="currentIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public Task<ILoadable<TModel>> LoadByPageAsync<TModel>(int currentIndex,
            int pageSize, params object[] parameters)
        {
            // This overload also passes an empty token, so paging through it cannot be cancelled.
            return _modelLoader.LoadByPageAsync<TModel>(currentIndex, pageSize,
                parameters, default);
        }

        /// <summary>
        /// Loads specific model/models based from the parameters per page
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="currentIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="parameters"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public Task<ILoadable<TModel>> LoadByPageAsync<TModel>(int currentIndex,
            int pageSize, object[] parameters, CancellationToken cancellationToken)
        {
            return _modelLoader.LoadByPageAsync<TModel>(currentIndex, pageSize,
                parameters, cancellationToken);
        }

        /// <summary>
        /// Loads all the models
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <returns></returns>
        public ILoadable<TModel> LoadAll<TModel>()
        {
            return _modelLoader.LoadAll<TModel>();
        }

        /// <summary>
        /// Loads all the models
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <returns></returns>
        public Task<ILoadable<TModel>> LoadAllAsync<TModel>()
        {
            return _modelLoader.LoadAllAsync<TModel>(default);
        }

        /// <summary>
        /// Loads all the models
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public Task<ILoadable<TModel>> LoadAllAsync<TModel>(CancellationToken
            cancellationToken)
        {
            return _modelLoader.LoadAllAsync<TModel>(cancellationToken);
        }

        /// <summary>
        /// Loads all the models per page
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="currentIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public ILoadable<TModel> LoadAllByPage<TModel>(int currentIndex, int pageSize)
        {
            return _modelLoader.LoadAllByPage<TModel>(currentIndex, pageSize);
        }

        /// <summary>
        /// Loads all the models per page
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="currentIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public Task<ILoadable<TModel>> LoadAllByPageAsync<TModel>(int currentIndex,
            int pageSize)
        {
            return _modelLoader.LoadAllByPageAsync<TModel>(currentIndex, pageSize, default);
        }

        /// <summary>
        /// Loads all the models per page
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="currentIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public Task<ILoadable<TModel>> LoadAllByPageAsync<TModel>(int currentIndex,
            int pageSize, CancellationToken cancellationToken)
        {
            return _modelLoader.LoadAllByPageAsync<TModel>(currentIndex, pageSize,
                cancellationToken);
        }

        /// <summary>
        /// Loads specific model/models based from the key definitions
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public ILoadable<TModel> LoadByKey<TModel>(params object[] parameters)
        {
            return _modelLoader.LoadByKey<TModel>(parameters);
        }

        /// <summary>
        /// Loads specific model/models based from the keys
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public Task<ILoadable<TModel>> LoadByKeyAsync<TModel>(params object[] parameters)
        {
            return _modelLoader.LoadByKeyAsync<TModel>(parameters, default);
        }

        /// <summary>
        /// Loads specific model/models based from the keys
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="parameters"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public Task<ILoadable<TModel>> LoadByKeyAsync<TModel>(object[] parameters,
            CancellationToken cancellationToken)
        {
            return _modelLoader.LoadByKeyAsync<TModel>(parameters, cancellationToken);
        }

        /// <summary>
        /// Load embedded model properties
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="model"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public IEmbeddedLoadable<TModel> LoadEmbedded<TModel>(TModel model, params
            object[] parameters)
        {
            return _modelLoader.LoadEmbedded<TModel>(model, parameters);
        }

        #endregion

        #region "I M A P P E R F E T C H  M E T H O D S  S C A L A R"

        /// <summary>
        /// Determines if the given model exists
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public bool Exists<TModel>(params object[] parameters)
        {
            return _modelLoader.Exists<TModel>(parameters);
        }

        /// <summary>
        /// Determines if the model with specific keys exists
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public bool KeyExists<TModel>(params object[] parameters)
        {
            return _modelLoader.KeyExists<TModel>(parameters);
        }

        /// <summary>
        /// Returns the count of the records based from the parameters
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public int Count<TModel>(params object[] parameters)
        {
            return _modelLoader.Count<TModel>(parameters);
        }

        /// <summary>
        /// Returns the count of the distinct entries of the models
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="expression"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public int DistinctCount<TModel>(string expression, params object[] parameters)
        {
            return _modelLoader.DistinctCount<TModel>(expression, parameters);
        }

        /// <summary>
        /// Returns the max value of the given model
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="expression"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public object Max<TModel>(string expression, params object[] parameters)
        {
            return _modelLoader.Max<TModel>(expression, parameters);
        }

        /// <summary>
        /// Returns the mind value of the given model
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="expression"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public object Min<TModel>(string expression, params object[] parameters)
        {
            return _modelLoader.Min<TModel>(expression, parameters);
        }

        /// <summary>
        /// Returns the average value of the given model
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="expression"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public object Avg<TModel>(string expression, params object[] parameters)
        {
            return _modelLoader.Avg<TModel>(expression, parameters);
        }

        /// <summary>
        /// Returns the sum value of the given model
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="expression"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public object Sum<TModel>(string expression, params object[] parameters)
        {
            return _modelLoader.Sum<TModel>(expression, parameters);
        }

        /// <summary>
        /// Returns a value that is specified in the expression
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="expression"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public TValue Scalar<TModel, TValue>(string expression, params object[] parameters)
        {
            // The loader returns an object that is cast straight to TValue. If the database type
            // differs from TValue, or the value is null and TValue is a value type, this throws
            // InvalidCastException or NullReferenceException instead of converting.
            return (TValue)_modelLoader.FetchOne<TModel>(expression, parameters);
        }

        /// <summary>
        /// Returns a value that is specified in the expression
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="expression"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public Task<TValue> ScalarAsync<TModel, TValue>(string expression,
            params object[] parameters)
        {
            // The async form hands TValue to the loader, which does the typing itself, so its
            // conversion rules can differ from the direct cast in Scalar.
            return _modelLoader.FetchOneAsync<TModel, TValue>(expression, parameters, default);
        }

        /// <summary>
        /// Returns a value that is specified in the expression
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="expression"></param>
        /// <param name="parameters"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public Task<TValue> ScalarAsync<TModel, TValue>(string expression, object[]
            parameters, CancellationToken cancellationToken)
        {
            return _modelLoader.FetchOneAsync<TModel, TValue>(expression, parameters,
                cancellationToken);
        }

        /// <summary>
        /// Returns a value that is specified in the expression
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="expression"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public TValue ScalarByKey<TModel, TValue>(string expression, params object[]
            parameters)
        {
            // Same direct cast as Scalar, with the same failure on mismatched types or null into a
            // value type.
            return (TValue)_modelLoader.FetchOneByKey<TModel>(expression, parameters);
        }

        /// <summary>
        /// Returns a value that is specified in the expression
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="expression"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public Task<TValue> ScalarByKeyAsync<TModel, TValue>(string expression,
            params object[] parameters)
        {
            return _modelLoader.FetchOneByKeyAsync<TModel, TValue>(expression,
                parameters, default);
        }

        /// <summary>
        /// Returns a value that is specified in the expression
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="expression"></param>
        /// <param name="parameters"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public Task<TValue> ScalarByKeyAsync<TModel, TValue>(string expression, object[]
            parameters, CancellationToken cancellationToken)
        {
            return _modelLoader.FetchOneByKeyAsync<TModel, TValue>(expression,
                parameters, cancellationToken);
        }

        #endregion

        #region "I M A P P E R  U P D A T E  M E T H O D S  S C A L A R"

        /// <summary>
        /// To save all tracked models
        /// </summary>
        /// <returns></returns>
        public ISqlModelMapper Track(Action<ISaveContext> saveAction)
        {
            // The action itself is only stored here and is not run until the tracked changes are
            // saved.
            Check.NotNull(saveAction, nameof(saveAction));
            _changeTracker.Track(saveAction);
            return this;
        }

        /// <summary>
        /// To save all tracked models
        /// </summary>
        public ISqlModelMapper Track(IMapperTrackable mapperTrackable, params object[] saveParms)
        {
            Check.NotNull(mapperTrackable, nameof(mapperTrackable));
            _changeTracker.Track(mapperTrackable, saveParms);
            return this;
        }

        /// <summary>
        /// Internal lookup of a model's tracking entry. Null models are rejected before the tracker
        /// is asked.
        /// </summary>
        internal IModelEntry GetModelEntry<TModel>(TModel model)
        {
            Check.NotNull(model, nameof(model));
            return _changeTracker.GetModelEntry(model);
        }

        /// <summary>
        /// To save a specific model having properties specified operation
        /// as create, update or delete operation
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="modelEntry"></param>
        /// <returns></returns>
        public TModel Track<TModel>(IModelEntry<TModel> modelEntry)
        {
            Check.NotNull(modelEntry, nameof(modelEntry));
            return _changeTracker.Track(modelEntry);
        }

        /// <summary>
        /// To save a specific model having properties specified operation
        /// as create, update or delete operation
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="modelEntry"></param>
        /// <param name="afterSaveAction"></param>
        /// <returns></returns>
        public TModel Track<TModel>(IModelEntry<TModel> modelEntry, Action<ISaveContext> afterSaveAction)
        {
            Check.NotNull(modelEntry, nameof(modelEntry));
            // The false argument is passed on to the tracker by position. Its meaning is defined
            // in the tracker, not here.
            return _changeTracker.Track(modelEntry, false, afterSaveAction: afterSaveAction);
        }

        /// <summary>
        /// To save a master detail model having properties specified operation
        /// as create, update or delete operation
        /// Multiple details can be saved by chain calling track details
        /// Tracking of master detail operations is important to have
        /// correct foreign key reference as master detail saving will
        /// be done on one transaction manager
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="modelEntry"></param>
        /// <returns></returns>
        public IDetailTracker<TModel> TrackMaster<TModel>(IModelEntry<TModel> modelEntry)
        {
            Check.NotNull(modelEntry, nameof(modelEntry));
            // No before-save action can be set through the public overloads. Only the private
            // overload takes one, and it is always passed null.
            return TrackMaster(modelEntry, null, null);
        }

        /// <summary>
        /// To save a master detail model having properties specified operation
        /// as create, update or delete operation
        /// Multiple details can be saved by chain calling track details
        /// Tracking of master detail operations is important to have
        /// correct foreign key reference as master detail saving will
        /// be done on one transaction manager
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="modelEntry"></param>
        /// <param name="afterSaveAction"></param>
        /// <returns></returns>
        public IDetailTracker<TModel> TrackMaster<TModel>(IModelEntry<TModel> modelEntry,
            Action<ISaveContext> afterSaveAction)
        {
            Check.NotNull(modelEntry, nameof(modelEntry));
            return TrackMaster(modelEntry, null, afterSaveAction);
        }

        /// <summary>
        /// Builds a fresh trackable for each master, so every call starts a separate master/detail
        /// group.
        /// </summary>
        private IDetailTracker<TModel> TrackMaster<TModel>(IModelEntry<TModel> modelEntry,
            Action<ISaveContext> beforeSaveAction, Action<ISaveContext> afterSaveAction)
        {
            Check.NotNull(modelEntry, nameof(modelEntry));

            // Details added later through the returned tracker attach to this master. The master
            // is registered with the change tracker right after, even if no details are added.
            ModelTrackable<TModel> mModelTrackable = new(_mapperContext, _changeTracker);
            IDetailTracker<TModel> mDetailTracker =
                mModelTrackable.TrackMaster(modelEntry, beforeSaveAction, afterSaveAction);
            // Registration happens after TrackMaster has filled MasterModel and
            // MasterEntryTracker. Calling it before would register empty values.
            _changeTracker.AddTracker(mModelTrackable.MasterModel, mModelTrackable.MasterEntryTracker);
            return mDetailTracker;
        }

        /// <summary>
        /// To save a specific model having a create operation
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="model"></param>
        /// <returns></returns>
        public ISqlModelMapper TrackCreate<TModel>(TModel model)
        {
            Check.NotNull(model, nameof(model));
            _changeTracker.TrackCreate(model);
            return this;
        }

        /// <summary>
        /// To save a specific model having a create operation
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="model"></param>
        /// <param name="afterSaveAction"></param>
        /// <returns></returns>
        public ISqlModelMapper TrackCreate<TModel>(TModel model,
            Action<ISaveContext> afterSaveAction)
        {
            Check.NotNull(model, nameof(model));
            _changeTracker.TrackCreate(model,
                afterSaveAction: afterSaveAction);
            return this;
        }

        /// <summary>
        /// To save a specific model having an update operation
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="model"></param>
        /// <returns></returns>
        public ISqlModelMapper TrackUpdate<TModel>(TModel model)
        {
            Check.NotNull(model, nameof(model));
            _changeTracker.TrackUpdate(model);
            return this;
        }

        /// <summary>
        /// To save a specific model having an update operation
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="model"></param>
        /// <param name="afterSaveAction"></param>
        /// <returns></returns>
        public ISqlModelMapper TrackUpdate<TModel>(TModel model,
            Action<ISaveContext> afterSaveAction)
        {
            Check.NotNull(model, nameof(model));
            _changeTracker.TrackUpdate(model, afterSaveAction: afterSaveAction);
            return this;
        }

        /// <summary>
        /// To save a specific model having an update operation
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="originalModel"></param>
        /// <param name="modifiedModel"></param>
        /// <returns></returns>
        public ISqlModelMapper TrackUpdate<TModel>(TModel originalModel,
            TModel modifiedModel)
        {
            Check.NotNull(originalModel, nameof(originalModel));
            Check.NotNull(modifiedModel, nameof(modifiedModel));
            _changeTracker.TrackUpdate(originalModel, modifiedModel);
            return this;
        }

        /// <summary>
        /// To save a specific model having an update operation
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="originalModel"></param>
        /// <param name="modifiedModel"></param>
        /// <param name="afterSaveAction"></param>
        /// <returns></returns>
        public ISqlModelMapper TrackUpdate<TModel>(TModel originalModel,
            TModel modifiedModel,
            Action<ISaveContext> afterSaveAction)
        {
            Check.NotNull(originalModel, nameof(originalModel));
            Check.NotNull(modifiedModel, nameof(modifiedModel));
            _changeTracker.TrackUpdate(originalModel, modifiedModel,
                afterSaveAction: afterSaveAction);
            return this;
        }

        /// <summary>
        /// To save a specific model having an delete operation
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="model"></param>
        /// <returns></returns>
        public ISqlModelMapper TrackDelete<TModel>(TModel model)
        {
            Check.NotNull(model, nameof(model));
            _changeTracker.TrackDelete(model);
            return this;
        }

        /// <summary>
        /// To save a specific model having an delete operation
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="model"></param>
        /// <param name="afterSaveAction"></param>
        /// <returns></returns>
        public ISqlModelMapper TrackDelete<TModel>(TModel model,
            Action<ISaveContext> afterSaveAction)
        {
            Check.NotNull(model, nameof(model));
            _changeTracker.TrackDelete(model,
                afterSaveAction: afterSaveAction);
            return this;
        }

        /// <summary>
        /// To save a specific model having a delete operation
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public ISqlModelMapper TrackDeleteByKey<TModel>(params object[] parameters)
        {
            // Only the array is checked for null. The number of key values and their types are
            // checked by ModelDeleter, if at all.
            Check.NotNull(parameters, nameof(parameters));
            // The deleter is thrown away after this call, since it only queues the delete on the
            // shared change tracker.
            new ModelDeleter<TModel>(_context, _mapperContext, _changeTracker)
                .TrackDeleteByKey(parameters);
            return this;
        }

        /// <summary>
        /// Track a list of entries of models
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="modelEntries"></param>
        /// <returns></returns>
        public IList<TModel> TrackRange<TModel>(IEnumerable<IModelEntry<TModel>> modelEntries)
        {
            // modelEntries is enumerated three times below. A lazy sequence will run three times,
            // and one with side effects can give different results on each pass.
            Check.NotNull(modelEntries, nameof(modelEntries));

            // Entries are queued deleted first, then modified, then all the rest. This lets a
            // delete free a key before an update or insert reuses it. For example, states [New,
            // Deleted, Modified] are tracked as Deleted, Modified, New.
            List<IModelEntry<TModel>> models = [];
            models.AddRange(modelEntries.Where(m => m.ModelState == ModelState.Deleted));
            models.AddRange(modelEntries.Where(m => m.ModelState == ModelState.Modified));
            models.AddRange(modelEntries.Where(m => m.ModelState != ModelState.Modified &&
                                                    m.ModelState != ModelState.Deleted));

            List<TModel> mList = [];
            foreach (IModelEntry<TModel> mModel in models)
            {
                // NotTracked entries keep their place in the sort but are skipped here, so the
                // returned list can be shorter than the input.
                if (mModel.ModelState != ModelState.NotTracked)
                {
                    mList.Add(_changeTracker.Track(mModel));
                }
            }

            return mList;
        }

        /// <summary>
        /// To save a list of model models with create operations
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="models"></param>
        /// <returns></returns>
        public ISqlModelMapper TrackCreateRange<TModel>(IEnumerable<TModel> models)
        {
            Check.NotNull(models, nameof(models));
            // Items are tracked one at a time. If one fails, the ones before it stay tracked,
            // because nothing is rolled back here.
            foreach (TModel model in models)
            {
                _changeTracker.TrackCreate(model);
            }

            return this;
        }

        /// <summary>
        /// To save a list of model models with update operations
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="models"></param>
        /// <returns></returns>
        public ISqlModelMapper TrackUpdateRange<TModel>(IEnumerable<TModel> models)
        {
            Check.NotNull(models, nameof(models));
            foreach (TModel model in models)
            {
                _changeTracker.TrackUpdate(model);
            }

            return this;
        }

        /// <summary>
        /// To save a list of model models with delete operation
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="models"></param>
        /// <returns></returns>
        public ISqlModelMapper TrackDeleteRange<TModel>(IEnumerable<TModel> models)
        {
            Check.NotNull(models, nameof(models));
            foreach (TModel model in models)
            {
                _changeTracker.TrackDelete(model);
            }

            return this;
        }

        /// <summary>
        /// To save insert, or update, or delete sql operations
        /// </summary>
        /// <param name="sqlText"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public ISqlModelMapper TrackSqlCUD(string sqlText,
            params object[] parameters)
        {
            // Only checks that the text is not empty. The SQL is stored as given and runs at save
            // time along with the tracked models.
            Check.NotEmpty(sqlText, nameof(sqlText));
            _changeTracker.TrackSqlCUD(sqlText, parameters);
            return this;
        }

        /// <summary>
        /// To save insert sql text builder
        /// </summary>
        /// <param name="insertBuilder"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public ISqlModelMapper TrackSqlBuilder(ISqlInsertBuilder insertBuilder,
            params object[] parameters)
        {
            Check.NotNull(insertBuilder, nameof(insertBuilder));
            // Builders need the DataContext so they can be turned into SQL for the database they
            // will run on.
            _changeTracker.TrackSqlCUD(_context, insertBuilder, parameters);
            return this;
        }

        /// <summary>
        /// To save delete sql text builder
        /// </summary>
        /// <param name="deleteBuilder"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public ISqlModelMapper TrackSqlBuilder(ISqlDeleteBuilder deleteBuilder,
            params object[] parameters)
        {
            Check.NotNull(deleteBuilder, nameof(deleteBuilder));
            _changeTracker.TrackSqlCUD(_context, deleteBuilder, parameters);
            return this;
        }

        /// <summary>
        /// To save update sql text builder
        /// </summary>
        /// <param name="updateBuilder"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public ISqlModelMapper TrackSqlBuilder(ISqlUpdateBuilder updateBuilder,
            params object[] parameters)
        {
            Check.NotNull(updateBuilder, nameof(updateBuilder));
            _changeTracker.TrackSqlCUD(_context, updateBuilder, parameters);
            return this;
        }

        /// <summary>
        /// Validates all tracked models
        /// if not valid returns false
        /// </summary>
        /// <returns></returns>
        public bool ValidateTrackedModels()
        {
            // This runs validation only. It does not stop SaveChanges from saving models that are
            // not valid.
            return _changeTracker.ValidateAll().Count == 0;
        }

        /// <summary>
        /// Validates all tracked models
        /// if not valid returns false
        /// and invalid validation results
        /// </summary>
        /// <param name="ValidationResults"></param>
        /// <returns></returns>
        public bool ValidateTrackedModels(out List<ValidationResult> ValidationResults)
        {
            ValidationResults = _changeTracker.ValidateAll().ToList();
            return ValidationResults.Count == 0;
        }

        /// <summary>
        /// To save all tracked models
        /// </summary>
        /// <returns></returns>
        public IDbResult SaveChanges()
        {
            // Every tracked item is saved against the DataContext given in the constructor.
            // Whether the tracker clears its state afterwards is decided by the tracker.
            return _changeTracker.Update(_context);
        }

        /// <summary>
        /// To save all tracked models
        /// </summary>
        /// <returns></returns>
        public Task<IDbResult> SaveChangesAsync()
        {
            // This no-argument overload and the one below with an optional token can make a call
            // with no arguments ambiguous to the compiler, so callers may need to pass the token
            // explicitly.
            return _changeTracker.UpdateAsync(_context, default);
        }

        /// <summary>
        /// To save all tracked models
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public Task<IDbResult> SaveChangesAsync(CancellationToken cancellationToken = default)
        {
            return _changeTracker.UpdateAsync(_context, cancellationToken);
        }

        /// <summary>
        /// Removes a tracked model
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool RemoveTrackedModel<TModel>(TModel model)
        {
            // No null check here, unlike the Track methods. A null model goes straight to the
            // tracker.
            return _changeTracker.RemoveTrackedModel(model);
        }

        /// <summary>
        /// Removes all tracked models
        /// </summary>
        public void ClearTracked()
        {
            _changeTracker.RemoveAllTracked();
        }

        /// <summary>
        /// Get enhanced query builder
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="removeWhereClause"></param>
        /// <returns></returns>
        public IQueryBuilder<TModel> GetQueryBuilder<TModel>(bool removeWhereClause
            = false)
        {
            // Each call returns a new builder with its own where-clause state, so conditions set
            // on one builder never reach another.
            return new QueryBuilder<TModel>(_context, removeWhereClause);
        }

        #endregion
    }
}
