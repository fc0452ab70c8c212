using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data;

/// <summary>
/// The values shared by the save actions of one save, and its cancel flag.
/// </summary>
internal class SaveContext : ISaveContext
{
    /// <summary>
    /// Names are case-insensitive, so Add("Id") then Get("ID") returns the same value.
    /// </summary>
    private readonly Dictionary<string, object> _values = new(StringComparer.OrdinalIgnoreCase);

    public IDbResult LastDbResult { get; set; }

    public bool Cancelled { get; private set; }

    public void CancelSave()
    {
        // Cancelled can only become true; RemoveAll does not reset it.
        Cancelled = true;
    }

    public int Count => _values.Count;

    /// <summary>
    /// A copy, so the context can change while the list is iterated.
    /// </summary>
    public IReadOnlyList<string> Names => _values.Keys.ToList();

    public bool Contains(string name) => _values.ContainsKey(name);

    /// <summary>
    /// A missing name gives null, the same as a stored null; use Contains to tell them apart.
    /// </summary>
    public object Get(string name) => _values.TryGetValue(name, out var value) ? value : null;

    /// <summary>
    /// Overwrites an existing value instead of throwing on a duplicate name.
    /// </summary>
    public void Add(string name, object value) => _values[name] = value;

    public void Remove(string name) => _values.Remove(name);

    public void RemoveAll() => _values.Clear();
}
