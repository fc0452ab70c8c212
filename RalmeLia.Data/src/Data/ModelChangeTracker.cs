namespace RalmeLia.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using RalmeLia.Data;

/// <summary>
/// Tracks changes to models.
/// </summary>
internal abstract class ModelChangeTracker<TModel> : IModelChangeTracker<TModel>
{
  /// <summary>
  /// Keyed by the model instance itself, so the model type's equality decides whether two models
  /// count as the same tracked entry.
  /// </summary>
  protected readonly IDictionary<TModel, StatefulModel<TModel>> _modelsTracked;
  protected readonly IModelFactory<TModel> _modelFactory;

  protected IModelValidator<TModel> _validator;
  protected ChangeTrackingStrategy _changeTrackingStrategy;

  /// <summary>
  /// Creates a stateful model.  This is an abstract method as each impl would know which statefulmodel to create.
  /// </summary>
  /// <param name="model">TModel instance.</param>
  /// <param name="modelState">ModelState.</param>
  protected abstract StatefulModel<TModel> CreateStatefulModel(TModel model, ModelState modelState);

  /// <summary>
  /// Initializes ModelFactory, ModelValidator, ChangeTrackingStrategy.  No model accessor is required.
  /// </summary>
  public ModelChangeTracker(ChangeTrackingStrategy changeTrackingStrategy)
    : this(ModelFactoryFactory.Create<TModel>(), changeTrackingStrategy)
  { }

  /// <summary>
  /// Initializes ModelFactory, ModelValidator, ChangeTrackingStrategy. No model accessor is required.
  /// </summary>
  /// <param name="modelFactory">IModelFactory instance.</param>
  public ModelChangeTracker(IModelFactory<TModel> modelFactory, ChangeTrackingStrategy changeTrackingStrategy)
    : this(modelFactory, modelFactory.GetValidator(), changeTrackingStrategy)
  {
  }

  /// <summary>
  /// Initializes ModelFactory, ModelValidator, ChangeTrackingStrategy.  No model accessor is required.
  /// </summary>
  /// <param name="dataValidator">Model validator to validate TModel objects.</param>
  protected ModelChangeTracker(IModelFactory<TModel> modelFactory, IModelValidator<TModel> dataValidator, ChangeTrackingStrategy changeTrackingStrategy)
  {
    this._modelsTracked = new Dictionary<TModel, StatefulModel<TModel>>();
    this._changeTrackingStrategy = changeTrackingStrategy;
    this._modelFactory = modelFactory;
    this._validator = dataValidator;
  }

  /// <summary>
  /// Gets the polymorphic implementation of UpdateSingularExecutor 
  /// </summary>
  protected virtual UpdateSingularExecutor UpdateSingularExecutor => Data.UpdateSingularExecutor.Instance;

  /// <summary>
  /// Gets the polymorphic implementation of UpdateBatchExecutor. 
  /// </summary>
  protected virtual UpdateBatchExecutor UpdateBatchExecutor => Data.UpdateBatchExecutor.Instance;

  /// <summary>
  /// Stops tracking the specified model.
  /// </summary>
  /// <param name="model">A TModel to remove and stop the tracking.</param>
  public void CancelTrack(TModel model)
  {
    this._modelsTracked.Remove(model);
  }

  /// <summary>
  /// Re-initialize this tracker.
  /// </summary>
  /// <param name="changeTrackingStrategy">Alters the strategy for change tracking.</param>
  public void Reset(ChangeTrackingStrategy changeTrackingStrategy)
  {
    this._modelsTracked.Clear();
    this._changeTrackingStrategy = changeTrackingStrategy;
  }

