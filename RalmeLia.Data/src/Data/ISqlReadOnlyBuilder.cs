namespace RalmeLia.Data;

/// <summary>
/// A builder fixed at ToReadOnly: it can be rendered and validated but not changed.
/// </summary>
public interface ISqlReadOnlyBuilder : ISqlBuilderBase
{
}
