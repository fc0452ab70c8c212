/*
 * Fluent builder for POCO model metadata that writes table mapping, procedure and update strategy
 * settings into a DwModelMeta and hands out per-property builders. Property builders are created
 * on first request and cached by property name, ignoring case, so later lookups by name or by
 * index return the same instance. Each setter returns this builder for chaining.
 */
using System.Collections.Concurrent;

namespace DallaVo.Data;

internal class DwModelBuilder : IDwModelBuilder
{
    private readonly DwModelMeta _modelMeta;
    private readonly IDictionary<string, IDwModelPropertyBuilder> _properties; // string is property name

    /// <exception cref="NotSupportedException"></exception>
    public DwModelBuilder(IModelMeta dwModelMeta)
    {
        _modelMeta = dwModelMeta as DwModelMeta ?? throw new NotSupportedException();
        _properties = new ConcurrentDictionary<string, IDwModelPropertyBuilder>(StringComparer.OrdinalIgnoreCase);
    }

    public IDwModelPropertyBuilder? Property(string propertyName)
    {
        var property = _modelMeta.Properties.FirstOrDefault(m => m.Name.Equals(propertyName, StringComparison.OrdinalIgnoreCase));

        return GetPropertyBuilder(property);
    }

    public IDwModelPropertyBuilder? Property(int index)
    {
        var property = _modelMeta.Properties.FirstOrDefault(m => m.Index == index);

        return GetPropertyBuilder(property);
    }

    /// <summary>
    /// Returns null when no property matched. Otherwise it reuses the cached builder or creates
    /// one, and the cast requires the property to be a DwPropertyMeta.
    /// </summary>
    private IDwModelPropertyBuilder? GetPropertyBuilder(IPropertyMeta? property)
    {
        if (property is null)
        {
            return null;
        }

        if (_properties.TryGetValue(property.Name, out var builder))
        {
            return builder;
        }

        builder = new DwModelPropertyBuilder((DwPropertyMeta)property);

        _properties.Add(property.Name, builder);

        return builder;
    }

    /// <summary>
    /// Sets the table that a model is mapped to.
    /// </summary>
    /// <param name="table">the table name..</param>
    /// <returns></returns>
    public IDwModelBuilder MappedTable(string table)
    {
        // Blank input clears the table, the schema and the alias together.
        if (string.IsNullOrWhiteSpace(table))
        {
            _modelMeta.MappedTable = string.Empty;
            _modelMeta.MappedSchema = string.Empty;
            _modelMeta.MappedTableAlias = string.Empty;
        }
        else
        {
            // The name is split on every period: the last part is the table and everything before
            // it is the schema. For example, "db.dbo.Orders" gives schema "db.dbo" and table
            // "Orders". A single part sets only the table and leaves any earlier schema as it is.
            var parts = table.Split('.', StringSplitOptions.None);
            if (parts.Length == 1)
            {
                _modelMeta.MappedTable = table;
            }
            else if (parts.Length > 1)
            {
                var schema = string.Join(".", parts.TakeWhile((token, idx) => idx < parts.Length - 1));
                _modelMeta.MappedSchema = schema;
                _modelMeta.MappedTable = parts[parts.Length - 1];
            }
        }
        
        return this;
    }

    /// <summary>
    /// Records only whether the name is blank; the procedure name itself is not stored.
    /// </summary>
    public IDwModelBuilder Procedure(string proedure)
    {
        if(!string.IsNullOrWhiteSpace(proedure))
        {
            _modelMeta.IsProcedure = true;
        }
        else
        {
            _modelMeta.IsProcedure = false;
        }

        return this;
    }

    public IDwModelBuilder UpdateWhereStrategy(RalmeLia.Data.UpdateWhereStrategy updateWhereStrategy)
    {
        _modelMeta.UpdateWhereStrategy = updateWhereStrategy;

        return this;
    }

    /// <summary>
    /// Allows model class (data class) changes to determine how database key columns are updated.
    /// </summary>
    /// <param name="updateSqlStrategy"></param>
    /// <returns></returns>
    public IDwModelBuilder KeyModificationStrategy(UpdateSqlStrategy updateSqlStrategy)
    {
        _modelMeta.UpdateSqlStrategy = updateSqlStrategy;

        return this;
    }
}
