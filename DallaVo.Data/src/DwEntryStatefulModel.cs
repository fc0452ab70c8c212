/*
 * Stateful wrapper for models tracked from an entry of changed properties, adding the buffer the
 * row belongs to. Unlike the POCO and dynamic wrappers, it does not override
 * ChangeModelStateToDelete, so TrackDeleted leaves its buffer unchanged. Only a cancelled delete
 * or UpdateDwBuffer moves it.
 */
namespace DallaVo.Data
{
    using RalmeLia.Data;

    internal class DwEntryStatefulModel<TModel> : EntryStatefulModel<TModel>, IDwStatefulModel
    {
          public DwEntryStatefulModel(IModelFactory<TModel> modelFactory, IModelEntry<TModel> modelEntry,
                ChangeTrackingStrategy changeTrackingStrategy, DwBuffer dwBuffer)
              : base(modelFactory, modelEntry, changeTrackingStrategy)
          {
                DwBuffer = dwBuffer;
          }

          public DwBuffer DwBuffer
          {
                get; private set;
          }

          public void ChangeModelStateFromDelete(ModelState modelState, DwBuffer dwBuffer)
          {
                base.ChangeModelStateFromDelete(modelState);

                DwBuffer = dwBuffer;
          }

          public void UpdateDwBuffer(DwBuffer dwBuffer)
          {
                DwBuffer = dwBuffer;
          }
    }
}
