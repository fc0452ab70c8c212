namespace DallaVo.Data;

/// <summary>
/// Marks a for-query argument of an expression function (the "for all"/"for group" clause).
/// </summary>
public interface IForQuery
{
}
