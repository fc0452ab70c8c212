/*
 * Equality comparer that decides equality with a supplied function.
 */
using System;
using System.Collections.Generic;

namespace DallaVo.Data;

internal class ObjectEqualityComparer<T> : IEqualityComparer<T>
{
    private readonly Func<T, T, bool> _fn;

    public ObjectEqualityComparer(Func<T, T, bool> fn)
    {
        _fn = fn;
    }

    public bool Equals(T x, T y)
    {
        return _fn.Invoke(x, y);
    }

    /// <summary>
    /// Every object hashes to 0, so hash-based callers such as Distinct fall back to the function
    /// for every pair.
    /// </summary>
    public int GetHashCode(T obj)
    {
        return 0;
    }
}

internal class ObjectEqualityComparer : ObjectEqualityComparer<object>
{
    public ObjectEqualityComparer(Func<object, object, bool> fn) : base(fn)
    {
    }
}
