/*
 * Picks the tracker from the model type. Dynamic models get the dynamic tracker, with the factory
 * and the result cast between the generic and DynamicModel forms; every other type gets the POCO
 * tracker.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DwBufferChangeTrackerFactory
    {
          public static IDwBufferChangeTracker<TModel> Create<TModel>(IDwModelFactory<TModel> modelFactory, ChangeTrackingStrategy changeTrackingStrategy)
          {

                if (ModelHelper.IsDynamicModel(typeof(TModel)))
                {
                      return (IDwBufferChangeTracker<TModel>)new DwDynamicModelChageTracker(
                              (IDwModelFactory<DynamicModel>)modelFactory, changeTrackingStrategy);
                }
                else
                {
                      return new DwPocoModelChangeTracker<TModel>(modelFactory, changeTrackingStrategy);
                }
          }
    }
}