  /// <summary>
  /// Updates the database by verified changes.
  /// </summary>
  /// <param name="dataContext">DataContext instance.</param>
  /// <param name="updateSqlStrategy">Sql update strategy.</param>
  /// <param name="updateWhereStrategy">Where clause update strategy.</param>
  /// <param name="resetState">Resets state of models being tracked.</param>
  /// <returns>An UpdateResult containing the information describing the result of the update.</returns>
  public UpdateResult Update(DataContext dataContext, UpdateSqlStrategy updateSqlStrategy, UpdateWhereStrategy updateWhereStrategy, bool resetState = true)
  {
    UpdateResult result = null;
    List<IUpdatableModel> updatableModels = GetUpdateableModels(updateSqlStrategy, updateWhereStrategy);

    bool hasError = false;
    bool batchExecute = dataContext.ContextOptions.BatchExecuting;

    IAdoDbTransaction transaction = null;

    // A transaction is opened here only when neither the context nor an ambient
    // System.Transactions scope has one; otherwise the caller owns commit and rollback.
    if (dataContext.CurrentTransaction == null && Transaction.Current == null)
      transaction = dataContext.BeginTransaction();

    try
    {
      if (batchExecute)
        result = this.UpdateBatchExecutor.Update(dataContext, updatableModels);
      else
        result = this.UpdateSingularExecutor.Update(dataContext, updatableModels);
    }
    catch
    {
      hasError = true;
      throw;
    }
    finally
    {
      // Commits or rolls back only the transaction this method opened; a rollback happens on an
      // exception or when the result is cancelled.
      if (transaction != null)
      {
        if (hasError || result.Cancelled)
          dataContext.Rollback();
        else
          dataContext.Commit();
      }
    }

    // Tracking is cleared only after a successful run; an exception leaves every model tracked.
    if (resetState && !result.Cancelled)
      this.ResetState(StateTrackable.AllTracked);

    return result;
  }

  public Task<UpdateResult> UpdateAsync(DataContext dataContext, UpdateSqlStrategy updateSqlStrategy, UpdateWhereStrategy updateWhereStrategy, bool resetState = true)
  {
    return this.UpdateAsync(dataContext, updateSqlStrategy, updateWhereStrategy, resetState, default(CancellationToken));
  }

  public async Task<UpdateResult> UpdateAsync(DataContext dataContext, UpdateSqlStrategy updateSqlStrategy, UpdateWhereStrategy updateWhereStrategy, bool resetState, CancellationToken cancellationToken = default(CancellationToken))
  {
    UpdateResult result = null;
    List<IUpdatableModel> updatableModels = GetUpdateableModels(updateSqlStrategy, updateWhereStrategy);

    bool hasError = false;
    bool batchExecute = dataContext.ContextOptions.BatchExecuting;

    IAdoDbTransaction transaction = null;

    // Same transaction rule as the synchronous Update.
    if (dataContext.CurrentTransaction == null && Transaction.Current == null)
      transaction = await dataContext.BeginTransactionAsync(cancellationToken);

    try
    {
      if (batchExecute)
        result = await this.UpdateBatchExecutor.UpdateAsync(dataContext, updatableModels, cancellationToken);
      else
        result = await this.UpdateSingularExecutor.UpdateAsync(dataContext, updatableModels, cancellationToken);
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
        if (hasError || result.Cancelled)
          dataContext.Rollback();
        else
          dataContext.Commit();
      }
    }

    if (resetState && !result.Cancelled)
      this.ResetState(StateTrackable.AllTracked);

