/*
 * Exposes a sequence of models as read-only model entries, built lazily while the sequence is
 * enumerated. ModelEntryLazyReader filters models by row range and, optionally, by change state.
 * It picks the properties in the configured property range once, in its constructor. Each
 * LazyModelEntry shares that property table. It reads current values through the accessor, and
 * original values and property states through the change tracker, at the moment they are
 * requested.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data
{
    internal class ModelEntryLazyReader<TModel> : IEnumerable<IModelEntry<TModel>>
    {
        private readonly bool _changedOnly;
        private readonly DataFormatSetting _setting;
        private readonly IEnumerable<TModel> _models;
        private readonly IModelAccessor<TModel> _accessor;
        private readonly IModelChangeTracker<TModel> _tracker;
        private readonly IDictionary<string, IPropertyMeta> _properties;
        private readonly Func<TModel, (ModelState state, bool changed)> _modelStateGetter;

        public ModelEntryLazyReader(IEnumerable<TModel> models,
            IModelAccessor<TModel> accessor, IModelChangeTracker<TModel> tracker,
            Func<TModel, (ModelState state, bool changed)> modelStateGetter,
            bool changedOnly = false,
            DataFormatSetting setting = null)
        {
            FormatUtils.CheckSetting(setting, accessor.ModelMeta);

            _models = models;

            _tracker = tracker;
            _accessor = accessor;

            _changedOnly = changedOnly;

            // A null setting is replaced by a default one. This must happen before the property
            // table is built, because FilterColumn reads _setting.
            _setting = setting ?? new DataFormatSetting();

            _modelStateGetter = modelStateGetter;

            // Keys are case-insensitive, so two properties whose names differ only by case make
            // ToDictionary throw ArgumentException.
            _properties = accessor.ModelMeta.Properties
                                             .Where(x => FilterColumn(x.Index))
                                             .OrderBy(m => m.Index)
                                             .ToDictionary(x => x.Name, x => x, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Each enumeration walks the models again and calls the state getter again for every model
        /// inside the row range.
        /// </summary>
        public IEnumerator<IModelEntry<TModel>> GetEnumerator()
        {
            var index = 0;

            foreach (var model in _models)
            {
                // index counts every model in order, including those the change filter later
                // drops, so row ranges refer to positions in the source sequence.
                if (FilterRow(index++))
                {
                    var (state, changed) = _modelStateGetter.Invoke(model);

                    // With changedOnly set, a model is yielded when the getter reports it as
                    // changed or when its state is New, NewModified, Modified or Deleted.
                    if (!_changedOnly)
                    {
                        yield return GetModelEntry(model, state);
                    }
                    else if (changed || state == ModelState.New || state == ModelState.NewModified ||
                      state == ModelState.Modified || state == ModelState.Deleted)
                    {
                        yield return GetModelEntry(model, state);
                    }
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private IModelEntry<TModel> GetModelEntry(TModel model, ModelState state)
        {
            return new LazyModelEntry<TModel>(model, state, _accessor, _tracker, _properties);
        }

        /// <summary>
        /// A negative EndRow means no upper bound. With StartRow 1 and EndRow 2, only the models at
        /// zero-based positions 1 and 2 pass.
        /// </summary>
        private bool FilterRow(int index)
        {
            return index >= _setting.StartRow
                && (_setting.EndRow < 0 || index <= _setting.EndRow);
        }

        private bool FilterColumn(int index)
        {
            return index >= _setting.StartProperty
               && (_setting.EndProperty < 0 || index <= _setting.EndProperty);
        }
    }

    internal class LazyModelEntry<TModel> : IModelEntry<TModel>
    {
        private readonly TModel _model;
        private readonly IModelAccessor<TModel> _accessor;
        private readonly IModelChangeTracker<TModel> _tracker;
        private readonly IDictionary<string, IPropertyMeta> _properties;

        public LazyModelEntry(TModel model, ModelState state,
            IModelAccessor<TModel> accessor,
            IModelChangeTracker<TModel> tracker,
            IDictionary<string, IPropertyMeta> properties)
        {
            _model = model;
            _tracker = tracker;
            _accessor = accessor;
            _properties = properties;

            ModelState = state;
        }

        public ModelState ModelState { get; }

        /// <summary>
        /// Property names are the filtered keys, so names outside the configured property range are
        /// absent.
        /// </summary>
        public string[] Properties => _properties.Keys.ToArray();

        public event Action<string, object> CurrentValueChanged;

        public object GetCurrentValue(string name)
        {
            return ConvertValue(_accessor.GetValue(_model, name));
        }

        public object GetOriginalValue(string name)
        {
            // The tracker's boolean result is ignored; whatever value it leaves in the out
            // variable is converted and returned.
            _tracker.TryGetOriginalValue(_model, name, out var value);

            return ConvertValue(value);
        }

        public PropertyState GetPropertyState(string name)
        {
            // Lookup ignores case, and a name outside the filtered property set throws
            // KeyNotFoundException.
            return _tracker.GetPropertyState(_model, _properties[name].Index);
        }

        public void SetCurrentValue(string name, object value)
        {
            // Entries are read-only, so any attempt to set a value throws.
            throw new NotSupportedException();
        }

        private object ConvertValue(object value)
        {
            if (value == null) return value;

            // Byte arrays are returned as Base64 text, so the bytes 1, 2, 3 become "AQID". Other
            // values pass through unchanged.
            if (value is byte[] byteValue)
            {
                return Convert.ToBase64String(byteValue);
            }

            return value;
        }
    }
}
