namespace RalmeLia.Data;
using RalmeLia.Data;

/// <summary>
/// Model that retains its original state and current state.
/// </summary>
internal class DynamicStatefulModel : StatefulModel<DynamicModel>
{
  public DynamicStatefulModel(IModelFactory<DynamicModel> modelFactory, DynamicModel model, ModelState modelState, ChangeTrackingStrategy changeTrackingStrategy)
    : base(modelFactory, model, modelState, changeTrackingStrategy)
  {
  }

  public override void ApplyDefaultValue(DynamicModel model) 
  {
    //no default property in a dynamic model
  }

  public override void PerformSetValueOperations(IEmbeddedStateTracker embeddedStateTracker)
  {
    //no embedded state tracker for dynamic model.
  }

  /// <summary>
  /// Always reports no change, so value comparison never marks a dynamic model as modified here.
  /// </summary>
  protected override bool AnyValueChanged(bool onlyCheckKeyProperty = false)
  {
    return false;   //can't be determine without any accessor information
  }

  protected override bool IsValueEqual(IPropertyMeta property)
  {
    // Compares values one property at a time, using the property's index into the original and
    // current values.
    return ModelHelper.IsValueEquals(this.GetOriginalValue(property.Index), this.GetCurrentValue(property.Index));
  }
}
