/*
 * Creates PocoStatefulModel instances, for a model type known only at run time or for a known
 * TModel.
 */
namespace RalmeLia.Data;
using System;
using RalmeLia.Data;

/// <summary>
/// Facatory class used to create PocoStatefulModel.
/// </summary>
internal class PocoStatefulModelFactory
{
  public static IStatefulModel Create(Type modelType, ICompositeModelAccessor compositeModelAccessor, object model, ModelState modelState, ChangeTrackingStrategy changeTrackingStrategy)
  {
    // Reflection closes the generic type over modelType. The arguments must match a constructor at
    // run time, so the accessor must implement ICompositeModelAccessor for that type, or
    // construction fails.
    return (IStatefulModel)Activator.CreateInstance(typeof(PocoStatefulModel<>).MakeGenericType(modelType), compositeModelAccessor, model, modelState, changeTrackingStrategy);
  }

  public static PocoStatefulModel<TModel> Create<TModel>(ICompositeModelAccessor<TModel> compositeModelAccessor, TModel originalModel, TModel currentModel, ChangeTrackingStrategy changeTrackingStrategy)
  {
    return new PocoStatefulModel<TModel>(compositeModelAccessor, originalModel, currentModel, changeTrackingStrategy);
  }
}
