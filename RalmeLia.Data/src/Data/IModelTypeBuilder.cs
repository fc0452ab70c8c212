/*
 * Entry point for configuring a model type. Property picks one property by name, or by a selector
 * expression in the generic form; the selector also fixes TProperty, which gives the typed
 * conversion builder.
 */
using System;
using System.Linq.Expressions;

namespace RalmeLia.Data
{
    public interface IModelTypeBuilder
    {
        IModelPropertyBuilder Property(string propertyName);
    }

    public interface IModelTypeBuilder<TModel> : IModelTypeBuilder
    {
        IModelPropertyBuilder<TProperty> Property<TProperty>(Expression<Func<TModel, TProperty>> selector);
    }
}
