/*
 * Collects pending save work and runs it in one pass. Model trackers, model entries, raw SQL,
 * callbacks and custom trackables are all held in one dictionary. Model-based work is keyed by the
 * model object and the rest by a fresh Guid. Update and UpdateAsync open a transaction when none
 * is active and turn every tracker into updatables, validating new and modified models first. They
 * hand the list to a batch or singular executor, commit or roll back, and then clear the
 * dictionary whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace RalmeLia.Data
{
    internal class MapperChangeTracker : IMapperChangeTracker
    {
        private readonly IMapperContext _mapperContext;
        /// <summary>
        /// Model keys rely on the model's Equals and GetHashCode, so a model can be tracked only
        /// once. Guid keys for SQL, action and custom trackers never collide, and they cannot be
        /// looked up or removed individually later.
        /// </summary>
        private readonly IDictionary<object, IMapperTracker> _mapperTrackers = new Dictionary<object, IMapperTracker>();
        public MapperChangeTracker(IMapperContext mapperContext)
        {
            _mapperContext = mapperContext;
        }

        /// <summary>
        /// Returns null when the model is untracked or its tracker does not implement IModelEntry.
        /// </summary>
        public IModelEntry GetModelEntry(object model)
        {
            if (_mapperTrackers.TryGetValue(model, out IMapperTracker tracker))
            {
                if (tracker is IModelEntry modelTracker)
                {
                    return modelTracker;
                }
            }
            return null;
        }

        /// <summary>
        /// Each callback gets its own Guid key, so the same action can be queued several times.
        /// </summary>
        public void Track(Action<ISaveContext> saveAction)
        {
            _mapperTrackers.Add(Guid.NewGuid(), new ActionTracker(saveAction));
        }
        public void Track(IMapperTrackable mapperTrackable, params object[] saveParms)
        {
            var updatableObject = new UpdatableObject(mapperTrackable, saveParms);
            _mapperTrackers.Add(Guid.NewGuid(), new OtherTracker(updatableObject));
        }
        /// <summary>
        /// An entry in the NotTracked state is ignored and default(TModel) is returned. Otherwise
        /// the tracker is keyed by its Current object, and Dictionary.Add throws if that object is
        /// already a key.
        /// </summary>
        public TModel Track<TModel>(IModelEntry<TModel> modelEntry, bool changedOnly, Action<ISaveContext> beforeSaveAction, Action<ISaveContext> afterSaveAction)
        {
            TModel result = default(TModel);
            if (modelEntry.ModelState != ModelState.NotTracked)
            {
                var modelTracker = new EntryTracker<TModel>(_mapperContext, modelEntry, changedOnly, beforeSaveAction, afterSaveAction);
                result = modelTracker.Current;
                _mapperTrackers.Add(result, modelTracker);
            }
            return result;
        }
        /// <summary>
        /// A null model or tracker is ignored. Cascade models are not registered at all, and only
        /// top-level models are checked for duplicates and added.
        /// </summary>
        public void AddTracker<TModel>(TModel model, IMapperTracker tracker, bool isCascadeModel = false)
        {
            if ((model == null) || (tracker == null))
            {
                return;
            }
            if (!isCascadeModel)
            {
                if (_mapperTrackers.ContainsKey(model))
                {
                    throw new InvalidOperationException("The model is already tracked");
                }
                _mapperTrackers.Add(model, tracker);
            }
        }
        /// <summary>
        /// Throws if the model is already a key. The CreateTracker wraps the model in a NewModified
        /// stateful model with defaults applied.
        /// </summary>
        public void TrackCreate<TModel>(TModel model, Action<ISaveContext> beforeSaveAction, Action<ISaveContext> afterSaveAction)
        {
            if (_mapperTrackers.ContainsKey(model))
            {
                throw new InvalidOperationException("The model is already tracked");
            }
            _mapperTrackers.Add(model, new CreateTracker<TModel>(_mapperContext, model, beforeSaveAction, afterSaveAction));
        }

        public void TrackUpdate<TModel>(TModel model, Action<ISaveContext> beforeSaveAction, Action<ISaveContext> afterSaveAction)
        {
            if (_mapperTrackers.ContainsKey(model))
            {
                throw new InvalidOperationException("The model is already tracked");
            }
            var modelTracker = new UpdateTracker<TModel>(_mapperContext, model, beforeSaveAction, afterSaveAction);
            _mapperTrackers.Add(model, modelTracker);
        }
        /// <summary>
        /// The tracker is keyed by the modified model, so later lookup and removal must use that
        /// object. Both objects must be untracked and must not be Equal to each other.
        /// </summary>
        public void TrackUpdate<TModel>(TModel originalModel, TModel modifiedModel, Action<ISaveContext> beforeSaveAction, Action<ISaveContext> afterSaveAction)
        {
            if (_mapperTrackers.ContainsKey(originalModel))
            {
                throw new InvalidOperationException("The model is already tracked");
            }
            if (_mapperTrackers.ContainsKey(modifiedModel))
            {
                throw new InvalidOperationException("The model is already tracked");
            }
            if (originalModel.Equals(modifiedModel))
            {
                throw new InvalidOperationException("The original model and the modified model cannot be the same");
            }
            var modelTracker = new UpdateTracker<TModel>(_mapperContext, originalModel, modifiedModel, beforeSaveAction, afterSaveAction, false);
            _mapperTrackers.Add(modifiedModel, modelTracker);
        }
        /// <summary>
        /// Delete tracking keys by the model too, so a model already queued for create or update
        /// cannot also be queued for delete.
        /// </summary>
        public void TrackDelete<TModel>(TModel model, Action<ISaveContext> beforeSaveAction, Action<ISaveContext> afterSaveAction)
        {
            if (_mapperTrackers.ContainsKey(model))
            {
                throw new InvalidOperationException("The model is already tracked.");
            }
            _mapperTrackers.Add(model, new DeleteTracker<TModel>(_mapperContext, model, beforeSaveAction, afterSaveAction));
        }
        public void TrackSqlCUD(string sqlText, params object[] parameters)
        {
            _mapperTrackers.Add(Guid.NewGuid(), new SqlTracker(sqlText, parameters));
        }
        public void TrackSqlCUD(DataContext context, ISqlInsertBuilder insertBuilder, params object[] parameters)
        {
            _mapperTrackers.Add(Guid.NewGuid(), new SqlTracker(context, insertBuilder, parameters));
        }
        public void TrackSqlCUD(DataContext context, ISqlDeleteBuilder deleteBuilder, params object[] parameters)
        {
            _mapperTrackers.Add(Guid.NewGuid(), new SqlTracker(context, deleteBuilder, parameters));
        }
        public void TrackSqlCUD(DataContext context, ISqlUpdateBuilder updateBuilder, params object[] parameters)
        {
            _mapperTrackers.Add(Guid.NewGuid(), new SqlTracker(context, updateBuilder, parameters));
        }
        /// <summary>
        /// Opens a transaction only when the context has none and there is no ambient
        /// System.Transactions transaction. Only a transaction opened here is committed or rolled
        /// back here; otherwise the outer owner decides.
        /// </summary>
        public IDbResult Update(DataContext context)
        {
            IDbResult updateResult = null;
            bool hasError = false;

            var batchExecute = context.ContextOptions.BatchExecuting;

            IAdoDbTransaction transaction = null;
            if ((context.CurrentTransaction == null) && (System.Transactions.Transaction.Current == null))
            {
                transaction = context.BeginTransaction();
            }
            try
            {
                updateResult = UpdateInternal(context, batchExecute);
                return updateResult;
            }
            catch
            {
                hasError = true;
                throw;
            }
            finally
            {
                if (transaction != null)
                {
                    // hasError is tested first, so updateResult, still null after an exception, is
                    // not read. A cancelled result rolls back just like a thrown error.
                    if (hasError || updateResult.Cancelled)
                    {
                        context.Rollback();
                    }
                    else
                    {
                        context.Commit();
                    }
                }
                // Trackers are dropped even after a failure or rollback, so work must be tracked
                // again before a retry.
                _mapperTrackers.Clear();
            }
        }
        /// <summary>
        /// Same flow as Update, except the transaction is begun and the update is run
        /// asynchronously. Commit and rollback in finally stay synchronous.
        /// </summary>
        public async Task<IDbResult> UpdateAsync(DataContext context, CancellationToken cancellationToken)
        {
            IDbResult updateResult = null;
            bool hasError = false;
            bool batchExecute = context.ContextOptions.BatchExecuting;

            IAdoDbTransaction transaction = null;
            if ((context.CurrentTransaction == null) && (System.Transactions.Transaction.Current == null))
            {
                transaction = await context.BeginTransactionAsync(cancellationToken);
            }
            try
            {
                updateResult = await UpdateInternalAsync(context, batchExecute, cancellationToken);
                return updateResult;

            }
            catch
            {
                hasError = true;
                throw;
            }
            finally
            {
                if (transaction != null)
                {
                    if (hasError || updateResult.Cancelled)
                    {
                        context.Rollback();
                    }
                    else
                    {
                        context.Commit();
                    }
                }
                _mapperTrackers.Clear();
            }
        }

        /// <summary>
        /// The BatchExecuting option picks the executor, and both executors receive the same
        /// flattened list.
        /// </summary>
        private IDbResult UpdateInternal(DataContext context, bool batchExecute)
        {
            IDbResult updateResult = null;

            var updatables = this.GetUpdatables();
            if (batchExecute)
            {
                updateResult = UpdateBatchExecutor.Instance.Update(context, updatables);
            }
            else
            {
                updateResult = UpdateSingularExecutor.Instance.Update(context, updatables);
            }
            return updateResult;
        }
        private async Task<IDbResult> UpdateInternalAsync(DataContext context, bool batchExecute, CancellationToken cancellationToken)
        {
            IDbResult updateResult = null;
            var updatables = this.GetUpdatables();

            if (batchExecute)
            {
                updateResult = await UpdateBatchExecutor.Instance.UpdateAsync(context, updatables, cancellationToken);
            }
            else
            {
                updateResult = await UpdateSingularExecutor.Instance.UpdateAsync(context, updatables, cancellationToken);
            }
            return updateResult;
        }
        /// <summary>
        /// Flattens every tracker into one list in dictionary enumeration order. For model
        /// trackers, only updatables in NewModified, Modified, Deleted or NotModified state are
        /// kept, and any other state is skipped.
        /// </summary>
        private IReadOnlyList<IUpdatable> GetUpdatables()
        {
            var updatables = new List<IUpdatable>();
            foreach (var item in _mapperTrackers)
            {
                var tracker = item.Value;
                if (tracker.TrackerType == TrackerType.Model || tracker.TrackerType == TrackerType.ModelEntry)
                {
                    var modelTracker = (IModelTracker)tracker;
                    var updatableModels = modelTracker.GetUpdateableModels();
                    foreach (var model in updatableModels)
                    {
                        if (model.ModelState == ModelState.NewModified || model.ModelState == ModelState.Modified)
                        {
                            // Validation covers the whole tracker, not just this item, and runs
                            // once for each new or modified updatable. The first error aborts with
                            // ValidationException before any executor runs, so nothing reaches the
                            // database.
                            var validationResults = modelTracker.Validate();
                            if (validationResults.Count > 0)
                            {
                                throw new System.ComponentModel.DataAnnotations.ValidationException(validationResults.FirstOrDefault().ErrorMessage);
                            }
                            else
                            {
                                updatables.Add(model);
                            }
                        }
                        else if (model.ModelState == ModelState.Deleted || model.ModelState == ModelState.NotModified)
                        {
                            updatables.Add(model);
                        }
                    }
                }
                else if (tracker.TrackerType == TrackerType.RawSql)
                {
                    var sqlTracker = (ISqlTracker)tracker;
                    updatables.Add(sqlTracker.UpdatableSql);
                }
                else if (tracker.TrackerType == TrackerType.Action)
                {
                    var actionTracker = (IActionTracker)tracker;
                    updatables.Add(actionTracker.UpdatableAction);
                }
                else if (tracker.TrackerType == TrackerType.OtherTrackable)
                {
                    var otherTracker = (IOtherTracker)tracker;
                    updatables.Add(otherTracker.UpdatableObject);
                }
            }
            return updatables;

        }

        /// <summary>
        /// Collects errors without throwing. When the master model is NewModified, the tracker is
        /// validated once. Otherwise it is validated once for each NewModified or Modified
        /// updatable, so a tracker with two modified items contributes its errors twice.
        /// </summary>
        public IList<ValidationResult> ValidateAll()
        {
            var combinedValidationResults = new List<ValidationResult>();
            foreach (var item in _mapperTrackers)
            {
                if ((item.Value.TrackerType == TrackerType.Model) || (item.Value.TrackerType == TrackerType.ModelEntry))
                {

                    var tracker = (IModelTracker)item.Value;
                    var masterModel = tracker.GetMasterModel();
                    if ((masterModel != null) && (masterModel.ModelState == ModelState.NewModified ))
                    {
                        combinedValidationResults.AddRange(tracker.Validate());
                    }
                    else
                    {
                        var updatableModels = tracker.GetUpdateableModels();
                        foreach (var model in updatableModels)
                        {
                            if (model.ModelState == ModelState.NewModified  || 
                                model.ModelState == ModelState.Modified)
                            {
                                combinedValidationResults.AddRange(tracker.Validate());
                            }
                        }
                    }
                }
            }
            return combinedValidationResults;
        }

        /// <summary>
        /// Only model-keyed entries can be removed here. Guid-keyed SQL, action and custom trackers
        /// stay until an update or RemoveAllTracked.
        /// </summary>
        public bool RemoveTrackedModel<TModel>(TModel model)
        {
            if ((model != null) && (_mapperTrackers.ContainsKey(model)))
            {
                return _mapperTrackers.Remove(model);
            }
            return false;
        }

        public void RemoveAllTracked()
        {
            _mapperTrackers.Clear();
        }
    }
}
