/*
 * Declares what the save path reads from a tracked model: its metadata and state, its
 * change-tracking and WHERE strategies, and original and current values per property. It also
 * gives a modification check for each property. IUpdatableProperty adds the mapped column and the
 * save-related flags of each property: key, identity, concurrency check, timestamp and exclusion
 * from WHERE.
 */
namespace RalmeLia.Data
{
    internal interface IUpdatableModel : IUpdatable
    {
        IModelMeta ModelMeta { get; }
        ModelState ModelState { get; }
        UpdateWhereStrategy UpdateWhereStrategy { get; }
        IEmbeddedStateTracker EmbeddedStateTracker { get; }
        ChangeTrackingStrategy ChangeTrackingStrategy { get; }

        bool IsModified(IUpdatableProperty property);

        object GetOriginalValue(IPropertyMeta property);
        object GetCurrentValue(IPropertyMeta property);
        /// <summary>
        /// SetIdentityValue is the only member of IUpdatableModel that writes into the model.
        /// </summary>
        void SetIdentityValue(IUpdatableProperty property, object value);

        void PerformSetValueOperations();

        bool IgnoreSave { get; }
        bool UppercaseIdentifier { get; }        
    }

    /// <summary>
    /// IUpdatableProperty combines bindable-property and property-meta members with its own column
    /// and save settings.
    /// </summary>
    public interface IUpdatableProperty :IBindableProperty, IPropertyMeta
    {
        string MappedColumn { get; }
        bool IsKey { get; }
        bool IsIdentity { get; }
        bool IsConcurrencyCheck { get; }
        SaveStrategy SaveStrategy { get; }
        bool IsNotInWhere { get; }
        bool IsTimestamp { get; }
        string TypeName { get; }
    }
}
