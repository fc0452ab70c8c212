namespace DallaVo.Data;

/// <summary>
/// Anything that has a name.
/// </summary>
public interface IDw
{
    string Name { get; }
}

/// <summary>
/// A named element whose clones are of type TNode.
/// </summary>
public interface IDw<TNode> : IDw
{
}
