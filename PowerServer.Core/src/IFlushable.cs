/// <summary>
/// One Flush method, with no arguments and no result to report success.
/// </summary>
internal interface IFlushable
{
    void Flush();
}
