namespace PowerServer.Core;

/// <summary>
/// The result of a dynamic SQL statement in format 2.
/// </summary>
public interface IDynamicSqlFormat2Result : IDynamicSqlFormat1Result
{
}
