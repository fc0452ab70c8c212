/// <summary>
/// Session holder carrying one value of type T, set by the constructor and replaceable through
/// SetValue.
/// </summary>
internal sealed class ValueHolder<T> : SessionHolder
{
    private T _value;

    public ValueHolder(T value)
    {
        SetValue(value);
    }

    public T GetValue()
    {
        return _value;
    }

    public void SetValue(T value)
    {
        _value = value;
    }
}
