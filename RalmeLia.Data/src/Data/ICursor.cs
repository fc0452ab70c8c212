namespace RalmeLia.Data;

/// <summary>
/// Marks a parameter or argument that carries a cursor (a result set handed back by a procedure
/// or function) rather than a value.
/// </summary>
public interface ICursor
{
}
