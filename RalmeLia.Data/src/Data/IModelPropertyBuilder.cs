/*
 * Fluent setup of how one property converts between its own type and its database field. The
 * generic form takes two expressions, one from property to field and one back, instead of a ready
 * ValueConverter. Both forms return the non-generic builder.
 */
using System;
using System.Linq.Expressions;

namespace RalmeLia.Data
{
    public interface IModelPropertyBuilder
    {
        IModelPropertyBuilder HasConversion(ValueConverter valueConverter);
    }

    public interface IModelPropertyBuilder<TProperty> : IModelPropertyBuilder
    {
        IModelPropertyBuilder HasConversion<TDbField>(Expression<Func<TProperty, TDbField>> fromPropertyExpression, Expression<Func<TDbField, TProperty>> toPropertyExpression);
    }
}
