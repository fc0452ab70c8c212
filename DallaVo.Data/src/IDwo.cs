namespace DallaVo.Data;

/// <summary>
/// Marks an element of a DataWindow object.
/// </summary>
public interface IDwo
{
}

/// <summary>
/// A DataWindow object element that can be read and tells its node type.
/// </summary>
public interface IReadOnlyDwoElement : IDw
{
    DwNodeType Node { get; }
}

/// <summary>
/// A DataWindow object element whose clones are of type TDwo.
/// </summary>
public interface IDwoElement<TDwo> : IReadOnlyDwoElement, IDw<TDwo>
{
}
