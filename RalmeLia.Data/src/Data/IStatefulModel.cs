/*
 * Declares the internal state-tracking contract of a model instance: its current and original
 * objects, a ModelState beside a latest state, and a PropertyState for each property. Values can
 * be read by index, by property name or by selector. Identity values and embedded-state set
 * operations are applied through it, and HasModifiedProperty and HasModifiedKey summarise the
 * changes.
 */
namespace RalmeLia.Data
{
    internal interface IStatefulModel
    {
        ModelState ModelState { get; }
        ModelState LatestModelState { get; }
        object Current { get; }
        /// <summary>
        /// CheckedOut is the only property here with a setter.
        /// </summary>
        bool CheckedOut { get; set; }
        object Original { get; }
        ChangeTrackingStrategy ChangeTrackingStrategy { get; }

        void SetCurrentValue(int index, object value);
        void SetCurrentValue(string property, object value);

        object GetOriginalValue(int index);
        object GetCurrentValue(int index);

        object GetOriginalValue(string property);
        object GetCurrentValue(string property);
        /// <summary>
        /// This overload reaches the original value through a delegate over an object rather than
        /// by index or name.
        /// </summary>
        object GetOriginalValue(System.Func<object, object> selector);

        PropertyState GetPropertyState(int index);
        void SetPropertyState(int index, PropertyState propertyState);
        bool IsValueModified(IPropertyMeta property);

        void SetIdentityValue(string name, object value);
        void PerformSetValueOperations(IEmbeddedStateTracker embeddedStateTracker);

        bool HasModifiedProperty();
        bool HasModifiedKey();
    }
}
