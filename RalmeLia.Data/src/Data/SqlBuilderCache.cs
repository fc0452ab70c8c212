/*
 * Named store for builders, backed by a ConcurrentDictionary with case-insensitive keys. By
 * default an entry is stored as a read-only snapshot; on request the live builder is stored
 * instead. Get always returns a read-only view, while GetModifiable returns only entries that were
 * stored live.
 */
using System;
using System.Collections.Generic;

namespace RalmeLia.Data;

internal class SqlBuilderCache : ISqlBuilderCache
{
    private readonly IDictionary<string, ISqlBuilderBase> _builders;
    public SqlBuilderCache()
    {
        _builders = new System.Collections.Concurrent.ConcurrentDictionary<string, ISqlBuilderBase>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Setting a name that already exists, in any letter case, replaces its entry.
    /// </summary>
    public void Set(string sqlBuilderName, ISqlBuilder sqlBuilder, bool readOnly = true)
    {
        if (readOnly)
        {
            _builders[sqlBuilderName] = sqlBuilder.ToReadOnly();
        }
        else
        {
            _builders[sqlBuilderName] = sqlBuilder;
        }
    }

    public ISqlReadOnlyBuilder Get(string sqlBuilderName)
    {
        if (_builders.TryGetValue(sqlBuilderName, out var builder))
        {
            if (builder is ISqlReadOnlyBuilder readOnlyBuilder)
            {
                return readOnlyBuilder;
            }
            else
            {
                // A live entry is converted on every Get, so each call gets a fresh ToReadOnly
                // result.
                return ((ISqlBuilder)builder).ToReadOnly();
            }
        }

        return default;
    }

    public TSqlBuilder GetModifiable<TSqlBuilder>(string sqlBuilderName) where TSqlBuilder : ISqlBuilder
    {
        if (_builders.TryGetValue(sqlBuilderName, out var builder))
        {
            if (builder is ISqlReadOnlyBuilder)
            {
                throw new NotSupportedException($"{sqlBuilderName} is IReadOnlySqlBuilder!");
            }

            // A live entry of another builder type throws InvalidCastException here, and a missing
            // name returns default.
            return (TSqlBuilder)builder;
        }

        return default;
    }
}
