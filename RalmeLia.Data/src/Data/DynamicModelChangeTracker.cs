namespace RalmeLia.Data;
using RalmeLia.Data;

/// <summary>
/// Tracks changes to anonymous and/or dynamic models, which are indirectly available.
/// Tracking changes to these models require a model accessor to be provided to provide additional info about the models.
/// </summary>
internal class DynamicModelChangeTracker : ModelChangeTracker<DynamicModel>
{
  /// <summary>
  /// Hands the factory and strategy straight to the base tracker; no model accessor is needed.
  /// </summary>
  public DynamicModelChangeTracker(IModelFactory<DynamicModel> modelFactory, ChangeTrackingStrategy changeTrackingStrategy)
    : base(modelFactory, changeTrackingStrategy)
  {
  }

  /// <summary>
  /// Creates a stateful model.
  /// </summary>
  /// <param name="model">The model.</param>
  /// <param name="modelState">ModelState.</param>
  protected override StatefulModel<DynamicModel> CreateStatefulModel(DynamicModel model, ModelState modelState)
  {
    // Every model this tracker adds is wrapped as a DynamicStatefulModel sharing the tracker's
    // factory and strategy.
    return new DynamicStatefulModel(this._modelFactory, model, modelState, this._changeTrackingStrategy);
  }
}
