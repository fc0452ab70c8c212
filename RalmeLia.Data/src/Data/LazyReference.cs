using System;

namespace RalmeLia.Data;

/// <summary>
/// A value made by its factory on first use; Reset drops it and sets the factory for the next use.
/// </summary>
internal class LazyReference<T>
{
    private Func<T> _factory;
    private T _value;

    public LazyReference(Func<T> factory)
    {
        _factory = factory;
    }

    public bool HasValue { get; private set; }

    public T Value
    {
        get
        {
            if (!HasValue)
            {
                _value = _factory();
                HasValue = true;
            }

            return _value;
        }
    }

    public void Reset(Func<T> factory)
    {
        _factory = factory;
        _value = default;
        HasValue = false;
    }
}
