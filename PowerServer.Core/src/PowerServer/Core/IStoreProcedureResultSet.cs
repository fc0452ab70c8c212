namespace PowerServer.Core;

/// <summary>
/// The result sets of an embedded SQL procedure.
/// </summary>
public interface IStoreProcedureResultSet : IBaseResult
{
}
