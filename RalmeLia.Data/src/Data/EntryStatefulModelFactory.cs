/*
 * Builds EntryStatefulModel instances behind the IStatefulModel interface, from either a model
 * factory or a composite accessor.
 */
namespace RalmeLia.Data;
using RalmeLia.Data;

/// <summary>
/// Facatory class used to create EntryStatefulModel.
/// </summary>
internal class EntryStatefulModelFactory
{
  public static IStatefulModel Create<TModel>(IModelFactory<TModel> modelFactory, IModelEntry<TModel> modelEntry, ChangeTrackingStrategy changeTrackingStrategy)
  {
    return new EntryStatefulModel<TModel>(modelFactory, modelEntry, changeTrackingStrategy);
  }

  public static  IStatefulModel Create<TModel>(ICompositeModelAccessor compositeModelAccessor, IModelEntry<TModel> modelEntry, ChangeTrackingStrategy changeTrackingStrategy)
  {
    // The explicit cast throws InvalidCastException if the accessor is not an
    // ICompositeModelAccessor for TModel.
    return new EntryStatefulModel<TModel>((ICompositeModelAccessor<TModel>)compositeModelAccessor, modelEntry, changeTrackingStrategy);
  }
}
