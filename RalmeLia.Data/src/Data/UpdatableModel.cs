/*
 * Presents a tracked model to the save step. The state is fixed once at construction, taken from
 * the stored ModelState or, with checkLastState, from LatestModelState, and it decides IgnoreSave.
 * Value reads, modification checks and writes of generated values go through to the stateful
 * model. The generic form adds the model type and optional callbacks to run before and after
 * saving.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace RalmeLia.Data;

internal class UpdatableModel<TModel>(
    IModelMeta modelMeta,
    ChangeTrackingStrategy changeTrackingStrategy,
    UpdateWhereStrategy updateWhereStrategy,
    IStatefulModel statefulModel,
    bool checkLastState,
    Action<ISaveContext>? beforeSaveAction = null,
    Action<ISaveContext>? afterSaveAction = null,
    IEmbeddedStateTracker? embeddedStateTracker = null)
    : UpdatableModel(modelMeta, changeTrackingStrategy, updateWhereStrategy, statefulModel, checkLastState,
        embeddedStateTracker), ISaveAction
{
    public Action<ISaveContext>? BeforeSaveAction { get; } = beforeSaveAction;
    public Action<ISaveContext>? AfterSaveAction { get; } = afterSaveAction;

    public Type TargetType => typeof(TModel);
    /// <summary>
    /// Each hook flag is true only when that callback was passed.
    /// </summary>
    public bool HasBeforeAction => BeforeSaveAction != null;
    public bool HasAfterAction => AfterSaveAction != null;
}

internal class UpdatableModel : IUpdatableModel
{
    private readonly IStatefulModel _statefulModel;

    public UpdatableModel(
        IModelMeta modelMeta,
        ChangeTrackingStrategy changeTrackingStrategy,
        UpdateWhereStrategy updateWhereStrategy,
        IStatefulModel statefulModel,
        bool checkLastState = false,
        IEmbeddedStateTracker? embeddedStateTracker = null)
    {
        ModelMeta = modelMeta;
        // Captured once; later changes on the stateful model do not change ModelState or
        // IgnoreSave here.
        ModelState = statefulModel.ModelState;
        ChangeTrackingStrategy = changeTrackingStrategy;
        UpdateWhereStrategy = updateWhereStrategy;
        _statefulModel = statefulModel;
        EmbeddedStateTracker = embeddedStateTracker;

        if (checkLastState)
        {
            // Example: a stored NotModified model under Snapshot whose values changed is saved as
            // Modified only when checkLastState is true; otherwise it is skipped.
            ModelState = statefulModel.LatestModelState;
        }

        // New rows with no values and unchanged rows are skipped at save time; checkLastState
        // first re-evaluates the state from the tracked values.
        IgnoreSave = ModelState == ModelState.NotModified || ModelState == ModelState.New;
    }

    public UpdateType UpdateType => UpdateType.ModelUpdate;
    public IModelMeta ModelMeta { get; }
    public ModelState ModelState { get; }
    public bool IgnoreSave { get; }
    public UpdateWhereStrategy UpdateWhereStrategy { get; }
    public IEmbeddedStateTracker? EmbeddedStateTracker { get; }
    public ChangeTrackingStrategy ChangeTrackingStrategy { get; }

    public bool UppercaseIdentifier { get; protected set; }

    public object? GetCurrentValue(IPropertyMeta property)
    {
        return _statefulModel.GetCurrentValue(property.Name);
    }

    public object? GetOriginalValue(IPropertyMeta property)
    {
        return _statefulModel.GetOriginalValue(property.Name);
    }

    /// <summary>
    /// Follows the stateful model's own CheckedOut and strategy rules, not the
    /// ChangeTrackingStrategy stored here.
    /// </summary>
    public bool IsModified(IUpdatableProperty property)
    {
        return _statefulModel.IsValueModified(property);
    }

    public void SetIdentityValue(IUpdatableProperty property, object? value)
    {
        // Allowed targets are identity, timestamp and read-after-save properties, and POCO
        // properties with a SQL default or a database-generated option other than None; anything
        // else throws before the value is written.
        bool allowed = property.IsIdentity ||
                       property.IsTimestamp ||
                       property.SaveStrategy == SaveStrategy.ReadAfterSave ||
                       (property is IPocoProperty { Attribute: var attribute } &&
                        (attribute.SqlDefaultValueDefined ||
                         (attribute.DatabaseGeneratedDefined &&
                          attribute.DatabaseGenerated.DatabaseGeneratedOption != DatabaseGeneratedOption.None)));
        if (allowed == false)
        {
            throw new InvalidOperationException("The property is not an database generated property.");
        }

        if (property.HasConversion)
        {
            // The database value is converted to the property type before it reaches the model.
            value = property.ValueConverter!.ConvertToProperty(value!);
        }

        _statefulModel.SetIdentityValue(property.Name, value);
    }

    public void PerformSetValueOperations()
    {
        _statefulModel.PerformSetValueOperations(EmbeddedStateTracker);
    }

    internal void SetPropertyValue(IPropertyMeta property, object? value)
    {
        // Writes by index with no conversion and no generated-property check, unlike
        // SetIdentityValue.
        _statefulModel.SetCurrentValue(property.Index, value);
    }

    internal object? Current => _statefulModel.Current;
}
