/*
 * Resolves SQL names for one model type from its PocoModelMeta: table names, table aliases keyed
 * by table id, property references and key filters. The metadata is fetched once in the
 * constructor and the alias map is built from it straight after, so both stay fixed for the
 * lifetime of the helper. BuildPropertyRef, GetColumnWithAlias and GetTableAliasOrName read that
 * map or the metadata. BuildWhereForKeys writes key conditions into an ISqlFromBuilder supplied by
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace RalmeLia.Data;

internal class ModelSqlHelper
{
    protected readonly PocoModelMeta _modelMeta;
    protected readonly IReadOnlyDictionary<int, string> _tableAlias;

    public ModelSqlHelper(Type modelType)
    {
        _modelMeta = ModelMetaManager.GetModelMeta(modelType);
        _tableAlias = BuildTableAlias();
    }

    public PocoModelMeta ModelMeta => _modelMeta;

    public IReadOnlyDictionary<int, string> TableAliases => _tableAlias;

    /// <summary>
    /// The main table is registered under TABLE_ID when the model defines a table or lists no
    /// tables at all. Each from or join table is then added under its own id, using its alias or,
    /// when the alias is blank, its full table name. Dictionary.Add throws on a repeated id, so two
    /// entries with one id fail construction, including a listed table with id TABLE_ID after the
    /// main table was added. Entries that are neither IFromTable nor IJoinTable are skipped.
    /// </summary>
    private IReadOnlyDictionary<int, string> BuildTableAlias()
    {
        var tableAliases = new Dictionary<int, string>();
        if (_modelMeta.TableDefined || _modelMeta.Tables.Count == 0)
            tableAliases.Add(PocoModelMeta.TABLE_ID, _modelMeta.GetFullTableName(PocoModelMeta.TABLE_ID));

        foreach (var table in _modelMeta.Tables)
        {
            if (table is IFromTable)
            {
                var alias = string.IsNullOrWhiteSpace(((IFromTable)table).Alias) ? _modelMeta.GetFullTableName(((IFromTable)table).Id) : ((IFromTable)table).Alias;
                tableAliases.Add(((IFromTable)table).Id, alias);
            }
            else if (table is IJoinTable)
            {
                var alias = string.IsNullOrWhiteSpace(((IJoinTable)table).Alias) ? _modelMeta.GetFullTableName(((IJoinTable)table).Id) : ((IJoinTable)table).Alias;
                tableAliases.Add(((IJoinTable)table).Id, alias);
            }
        }

        return tableAliases;
    }

    /// <summary>
    /// A column with a defined table alias gives alias.column; otherwise a computed property gives
    /// its alias, or its raw expression when it has no alias. Anything else is prefixed with
    /// GetMappedTableAliasOrName. Example: with no table defined, MappedTableAlias "t" and
    /// MappedColumn "name" give t.name. An unknown property name throws.
    /// </summary>
    public virtual string BuildPropertyRef(string expression)
    {
        if (!_modelMeta.PropertyMap.TryGetValue(expression, out var property))
            throw new InvalidOperationException("Specified property is not exists, property: " + expression);

        if (property.SqlColumn != null && property.SqlColumn.TableAliasDefined)
        {
            var columnInfo = property.SqlColumn;
            return $"{columnInfo.TableAlias}.{columnInfo.Column}";
        }

        if (property.SqlCompute != null)
        {
            var aliasInfo = property.SqlCompute;
            if (!aliasInfo.AliasDefined)
                return aliasInfo.Expression;
            else return aliasInfo.Alias;
        }

        var tableAlias = GetMappedTableAliasOrName();
        return tableAlias + "." + property.MappedColumn;
    }

    /// <summary>
    /// The alias map is checked first. Without an entry, forceAlias decides between prefixing the
    /// full table name and returning the bare column.
    /// </summary>
    public string GetColumnWithAlias(int tableId, string column, bool forceAlias)
    {
        if (_tableAlias.TryGetValue(tableId, out string tableAlias))
            return tableAlias + "." + column;

        if (forceAlias)
            return _modelMeta.GetFullTableName(tableId) + "." + column;
        else
            return column;
    }

    /// <summary>
    /// When a table is defined, this method and GetMappedTableAliasOrName both return the full name
    /// of table TABLE_ID. Otherwise this one gives schema.table, or just the table when the schema
    /// is blank, while GetMappedTableAliasOrName prefers the alias over the name.
    /// </summary>
    public string GetMappedTableFullName()
    {
        if (_modelMeta.TableDefined)
            return _modelMeta.GetFullTableName(PocoModelMeta.TABLE_ID);

        if (!string.IsNullOrWhiteSpace(_modelMeta.MappedSchema))
            return _modelMeta.MappedSchema + "." + _modelMeta.MappedTable;

        return _modelMeta.MappedTable;
    }

    public string GetMappedTableAliasOrName()
    {
        if (_modelMeta.TableDefined)
            return _modelMeta.GetFullTableName(PocoModelMeta.TABLE_ID);

        if (!string.IsNullOrWhiteSpace(_modelMeta.MappedTableAlias))
            return _modelMeta.MappedTableAlias;

        return _modelMeta.MappedTable;
    }

    /// <summary>
    /// With throwIfFail false, an id missing from the alias map falls back to the full table name
    /// instead of throwing.
    /// </summary>
    public string GetTableAliasOrName(int tableId, bool throwIfFail)
    {
        if (_tableAlias.TryGetValue(tableId, out string tableAlias))
            return tableAlias;

        if (throwIfFail)
            throw new InvalidOperationException("Fail to get table alias, tableId: " + tableId);
        else
            return _modelMeta.GetFullTableName(tableId);
    }

    /// <summary>
    /// The first key property starts the filter with Where, and each further key is appended with
    /// AndWhere. Columns use MappedColumn without a table prefix, and parameters are named after
    /// the lowercased property name, so keys Id and TenantId give parameters id and tenantid. A
    /// model without key properties adds no condition and throws after the loop.
    /// </summary>
    public void BuildWhereForKeys(ISqlFromBuilder sqlFromBuilder, IReadOnlyList<IPocoProperty> properties)
    {
        var keyProperties = properties.Where(p => p.IsKey);
        int count = 0;
        foreach (var property in keyProperties)
        {
            var columnExp = property.MappedColumn;
            if (count == 0)
                sqlFromBuilder.Where(columnExp, SqlBuilder.Parameter(property.DataType, property.Name?.ToLower()));
            else
                sqlFromBuilder.AsWhere().AndWhere(columnExp, SqlBuilder.Parameter(property.DataType, property.Name?.ToLower()));

            count++;
        }

        if (count == 0)
            throw new InvalidOperationException("No Key(s) defined in model.");
    }
}
