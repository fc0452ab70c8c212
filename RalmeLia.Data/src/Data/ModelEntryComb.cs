/*
 * Exposes an existing IModelEntry through the typed IModelEntry<TModel> interface by forwarding
 * every member to it, so reads and writes go to the wrapped entry directly.
 */
using System;

namespace RalmeLia.Data
{
    /// <summary>
    /// 用于返回IModelEntry<TModel>
    /// </summary>
    internal class ModelEntryComb<TModel> : IModelEntry<TModel>
    {
        readonly IModelEntry _entry;

        public ModelEntryComb(IModelEntry entry)
        {
            _entry = entry;
        }

        public ModelState ModelState => _entry.ModelState;

        public string[] Properties => _entry.Properties;

        /// <summary>
        /// Handlers are attached to the wrapped entry itself, so they fire for changes made through
        /// either object.
        /// </summary>
        public event Action<string, object> CurrentValueChanged
        {
            add { _entry.CurrentValueChanged += value; }
            remove { _entry.CurrentValueChanged -= value; }
        }

        public object GetCurrentValue(string name)
        {
            return _entry.GetCurrentValue(name);
        }

        public object GetOriginalValue(string name)
        {
            return _entry.GetOriginalValue(name);
        }

        public PropertyState GetPropertyState(string name)
        {
            return _entry.GetPropertyState(name);
        }

        public void SetCurrentValue(string name, object value)
        {
            _entry.SetCurrentValue(name, value);
        }
    }
}
