/*
 * Tracker for dynamic models whose only addition is creating DwDynamicStatefulModel instances, so
 * each tracked row carries its buffer through deletes and buffer changes.
 */
namespace DallaVo.Data
{
    using RalmeLia.Data;

    internal class DwDynamicModelChageTracker : DwBufferChangeTracker<DynamicModel>
    {
          public DwDynamicModelChageTracker(IDwModelFactory<DynamicModel> modelFactory, ChangeTrackingStrategy changeTrackingStrategy)
                : base(modelFactory, changeTrackingStrategy)
          {
          }

          protected override StatefulModel<DynamicModel> CreateStatefulModel(DynamicModel model, ModelState modelState, DwBuffer dwBuffer)
          {
                return new DwDynamicStatefulModel(_modelFactory, model, modelState, _changeTrackingStrategy, dwBuffer);
          }
    }
}
