/*
 * Chooses the binder that maps data-reader rows to models. The non-generic overload rejects
 * dynamic model types and builds a NoGenericDataModelBinder for a Type known only at run time. The
 * generic overload returns a DynamicDataModelBinder for dynamic models and a PocoDataModelBinder
 * for any other type. The constructor is private, so the shared instance in Current is the only
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection.Emit;

namespace RalmeLia.Data;

internal class DataModelBinderFactory
{
    private DataModelBinderFactory() { }

    public IDataModelBinder GetBinder(IList<DbColumnInfo> columnSchema, ITypeMapper typeMapper, Type modelType)
    {
        // Dynamic models are accepted only by the generic overload below; here they throw.
        if (ModelHelper.IsDynamicModel(modelType))
        {
            throw new NotSupportedException("Unsupported model type.");
        }
        
        return new NoGenericDataModelBinder(modelType, columnSchema, typeMapper);
    }

    /// <summary>
    /// return <see cref="IDataReader"/> Value To <typeparamref name="TModel"/>
    /// </summary>
    /// <typeparam name="TModel">return <see cref="IDataReader"/> Value To <typeparamref name="TModel"/></typeparam>
    /// <param name="columnSchema">columns info</param>
    public IDataModelBinder<TModel> GetBinder<TModel>(IList<DbColumnInfo> columnSchema, ITypeMapper typeMapper)
    {
        if (ModelHelper.IsDynamicModel(typeof(TModel)))
        {
            return new DynamicDataModelBinder(columnSchema, typeMapper) as DataModelBinder<TModel>;
        }
         
        return new PocoDataModelBinder<TModel>(columnSchema, typeMapper);
    }

    public static readonly DataModelBinderFactory Current = new DataModelBinderFactory();
}
