/*
 * Stateful model for statically typed models; its constructors forward to the base class. It adds
 * splitting of a Modified model into a Deleted part on the original values and a NewModified part
 * on the current values, for a delete-then-insert update.
 */
namespace RalmeLia.Data;

using System;
using RalmeLia.Data;
using RalmeLia.Data.Properties;

/// <summary>
/// Model that retains its original state and current state.
/// </summary>
internal class PocoStatefulModel<TModel> : StatefulModel<TModel>, IUpdateSplitable
{
  public PocoStatefulModel(ICompositeModelAccessor<TModel> compositeModelAccessor, TModel model, ModelState modelState, ChangeTrackingStrategy changeTrackingStrategy)
    : base(compositeModelAccessor, model, modelState, changeTrackingStrategy)
  { }

  public PocoStatefulModel(ICompositeModelAccessor<TModel> compositeModelAccessor, TModel originalModel, TModel currentModel, ChangeTrackingStrategy changeTrackingStrategy)
    : base(compositeModelAccessor, originalModel, currentModel, changeTrackingStrategy)
  {
  }

  public PocoStatefulModel(IModelFactory<TModel> modelFactory, TModel model, ModelState modelState, ChangeTrackingStrategy changeTrackingStrategy)
    : base(modelFactory, model, modelState, changeTrackingStrategy)
  { }

  protected PocoStatefulModel(ICompositeModelAccessor<TModel> compositeModelAccessor, IModelFactory<TModel> modelFactory, ModelState modelState, ChangeTrackingStrategy changeTrackingStrategy)
    : base(compositeModelAccessor, modelFactory, modelState, changeTrackingStrategy)
  {
  }

  public IStatefulModel SplitDeletedFromUpdate(ChangeTrackingStrategy changeTrackingStrategy)
  {
    // Uses the original model so the delete matches the stored row's old values.
    return this.CreateInstance(this._originalModel, ModelState.Deleted, changeTrackingStrategy);
  }

  public IStatefulModel SplitInsertedFromUpdate(ChangeTrackingStrategy changeTrackingStrategy)
  {
    return this.CreateInstance(this._currentModel, ModelState.NewModified, changeTrackingStrategy);
  }

  public IStatefulModel CreateInstance(TModel model, ModelState modelState, ChangeTrackingStrategy changeTrackingStrategy)
  {
    // Checks this instance's state, not the requested modelState, so splitting anything but a
    // Modified model throws. The new part is created through the model-factory constructor.
    if (this.ModelState == ModelState.Modified)
      return new PocoStatefulModel<TModel>(this._modelFactory, model, modelState, changeTrackingStrategy);
    else
      throw new InvalidOperationException(Resource.DELTHENINS_MODELSTATE_INVALID);
  }
}
