namespace PowerServer.Core;

/// <summary>
/// The result of a remote procedure call.
/// </summary>
public interface IRpcProcedureResultSet : IBaseResult
{
}
