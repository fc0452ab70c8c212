using System.Linq.Expressions;
using System.Reflection;

namespace RalmeLia.Data
{
    /// <summary>
    /// Reads and writes the public properties of a plain model class by index or name, through
    /// delegates compiled once per accessor. Index i is the property of Index i in the metadata.
    /// </summary>
    internal class PocoModelAccessor<TModel> : IModelAccessor<TModel>
    {
        private readonly IModelFactory<TModel> _factory;
        private readonly PocoModelMeta _modelMeta;
        private readonly Func<TModel, object>[] _getters;
        private readonly Action<TModel, object>[] _setters;
        private readonly Type[] _types;

        /// <summary>
        /// Slots are sized from the metadata. A meta property with no matching public instance
        /// property keeps null getter and setter, so it reads null and ignores writes.
        /// </summary>
        public PocoModelAccessor(IModelFactory<TModel> factory, Type modelType)
        {
            _factory = factory;
            _modelMeta = CreateModelMeta(modelType);

            var count = _modelMeta.PropertyCount;
            _getters = new Func<TModel, object>[count];
            _setters = new Action<TModel, object>[count];
            _types = new Type[count];

            var properties = modelType.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (var meta in _modelMeta.Properties)
            {
                // Names must match exactly, case included. Indexers are skipped because they take
                // arguments.
                var propertyInfo = properties.FirstOrDefault(p => p.Name == meta.Name && p.GetIndexParameters().Length == 0);
                if (propertyInfo == null)
                {
                    continue;
                }

                _types[meta.Index] = propertyInfo.PropertyType;
                _getters[meta.Index] = CreateGetter(modelType, propertyInfo);
                _setters[meta.Index] = CreateSetter(modelType, propertyInfo);
            }
        }

        public IModelMeta ModelMeta => _modelMeta;

        protected virtual PocoModelMeta CreateModelMeta(Type modelType)
        {
            return ModelMetaManager.GetModelMeta(modelType);
        }

        public int IndexOf(string name)
        {
            return _modelMeta.IndexOf(name);
        }

        /// <summary>
        /// A property without a getter (or an indexer) reads as null.
        /// </summary>
        public object GetValue(TModel model, int index)
        {
            var getter = _getters[index];
            return getter == null ? null : getter(model);
        }

        public object GetValue(TModel model, string name)
        {
            return GetValue(model, IndexOf(name));
        }

        /// <summary>
        /// A value of another type is converted to the property type; null sets a value-type
        /// property to its default. A property without a setter is left as it is.
        /// </summary>
        public void SetValue(TModel model, int index, object value)
        {
            var setter = _setters[index];
            if (setter == null)
            {
                return;
            }

            var type = _types[index];
            // DBNull counts as null. An int property gets 0, while int? and reference types get
            // null.
            if (value == null || value == DBNull.Value)
            {
                value = type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }
            else if (!type.IsInstanceOfType(value))
            {
                value = ValueConvert.Convert(value, type);
            }

            setter(model, value);
        }

        public void SetValue(TModel model, string name, object value)
        {
            SetValue(model, IndexOf(name), value);
        }

        /// <summary>
        /// Entry properties that the model does not have are skipped.
        /// </summary>
        public TModel ToModel(IModelEntry<TModel> modelEntry, bool current = true)
        {
            var model = _factory.Create();

            // Names are checked against the metadata first, so IndexOf only sees names it has.
            foreach (var name in modelEntry.Properties)
            {
                if (!_modelMeta.Contains(name))
                {
                    continue;
                }

                var value = current ? modelEntry.GetCurrentValue(name) : modelEntry.GetOriginalValue(name);
                SetValue(model, name, value);
            }

            return model;
        }

        /// <summary>
        /// A shallow copy: property values are copied as they are.
        /// </summary>
        public TModel Clone(TModel model)
        {
            var newModel = _factory.Create();
            CopyModel(newModel, model);
            return newModel;
        }

        public void CopyModel(TModel toModel, TModel fromModel)
        {
            // Only properties with both a getter and a setter are copied. Reference-typed values
            // end up shared between the two models.
            for (var i = 0; i < _getters.Length; i++)
            {
                if (_getters[i] != null && _setters[i] != null)
                {
                    _setters[i](toModel, _getters[i](fromModel));
                }
            }
        }

        public bool ValueEquals(TModel model1, TModel model2)
        {
            // The same instance, or two nulls, compare equal without reading any property.
            if (ReferenceEquals(model1, model2))
            {
                return true;
            }

            for (var i = 0; i < _getters.Length; i++)
            {
                // Properties with no getter take no part in the comparison.
                if (_getters[i] != null && !ModelHelper.IsValueEquals(_getters[i](model1), _getters[i](model2)))
                {
                    return false;
                }
            }

            return true;
        }

        private static Func<TModel, object> CreateGetter(Type modelType, PropertyInfo propertyInfo)
        {
            // GetGetMethod() returns only a public accessor, so a non-public getter counts as
            // missing.
            if (propertyInfo.GetGetMethod() == null)
            {
                return null;
            }

            var model = Expression.Parameter(typeof(TModel));
            // Boxes value-type results so every getter returns object.
            var body = Expression.Convert(
                Expression.Property(Expression.Convert(model, modelType), propertyInfo), typeof(object));
            return Expression.Lambda<Func<TModel, object>>(body, model).Compile();
        }

        private static Action<TModel, object> CreateSetter(Type modelType, PropertyInfo propertyInfo)
        {
            // GetSetMethod() returns only a public accessor, so a property with a private setter
            // is never written.
            if (propertyInfo.GetSetMethod() == null)
            {
                return null;
            }

            var model = Expression.Parameter(typeof(TModel));
            var value = Expression.Parameter(typeof(object));
            var body = Expression.Assign(
                Expression.Property(Expression.Convert(model, modelType), propertyInfo),
                Expression.Convert(value, propertyInfo.PropertyType));
            return Expression.Lambda<Action<TModel, object>>(body, model, value).Compile();
        }
    }
}
