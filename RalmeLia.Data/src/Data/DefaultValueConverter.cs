/*
 * Converts values between a property type and a database field type, both typed as object, through
 * the ValueConvert helpers. The constructor stores both types and builds two delegates. The
 * delegates read the types only when they are invoked, so a later CanConvert call changes how they
 * convert. The expression properties wrap a read of these delegate fields on this instance, so
 * compiled lambdas call back into this converter.
 */
using System;
using System.Linq.Expressions;
using System.Text;

namespace RalmeLia.Data
{
    public class DefaultValueConverter : ValueConverter<object, object>
    {
        private readonly Func<object, object> _fromProperty;
        private readonly Func<object, object> _toProperty;

        public DefaultValueConverter() : this(typeof(object)) { }
        public DefaultValueConverter(Type propertyType) : this(propertyType, typeof(object)) { }
        public DefaultValueConverter(Type propertyType, Type dbFileType)
        {
            this.PropertyType = propertyType;
            this.DbFieldType = dbFileType;
            // The delegates are built after the types are assigned. They read PropertyClrType and
            // DbFieldClrType at call time, not at construction.
            this._fromProperty = CreateFromPropertyFunc();
            this._toProperty = CreateToPropertyFunc();
        }

        #region IValueConverter成员及相关

        public override Type PropertyClrType => PropertyType;

        public override Type DbFieldClrType => DbFieldType;

        public override Expression<Func<object, object>> ConvertFromPropertyExpression
        {
            get
            {
                // Builds m => this._fromProperty(m). The field is looked up by name through
                // reflection, so its name must stay the same as the string here.
                var argExp = Expression.Parameter(typeof(object), "m");
                return Expression.Lambda<Func<object, object>>
                    (
                    Expression.Invoke(Expression.Field(Expression.Constant(this), typeof(DefaultValueConverter).GetField("_fromProperty", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), argExp), argExp
                    );
            }
        }
        public override Expression<Func<object, object>> ConvertToPropertyExpression
        {
            get
            {
                var argExp = Expression.Parameter(typeof(object), "m");
                return Expression.Lambda<Func<object, object>>
                    (
                    Expression.Invoke(Expression.Field(Expression.Constant(this), typeof(DefaultValueConverter).GetField("_toProperty", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), argExp), argExp
                    );
            }
        }

        private Type PropertyType { get; set; }
        private Type DbFieldType { get; set; }

        internal override bool CanConvert(Type fromType, Type toType)
        {
            // Overwrites both types on this instance: the from-type becomes the database field
            // type and the to-type becomes the property type. Every delegate and expression
            // already built from this instance picks up the new pair.
            this.DbFieldType = fromType;
            this.PropertyType = toType;
            return base.CanConvert(fromType, toType);
        }

        private Func<object, object> CreateFromPropertyFunc()
        {
            return delegate (object propertyValue)
            {
                return ChangeValueType(propertyValue, DbFieldClrType);
            };
        }
        private Func<object, object> CreateToPropertyFunc()
        {
            return delegate (object dbFieldValue)
            {
                return ChangeValueType(dbFieldValue, PropertyClrType);
            };
        }
        #endregion IValueConverter成员及相关

        private object ChangeValueType(object value, Type targeType)
        {
            // Null, and a value whose runtime type already equals the target, are returned as they
            // are.
            if (value == null || value.GetType() == targeType)
                return value;
            object newValue;
            if (ValueConvert.TryConvert(value, targeType, out newValue))
            {
                return newValue;
            }
            else
            {
                // A nullable target such as int? is converted to int.
                var underlyingType = Nullable.GetUnderlyingType(targeType) ?? targeType;
                var typeCode = Type.GetTypeCode(underlyingType);
                // Char through DateTime covers char, the numeric types, decimal and DateTime, but
                // not bool or string. For a long? target, the value is first turned into a string
                // and then into long.
                if (typeCode >= TypeCode.Char && typeCode <= TypeCode.DateTime)
                    value = ValueConvert.Convert<string>(value);
                try
                {
                    value = ValueConvert.Convert(value, underlyingType);
                    return value;
                }
                catch (InvalidCastException)
                {
                    // The message uses the value's current runtime type, which is string if the
                    // step above ran, and the target type as requested, including Nullable.
                    throw new InvalidCastException(String.Format(Properties.Resource.INVALIDCAST_EXCEPTION, value.GetType().FullName, targeType.FullName));
                }
                catch
                {
                    throw;
                }
            }
        }
    }
}
