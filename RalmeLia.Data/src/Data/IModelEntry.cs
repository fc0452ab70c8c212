using System;

namespace RalmeLia.Data
{
    /// <summary>
    /// Original and current values of one model, by property name.
    /// </summary>
    public interface IModelEntry
    {
        /// <summary>
        /// Raised with the property name and new value when a current value changes.
        /// </summary>
        event Action<string, object> CurrentValueChanged;

        ModelState ModelState { get; }

        string[] Properties { get; }

        PropertyState GetPropertyState(string name);

        /// <summary>
        /// GetOriginalValue returns what was loaded; GetCurrentValue returns the current value.
        /// </summary>
        object GetOriginalValue(string name);

        object GetCurrentValue(string name);

        void SetCurrentValue(string name, object value);
    }

    /// <summary>
    /// The entry of one model of type TModel; it adds only the model type, which lets accessors
    /// take entries of their own model type.
    /// </summary>
    public interface IModelEntry<out TModel> : IModelEntry
    {
    }
}
