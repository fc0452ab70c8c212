/*
 * Wraps one model instance with its row id and gives name- or index-based access to its fields
 * through the model accessor. Row state and property changes live in the change tracker, keyed by
 * the model instance.
 */
using System;
using System.Linq;
using RalmeLia.Data;

namespace DallaVo.Data
{
    internal class DwDataRow<TModel> : IDwDataRow
    {
        private readonly IModelAccessor<TModel> _accessor;
        private readonly IDwBufferChangeTracker<TModel> _tracker;

        public DwDataRow(IDwBufferChangeTracker<TModel> tracker, IModelAccessor<TModel> accessor, int id, TModel value)
        {
            _tracker  = tracker;
            _accessor = accessor;
            Id        = id;
            Value     = value;
        }

        public int Id { get; }

        public TModel Value { get; set; }
        object IDwDataRow.Value => Value;

        /// <summary>
        /// The state is not stored on the row. Replacing Value points State at whatever the tracker
        /// holds for the new instance.
        /// </summary>
        public ModelState State
        {
            get => _tracker.GetModelState(Value);
            set => _tracker.SetModelState(Value, value);
        }

        public object GetValue(string name)
        {
            // Dynamic models first try a name-to-index lookup. A negative index falls through to
            // the name-based read below.
            if (ModelHelper.IsDynamicModel(_accessor.ModelMeta.ModelType))
            {
                var index = _accessor.IndexOf(name);
                if (index >= 0)
                {
                    return _accessor.GetValue(Value, index);
                }
            }

            return _accessor.GetValue(Value, name);
        }

        public object GetValue(int index)
        {
            return _accessor.GetValue(Value, index);
        }

        public bool HasProperty(string name)
        {
            return _accessor.ModelMeta.PropertyMap.ContainsKey(name);
        }

        /// <summary>
        /// The match ignores case and needs a DwPropertyMeta flagged as computed. Other metadata
        /// types always give false. HasReport works the same way with the report flag.
        /// </summary>
        public bool HasCompute(string name)
        {
            if (_accessor.ModelMeta is DwModelMeta modelMeta)
            {
                return modelMeta.Properties.FirstOrDefault(m =>
                    m is DwPropertyMeta {IsDwCompute: true} property && property.Name.Equals(name, StringComparison.OrdinalIgnoreCase)) != null;
            }
            return false;
        }

        public bool HasReport(string name)
        {
            if (_accessor.ModelMeta is DwModelMeta modelMeta)
            {
                return modelMeta.Properties.FirstOrDefault(m =>
                    m is DwPropertyMeta {IsReport: true} property && property.Name.Equals(name, StringComparison.OrdinalIgnoreCase)) != null;
            }
            return false;
        }

        public void SetValue(string name, object value, DwBuffer dwBuffer, bool isTrack = true)
        {
            var index = _accessor.IndexOf(name);
            SetValue(index, value, dwBuffer, isTrack);
        }

        public void SetValue(int index, object value, DwBuffer dwBuffer, bool isTrack = true)
        {
            // The property is marked Modified for the given buffer before the value is written.
            // isTrack false writes without any change record.
            if (isTrack) _tracker.SetPropertyState(Value, index, PropertyState.Modified, dwBuffer);
            _accessor.SetValue(Value, index, value);
        }

        public TModel GetForUpdate()
        {
            // The tracker is told of the check-out, and the same instance is returned, not a copy.
            _tracker.TrackCheckOut(Value);
            return Value;
        }

        /// <summary>
        /// True only when the metadata is DwModelMeta, the argument is a TModel, and every key
        /// property matches by object.Equals. A model with no key properties always gives false.
        /// </summary>
        public bool EqualsByKey(object model)
        {
            var isSame = false;

            if (_accessor.ModelMeta is DwModelMeta modelMeta)
            {
                if (model is TModel other)
                {
                    foreach (var property in modelMeta.KeyProperties)
                    {
                        var sourceValue  = _accessor.GetValue(Value, property.Index);
                        var otherValue = _accessor.GetValue(other, property.Index);
                        if (!Equals(sourceValue, otherValue))
                        {
                            isSame = false;
                            break;
                        }

                        isSame = true;
                    }
                }
            }

            return isSame;
        }
    }
}
