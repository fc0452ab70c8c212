/*
 * Adapts an IModelEntry into a stateful model. Construction copies the entry's current and
 * original values and its property states into the base class's two models. Later entry changes
 * arrive through CurrentValueChanged, and identity values are written back to the entry. A
 * Modified model can be split into a Deleted part and a NewModified part.
 */
namespace RalmeLia.Data;

using System;
using RalmeLia.Data.Properties;

/// <summary>
/// Entry specific MutableStatefulModel.
/// It is treating IModelEntry source as if it had been move through series of state transitions.
/// </summary>
internal class EntryStatefulModel<TModel> : StatefulModel<TModel>, IUpdateSplitable
{
  private readonly IModelEntry<TModel> _modelEntry;

  public EntryStatefulModel(ICompositeModelAccessor<TModel> compositeModelAccessor, IModelEntry<TModel> modelEntry, ChangeTrackingStrategy changeTrackingStrategy)
    : this(compositeModelAccessor, compositeModelAccessor.ModelFactory, modelEntry, changeTrackingStrategy)
  {
  }

  public EntryStatefulModel(IModelFactory<TModel> modelFactory, IModelEntry<TModel> modelEntry, ChangeTrackingStrategy changeTrackingStrategy)
    : this(null, modelFactory, modelEntry, changeTrackingStrategy)
  {
  }

  public override void SetIdentityValue(string name, object value)
  {
    base.SetIdentityValue(name, value);
    // Mirrors the identity value into the entry as well, so the tracked model and the entry stay
    // in step.
    this._modelEntry.SetCurrentValue(name, value);
  }

  public IStatefulModel SplitDeletedFromUpdate(ChangeTrackingStrategy changeTrackingStrategy)
  {
    // Built on the original values. The tracker takes this path when a key changed, so the delete
    // addresses the row by its old values.
    return this.CreateStatefulModel(this._originalModel, ModelState.Deleted, changeTrackingStrategy);
  }

  public IStatefulModel SplitInsertedFromUpdate(ChangeTrackingStrategy changeTrackingStrategy)
  {
    return this.CreateStatefulModel(this._currentModel, ModelState.NewModified, changeTrackingStrategy);
  }

  /// <summary>
  /// Create a substatefulmodel by using the provided model.
  /// </summary>
  /// <param name="model">TModel instance to create.</param>
  /// <param name="modelState">Desired model state.</param>
  private IStatefulModel CreateStatefulModel(TModel model, ModelState modelState, ChangeTrackingStrategy changeTrackingStrategy)
  {
    // Only a Modified model may be split; any other state throws. Each part is a plain
    // PocoStatefulModel built from the model factory and is not linked to the entry.
    if (this.ModelState == ModelState.Modified)
      return new PocoStatefulModel<TModel>(this._modelFactory, model, modelState, changeTrackingStrategy);
    else
      throw new InvalidOperationException(Resource.DELTHENINS_MODELSTATE_INVALID);
  }

  private EntryStatefulModel(ICompositeModelAccessor<TModel> compositeModelAccessor, IModelFactory<TModel> modelFactory, IModelEntry<TModel> modelEntry, ChangeTrackingStrategy changeTrackingStrategy)
    : base(compositeModelAccessor, modelFactory, modelEntry.ModelState, changeTrackingStrategy)
  {
    // From here on, changes to the entry's current values are pushed into this model through the
    // base SetCurrentValue.
    modelEntry.CurrentValueChanged += this.SetCurrentValue;
    this._modelEntry = modelEntry;

    // A NewModified entry copies only properties marked Modified: with A Modified and B
    // NotModified, only A is set. Every other state copies all properties.
    if (modelEntry.ModelState == ModelState.NewModified)
    {
      foreach (var property in modelEntry.Properties)
      {
        if (modelEntry.GetPropertyState(property) == PropertyState.Modified)
          this.SetModelEntryData(property, modelEntry);
      }
    }
    else
    {
      foreach (var property in modelEntry.Properties)
        this.SetModelEntryData(property, modelEntry);
    }
  }

  private void SetModelEntryData(string propertyName, IModelEntry<TModel> modelEntry)
  {
    IPropertyMeta propertyMeta;

    // Entry properties with no match in the model's property map are skipped silently.
    if (this._accessor.ModelMeta.PropertyMap.TryGetValue(propertyName, out propertyMeta))
    {
      object value = modelEntry.GetCurrentValue(propertyMeta.Name);
      object originalValue = modelEntry.GetOriginalValue(propertyMeta.Name);
      // Current and original values go into separate model instances. The property state is copied
      // by index so the base class can later tell which properties changed.
      this._accessor.SetValue(this._currentModel, propertyMeta.Name, value);
      this._accessor.SetValue(this._originalModel, propertyMeta.Name, originalValue);
      this.SetPropertyState(propertyMeta.Index, modelEntry.GetPropertyState(propertyMeta.Name));
    }
    
  }
}
