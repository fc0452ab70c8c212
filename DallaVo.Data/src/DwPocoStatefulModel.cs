/*
 * Stateful wrapper for plain object models that adds the row's buffer. Deleting moves it to the
 * delete buffer, and a cancelled delete sets the buffer the caller passes. UpdateDwBuffer moves it
 * when the tracker changes a property state. The update path reads this buffer to order
 * statements.
 */
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DwPocoStatefulModel<TModel> : PocoStatefulModel<TModel>, IDwStatefulModel
    {
          public DwPocoStatefulModel(IModelFactory<TModel> modelFactory, TModel model,
              ModelState modelState, ChangeTrackingStrategy changeTrackingStrategy, DwBuffer dwBuffer)
                : base(modelFactory, model, modelState, changeTrackingStrategy)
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

          public override void ChangeModelStateToDelete()
          {
                base.ChangeModelStateToDelete();

                DwBuffer = DwBuffer.Delete;
          }

          public void UpdateDwBuffer(DwBuffer dwBuffer)
          {
                DwBuffer = dwBuffer;
          }

    }
}
