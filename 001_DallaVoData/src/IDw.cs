namespace DallaVo.Data;

/// <summary>
/// Anything that has a name.
/// </summary>
public interface IDw
{
    string Name { get; }
}
