/// <summary>
/// Holds a code, a success flag, a message and a value, all read-only.
/// </summary>
internal sealed class ExecutionStatus
{
    private readonly int code;
    private readonly bool isSuccess;
    private readonly string message;
    private readonly object value;
}
