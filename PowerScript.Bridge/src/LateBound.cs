/*
 * Reflection-based accessors that read and write values by property or by position.
 * ExpressionAccessor wraps a generic expression object through its Value and Expression
 * properties. When no such object exists yet, it builds an Expressionable<TValue> from
 * ExpressionOptions and stores it into the parent's property. ModelGetter and ModelSetter choose
 * how an object is accessed (array elements, properties or fields) and hand it to ObjectAccessor,
 * which reads and writes by index into that member list. ValueAccessor either holds a bare value
 * or wraps one property, converting assigned values through AccessorBase.Parse.
 */
using DallaVo.Data;
using System;
using System.Linq;
using System.Reflection;

namespace PowerScript.Bridge
{
    internal class ExpressionAccessor : AccessorBase, IPropertyAccessor
    {
        private const string PROP_VALUE = "Value";
        private const string PROP_EXPRESSION = "Expression";

        /// <summary>
        /// Null until it is set by the first constructor or created by GenerateWorker; GetValue
        /// returns null in the meantime.
        /// </summary>
        private object _expression;
        /// <summary>
        /// The type passed to Parse when a tab-separated value part is set.
        /// </summary>
        private Type _genericType;
        private PropertyInfo _valueProperty;
        private PropertyInfo _exprProperty;
        private readonly ExpressionOptions _options;

        public ExpressionAccessor(object expression)
        {
            _expression = expression;
            var type = _expression.GetType();

            // GetElementType is null for a generic type that is not an array, so the first generic
            // argument is used. Non-generic expressions are treated as string-valued.
            if (type.IsGenericType)
                _genericType = type.GetElementType() ?? type.GetGenericArguments()[0];
            else
                _genericType = typeof(string);

            _valueProperty = type.GetProperty(PROP_VALUE);
            _exprProperty = type.GetProperty(PROP_EXPRESSION);
        }

        /// <summary>
        /// Used when no expression exists yet: SetValue then creates one through
        /// GenerateExpression, which needs these options.
        /// </summary>
        public ExpressionAccessor(ExpressionOptions options) => _options = options;

        public object GetValue()
        {
            if (_expression == null)
                return null;
            return _valueProperty.GetValue(_expression);
        }

        public void SetValue(object value)
        {
            // Accepts only strings; any other value fails the cast.
            var expressionStr = (string) value;
            if (_expression == null)
            {
                GenerateExpression(expressionStr);
                return;
            }

            // A value made of a value part, a tab and an expression sets both. For example, 5, a
            // tab, then col1 + 1 parses 5 to the generic type for Value and keeps col1 + 1 as the
            // expression text. Without a second non-empty part, the whole string goes to
            // Expression.
            if (expressionStr.Contains("\t"))
            {
                var anotherSetter = expressionStr.Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (anotherSetter.Length > 1)
                {
                    expressionStr = anotherSetter[1];
					_valueProperty.SetValue(_expression, Parse(_genericType, anotherSetter[0]));
                }
            }
            try
            {
                // Exceptions thrown while setting the expression text are swallowed.
                _exprProperty.SetValue(_expression, expressionStr);
            }
            catch (Exception)
            {
            }
        }

        private void GenerateExpression(string expression)
        {
            // The value type is read from the target property's first generic argument, and
            // GenerateWorker is closed over it by reflection because TValue is only known at run
            // time.
            var valueType = _options.PropertyInfo.PropertyType.GetGenericArguments()[0];
            GetType()
                .GetMethod("GenerateWorker", BindingFlags.Instance | BindingFlags.NonPublic)
                .MakeGenericMethod(valueType)
                .Invoke(this, new object[] { expression });
        }

        private void GenerateWorker<TValue>(string expression)
        {
            Action<string> creater = (expr) =>
            {
                _expression = new Expressionable<TValue>(expr, _options.ExprManager, false);
            };

            // If construction from the full string throws, it retries with the text before the
            // first tab, which drops any value part.
            try
            {
                creater(expression);
            }
            catch (Exception)
            {
                creater(expression.Remove(expression.IndexOf('\t')));
            }

            // Refreshes the cached type and properties so that later GetValue and SetValue calls
            // work on the new object.
            _genericType = typeof(TValue);
            var type = _expression.GetType();
            _valueProperty = type.GetProperty(PROP_VALUE);
            _exprProperty = type.GetProperty(PROP_EXPRESSION);

            //set the getter
            _options.PropertyInfo.SetValue(_options.Parent, _expression);
        }
    }

