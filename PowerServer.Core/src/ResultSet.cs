/// <summary>
/// Adds nothing, so all of its behaviour comes from HandlerBase.
/// </summary>
sealed class ResultSet : HandlerBase
{
    public ResultSet()
    { }
}
