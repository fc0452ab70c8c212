using System;
using System.Linq.Expressions;

namespace RalmeLia.Data
{
    /// <summary>
    /// Converts a property value to the value stored in the database field and back.
    /// </summary>
    public abstract class ValueConverter
    {
        /// <summary>
        /// The type of the model property.
        /// </summary>
        public abstract Type PropertyClrType { get; }

        /// <summary>
        /// The type of the database field.
        /// </summary>
        public abstract Type DbFieldClrType { get; }

        /// <summary>
        /// Property value to database field value; null stays null.
        /// </summary>
        public abstract object ConvertFromProperty(object propertyValue);

        /// <summary>
        /// Database field value to property value; null stays null.
        /// </summary>
        public abstract object ConvertToProperty(object dbFieldValue);

        /// <summary>
        /// Whether values of fromType (the database field type) can be converted for a property of
        /// toType.
        /// </summary>
        internal virtual bool CanConvert(Type fromType, Type toType)
        {
            fromType = Nullable.GetUnderlyingType(fromType) ?? fromType;
            toType = Nullable.GetUnderlyingType(toType) ?? toType;
            var dbFieldType = Nullable.GetUnderlyingType(DbFieldClrType) ?? DbFieldClrType;
            var propertyType = Nullable.GetUnderlyingType(PropertyClrType) ?? PropertyClrType;

            return dbFieldType.IsAssignableFrom(fromType) && toType.IsAssignableFrom(propertyType);
        }
    }

    /// <summary>
    /// A converter given by two expressions: property to database field and back.
    /// </summary>
    public class ValueConverter<TProperty, TDbField> : ValueConverter
    {
        private readonly Expression<Func<TProperty, TDbField>> _fromPropertyExpression;
        private readonly Expression<Func<TDbField, TProperty>> _toPropertyExpression;
        private Func<object, object> _fromProperty;
        private Func<object, object> _toProperty;

        /// <summary>
        /// For converters that override the expression properties.
        /// </summary>
        protected ValueConverter()
        {
        }

        public ValueConverter(
            Expression<Func<TProperty, TDbField>> fromPropertyExpression,
            Expression<Func<TDbField, TProperty>> toPropertyExpression)
        {
            _fromPropertyExpression = fromPropertyExpression;
            _toPropertyExpression = toPropertyExpression;
        }

        public override Type PropertyClrType => typeof(TProperty);

        public override Type DbFieldClrType => typeof(TDbField);

        public virtual Expression<Func<TProperty, TDbField>> ConvertFromPropertyExpression => _fromPropertyExpression;

        public virtual Expression<Func<TDbField, TProperty>> ConvertToPropertyExpression => _toPropertyExpression;

        public override object ConvertFromProperty(object propertyValue)
        {
            if (propertyValue == null || propertyValue == DBNull.Value)
            {
                return null;
            }

            // Compiled on first use from the (possibly overridden) expression.
            _fromProperty ??= Compile(ConvertFromPropertyExpression);
            return _fromProperty(propertyValue);
        }

        public override object ConvertToProperty(object dbFieldValue)
        {
            if (dbFieldValue == null || dbFieldValue == DBNull.Value)
            {
                return null;
            }

            _toProperty ??= Compile(ConvertToPropertyExpression);
            return _toProperty(dbFieldValue);
        }

        private static Func<object, object> Compile<TIn, TOut>(Expression<Func<TIn, TOut>> expression)
        {
            var func = expression.Compile();
            // A value of another type (e.g. a long read for an int field) is converted first.
            return value => func(value is TIn typed ? typed : (TIn)ValueConvert.Convert(value, typeof(TIn)));
        }
    }
}
