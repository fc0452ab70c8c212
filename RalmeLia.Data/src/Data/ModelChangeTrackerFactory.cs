namespace RalmeLia.Data;
using System;
using RalmeLia.Data;

/// <summary>
/// Factory class that creates POCO and dynamic model tracker.
/// </summary>
internal class ModelChangeTrackerFactory
{
  /// <summary>
  /// Creates a change tracker for POCO model.
  /// </summary>
  /// <typeparam name="TModel">POCO model type.</typeparam>
  /// <param name="strategy">Change tracking strategy.</param>
  /// <exception cref="NotSupportedException">Unsupported model type.</exception>
  public static ModelChangeTracker<TModel> Create<TModel>(ChangeTrackingStrategy strategy)
  {
    // Dynamic models need the overload that takes a model factory.
    if (ModelHelper.IsDynamicModel(typeof(TModel)))
      throw new NotSupportedException("Unsupported model type.");

    return new PocoModelChangeTracker<TModel>(strategy);
  }

  /// <summary>
  /// Creates a change tracker for dynamic model.
  /// </summary>
  /// <returns>A change tracker for Dynamic Model</returns>
  public static ModelChangeTracker<DynamicModel> Create(IModelFactory<DynamicModel> modelFactory, ChangeTrackingStrategy strategy)
  {
    return new DynamicModelChangeTracker(modelFactory, strategy);
  }
}