    /// <summary>
    /// Carries what lazy creation needs: the parent object, the property that receives the new
    /// expression, and the expression manager passed to Expressionable.
    /// </summary>
    internal struct ExpressionOptions
    {
        public ExpressionOptions(PropertyInfo info, IDwExpressionManager manager, IDw parent)
        {
            Parent = parent;
            PropertyInfo = info;
            ExprManager = manager;
        }

        public IDw Parent { get; }
        public PropertyInfo PropertyInfo { get; }
        public IDwExpressionManager ExprManager { get; }
    }

    internal class ModelGetter : ModelAccessor
    {
        public ModelGetter(Type type) : base(type)
        {   }

        /// <summary>
        /// Chooses the access mode. An array type is read element by element, and the value must
        /// then be an object[]. Any other type is read by its properties when there are any, and by
        /// its fields otherwise.
        /// </summary>
        public ObjectAccessor GenerateGetter(object value)
        {
            if (_type.IsArray)
                return new ObjectAccessor((object[])value);

            var properties = GetProperties();
            if (properties.Length != 0)
                return new ObjectAccessor(value, properties);
            return new ObjectAccessor(value, GetFields());
        }
    }

    internal class ModelSetter : ModelAccessor
    {
        public ModelSetter(Type type) : base(type)
        {   }

        /// <summary>
        /// Counts only writable properties, since the setter assigns through them.
        /// </summary>
        protected override bool Includes(PropertyInfo property) => property.CanWrite;

        public void VerifyModel()
        {
            if (_type.IsValueType || _type == typeof(object))
                return;
            // Required because GenerateSetter creates the model with Activator.CreateInstance.
            // Value types and object are skipped because the first can be created without one and
            // the second is handled as a plain array.
            if (!_type.GetConstructors(BindingFlags.Public | BindingFlags.Instance).Any(x => x.GetParameters().Length == 0))
                throw new InvalidOperationException(string.Format(Properties.Resource.TYPE_NO_PARAMETERLESS_COTR, _type.Name));
        }

        public ObjectAccessor GenerateSetter(int count)
        {
            // For object, values go into a new object[count] instead of a model instance.
            if (_type == typeof(object))
                return new ObjectAccessor(new object[count]);

            var properties = GetProperties();
            var obj = Activator.CreateInstance(_type);
            if (properties.Length != 0)
                return new ObjectAccessor(obj, properties);
            return new ObjectAccessor(obj, GetFields());
        }
    }

    /// <summary>
    /// Each public constructor sets exactly one of _array, _fields or _properties. Reads and writes
    /// check fields first, then properties, then the array, and index is a position in whichever
    /// list is set.
    /// </summary>
    internal class ObjectAccessor
    {
        private readonly object[] _array;
        private readonly FieldInfo[] _fields;
        private readonly PropertyInfo[] _properties;

        public ObjectAccessor(object[] instance) : this((object)instance) => _array = instance;
        public ObjectAccessor(object instance, FieldInfo[] fields) : this(instance) => _fields = fields;
        public ObjectAccessor(object instance, PropertyInfo[] properties) : this(instance) => _properties = properties;
        private ObjectAccessor(object instance) => Instance = instance;

        public object Instance { get; private set; }

        public void SetValue(int index, object value)
        {
            if (_fields != null)
                _fields[index].SetValue(Instance, value);
            else if (_properties != null)
                _properties[index].SetValue(Instance, value);
            else
                _array[index] = value;
        }

        public object GetValue(int index)
        {
            if (_fields != null)
                return _fields[index].GetValue(Instance);
            if (_properties != null)
                return _properties[index].GetValue(Instance);
            return _array[index];
        }
    }

    internal class ValueAccessor : AccessorBase, IPropertyAccessor
    {
        private readonly object _obj;
        private readonly PropertyInfo _property;
        private object _value;
        private readonly bool _onlyValue;

        public ValueAccessor(object value)
        {
            _onlyValue = true;
            _value = value;
        }

        public ValueAccessor(object obj, PropertyInfo property)
        {
            _onlyValue = false;
            _obj = obj;
            _property = property;
        }

        public object GetValue() => (_onlyValue) ? _value : _property.GetValue(_obj);

        public void SetValue(object value)
        {
            // Property mode converts the value to the property type through Parse first;
            // standalone mode stores the value unconverted.
            if (_onlyValue)
                _value = value;
            else
                _property.SetValue(_obj, Parse(_property.PropertyType, value));
        }
    }
}
