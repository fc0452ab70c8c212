namespace PowerServer.Core;

/// <summary>
/// The return value and output of an embedded SQL procedure.
/// </summary>
public interface IStoreProcedureResult : IBaseResult
{
}
