/*
 * Turns each row of an IDataReader into a model instance. The constructor builds a
 * DataModelBinding that pairs the column schema with the model's property metadata. BindModel
 * creates a model through the factory and fills it property by property. GetDbValue reads one
 * column by its ordinal, maps DB null to null and can trim trailing spaces from string columns,
 * then passes the raw value through the property's converter or its type mapping. Subclasses
 * decide how a value is stored by implementing SetValue.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace RalmeLia.Data;

internal abstract class DataModelBinder<TModel> : IDataModelBinder<TModel>
{
    protected IModelFactory<TModel> _factory;
    protected IModelAccessor<TModel> _accessor;

    protected abstract void SetValue(TModel model, int index, object value);
    protected abstract void SetValue(TModel model, string name, object value);


    protected DataModelBinder(IModelFactory<TModel> factory, IList<DbColumnInfo> columnSchema, ITypeMapper typeMapper)
    {
        _factory = factory;
        // The accessor is taken before the binding is built because its ModelMeta supplies the
        // property metadata, and the cast requires that metadata to be an IPocoModelMeta.
        _accessor = _factory.GetAccessor();
        ModelBinding = new DataModelBinding(columnSchema, (IPocoModelMeta)_accessor.ModelMeta, typeMapper);
    }

    /// <summary>
    /// This constructor leaves _factory and _accessor unset, and BindModel calls _factory.Create,
    /// so they must be assigned before a model is bound.
    /// </summary>
    protected DataModelBinder(DataModelBinding binding)
    {
        ModelBinding = binding;
    }

    public DataModelBinding ModelBinding { get; protected set; }

    public IModelFactory<TModel> ModelFactory
    {
        get { return _factory; }
    }


    public virtual TModel BindModel(IDataReader dataReader, bool trimSpaces)
    {
        TModel model = _factory.Create();
        foreach (var binding in ModelBinding.Properties)
        {
            var value = GetDbValue(dataReader, binding, trimSpaces);
            // Values are stored by property name, while the column was located by its ordinal in
            // GetDbValue.
            SetValue(model, binding.Property.Name, value);
        }

        return model;
    }

    protected object GetDbValue(IDataReader dataReader, DataPropertyBinding binding, bool trimSpaces)
    {
        var dbColumnInfo = binding.DbColumnInfo;
        if (dataReader.IsDBNull( dbColumnInfo.ColumnOrdinal))
        {
            return null;
        }

        object value;
        // Only TrimEnd(' ') is applied, so leading spaces and trailing tabs stay; for example 'ab
        // ' becomes 'ab'.
        if (trimSpaces && dataReader.GetFieldType(dbColumnInfo.ColumnOrdinal) == typeof(string))
        {
            value = dataReader.GetString(dbColumnInfo.ColumnOrdinal)?.TrimEnd(' ');
        }
        else
        {
            value = dataReader.GetValue(dbColumnInfo.ColumnOrdinal);
        }

        // DB null returns earlier, so neither the converter nor the type mapping ever receives
        // null. A property-level converter takes precedence, and the type mapping is used only
        // when no converter is configured.
        if (binding.Property.HasConversion)
        {
            return binding.Property.ValueConverter.ConvertToProperty(value);
        }
        return binding.TypeMapping.ChangeDbType(value);
    }
}