    return result;
  }

  /// <summary>
  /// Builds the work list ordered deletes, then updates, then inserts, so a removed key is gone
  /// before a row that reuses it is written.
  /// </summary>
  protected virtual List<IUpdatableModel> GetUpdateableModels(UpdateSqlStrategy updateSqlStrategy, UpdateWhereStrategy updateWhereStrategy)
  {
    List<IUpdatableModel> deletedModels = new List<IUpdatableModel>();
    List<IUpdatableModel> modifiedModels = new List<IUpdatableModel>();
    List<IUpdatableModel> insertedModels = new List<IUpdatableModel>();

    var modelMeta = this._modelFactory.GetAccessor().ModelMeta;

    // In-order sequence:  Deleted-->Modified-->New
    foreach (var item in this._modelsTracked)
    {
      // New and NotModified models are skipped, so a New model with no changes writes nothing.
      ModelState modelState = item.Value.LatestModelState;

      //exclude non-mutatable statusses
      if (modelState == ModelState.NewModified || modelState == ModelState.Deleted || modelState == ModelState.Modified)
      {
        // Do model-level validation; an invalid model stops the update.
        if (modelState != ModelState.Deleted && !this._validator.IsValid(item.Key, out var results))
          throw new ValidationException(results.FirstOrDefault().ErrorMessage);

        IUpdatableModel updatableModel = null;
        // When a key property changed under DeleteThenInsert, one tracked model becomes two rows:
        // a delete of the old key and an insert of the new one.
        if (updateSqlStrategy == UpdateSqlStrategy.DeleteThenInsert && modelState == ModelState.Modified && item.Value.HasModifiedKey())
        {
          if (item.Value is IUpdateSplitable updateSplitable)
          {
            updatableModel = new UpdatableModel(modelMeta, this._changeTrackingStrategy, updateWhereStrategy, updateSplitable.SplitDeletedFromUpdate(this._changeTrackingStrategy));
            deletedModels.Add(updatableModel);

            updatableModel = new UpdatableModel(modelMeta, this._changeTrackingStrategy, updateWhereStrategy, updateSplitable.SplitInsertedFromUpdate(this._changeTrackingStrategy));
            insertedModels.Add(updatableModel);
          }
          else
            throw new InvalidOperationException("Only POCO statefully model supports DeleteThenInsert.");
        }
        else
        {
          updatableModel = new UpdatableModel(modelMeta, this._changeTrackingStrategy, updateWhereStrategy, item.Value);

          // Deleted needs to be processed first.
          if (modelState == ModelState.Deleted)
            deletedModels.Add(updatableModel);
          else if (modelState == ModelState.Modified)
            modifiedModels.Add(updatableModel);
          else
            insertedModels.Add(updatableModel); 
        }
      }
    }

    List<IUpdatableModel> updatableModelList = new List<IUpdatableModel>();
    updatableModelList.AddRange(deletedModels);
    updatableModelList.AddRange(modifiedModels);
    updatableModelList.AddRange(insertedModels);
    return updatableModelList;
  }

  /// <summary>
  /// Gets the number of models that are being tracked for a certain state.
  /// </summary>
  /// <param name="stateTrackable">Which state to count.</param>
  /// <returns>Number of models for a specified state.</returns>
  public int Count(StateTrackable stateTrackable)
  {
    // NewAndNewModified adds the New and NewModified counts; unknown values map to NotTracked and
    // usually count zero.
    if (stateTrackable == StateTrackable.AllTracked)
      return this._modelsTracked.Count;
    else if (stateTrackable == StateTrackable.NewAndNewModified)
      return GetCount(ToModelState(StateTrackable.New)) + GetCount(ToModelState(StateTrackable.NewModified));
    else
      return GetCount(ToModelState(stateTrackable));
  }

  /// <summary>
  /// Reset model state so that it does not retain any model being tracked for a specified state.
  /// </summary>
  /// <param name="stateTrackable">Which state to be reset.</param>
  public void ResetState(StateTrackable stateTrackable)
  {
    if (stateTrackable == StateTrackable.AllTracked)
      this._modelsTracked.Clear();
    else if (stateTrackable == StateTrackable.NewAndNewModified)
    {
      this.RemoveStateInfo(ToModelState(StateTrackable.New));
      this.RemoveStateInfo(ToModelState(StateTrackable.NewModified));
    }
    else
      this.RemoveStateInfo(ToModelState(stateTrackable));
  }

  /// <summary>
  /// Gets the number of models with the specified modelstate.
  /// </summary>
  /// <param name="modelState">ModelState</param>
  /// <returns>Number of models with he specified modelstate.</returns>
  protected int GetCount(ModelState modelState)
  {
    int count = 0;
    foreach (var item in this._modelsTracked)
    {
      if (item.Value.LatestModelState == modelState)
        count += 1;
    }

    return count;
  }

  /// <summary>
  /// Remove models whose ModelState match the supplied modelState.
  /// </summary>
  /// <param name="modelState">Modelstate to remove from tracking.</param>
  private void RemoveStateInfo(ModelState modelState)
  {
    // Keys are collected first because removing entries while enumerating the dictionary throws.
    IList<TModel> keysToDelete = new List<TModel>();
    foreach (var item in this._modelsTracked)
    {
      // Compares ModelState here, whereas Count uses LatestModelState, so the two may disagree for
      // the same model.
      if (item.Value.ModelState == modelState)
        keysToDelete.Add(item.Key);
    }

    foreach (var item in keysToDelete)
      this._modelsTracked.Remove(item);
  }

  /// <summary>
  /// Converts StateTrackable data type to ModelState data type.
  /// </summary>
  /// <param name="stateReset">StateTrackable data type.</param>
  /// <returns>Converted ModelState datatype.</returns>
  protected ModelState ToModelState(StateTrackable stateReset)
  {
    if (stateReset == StateTrackable.Modified)
      return ModelState.Modified;
    else if (stateReset == StateTrackable.New)
      return ModelState.New;
    else if (stateReset == StateTrackable.NewModified)
      return ModelState.NewModified;
    else if (stateReset == StateTrackable.Deleted)
      return ModelState.Deleted;
    else
      return ModelState.NotTracked;
  }

  /// <summary>
  /// Checks whether the specified model is being tracked.
  /// </summary>
  public bool IsTracked(TModel model)
  {
    return this._modelsTracked.ContainsKey(model);
  }

  /// <summary>
  /// Track deleted list of models.
  /// </summary>
  public virtual bool TrackDeleted(IList<TModel> models)
  {
    foreach (var model in models)
    {
      this.TrackDeleted(model);
    }

    return true;
  }

  /// <summary>
  /// Track deleted model.
  /// </summary>
  public virtual bool TrackDeleted(TModel model)
  {
    StatefulModel<TModel> currentModel = this.FindTrackedStatefulModel(model);
    if (currentModel != null)
    {
      // A model never saved just stops being tracked; there is no row to delete.
      if (currentModel.ModelState == ModelState.New || currentModel.ModelState == ModelState.NewModified)
        this._modelsTracked.Remove(model);
      else if (currentModel.ModelState == ModelState.Modified || currentModel.ModelState == ModelState.NotModified
                || currentModel.CheckedOut)
        currentModel.ChangeModelStateToDelete();
      else
        throw new InvalidOperationException("Invalid model state.");
    }
    else
      this._modelsTracked.Add(model, this.CreateStatefulModel(model, ModelState.Deleted));

    return true;
  }

  /// <summary>
  /// Track new model.
  /// </summary>
  /// <param name="modified">Indicates the model state that would be created.</param>
  public virtual bool TrackNew(TModel model, bool modified = false)
  {
    if (this.IsTracked(model))
      throw new InvalidOperationException("The model is already tracked");

    // Checked out from the start so later edits count against it; defaults are applied only after
    // it is added.
    StatefulModel<TModel> newModel = this.CreateStatefulModel(model, modified ? ModelState.NewModified : ModelState.New);
    newModel.CheckedOut = true;
    this._modelsTracked.Add(model, newModel);

    StatefulModel<TModel> tarkedModel;
    if (this._modelsTracked.TryGetValue(model, out tarkedModel))
      tarkedModel.ApplyDefaultValue(model);

    return true;
  }

  /// <summary>
  /// Track entry model.
  /// </summary>
  public TModel Track(IModelEntry<TModel> modelEntry)
  {
    var statefulModel = EntryStatefulModelFactory.Create<TModel>(this._modelFactory, modelEntry, this._changeTrackingStrategy);
    return this.InternalTrack(modelEntry, statefulModel);
  }

  protected TModel InternalTrack(IModelEntry<TModel> modelEntry, IStatefulModel statefulModel)
  {
    TModel model = (TModel)statefulModel.Current;

    // Only property-state tracking copies per-property states; names the accessor cannot find give
    // -1 and are skipped.
    if (this._changeTrackingStrategy == ChangeTrackingStrategy.PropertyState)
    {
      var accessor = this._modelFactory.GetAccessor();

      foreach (string property in modelEntry.Properties)
      {
        int propertyIndex = accessor.IndexOf(property);
        PropertyState propertyState = modelEntry.GetPropertyState(property);
        if (propertyIndex >= 0 && propertyState == PropertyState.Modified)
          statefulModel.SetPropertyState(propertyIndex, propertyState);
      }
    }

    // Throws if the resulting model is already tracked.
    this._modelsTracked.Add(model, (StatefulModel<TModel>)statefulModel);

    return model;
  }

  /// <summary>
  /// Sets model as checked-out.  This is useful to control change tracking.
  /// </summary>
  /// <param name="model">Model to be checkout.</param>
  public void TrackCheckOut(TModel model)
  {
    StatefulModel<TModel> trackedModel = this.FindTrackedStatefulModel(model);
    if (trackedModel == null)
    {
      trackedModel = this.CreateStatefulModel(model, ModelState.NotModified);
      this._modelsTracked.Add(model, trackedModel);
    }

    trackedModel.CheckedOut = true;
  }

  /// <summary>
  /// Track the specified model.
  /// </summary>
  /// <param name="model">A TModel to track.</param>
  private StatefulModel<TModel> TrackModified(TModel model)
  {
    if (this.IsTracked(model))
      throw new InvalidOperationException("The model is already tracked");

    StatefulModel<TModel> trackedModel = this.CreateStatefulModel(model, ModelState.Modified);

    this._modelsTracked.Add(model, trackedModel);

    return trackedModel;
  }

  /// <summary>
  /// Explicitly sets model to be tracked based on the specified state.
  /// </summary>
  /// <param name="model">Model tobe tracked.</param>
  /// <param name="modelState">The ModelState.</param>
  public void SetModelState(TModel model, ModelState modelState)
  {
    StatefulModel<TModel> trackedModel = this.FindTrackedStatefulModel(model);
    // Starting to track an untracked model goes through Modified before the requested state is
    // set.
    if (trackedModel == null && modelState != ModelState.NotTracked)
      trackedModel = this.TrackModified(model);

    // NotTracked removes the model, yet a stateful model found earlier still has its state set on
    // that detached object.
    if (modelState == ModelState.NotTracked)
      this.CancelTrack(model);

    if (trackedModel != null)
      trackedModel.ModelState = modelState;
  }

  /// <summary>
  /// Gets the ModelState of the specified model.
  /// </summary>
  /// <param name="model">Model whose ModelState is of interest.</param>
  /// <returns>ModelState of the specified model.</returns>
  public ModelState GetModelState(TModel model)
  {
    StatefulModel<TModel> trackedModel = this.FindTrackedStatefulModel(model);
    if (trackedModel != null)
      return trackedModel.LatestModelState;
    else
      return ModelState.NotTracked;
  }

  /// <summary>
  /// Gets the Original value for the specified model and propertyIndex.
  /// </summary>
  /// <param name="model">TModel object.</param>
  /// <param name="propertyIndex">Property index to retrive.</param>
  /// <param name="value">Original value.</param>
  /// <returns>True if the original value is retrieved.</returns>
  public bool TryGetOriginalValue(TModel model, int propertyIndex, out object value)
  {
    StatefulModel<TModel> trackedModel = this.FindTrackedStatefulModel(model);
    if (trackedModel != null)
    {
      value = trackedModel.GetOriginalValue(propertyIndex);
      return true;
    }
    else
    {
      value = null;
      return false;
    }
  }

  /// <summary>
  /// Gets the Original value for the specified model and propertyName.
  /// </summary>
  /// <param name="model">TModel object.</param>
  /// <param name="propertyIndex">Property name to retrive.</param>
  /// <param name="value">Original value.</param>
  /// <returns>True if the original value is retrieved.</returns>
  public bool TryGetOriginalValue(TModel model, string propertyName, out object value)
  {
    StatefulModel<TModel> trackedModel = this.FindTrackedStatefulModel(model);
    if (trackedModel != null)
    {
      value = trackedModel.GetOriginalValue(propertyName);
      return true;
    }
    else
    {
      value = null;
      return false;
    }
  }

  /// <summary>
  /// Gets the Original value for the specified model based on the specified selector.
  /// </summary>
  /// <param name="model">TModel object.</param>
  /// <param name="selector">Property selector to retrive.</param>
  /// <param name="value">Original value.</param>
  /// <returns>True if the original value is retrieved.</returns>
  public bool TryGetOriginalValue<TValue>(TModel model, System.Func<TModel, TValue> selector, out TValue value)
  {
    StatefulModel<TModel> trackedModel = this.FindTrackedStatefulModel(model);
    if (trackedModel != null)
    {
      value = (TValue)trackedModel.GetOriginalValue(m => selector((TModel)m));
      return true;
    }
    else
    {
      value = default(TValue);
      return false;
    }
  }

  /// <summary>
  /// Explicitly mark a specified object property at specified propertyIndex to be Modified.
  /// </summary>
  /// <param name="model">The object to which the specified property belongs.</param>
  /// <param name="propertyIndex">The zero-based index for the propertyName to mark as modified.</param>
  public void MarkPropertyModified(TModel model, int propertyIndex)
  {
    this.MarkModelModified(model).SetPropertyState(propertyIndex, PropertyState.Modified);
  }

  /// <summary>
  /// Marks the specified entity's properties all to be modified, even we don't know, in fact, whether they are truly modified.
  /// </summary>
  /// <param name="model">The entity whose properties to be marked as modified.</param>
  public void MarkAllPropertiesModified(TModel model)
  {
    this.MarkModelModified(model).ResetPropertyState(PropertyState.Modified);
  }

  /// <summary>
  /// Marks the specified entity's properties all to be NotModified, even we don't know, in fact, whether they are truly modified.
  /// </summary>
  /// <param name="model">The entity whose properties to be marked as NotModified.</param>
  public void MarkAllPropertiesNotModified(TModel model)
  {
    StatefulModel<TModel> trackedModel = this.FindTrackedStatefulModel(model);
    if (trackedModel != null)
    {
      trackedModel.ResetPropertyState(PropertyState.NotModified);
    }
  }

  /// <summary>
  /// Set the specified entity to be Modified or NewModified, if model state is New.
  /// </summary>
  /// <param name="model">The entity whose to be made modified, if it is new.</param>
  private StatefulModel<TModel> MarkModelModified(TModel model)
  {
    StatefulModel<TModel> trackedModel = this.FindTrackedStatefulModel(model);
    // Promotes state so a marked property is written: New to NewModified, NotModified or
    // NotTracked to Modified; Deleted stays Deleted.
    if (trackedModel == null)
      trackedModel = this.TrackModified(model);
    else if (trackedModel.ModelState == ModelState.New)
      trackedModel.ModelState = ModelState.NewModified;
    else if (trackedModel.ModelState == ModelState.NotModified)
      trackedModel.ModelState = ModelState.Modified;
    else if (trackedModel.ModelState == ModelState.NotTracked)
      trackedModel.ModelState = ModelState.Modified;

    return trackedModel;
  }

  /// <summary>
  /// Gets the property state of the specified model at the specified propertyIndex.
  /// </summary>
  /// <param name="model">The entity object whose property state is inquired.</param>
  /// <param name="propertyIndex">The zero-based index of the property whose state is inquired.</param>
  /// <returns>PropertyState of the property of the entity object.</returns>
  public PropertyState GetPropertyState(TModel model, int propertyIndex)
  {
    StatefulModel<TModel> trackedModel = this.FindTrackedStatefulModel(model);
    if (trackedModel != null)
      return trackedModel.GetPropertyState(propertyIndex);
    else
      return PropertyState.NotModified;
  }

  /// <summary>
  /// Gets the property state of the specified model at the specified propertyIndex.
  /// </summary>
  /// <param name="model">model.</param>
  /// <param name="propertyIndex">Property index.</param>
  /// <param name="ignoreDefaultValue">if set to <c>true</c> [ignore default value].</param>
  public PropertyState GetPropertyState(TModel model, int propertyIndex, bool ignoreDefaultValue)
  {
    if (!ignoreDefaultValue)
    {
      var propertyMeta = this._modelFactory.GetAccessor().ModelMeta.Properties.Where(m => m.Index == propertyIndex).FirstOrDefault();
      if (propertyMeta != null)
      {
        if (propertyMeta is IPocoProperty pocoProperty)
        {
          // For a NewModified POCO model, a property with a defined default value reports Modified
          // so the default is inserted.
          if (this.GetModelState(model) == ModelState.NewModified && pocoProperty.Attribute.DefaultValueDefined)
            return PropertyState.Modified;
        }
      }
    }

    return this.GetPropertyState(model, propertyIndex);
  }

  /// <summary>
  /// Explicitly sets property state of the specified model at the specified propertyIndex.
  /// </summary>
  /// <param name="model">The object whose property state to be set.</param>
  /// <param name="index">The zero-based index of the property whose state to be set</param>
  /// <param name="propertyState">PropertyState</param>
  public void SetPropertyState(TModel model, int index, PropertyState propertyState)
  {
    StatefulModel<TModel> trackedModel = this.FindTrackedStatefulModel(model);
    if (trackedModel != null)
    {
      trackedModel.SetPropertyState(index, propertyState);
      if (propertyState == PropertyState.Modified)
      {
        // A Modified mark on a New or NotTracked model also raises the model state, so the change
        // is not dropped at update time.
        if (trackedModel.ModelState == ModelState.New || trackedModel.ModelState == ModelState.NotTracked)
          this.MarkPropertyModified(model, index);
      }

      // Clearing the last modified property returns the model to NotModified; NewModified models
      // are left alone so they still insert.
      if (propertyState == PropertyState.NotModified && trackedModel.ModelState != ModelState.NewModified)
        this.SyncModelStateFromProperties(model);
    }
    else if (propertyState == PropertyState.Modified)
      this.MarkPropertyModified(model, index);
  }

  /// <summary>
  /// Synchronizes ModelState properties of the specified model with the current state of tracked object.
  /// </summary>
  /// <param name="model">The object to have its properties syncrhonized</param>
  public void SyncModelStateFromProperties(TModel model)
  {
    StatefulModel<TModel> trackedModel = this.FindTrackedStatefulModel(model);
    if (trackedModel != null)
    {
      if (!trackedModel.HasModifiedProperty())
        this.SetModelState(model, ModelState.NotModified);
    }
  }

  /// <summary>
  /// Explicitly resets property state of a tracked object.
  /// </summary>
  /// <param name="model">The model to have ports states set</param>
  /// <param name="propertyState">The PropertyState to reset the property state of the object together with its all properties</param>
  public void ResetPropertyState(TModel model, PropertyState propertyState)
  {
    StatefulModel<TModel> trackedModel = this.FindTrackedStatefulModel(model);
    if (trackedModel != null)
      trackedModel.ResetPropertyState(propertyState);
    else
      throw new InvalidOperationException("The model is not tracked for change.");
  }

  /// <summary>
  /// Find the model that is tracked.
  /// </summary>
  /// <param name="model">TModel instance.</param>
  /// <returns>StatefulModel</returns>
  protected StatefulModel<TModel> FindTrackedStatefulModel(TModel model)
  {
    StatefulModel<TModel> result;
    if (this._modelsTracked.TryGetValue(model, out result))
      return result;
    else
      return null;
  }

  /// <summary>
  /// Checks if the specified model is valid with respect to the current validation rules.
  /// </summary>
  /// <param name="model">The model to validate.</param>
  /// <returns>The list of validation result.</returns>
  public IList<ValidationResult> Validate(TModel model)
  {
    List<ValidationResult> results;
    this._validator.IsValid(model, out results);
    return results;
  }

  /// <summary>
  /// Gets the list of validation errors bundled across all tracked models whether or not they are valid.
  /// </summary>
  /// <returns>List of validation result.</returns>
  public IList<ValidationResult> ValidateAll()
  {
    // Gathers errors from every tracked model, Deleted ones included, unlike Update, which skips
    // them.
    List<ValidationResult> list = new List<ValidationResult>();
    foreach (var item in this._modelsTracked)
    {
      List<ValidationResult> results;
      this._validator.IsValid(item.Key, out results);
      if (results.Count > 0)
        list.AddRange(results);
    }

    return list;
  }
}
