/*
 * Tracks models across primary, filter and delete buffers and turns their pending changes into
 * database updates. The tracking methods store buffer-aware stateful models in _modelsTracked.
 * _deleteStatus keeps each deleted model's state from before deletion, so the deletion can be
 * undone or a never-saved row can be skipped. On Update, CheckBufferUpdateableModels first
 * rebuilds two shared lists, one for stored-procedure updates and one for SQL updates, with
 * delete-buffer entries first. Procedure updates then run, followed by the base SQL update, which
 * GetUpdateableModels feeds with the SQL list. Both run inside one transaction, which is opened
 * here only when the data context has none.
 */
using RalmeLia.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Threading;

namespace DallaVo.Data
{
    internal abstract class DwBufferChangeTracker<TModel> : ModelChangeTracker<TModel>,
          IDwBufferChangeTracker<TModel>
    {

          /// <summary>
          /// Maps each model passed to TrackDeleted to the state it had when it was first deleted;
          /// deleting the same model again keeps the first entry. CancelTrackDeleted,
          /// GetModelOriginalState and the explicit GetModelState read it.
          /// </summary>
          private readonly IDictionary<TModel, ModelState> _deleteStatus;
          /// <summary>
          /// Filled only by CheckBufferUpdateableModels and handed back through
          /// GetUpdateableModels, so it stays empty until an Update call rebuilds it.
          /// </summary>
          private readonly List<IUpdatableModel> _sqlUpdateableModels;
          /// <summary>
          /// Holds models whose state has a procedure in ProcedureUpdateOptions; they go to
          /// ProcedureUpdateExecutor instead of the SQL path.
          /// </summary>
          private readonly List<IUpdatableModel> _spUpdateableModels;
          public DwBufferChangeTracker(IDwModelFactory<TModel> modelFactory, ChangeTrackingStrategy changeTrackingStrategy)
            : base(modelFactory, changeTrackingStrategy)
          {
                _deleteStatus = new Dictionary<TModel, ModelState>();
                _sqlUpdateableModels = new List<IUpdatableModel>();
                _spUpdateableModels = new List<IUpdatableModel>();
          }

          /// <summary>
          /// Subclasses choose the stateful model type; every tracking path in this class creates
          /// models through it, so each model records its buffer.
          /// </summary>
          protected abstract StatefulModel<TModel> CreateStatefulModel(TModel model, ModelState modelState, DwBuffer dwBuffer);

          /// <summary>
          /// Base-class tracking that knows no buffer puts models in the primary buffer.
          /// </summary>
          protected override StatefulModel<TModel> CreateStatefulModel(TModel model, ModelState modelState)
          {
                return CreateStatefulModel(model, modelState, DwBuffer.Primary);
          }

          protected override UpdateSingularExecutor UpdateSingularExecutor
          {
                get { return DwUpdateSingularExecutor.Current; }
          }

          protected override UpdateBatchExecutor UpdateBatchExecutor
          {
                get { return DwUpdateBatchExecutor.Current; }
          }

          public ChangeTrackingStrategy ChangeTrackingStrategy
          {
                get { return _changeTrackingStrategy; }
          }

          /// <summary>
          /// The pre-delete state is recorded only the first time, so deleting twice still restores
          /// the original state. An untracked model is added directly as Deleted in the delete
          /// buffer. A tracked one changes state in place, and the wrappers that override
          /// ChangeModelStateToDelete also move to the delete buffer. Returns true in every case.
          /// </summary>
          public override bool TrackDeleted(TModel model)
          {
                if (!_deleteStatus.ContainsKey(model))
                {
                      _deleteStatus.Add(model, GetModelState(model));
                }

                var statefulModel = FindTrackedStatefulModel(model);

                if (statefulModel == null)
                {
                      _modelsTracked.Add(model,
                          CreateStatefulModel(model, ModelState.Deleted, DwBuffer.Delete));
                }
                else
                {
                      statefulModel.ChangeModelStateToDelete();
                }

                return true;
          }

          /// <summary>
          /// Deletes each model in list order through the single-model overload; a duplicate in the
          /// list keeps the state recorded for its first occurrence.
          /// </summary>
          public override bool TrackDeleted(IList<TModel> models)
          {
                foreach (var model in models)
                {
                      TrackDeleted(model);
                }

                return true;
          }

          /// <summary>
          /// Throws if the model is already tracked. Setting CheckedOut means that a model left in
          /// the plain New state is still picked up by the checked-out branch of
          /// CheckBufferUpdateableModels.
          /// </summary>
          public override bool TrackNew(TModel model, bool modified = false)
          {
                if (IsTracked(model))
                {
                      throw new InvalidOperationException("The model is already tracked");
                }

                // Example: modified=true starts the model as NewModified, which the update path
                // validates and sends; false gives plain New.
                var modelState = modified ? ModelState.NewModified : ModelState.New;
                var statefulModel = CreateStatefulModel(model, modelState, DwBuffer.Primary);
                statefulModel.CheckedOut = true;
                _modelsTracked.Add(model, statefulModel);

                /*
                 Setting default value
                 * Note if we do not add the model to _modelTracker before ApplyDefaultValue, 
                 * the model cannot set the property in ApplyDefaultValue in extended model
                 *  TModel extModel
                 */
                if (_modelsTracked.TryGetValue(model, out StatefulModel<TModel> modelTracked))
                {
                      modelTracked.ApplyDefaultValue(model);
                }

                return true;
          }

          /// <summary>
          /// Undoes TrackDeleted and does nothing unless the model has a recorded pre-delete state.
          /// Example: a Modified model is deleted and then cancelled with DwBuffer.Filter; it
          /// returns to Modified in the filter buffer. A model that is no longer tracked is added
          /// again with that state in the given buffer. A stateful model without IDwStatefulModel
          /// gets its state back but no buffer.
          /// </summary>
          public void CancelTrackDeleted(TModel model, DwBuffer dwBuffer)
          {
                if (_deleteStatus.ContainsKey(model))
                {
                      var modelState = _deleteStatus[model];

                      var removeReady = _deleteStatus.Remove(model);

                      if (removeReady)
                      {
                            var statefulModel = FindTrackedStatefulModel(model);

                            if (statefulModel == null)
                            {
                                  _modelsTracked.Add(model, CreateStatefulModel(model, modelState, dwBuffer));
                            }
                            else
                            {
                                  var dwStatefulModel = statefulModel as IDwStatefulModel;

                                  if (dwStatefulModel == null)
                                        statefulModel.ChangeModelStateFromDelete(modelState);
                                  else
                                  {
                                        dwStatefulModel.ChangeModelStateFromDelete(modelState, dwBuffer);
                                  }
                            }
                      }
                }
          }

          /// <summary>
          /// Ignores both strategies and returns the list built by CheckBufferUpdateableModels,
          /// which Update and UpdateAsync call before the base update.
          /// </summary>
          protected override List<IUpdatableModel> GetUpdateableModels(UpdateSqlStrategy updateSqlStrategy, UpdateWhereStrategy updateWhereStrategy)
          {
                return _sqlUpdateableModels;
          }

          /// <summary>
          /// Rebuilds both shared lists from scratch on each call, grouping models by buffer and by
          /// route (procedure or SQL). A validation failure or an unsupported key split throws
          /// inside the loop, before the final AddRange calls, so both lists are left empty because
          /// they were cleared first.
          /// </summary>
          private void CheckBufferUpdateableModels(IDataStoreBase dataSource, UpdateSqlStrategy updateSqlStrategy, UpdateWhereStrategy updateWhereStrategy, ProcedureUpdateOptions updateOptions)
          {
                _sqlUpdateableModels.Clear();
                _spUpdateableModels.Clear();

                // Per-buffer buckets let the final lists follow a fixed buffer order, whatever
                // order the models were tracked in.
                var sqlModels = new Dictionary<DwBuffer, IList<IUpdatableModel>>()
            {
                {DwBuffer.Primary, new List<IUpdatableModel>()},
                {DwBuffer.Filter, new List<IUpdatableModel>()},
                {DwBuffer.Delete, new List<IUpdatableModel>()}
            };

                var spModels = new Dictionary<DwBuffer, IList<IUpdatableModel>>()
            {
                {DwBuffer.Primary, new List<IUpdatableModel>()},
                {DwBuffer.Filter, new List<IUpdatableModel>()},
                {DwBuffer.Delete, new List<IUpdatableModel>()}
            };

                var accessor = _modelFactory.GetAccessor();

                var modelMeta = accessor.ModelMeta;

                ((DwDataModelValidator<TModel>)_validator).InitValidationFromDwMeta();

                // For one creator kind of the context options, validation is skipped entirely; see
                // IgnoreValidate.
                var ignoreValidate = IgnoreValidate(dataSource);

                var uppercaseIdentifier = UppercaseIdentifier(dataSource);

                foreach (var kv in _modelsTracked)
                {
                      var modelState = kv.Value.ModelState;

                      if (modelState == ModelState.Deleted)
                      {
                            // A deleted model that was New or NewModified before its deletion was
                            // never saved, so nothing is sent for it. Example: TrackNew followed
                            // by TrackDeleted produces no statement.
                            var originModelState = GetModelOriginalState(kv.Key);
                            if (originModelState == ModelState.New || originModelState == ModelState.NewModified)
                            {
                                  // DB not yet exist ignore delete
                                  continue;
                            }
                      }

                      // Every tracked entry must implement IDwStatefulModel, or this cast throws.
                      var dwModel = (IDwStatefulModel)kv.Value;

                      if (modelState == ModelState.NewModified || modelState == ModelState.Deleted || modelState == ModelState.Modified)
                      {
                            // Deleted rows are not validated. A failing model throws a
                            // ValidationException with one message line per result, which aborts
                            // the whole update.
                            if (!ignoreValidate && modelState != ModelState.Deleted)
                            {
                                  if (!((DwDataModelValidator<TModel>)_validator).IsValid(dataSource, kv.Key, out List<ValidationResult> results))
                                  {
                                        var errorMessage = new StringBuilder();

                                        foreach (var item in results)
                                        {
                                              errorMessage.AppendLine(item.ErrorMessage);
                                        }

                                        throw new ValidationException(errorMessage.ToString());
                                  }
                            }

                            DwUpdatableModel updatableModel;

                            // When keys change under DeleteThenInsert, one modified row becomes
                            // two updatable models. The delete half goes to the delete buffer, so
                            // it is ordered ahead of the insert half, which stays in the row's own
                            // buffer. Both halves are routed by the Modified state, so one
                            // procedure setting covers both.
                            if (updateSqlStrategy == UpdateSqlStrategy.DeleteThenInsert && modelState == ModelState.Modified
                                && kv.Value.HasModifiedKey())
                            {
                                  //the updatableModel will optionally delete first, then insert later 
                                  //in order to filter the original model by the changed key

                                  var updateSplitable = (kv.Value as IUpdateSplitable);

                                  // Only stateful models that implement IUpdateSplitable can be
                                  // split; any other type throws.
                                  if (updateSplitable != null)
                                  {
                                        //convert to delete model
                                        updatableModel = new DwUpdatableModel(dataSource.DataContext,
                                            modelMeta, _changeTrackingStrategy, updateWhereStrategy,
                                            updateSplitable.SplitDeletedFromUpdate(_changeTrackingStrategy),
                                            false, uppercaseIdentifier);

                                        AppendUpdateableModel(modelState, updatableModel, updateOptions, sqlModels, spModels, DwBuffer.Delete);


                                        //convert to insert model
                                        updatableModel = new DwUpdatableModel(dataSource.DataContext,
                                            modelMeta, _changeTrackingStrategy, updateWhereStrategy,
                                            updateSplitable.SplitInsertedFromUpdate(_changeTrackingStrategy),
                                            false, uppercaseIdentifier);

                                        AppendUpdateableModel(modelState, updatableModel, updateOptions, sqlModels, spModels, dwModel.DwBuffer);
                                  }
                                  else
                                  {
                                        throw new InvalidOperationException("Only POCO statefully model supports DeleteThenInsert.");
                                  }
                            }
                            else
                            {
                                  updatableModel = new DwUpdatableModel(dataSource.DataContext,
                                        modelMeta, _changeTrackingStrategy, updateWhereStrategy, kv.Value, false, uppercaseIdentifier);

                                  AppendUpdateableModel(modelState, updatableModel, updateOptions, sqlModels, spModels, dwModel.DwBuffer);
                            }

                      }
                      else if (kv.Value.CheckedOut)
                      {
                            // for lock record
                            var updatableModel = new DwUpdatableModel(dataSource.DataContext,
                                        modelMeta, _changeTrackingStrategy, updateWhereStrategy, kv.Value, true, uppercaseIdentifier);

                            // Unchanged checked-out rows, such as a model still New after
                            // TrackNew, are passed with the flag set to true and routed by the
                            // state the updatable model reports.
                            AppendUpdateableModel(updatableModel.ModelState, updatableModel, updateOptions, sqlModels, spModels, dwModel.DwBuffer);
                      }
                }

                // Delete-buffer entries come first, then primary, then filter, so deletes,
                // including the delete half of a key change, precede inserts and updates. Example:
                // a deleted row B tracked after a modified primary row A still gives the order B,
                // A.
                _sqlUpdateableModels.AddRange(sqlModels[DwBuffer.Delete]);
                _sqlUpdateableModels.AddRange(sqlModels[DwBuffer.Primary]);
                _sqlUpdateableModels.AddRange(sqlModels[DwBuffer.Filter]);

                // Procedure updates follow the same buffer order.
                _spUpdateableModels.AddRange(spModels[DwBuffer.Delete]);
                _spUpdateableModels.AddRange(spModels[DwBuffer.Primary]);
                _spUpdateableModels.AddRange(spModels[DwBuffer.Filter]);
          }

          /// <summary>
          /// Routing depends only on whether updateOptions has a procedure for the given state.
          /// Example: with a procedure only for Deleted, deleted rows go to spModels and modified
          /// rows to sqlModels; null options send everything to SQL.
          /// </summary>
          private void AppendUpdateableModel(ModelState modelState, DwUpdatableModel updatableModel, ProcedureUpdateOptions updateOptions,
                                  IDictionary<DwBuffer, IList<IUpdatableModel>> sqlModels, IDictionary<DwBuffer, IList<IUpdatableModel>> spModels, DwBuffer dwBuffer)
          {
                if (updateOptions != null && updateOptions.Procedures.ContainsKey(modelState))
                {
                      spModels[dwBuffer].Add(updatableModel);
                }
                else
                {
                      sqlModels[dwBuffer].Add(updatableModel);
                }
          }

          /// <summary>
          /// Opens a transaction only when the data context has none, and commits or rolls back
          /// only that one; a caller's existing transaction is left for the caller to finish.
          /// Procedure updates run before SQL updates, and their results are added together.
          /// </summary>
          public UpdateResult Update(DataContext dataContext, UpdateSqlStrategy updateSqlStrategy, UpdateWhereStrategy updateWhereStrategy, ProcedureUpdateOptions updateOptions, IDataStoreBase dataSource, bool resetState = true)
          {
                bool isSuccess = false;
                var result = new UpdateResult();

                IAdoDbTransaction transaction = null;

                if (dataContext.CurrentTransaction == null)
                      transaction = dataContext.BeginTransaction();

                try
                {
                      CheckBufferUpdateableModels(dataSource, updateSqlStrategy, updateWhereStrategy, updateOptions);

                      if (_spUpdateableModels != null && _spUpdateableModels.Count > 0)
                      {
                            result += ProcedureUpdateExecutor.Current.Update(dataContext, _spUpdateableModels, updateOptions);
                      }

                      if (_sqlUpdateableModels != null && _sqlUpdateableModels.Count > 0)
                      {
                            // GetUpdateableModels, overridden here, returns the SQL list that was
                            // just built; resetState is passed through unchanged.
                            result += base.Update(dataContext, updateSqlStrategy, updateWhereStrategy, resetState);
                      }

                      isSuccess = true;
                }
                finally
                {
                      // isSuccess is still false if anything above threw, which selects Rollback
                      // before the exception propagates.
                      if (transaction != null)
                      {
                            if (isSuccess)
                                  dataContext.Commit();
                            else
                                  dataContext.Rollback();
                      }
                }

                return result;
          }

          /// <summary>
          /// Delegates to the cancellable overload with no cancellation.
          /// </summary>
          public Task<UpdateResult> UpdateAsync(DataContext dataContext, UpdateSqlStrategy updateSqlStrategy, UpdateWhereStrategy updateWhereStrategy, ProcedureUpdateOptions updateOptions, IDataStoreBase dataSource, bool resetState = true)
          {
                return UpdateAsync(dataContext, updateSqlStrategy, updateWhereStrategy, updateOptions, dataSource, resetState, CancellationToken.None);
          }

          /// <summary>
          /// Same flow as Update. The token reaches the transaction start, the procedure executor
          /// and the base update, while Commit and Rollback run synchronously.
          /// </summary>
          public async Task<UpdateResult> UpdateAsync(DataContext dataContext, UpdateSqlStrategy updateSqlStrategy, UpdateWhereStrategy updateWhereStrategy, ProcedureUpdateOptions updateOptions, IDataStoreBase dataSource, bool resetState, CancellationToken cancellationToken = default)
          {
                bool isSuccess = false;
                var result = new UpdateResult();

                IAdoDbTransaction transaction = null;

                if (dataContext.CurrentTransaction == null)
                      transaction = await dataContext.BeginTransactionAsync(cancellationToken);

                try
                {
                      CheckBufferUpdateableModels(dataSource, updateSqlStrategy, updateWhereStrategy, updateOptions);

                      if (_spUpdateableModels != null && _spUpdateableModels.Count > 0)
                      {
                            result += await ProcedureUpdateExecutor.Current.UpdateAsync(dataContext, _spUpdateableModels, updateOptions, cancellationToken);
                      }

                      if (_sqlUpdateableModels != null && _sqlUpdateableModels.Count > 0)
                      {
                            result += await base.UpdateAsync(dataContext, updateSqlStrategy, updateWhereStrategy, resetState, cancellationToken);
                      }

                      isSuccess = true;
                }
                finally
                {
                      if (transaction != null)
                      {
                            if (isSuccess)
                                  dataContext.Commit();
                            else
                                  dataContext.Rollback();
                      }
                }

                return result;
          }

          /// <summary>
          /// Counts rows in the Modified or NewModified state; deleted rows and plain New rows are
          /// not counted.
          /// </summary>
          public int ModifiedCount()
          {
                return GetCount(ToModelState(StateTrackable.Modified)) +
                      GetCount(ToModelState(StateTrackable.NewModified));
          }

          /// <summary>
          /// Passes a column change to the validator, which must be a DwDataModelValidator or the
          /// cast throws.
          /// </summary>
          public void UpdateValidate(IDwColumn dwColumn)
          {
                ((DwDataModelValidator<TModel>)_validator).UpdateValidate(dwColumn);
          }

          /// <summary>
          /// Reports Deleted for any model recorded by TrackDeleted and not cancelled, ahead of
          /// whatever state the tracker holds.
          /// </summary>
          ModelState IDwBufferChangeTracker<TModel>.GetModelState(TModel model)
          {
                if (_deleteStatus.ContainsKey(model))
                {
                      return ModelState.Deleted;
                }
                else
                {
                      return GetModelState(model);
                }
          }

          /// <summary>
          /// Returns the state from before TrackDeleted, or the current state for a model that was
          /// not deleted. Example: a New model deleted later reports New here, which makes
          /// CheckBufferUpdateableModels skip it.
          /// </summary>
          public ModelState GetModelOriginalState(TModel model)
          {
                if (_deleteStatus.ContainsKey(model))
                {
                      return _deleteStatus[model];
                }
                else
                {
                      return GetModelState(model);
                }
          }

          /// <summary>
          /// Unlike the update path, this validates every tracked model whatever its state,
          /// including deleted and unchanged ones, and ignores the creator-kind skip. The boolean
          /// from IsValid is discarded; only the collected results count.
          /// </summary>
          public IList<ValidationResult> ValidateAll(IDataStoreBase dataSource)
          {
                var validationResults = new List<ValidationResult>();

                ((DwDataModelValidator<TModel>)_validator).InitValidationFromDwMeta();

                foreach (var kv in _modelsTracked)
                {
                      ((DwDataModelValidator<TModel>)_validator).IsValid(dataSource, kv.Key, out List<ValidationResult> results);

                      if (results.Count > 0)
                      {
                            validationResults.AddRange(results);
                      }
                }

                return validationResults;
          }

          public void SetModelState(TModel model, ModelState modelState, DwBuffer dwBuffer)
          {
                // cannot use TModel FindTrackedModel(model), because the original model may be changed

                /*
                 (1) load model from db
                 (2) track the model
                 (3) update the person model
                 (4) retrieve the tracked model from tracker by calling FindTrackedModel(modelNoChanged =
                 (5) call model.Equals(modelNoChanged) and Linq will call GetHashCode, it will create a 
                 new hash with the updated value, so it will be affected by the updated value                   
                 */

                StatefulModel<TModel> statefulModel = FindTrackedStatefulModel(model);

                if (statefulModel == null && modelState != ModelState.NotTracked)
                {
                      // this is for add a model from new folder filter or EntityFramework insert option
                      statefulModel = TrackModified(model, dwBuffer);
                }

                if (modelState == ModelState.NotTracked)
                {
                      // must be the tracked model, otherwise cannot remove the tracked model,
                      // for example, the orginal folder data retrieve from database
                      CancelTrack(model);
                }

                // Covers both an existing and a newly created stateful model; a model added
                // through TrackModified starts as Modified and then gets the requested state.
                if (statefulModel != null)
                    statefulModel.ModelState = modelState;

            }

          /// <summary>
          /// Sets the property state through the base tracker, then moves the model to the given
          /// buffer; an untracked model gets only the base call.
          /// </summary>
          public void SetPropertyState(TModel model, int index, PropertyState propertyState, DwBuffer dwBuffer)
          {
                base.SetPropertyState(model, index, propertyState);

                var statefulModel = FindTrackedStatefulModel(model);

                if (statefulModel != null)
                {
                      if (statefulModel is IDwStatefulModel dynamicModel)
                      {
                            dynamicModel.UpdateDwBuffer(dwBuffer);
                      }
                }
          }

          /// <summary>
          /// Called only from SetModelState here; it throws on an already tracked model instead of
          /// replacing its entry.
          /// </summary>
          private StatefulModel<TModel> TrackModified(TModel model, DwBuffer dwBuffer)
          {
                if (IsTracked(model))
                {
                      throw new InvalidOperationException("The model is already tracked");
                }

                var statefulModel = CreateStatefulModel(model, ModelState.Modified, dwBuffer);

                _modelsTracked.Add(model, statefulModel);

                return statefulModel;
          }

          /// <summary>
          /// Tracking a model with the changes
          /// </summary>
          /// <param name="modelEntry">A model with the changed properties</param>
          public TModel Track(IModelEntry<TModel> modelEntry, DwBuffer dwBuffer)
          {
                // Wraps the entry together with its buffer, and returns the model that
                // InternalTrack gives back.
                var statefulModel = new DwEntryStatefulModel<TModel>(_modelFactory, modelEntry, _changeTrackingStrategy, dwBuffer);

                return InternalTrack(modelEntry, statefulModel);
          }

          public TModel GetCurrentModel(TModel originalModel)
          {
                // Scans every tracked entry and compares Original with Equals; if several match,
                // the first is returned, and if none match the result is default(TModel).
                var statefulModel = _modelsTracked.Values.FirstOrDefault(m => Equals(m.Original, originalModel));

                if (statefulModel != null)
                {
                      return (TModel)statefulModel.Current;
                }

                return default(TModel);
          }

          /// <summary>
          /// True only when the context's database type is the one tested and identifiers are
          /// delimited; every DwUpdatableModel built in CheckBufferUpdateableModels receives this
          /// flag.
          /// </summary>
          private bool UppercaseIdentifier(IDataStoreBase dataStore)
          {
                var contextOptions = dataStore.DataContext.ContextOptions;

                return contextOptions.DatabaseType == DatabaseType.Oracle
                     && contextOptions.DelimitIdentifier;
          }

          private bool IgnoreValidate(IDataStoreBase dataStore)
          {
                // Options that are not DataContextOptions never skip validation.
                var contextOptions = dataStore.DataContext.ContextOptions as DataContextOptions;

                if (contextOptions != null
                     && contextOptions.CreatorKind == CreatorKind.PowerServer)
                {
                      return true;
                }

                return false;
          }


    }
}
