namespace PowerServer.Core;

/// <summary>
/// The result of a dynamic SQL statement in format 1.
/// </summary>
public interface IDynamicSqlFormat1Result : IDynamicSqlBaseResult
{
}
