/// <summary>
/// Operation result that carries a typed value alongside the success flag and error message.
/// </summary>
internal sealed class ValueResult<T> : OperationResult
{
    private T _value;

    public ValueResult(T value)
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

    public void SetSuccess(T value)
    {
        Succeeded = true;
        SetValue(value);
    }

    /// <summary>
    /// Copies only the error message from the other result; the stored value is left as it was.
    /// </summary>
    public void SetFailure(OperationResult result)
    {
        Succeeded = false;
        ErrorMessage = result.ErrorMessage;
    }
}
