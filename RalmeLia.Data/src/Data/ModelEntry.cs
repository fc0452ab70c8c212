/*
 * Tracks current and original values and a state for each property, and one state for the whole
 * model. Entries are added with SetPropertyEntry. SetCurrentValue later changes a value, marks it
 * Modified, moves the model state forward and raises CurrentValueChanged. Property names are
 * matched ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace RalmeLia.Data
{
    internal class ModelEntry : IModelEntry
    {
        class ModelEntryItem
        {
            public object CurrentValue { get; internal set; }
            public object OriginalValue { get; internal set; }
            public PropertyState PropertyState { get; internal set; }
        }

        readonly Dictionary<string, ModelEntryItem> _entryMap;

        public event Action<string, object> CurrentValueChanged;

        public ModelEntry()
        {
            _entryMap = new Dictionary<string, ModelEntryItem>(StringComparer.OrdinalIgnoreCase);
        }

        public ModelEntry(ModelState modelState) : this()
        {
            ModelState = modelState;
        }

        internal Type ModelType { get; private set; }

        public ModelState ModelState { get; set; }

        public string[] Properties => _entryMap.Keys.ToArray();

        /// <summary>
        /// Replaces any existing item for the name with a new one, so an earlier Modified state is
        /// reset to the given state.
        /// </summary>
        public void SetPropertyEntry(string name, object currentValue, object originalValue, PropertyState propertyState = PropertyState.NotModified)
        {
            var state = new ModelEntryItem
            {
                CurrentValue = currentValue,
                OriginalValue = originalValue,
                PropertyState = propertyState
            };
            if (!_entryMap.ContainsKey(name))
            {
                _entryMap.Add(name, state);
            }
            else
            {
                _entryMap[name] = state;
            }
        }

        public object GetCurrentValue(string name)
        {
            if (_entryMap.TryGetValue(name, out ModelEntryItem item))
            {
                return item.CurrentValue;
            }
            return null;
        }

        /// <summary>
        /// The stored original is reported only for Modified properties; otherwise the current
        /// value counts as the original. Unknown names give null.
        /// </summary>
        public object GetOriginalValue(string name)
        {
            if (_entryMap.TryGetValue(name, out ModelEntryItem item))
            {
                if (item.PropertyState == PropertyState.Modified)
                {
                    return item.OriginalValue;
                }
                return item.CurrentValue;
            }
            return null;
        }

        public PropertyState GetPropertyState(string name)
        {
            if (_entryMap.TryGetValue(name, out ModelEntryItem item))
            {
                return item.PropertyState;
            }
            // Unknown names report NotModified rather than throwing.
            return PropertyState.NotModified;
        }

        public void SetCurrentValue(string name, object value)
        {
            // Names with no entry are not added; only the event below fires for them.
            if (_entryMap.TryGetValue(name, out ModelEntryItem item))
            {
                item.CurrentValue = value;
                item.PropertyState = PropertyState.Modified;
                // New becomes NewModified and NotModified becomes Modified; any other state, such
                // as Deleted, is left unchanged.
                if (ModelState == ModelState.New)
                {
                    ModelState = ModelState.NewModified;
                }
                else if (ModelState == ModelState.NotModified)
                {
                    ModelState = ModelState.Modified;
                }
            }
            // Raised after the state update, and even when the name has no entry.
            CurrentValueChanged?.Invoke(name, value);
        }
    }
}
