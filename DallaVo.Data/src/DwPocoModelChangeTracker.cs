namespace DallaVo.Data
{
    using RalmeLia.Data;

    /// <summary>
    /// The change tracker for Poco model
    /// </summary>
    /// <typeparam name="TModel">
    /// The Poco model to track
    /// </typeparam>
    internal class DwPocoModelChangeTracker<TModel> : DwBufferChangeTracker<TModel>
    {
          public DwPocoModelChangeTracker(IDwModelFactory<TModel> modelFactory,
                ChangeTrackingStrategy changeTrackingStrategy)
              : base(modelFactory, changeTrackingStrategy)
          {
          }

          protected override StatefulModel<TModel> CreateStatefulModel(TModel model, ModelState modelState, DwBuffer dwBuffer)
          {
                return new DwPocoStatefulModel<TModel>(_modelFactory, model, modelState, _changeTrackingStrategy, dwBuffer);
          }
    }
}
