/*
 * Tracks one model for an update. The constructors either take an existing stateful model or build
 * one from original and current snapshots through PocoStatefulModelFactory. BuildUpdateableModels
 * then appends a single snapshot-based UpdatableModel to _updateBuilder. GetEmbeddedState answers
 * from the mapper context's model entries.
 */
using System;

namespace RalmeLia.Data
{
  internal class UpdateTracker<TModel> : ModelTracker<TModel>, IEmbeddedStateTracker
  {
    public UpdateTracker(IMapperContext mapperContext, IStatefulModel statefulModel, Action<ISaveContext> beforeSaveAction,
      Action<ISaveContext> afterSaveAction, bool notCheckedOut) : base(mapperContext, (TModel)statefulModel.Current, beforeSaveAction,
      afterSaveAction)
    {
      _statefulModel = statefulModel;
      // Only an unmodified model is marked checked out here, and only when notCheckedOut is false;
      // a Modified model keeps whatever CheckedOut flag it already has.
      if (statefulModel.ModelState == ModelState.NotModified && notCheckedOut == false)
      {
        _statefulModel.CheckedOut = true;
      }
      // Runs after the base constructor, so a model in any state other than NotModified or
      // Modified is rejected only after base setup has already run.
      if (statefulModel.ModelState != ModelState.NotModified && statefulModel.ModelState != ModelState.Modified)
      {
        throw new InvalidOperationException("ModelState needs to be NotModified or Modified, current ModelState: " +
          statefulModel.ModelState.ToString());
      }
    }

    public UpdateTracker(IMapperContext mapperContext, TModel originalModel, TModel currentModel, Action<ISaveContext> beforeSaveAction, 
      Action<ISaveContext> afterSaveAction, bool notCheckedOut) :
      this(mapperContext, CreateStatefulModel(mapperContext, originalModel, currentModel, ChangeTrackingStrategy.Snapshot), 
        beforeSaveAction, afterSaveAction, notCheckedOut) { }

    public UpdateTracker(IMapperContext mapperContext, TModel model, Action<ISaveContext> beforeSaveAction, Action<ISaveContext> afterSaveAction) :
      base(mapperContext, model, beforeSaveAction, afterSaveAction)
    {
      var statefulModel = CreateStatefulModel(model, ModelState.NotModified, ChangeTrackingStrategy.Snapshot);
      statefulModel.CheckedOut = true; 
    }

    /// <summary>
    /// Casts the composite accessor for TModel with as, passes it to the factory along with both
    /// copies, and marks the result checked out before returning it.
    /// </summary>
    private static IStatefulModel CreateStatefulModel(IMapperContext mapperContext, TModel originalModel, TModel currentModel,
      ChangeTrackingStrategy changeTrackingStrategy = ChangeTrackingStrategy.Snapshot)
    {
      var stateTrackingModel = PocoStatefulModelFactory.Create<TModel>(
        mapperContext.GetCompositeModelAccessor(typeof(TModel)) as ICompositeModelAccessor<TModel>,
        originalModel, currentModel, changeTrackingStrategy);
      stateTrackingModel.CheckedOut = true;
      return stateTrackingModel;
    }

    protected override IStatefulModel StatefulModel => _statefulModel;

    protected override void BuildUpdateableModels(object model)
    {
      // model.GetType() means a subclass instance gets that subclass's metadata rather than
      // TModel's, and a null model throws here.
      var modelMeta = ModelMetaManager.GetModelMeta(model.GetType());
      _updateBuilder.Append(new UpdatableModel<TModel>(modelMeta, ChangeTrackingStrategy.Snapshot, 
        modelMeta.UpdateWhereStrategy, _statefulModel, true, 
        _beforeSaveAction, _afterSaveAction, this));
    }

    /// <summary>
    /// Reports the state the mapper context records for an embedded model, or NotTracked when the
    /// context has no entry for it.
    /// </summary>
    public ModelState GetEmbeddedState(object model)
    {
      var embeddedEntry = _mapperContext.GetModelEntry(model);
      if (embeddedEntry != null)
        return embeddedEntry.ModelState;
      return ModelState.NotTracked;
    }
  }
}
