namespace RalmeLia.Data;
using RalmeLia.Data;

/// <summary>
/// Tracks changes to statically-defined POCO models, which are accessible without additionally needed models accessor.
/// </summary>
internal class PocoModelChangeTracker<TModel> : ModelChangeTracker<TModel>
{
  /// <summary>
  /// Initializes ModelFactory, ModelValidator, ChangeTrackingStrategy.
  /// </summary>
  public PocoModelChangeTracker(ChangeTrackingStrategy changeTrackingStrategy)
    : base(changeTrackingStrategy)
  { }

  /// <summary>
  /// Initializes ModelFactory, ModelValidator, ChangeTrackingStrategy.
  /// </summary>
  public PocoModelChangeTracker(IModelFactory<TModel> modelFactory, ChangeTrackingStrategy changeTrackingStrategy)
    : base(modelFactory, changeTrackingStrategy)
  {
  }

  /// <summary>
  /// Initializes ModelFactory, ModelValidator, ChangeTrackingStrategy.
  /// </summary>
  /// <param name="dataValidator">Model validator to validate TModel objects.</param>
  public PocoModelChangeTracker(IModelFactory<TModel> modelFactory, IModelValidator<TModel> dataValidator, ChangeTrackingStrategy changeTrackingStrategy)
    : base(modelFactory, dataValidator, changeTrackingStrategy)
  {
  }

  /// <summary>
  /// Creates a stateful model.
  /// </summary>
  /// <param name="model">The model.</param>
  /// <param name="modelState">Modelstate.</param>
  protected override StatefulModel<TModel> CreateStatefulModel(TModel model, ModelState modelState)
  {
    // Every model this tracker adds is wrapped as a PocoStatefulModel sharing the tracker's
    // factory and strategy.
    return new PocoStatefulModel<TModel>(this._modelFactory, model, modelState, this._changeTrackingStrategy);
  }
}
