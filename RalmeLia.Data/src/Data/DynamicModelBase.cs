/*
 * Base storage for dynamic models: derived classes supply positional Getter and Setter plus
 * InitialTypeInfo, and this class layers an indexer, typed reads and bulk writes on top.
 * SetTypeInfo records the TypeCode and two flags for each property type. GetCompatibleValue reads
 * these to widen an incoming numeric value to the slot's type before casting it.
 */
using System.Collections;

namespace RalmeLia.Data
{
    internal abstract class DynamicModelBase : IDynamicModelBase
    {
        /// <summary>
        /// Maps each property type, nullable or not, to the TypeCode of its underlying type and a
        /// two-bit flag set indexed by TypeInfo values.
        /// </summary>
        protected readonly IDictionary<Type, KeyValuePair<TypeCode,BitArray>> _typeInfo;

        protected DynamicModelBase(int count)
        {
            PropertyCount = count;
            _typeInfo = new Dictionary<Type, KeyValuePair<TypeCode, BitArray>>();

            InitialTypeInfo();
        }

        /// <summary>
        /// Values are applied positionally only after InitialTypeInfo, so the type cache is filled
        /// before any value is stored.
        /// </summary>
        protected DynamicModelBase(object?[] values, int count) : this(count)
        {
            _typeInfo = new Dictionary<Type, KeyValuePair<TypeCode, BitArray>>();

            InitialTypeInfo();
            Setter(values);
        }

        protected abstract object? Getter(int index);

        protected abstract void Setter(int index, object? value);

        protected abstract void InitialTypeInfo();

        public int PropertyCount { get; }
        public T GetValue<T>(int index)
        {
            return ValueConvert.Convert<T>(GetValue(index));
        }

        public object? GetValue(int index)
        {
            return this[index];
        }

        public void SetValue(int index, object? value)
        {
            Setter(index, value);
        }

        public void SetValues(object?[] values)
        {
            Setter(values);
        }

        public object? this[int index]
        {
            get => Getter(index);
            set => Setter(index, value);
        }

        protected void SetTypeInfo(IList<Type> types)
        {
            foreach (var type in types)
            {
                var typeCode = Type.GetTypeCode(Nullable.GetUnderlyingType(type) ?? type);

                // Repeated types are recorded once, so a model with several Int32 slots keeps a
                // single entry.
                if (true != _typeInfo.ContainsKey(type))
                {
                    var typeFlags = new BitArray(2);
                    typeFlags[(int)TypeInfo.CanConvert] = this.CanCompatible(typeCode);
                    typeFlags[(int)TypeInfo.IsUnsignedType] = this.IsUnsignedType(typeCode);

                    _typeInfo.Add(type, new KeyValuePair<TypeCode, BitArray>(typeCode, typeFlags));
                }
            }
        }

        protected TValue GetCompatibleValue<TValue>(object? value)
        {
            if (value is TValue)
            {
                return (TValue)value;
            }
            
            if(value!=null && _typeInfo.TryGetValue(typeof(TValue),out var typeInfo))
            {
                var isCanConvert = typeInfo.Value[(int)TypeInfo.CanConvert];
                var targetTypeCode= typeInfo.Key;

                var isUnsigned = typeInfo.Value[(int)TypeInfo.IsUnsignedType];
                var valueType = value.GetType();
                var valueTypeCode = Type.GetTypeCode(Nullable.GetUnderlyingType(valueType) ?? valueType);

                // Converts only when the source's TypeCode lies strictly between Char and the
                // target's in enum order, which is a widening move: an int into a long? slot
                // becomes a boxed long, while a long into an int slot is left unconverted and
                // fails the final cast.
                if (valueTypeCode > TypeCode.Char && valueTypeCode < targetTypeCode)
                {
                    // Float and double values are not converted to decimal; a double aimed at a
                    // decimal slot reaches the final cast unchanged.
                    if (targetTypeCode == TypeCode.Decimal)
                    {
                        if (valueTypeCode != TypeCode.Double && valueTypeCode != TypeCode.Single)
                        {
                            value = Convert.ChangeType(value, targetTypeCode);
                        }
                    }
                    else if (!isUnsigned || isUnsigned && this.IsUnsignedType(valueTypeCode))
                    {
                        // An unsigned target accepts only unsigned sources here: a byte into a
                        // uint slot converts, but a short into a uint slot does not.
                        value = Convert.ChangeType(value, targetTypeCode);
                    }
                }
            }

            // A null gives the type's default; a value that was not converted must already be a
            // TValue, or this cast throws InvalidCastException.
            return value is null ? default : (TValue)value;
        }

        private bool CanCompatible(TypeCode typeCode)
        {
            switch (typeCode)
            {
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    break;
            }

            return false;
        }

        private bool IsUnsignedType(TypeCode typeCode)
        {
            switch (typeCode)
            {
                case TypeCode.Byte:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                    return true;
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Applies values by position; values beyond PropertyCount are ignored, and a shorter array
        /// leaves the later slots unchanged.
        /// </summary>
        private void Setter(object?[] values)
        {
            var length = values.Length;
            if (length > PropertyCount)
            {
                length = PropertyCount;
            }

            for (var i = 0; i < length; i++)
            {
                Setter(i, values[i]);
            }
        }
    }
}
